/*
 * Supplies Expand wheel items with a construction resource chosen through RandomFrom from Brick,
 * Cement, Ruler and Drill; building the item is left to ResourceWheelItemCreator.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class ExpandItemCreator : ResourceWheelItemCreator
    {
        protected override StorableType ResourceType
        {
            get
            {
                // The list is rebuilt on every read of ResourceType, so two reads can yield
                // different resources.
                return RandomFrom(new List<StorableType>
                {
                    Storable.OfType<Brick>(), 
                    Storable.OfType<Cement>(), 
                    Storable.OfType<Ruler>(),
                    Storable.OfType<Drill>()
                });
            }
        }

        protected override WheelItemType ItemType => WheelItemType.Expand;
    }
}
