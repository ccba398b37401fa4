/*
 * During the Xmas period, replaces each Fruit wheel item with a currency item worth 3 Xmas
 * snowflakes that keeps the original weight; other items are reused unchanged. Outside that
 * period, the input list itself is returned.
 */
namespace GalraLio.MyGym.Modules.Xmas.Logic
{
	using MyGym.Logic.Rewards.Types;
	using MyGym.Logic.WheelOfFortune;
	using System.Collections.Generic;
	using GalraLio.Utils;

	public class XmasWheelItemsModifier : IWheelItemsModifier {
		[Inject] public XmasTimeline XmasTimeline { get; set; }

		public List<WheelItem> Modify(List<WheelItem> items) {
			if (!XmasTimeline.ItsTimeToModifyQuestsRewards) return items;

			var newItems = new List<WheelItem>();
			foreach(var item in items) {
				if (item.Type == WheelItemType.Fruit) {
					newItems.Add(new WheelItem() {
						Weight = item.Weight,
						Type = WheelItemType.Currency,
						Reward = new CurrencyReward(3.Of(MyGym.Logic.Currencies.CurrencyType.XmasSnowflakes))
					});
				} else {
					newItems.Add(item);
				}
			}

			return newItems;
		}
	}
}
