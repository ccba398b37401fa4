/*
 * Keeps the registered shops and a save model that maps each shop's Id to its ShopSaveModel. When
 * built, it registers with the saver and adds the main shop. PrepareShops must run after loading,
 * so that each shop is injected and given its saved entry. After a load, every saved shop timer is
 * moved on by the time since the save. InAppPurchasesProcessor separately creates the platform's
 * in-app store manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Items;
using Newtonsoft.Json;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Logic.Shop.Facade
{
	[SaveComponent("Shops")]
	public class ShoppingSaveModel : IComponentSave
	{
		[JsonProperty("shops")]
		public Dictionary<string, ShopSaveModel> Shops { get; set; } = new Dictionary<string, ShopSaveModel>();
	}

	/// <summary>
	/// Keeps the registered shops (the main shop first) and their saved state.
	/// </summary>
	public class ShoppingProvider : IPersistent<ShoppingSaveModel>
	{
		[Inject]
		public IInjectionBinder Binder { get; set; }

		[Inject]
		public ISaver Saver { get; set; }

		private readonly List<Shop> shops = new List<Shop>();
		private ShoppingSaveModel data = new ShoppingSaveModel();

		[PostConstruct]
		public void Construct()
		{
			Saver.Register(this);
			RegisterShop(new MainShop());
		}

		public Shop DefaultShop
		{
			// Index 0 is the main shop only while nothing has replaced it. Registering another
			// shop under the main shop's Id moves that shop to the end: [Main, A] becomes [A,
			// Main]. Before Construct the list is empty and this throws.
			get { return shops[0]; }
		}

		/// <summary>
		/// A shop registered again under the same Id replaces the earlier one.
		/// </summary>
		public void RegisterShop(Shop shop)
		{
			shops.RemoveAll(registered => registered.Id == shop.Id);
			shops.Add(shop);
		}

		public T Get<T>() where T : Shop
		{
			// Matches T and its subclasses; gives null when no registered shop is of that type.
			return shops.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Injects and fills every registered shop from the loaded save.
		/// </summary>
		public void PrepareShops()
		{
			foreach (var shop in shops)
			{
				ShopSaveModel saveModel;
				if (!data.Shops.TryGetValue(shop.Id, out saveModel))
				{
					// A shop with no saved entry gets a new one stored in the save data, so the
					// next save includes it.
					saveModel = data.Shops[shop.Id] = new ShopSaveModel();
				}
				// Injection comes first so the shop's injected members are already set when
				// Prepare runs.
				Binder.injector.Inject(shop);
				shop.Prepare(saveModel, Binder.injector);
			}
		}

		public TimerFloat GetTimerForItem(ShopItem item)
		{
			// Returns the item's own cooldown; the save model is not consulted.
			return item.Cooldown;
		}

		public Priority LoadPriority
		{
			get { return Priority.Simple; }
		}

		void IPersistent.InitDefaultData()
		{
			data = new ShoppingSaveModel();
		}

		bool IPersistent<ShoppingSaveModel>.Deserialize(ShoppingSaveModel model)
		{
			data = model;
			return true;
		}

		ShoppingSaveModel IPersistent<ShoppingSaveModel>.Serialize()
		{
			return data;
		}

		void IPersistent.OnPreLoad()
		{
		}

		void IPersistent.OnLoaded(bool success)
		{
		}

		void IPersistent.OnPostLoad(TimeSpan timePassedSinceSave, DateTime loadTimeUTC)
		{
			// Only timers held in the loaded save entries are moved on, by the elapsed seconds as
			// a float.
			foreach (var timer in data.Shops.Values.SelectMany(shop => shop.Timers.Values))
			{
				timer.FastForward((float)timePassedSinceSave.TotalSeconds);
			}
		}

		void IPersistent.OnLoadSkipped()
		{
			// After a skipped load the shops get fresh entries when PrepareShops runs.
			data = new ShoppingSaveModel();
		}
	}

	/// <summary>
	/// Opens the platform's in-app store for the session.
	/// </summary>
	public class InAppPurchasesProcessor
	{
		[Inject]
		public GalraLio.MyGym.Core.PlatformSpecific.Platform Platform { get; set; }

		/// <summary>
		/// Null until Prepare; each call to Prepare makes a new manager.
		/// </summary>
		public GalraLio.MyGym.Core.IAP.IAPManager Store { get; private set; }

		public void Prepare()
		{
			Store = Platform.CreateInAppManager();
		}
	}
}
