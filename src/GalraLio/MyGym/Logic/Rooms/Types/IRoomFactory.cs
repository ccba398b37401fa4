using System;
using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Rooms.Types
{
	/// <summary>
	/// Builds the room class registered for a room type; add-ons register their own types.
	/// </summary>
	public interface IRoomFactory
	{
		void Register(RoomType type, Func<IRoomSetupDataInfo, RoomData, Room> factory);

		Room Create(IRoomSetupDataInfo setupData, RoomData data);
	}
}
