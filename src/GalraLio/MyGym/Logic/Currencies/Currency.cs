using System;
using GalraLio.MyGym.Logic.Shop.Items;

namespace GalraLio.MyGym.Logic.Currencies
{
	public enum CurrencyType
	{
		None,
		Coins,
		Bucks,
		XmasSnowflakes,
	}

	/// <summary>
	/// An amount of one currency.
	/// </summary>
	public class Currency
	{
		public Currency(CurrencyType type, int amount)
		{
			Type = type;
			Amount = amount;
		}

		public CurrencyType Type { get; private set; }

		public int Amount { get; private set; }

		public ItemPrice ToItemPrice()
		{
			return new ItemPrice(this);
		}

		public override string ToString()
		{
			return Amount + " " + Type;
		}
	}

	/// <summary>
	/// Makes currencies, from data names too. There is no currency of type None.
	/// </summary>
	public class CurrencyFactory
	{
		public Currency Create(CurrencyType type, int amount)
		{
			if (type == CurrencyType.None)
			{
				throw new ArgumentException("Currency type can not be None");
			}
			return new Currency(type, amount);
		}

		/// <summary>
		/// Throws for a name that is not a CurrencyType.
		/// </summary>
		public Currency Create(string type, int amount)
		{
			return Create((CurrencyType)Enum.Parse(typeof(CurrencyType), type), amount);
		}

		/// <summary>
		/// Coins whatever the given type; the fallback for a price whose currency is unknown.
		/// </summary>
		public Currency CreateCoins(string type, int amount)
		{
			return Create(CurrencyType.Coins, amount);
		}
	}
}
