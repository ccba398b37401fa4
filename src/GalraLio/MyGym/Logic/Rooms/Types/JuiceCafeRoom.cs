/*
 * A room type whose data-initialized override adds four blocks, one at each position of a
 * two-by-two grid of block coordinates.
 */
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Rooms;

namespace GalraLio.MyGym.Logic.Rooms.Types
{
    public class JuiceCafeRoom : Room
    {
        public JuiceCafeRoom(IRoomSetupDataInfo setupData, RoomData data)
            : base(setupData, data)
        {
        }

        protected override void OnDataInitialized()
        {
            // All four blocks share this size, RoomCoordinates.One scaled by the setup's floor
            // tile count.
            var size = RoomCoordinates.One * SetupData.FloorTilesCount;
            Blocks.Add(new RoomBlock(new RoomCoordinates(0, 0), size));
            Blocks.Add(new RoomBlock(new RoomCoordinates(0, 1), size));
            Blocks.Add(new RoomBlock(new RoomCoordinates(1, 0), size));
            Blocks.Add(new RoomBlock(new RoomCoordinates(1, 1), size));
        }
    }
}
