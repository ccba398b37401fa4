/*
 * Supplies Storage wheel items with a resource chosen through RandomFrom from Saw,
 * ProductionHelmet, Ink and Hammer.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class StorageItemCreator : ResourceWheelItemCreator
    {
        protected override StorableType ResourceType
        {
            get
            {
                // The four-entry list is rebuilt on every read of ResourceType.
                return RandomFrom(new List<StorableType>
                {
                    Storable.OfType<Saw>(), 
                    Storable.OfType<ProductionHelmet>(), 
                    Storable.OfType<Ink>(),
                    Storable.OfType<Hammer>()
                });
            }
        }
         
        protected override WheelItemType ItemType => WheelItemType.Storage;
    }
}
