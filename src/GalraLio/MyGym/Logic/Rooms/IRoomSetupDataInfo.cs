using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Rooms
{
	/// <summary>
	/// Fixed description of a room. The expansion arrays are indexed by the room's ExpandLevel:
	/// entry 0 describes the unlock, entry 1 the first expansion after it, and so on.
	/// </summary>
	public interface IRoomSetupDataInfo
	{
		RoomType RoomType { get; }

		int FloorTilesCount { get; }

		/// <summary>Player level each expansion needs.</summary>
		int[] ExpandLevels { get; }

		/// <summary>Seconds each expansion takes.</summary>
		int[] ExpandSeconds { get; }

		/// <summary>Coins each expansion costs.</summary>
		int[] ExpandCosts { get; }
	}
}
