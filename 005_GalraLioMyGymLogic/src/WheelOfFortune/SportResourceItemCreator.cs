/*
 * Supplies SportResource wheel items from the default shop's sport resource items that are not
 * locked by gym expansion.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class SportResourceItemCreator : ResourceWheelItemCreator
    {
        [Inject]
        public ShoppingProvider ShoppingProvider { get; set; }

        public override bool CanCreate => AvailableSportResources.Any();
        protected override WheelItemType ItemType => WheelItemType.SportResource;

        protected override StorableType ResourceType => RandomFrom(AvailableSportResources);
        
        /// <summary>
        /// The shop is queried again on each read, so CanCreate and ResourceType each run their own
        /// query and can see different shop states.
        /// </summary>
        private List<StorableType> AvailableSportResources => ShoppingProvider.DefaultShop.GetItems<SportResourceShopItem>()
            .Where(item => !item.GetLock().IsLockedByGymExpand)
            .Select(item => item.StorableType)
            .ToList();
    }
}   
