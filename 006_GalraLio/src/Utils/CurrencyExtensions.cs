using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Utils
{
    public static class CurrencyExtensions
    {
        /// <summary>
        /// 100.Of(CurrencyType.Coins) is 100 coins.
        /// </summary>
        public static Currency Of(this int amount, CurrencyType type)
        {
            return new Currency(type, amount);
        }
    }
}
