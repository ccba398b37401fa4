using System;
using GalraLio.MyGym.Logic.Currencies;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Data
{
	public interface IHasPriceConfig
	{
		PriceConfig PriceConfig { get; }
	}

	/// <summary>
	/// A price as written in the data ({"currency": "Coins", "amount": 100}); Price is set by
	/// PostDeserialize from the factory given.
	/// </summary>
	public class PriceConfig
	{
		[JsonProperty("currency")] public string currency;
		[JsonProperty("amount")] public int amount;

		[JsonIgnore]
		public Currency Price { get; private set; }

		public void PostDeserialize(Func<string, int, Currency> create)
		{
			Price = create(currency, amount);
		}
	}

	/// <summary>
	/// An interior item (e.g. a floor) offered by a shop. An entry that inherits from the default
	/// shop only names its Id; the rest is taken from DataTables.FloorShop.
	/// </summary>
	public class InteriorShopConfig : IHasPriceConfig
	{
		[JsonProperty("id")] public int Id { get; set; }
		[JsonProperty("inheritFromDefaultShop")] public bool InheritFromDefaultShop { get; set; }
		[JsonProperty("levelRequirement")] public int LevelRequirement { get; set; }
		[JsonProperty("price")] public PriceConfig PriceConfig { get; set; }
	}
}
