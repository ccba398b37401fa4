using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Logic.Storables;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Shop.Facade
{
	/// <summary>
	/// A shop's part of the save: running cooldowns by item.
	/// </summary>
	public class ShopSaveModel
	{
		[JsonProperty("timers")]
		public Dictionary<string, TimerFloat> Timers { get; set; } = new Dictionary<string, TimerFloat>();
	}

	public abstract class Shop
	{
		public abstract string Id { get; }

		/// <summary>
		/// Part of the price paid back when an item of this shop is sold.
		/// </summary>
		public abstract float SellCoefficient { get; }

		protected List<ShopItem> Items { get; } = new List<ShopItem>();

		public IEnumerable<T> GetItems<T>() where T : ShopItem
		{
			return Items.OfType<T>();
		}

		/// <summary>
		/// Refills Items from the shop's data and hands every item the shop's save state.
		/// </summary>
		public void Prepare(ShopSaveModel saveModel, strange.extensions.injector.api.IInjector injector)
		{
			Items.Clear();
			FillItems(saveModel);
			foreach (var item in Items)
			{
				item.SaveModel = saveModel;
				injector.Inject(item);
			}
		}

		protected abstract void FillItems(ShopSaveModel saveModel);
	}

	/// <summary>
	/// The game's own shop: the floors of DataTables.FloorShop and the sport resources.
	/// </summary>
	public class MainShop : Shop
	{
		[Inject]
		public DataTables DataTables { get; set; }

		[Inject]
		public CurrencyFactory CurrencyFactory { get; set; }

		public override string Id
		{
			get { return "Default"; }
		}

		public override float SellCoefficient
		{
			get { return DataTables.balanceData.Equipment.sellMultiplier / 10.0f; }
		}

		protected override void FillItems(ShopSaveModel saveModel)
		{
			foreach (var floor in DataTables.FloorShop)
			{
				floor.PriceConfig.PostDeserialize(CurrencyFactory.Create);
				Items.Add(InteriorShopItem.Prepare<FloorShopItem>(floor));
			}

			foreach (var resource in DataTables.sportResources)
			{
				resource.price.PostDeserialize(CurrencyFactory.Create);
				resource.skipPrice.PostDeserialize(CurrencyFactory.Create);
				Items.Add(new SportResourceShopItem
				{
					StorableType = new StorableType(resource.type),
					GymExpandLevel = resource.gymExpandLevel,
					CooldownSeconds = resource.cooldown,
					Price = resource.price.Price.ToItemPrice(),
					SkipPrice = resource.skipPrice.Price.ToItemPrice(),
				});
			}
		}
	}
}
