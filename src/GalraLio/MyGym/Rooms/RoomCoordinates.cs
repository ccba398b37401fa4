using System;

namespace GalraLio.MyGym.Rooms
{
    /// <summary>
    /// A cell position (or a size in cells) on a room's floor grid.
    /// </summary>
    [Serializable]
    public struct RoomCoordinates
    {
        public static readonly RoomCoordinates One = new RoomCoordinates(1, 1);

        public int x;
        public int y;

        public RoomCoordinates(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static RoomCoordinates operator *(RoomCoordinates c, int factor)
        {
            return new RoomCoordinates(c.x * factor, c.y * factor);
        }
    }
}
