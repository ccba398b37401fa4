/*
 * Supplies Repair wheel items whose resource is always the Wrench storable type.
 */
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class RepairItemCreator : ResourceWheelItemCreator
    {
        protected override StorableType ResourceType => Storable.OfType<Wrench>();
        protected override WheelItemType ItemType => WheelItemType.Repair;        
    }
}
