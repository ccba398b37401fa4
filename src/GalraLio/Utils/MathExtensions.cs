using UnityEngine;

namespace GalraLio.Utils
{
    public static class MathExtensions
    {
        /// <summary>
        /// The same angle in degrees within [0, 360), e.g. -90 gives 270.
        /// </summary>
        public static float NormalizedAngle(this float angle)
        {
            return Mathf.Repeat(angle, 360f);
        }

        /// <summary>
        /// A random value between x and y of the range.
        /// </summary>
        public static float FromRange(this Vector2 range)
        {
            return Random.Range(range.x, range.y);
        }

        /// <summary>
        /// An amount of a currency: 100.Of(CurrencyType.Coins) is 100 coins.
        /// </summary>
        public static GalraLio.MyGym.Logic.Currencies.Currency Of(this int amount, GalraLio.MyGym.Logic.Currencies.CurrencyType type)
        {
            return new GalraLio.MyGym.Logic.Currencies.Currency(type, amount);
        }
    }
}
