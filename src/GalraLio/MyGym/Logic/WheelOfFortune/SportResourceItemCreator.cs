/*
 * Produces a sport resource wheel reward chosen from the default shop's sport resource items that
 * are not locked by gym expansion.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Shop.Facade;
	using Storables;
	using Shop.Items;
	using System.Linq;
	using System.Collections.Generic;

	public class SportResourceItemCreator : ResourceWheelItemCreator {
		[Inject]
		public ShoppingProvider ShoppingProvider { get; set; }

		public override bool CanCreate
		{
			get
			{
				return AvailableSportResources.Any();
			}
		}

		protected override WheelItemType ItemType
		{
			get
			{
				return WheelItemType.SportResource;
			}
		}

		protected override StorableType ResourceType
		{
			get
			{
				return RandomFrom(AvailableSportResources);
			}
		}

		/// <summary>
		/// The list is rebuilt from the shop on every read, so CanCreate and ResourceType each see
		/// the current lock state. An empty result makes CanCreate false.
		/// </summary>
		private List<StorableType> AvailableSportResources
		{
			get
			{
				return ShoppingProvider.DefaultShop.GetItems<SportResourceShopItem>()
					.Where(item => !item.GetLock().IsLockedByGymExpand)
					.Select(item => item.StorableType)
					.ToList();
			}
		}
	}
}
