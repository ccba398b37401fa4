/*
 * Turns a wheel config into a currency item. It parses Subtype as a CurrencyType, rejects None,
 * and wraps a currency of the calculated amount in a reward that keeps the config weight.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    using Logic.Currencies;
    using Logic.Rewards.Types;
    using System;

    public class CurrencyWheelItemCreator : WheelItemCreator
    {
        [Inject]
        public CurrencyFactory CurrencyFactory { get; set; }

        public override WheelItem Create(WheelItemConfig config)
        {
            // Enum.Parse throws if Subtype names no CurrencyType member.
            var type = (CurrencyType)Enum.Parse(typeof(CurrencyType), config.Subtype);
            if(type == CurrencyType.None)
            {
                throw new Exception("Currency type can not be None");
            }
            return new WheelItem
            {
                Type = WheelItemType.Currency,
                Reward = new CurrencyReward(CurrencyFactory.Create(type, CalculateAmount(config)), null, false),
                Weight = config.Weight
            };
        }
    }
}
