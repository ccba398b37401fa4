/*
 * Builds a currency wheel item from config. Subtype is parsed as a CurrencyType name, and the
 * amount comes from the base CalculateAmount.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using System;
	using Currencies;
	using Rewards;
	using Rewards.Types;

	public class CurrencyWheelItemCreator : WheelItemCreator {
		[Inject]
		public CurrencyFactory CurrencyFactory { get; set; }

		public override WheelItem Create(WheelItemConfig config) {
			// An unknown name throws here, and None throws just below. The factory catches both
			// and returns its default item.
			var currencyType = (CurrencyType)Enum.Parse(typeof(CurrencyType), config.Subtype);
			if (currencyType == CurrencyType.None) {
				throw new Exception("Currency type can not be None");
			}
			return new WheelItem {
				Type = WheelItemType.Currency,
				Reward = new CurrencyReward(CurrencyFactory.Create(currencyType, CalculateAmount(config))),
				Weight = config.Weight
			};
		}
	}
}
