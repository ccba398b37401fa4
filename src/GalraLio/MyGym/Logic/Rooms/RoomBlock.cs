using GalraLio.MyGym.Rooms;

namespace GalraLio.MyGym.Logic.Rooms
{
	/// <summary>
	/// A square of floor inside a room: its place on the room's block grid and its size in tiles.
	/// </summary>
	public class RoomBlock
	{
		public RoomBlock(RoomCoordinates position, RoomCoordinates size)
		{
			Position = position;
			Size = size;
		}

		public RoomCoordinates Position { get; private set; }

		public RoomCoordinates Size { get; private set; }
	}
}
