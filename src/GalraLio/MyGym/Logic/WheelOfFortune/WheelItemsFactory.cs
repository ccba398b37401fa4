/*
 * Turns wheel configs into wheel items by dispatching on the config Type to one shared creator per
 * type. The creators are built with new rather than by the injector, so each one is injected on
 * every call. An unmapped type, a creator exception, or CanCreate being false all produce a fresh
 * default item worth 100 coins.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Currencies;
	using Rewards.Types;
	using System;
	using System.Collections.Generic;
	using strange.extensions.injector.api;
	using GalraLio.Utils;

	public class WheelItemsFactory {
		[Inject]
		public IInjectionBinder Binder { get; set; }

		public WheelItem DefaultItem {
			get {
				// Type and Weight keep their default values, so this item has weight 0.
				return new WheelItem {
					Reward = new CurrencyReward(100.Of(CurrencyType.Coins))
				};
			}
		}

		public WheelItem CreateItem(WheelItemConfig config) {
			try {
				var itemCreator = creators[config.Type];
				Binder.injector.Inject(itemCreator);
				if (itemCreator.CanCreate) {
					return itemCreator.Create(config);
				}
			} catch (Exception exc) {
				Debug.LogError(string.Format("Error while trying to create Wheel Item: {0}, returning default", exc));
			}
			return DefaultItem;
		}

		private readonly IDictionary<WheelItemType, WheelItemCreator> creators =
			new Dictionary<WheelItemType, WheelItemCreator>
			{
				{ WheelItemType.Currency, new CurrencyWheelItemCreator() },
				{ WheelItemType.Juice, new JuiceItemCreator() },
				{ WheelItemType.Expand, new ExpandItemCreator() },
				{ WheelItemType.Storage, new StorageItemCreator() },
				{ WheelItemType.Fruit, new FruitItemCreator() },
				{ WheelItemType.SportResource, new SportResourceItemCreator() },
				{ WheelItemType.Repair, new RepairItemCreator() },
			};
	}
}
