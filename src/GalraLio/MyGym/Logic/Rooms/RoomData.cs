using System;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Rooms
{
	/// <summary>
	/// A room's saved progress. expandEndTime is set while an expansion runs and cleared when it
	/// completes.
	/// </summary>
	public class RoomData
	{
		[JsonProperty("type")] public RoomType roomType;
		[JsonProperty("expandLevel")] public int expandLevel;
		[JsonProperty("expandEnd")] public DateTime? expandEndTime;
		[JsonProperty("skipMode")] public SkipMode skipMode;
	}
}
