using System;
using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Rooms
{
	/// <summary>
	/// One entry of GameplaySetup.rooms, filled from the settings file.
	/// </summary>
	[Serializable]
	public class RoomSetupData : IRoomSetupDataInfo
	{
		public RoomType roomType;
		public int floorTilesCount;

		/// <summary>ExpandLevel of the room in a new game; 1 and above means unlocked.</summary>
		public int startExpandLevel;

		public int[] expandLevels = new int[0];
		public int[] expandSeconds = new int[0];
		public int[] expandCosts = new int[0];

		public RoomType RoomType { get { return roomType; } }
		public int FloorTilesCount { get { return floorTilesCount; } }
		public int[] ExpandLevels { get { return expandLevels; } }
		public int[] ExpandSeconds { get { return expandSeconds; } }
		public int[] ExpandCosts { get { return expandCosts; } }
	}
}
