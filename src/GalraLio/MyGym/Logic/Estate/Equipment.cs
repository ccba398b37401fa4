using System;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Estate;
using GalraLio.MyGym.Data.Room;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Estate
{
	/// <summary>
	/// A piece of equipment placed in a room. Assembly runs until assemblyEndTime; after that the
	/// equipment reads as Working.
	/// </summary>
	public class Equipment
	{
		[JsonProperty("state")]
		private EquipmentState savedState;

		[JsonProperty("id")]
		public int id;

		[JsonProperty("estateType")]
		public int estateTypeId;

		[JsonProperty("room")]
		public RoomType roomType;

		[JsonProperty("assemblyEnd")]
		public DateTime assemblyEndTime;

		[JsonProperty("broken")]
		public bool isBroken;

		[JsonIgnore]
		public EstateType estateType
		{
			get { return DataTables.instance.estateTypes[estateTypeId]; }
		}

		[JsonIgnore]
		public EquipmentState state
		{
			get { return savedState == EquipmentState.Assembling && DateTime.UtcNow >= assemblyEndTime ? EquipmentState.Working : savedState; }
			set { savedState = value; }
		}
	}
}
