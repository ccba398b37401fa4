/*
 * Holds the player's level and currency amounts in one save model, registered with the saver when
 * the object is built. Add and TrySpend change amounts in place and schedule a save soon after.
 * Prices are compared per currency after their parts are summed. Without a loaded save, the
 * starting level and purse come from the balance data's profile table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.PlayerProfile.Facade;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Items;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.PlayerProfile
{
	public interface IPlayerProfileManager
	{
		int level { get; }

		int GetAmount(CurrencyType type);

		void Add(Currency currency);

		/// <summary>
		/// Whether the whole price is affordable; with notify set, a shortfall also raises
		/// OnNotEnoughMoney, otherwise it is a check only.
		/// </summary>
		bool CanSpend(ItemPrice price, bool notify);

		/// <summary>
		/// Takes the price if it is affordable.
		/// </summary>
		bool TrySpend(ItemPrice price);

		event NotEnoughMoneyEvent OnNotEnoughMoney;
	}

	[SaveComponent("PlayerProfile")]
	public class PlayerProfileSaveModel : IComponentSave
	{
		[JsonProperty("level")] public int Level { get; set; }

		[JsonProperty("currencies")]
		public Dictionary<CurrencyType, int> Currencies { get; set; } = new Dictionary<CurrencyType, int>();
	}

	/// <summary>
	/// The player's level and purse, kept in the save.
	/// </summary>
	public class PlayerProfileManager : IPlayerProfileManager, IPersistent<PlayerProfileSaveModel>
	{
		[Inject]
		public ISaver Saver { get; set; }

		/// <summary>
		/// Starts with an empty handler, so it can be raised without a null check; CanSpend always
		/// passes true as its second argument.
		/// </summary>
		public event NotEnoughMoneyEvent OnNotEnoughMoney = (price, spendBucksIfNecessary) => { };

		/// <summary>
		/// Replaced as a whole by Deserialize or InitDefaultData; Serialize hands back this same
		/// instance, not a copy.
		/// </summary>
		private PlayerProfileSaveModel data = new PlayerProfileSaveModel();

		[PostConstruct]
		public void Construct()
		{
			Saver.Register(this);
		}

		public int level
		{
			get { return data.Level; }
		}

		public Priority LoadPriority
		{
			get { return Priority.Normal; }
		}

		public int GetAmount(CurrencyType type)
		{
			int amount;
			// A currency with no entry counts as 0.
			return data.Currencies.TryGetValue(type, out amount) ? amount : 0;
		}

		public void Add(Currency currency)
		{
			// A currency not yet held counts from 0: holding no Bucks, adding 5 stores 5.
			data.Currencies[currency.Type] = GetAmount(currency.Type) + currency.Amount;
			Saver.ScheduleSave(ScheduledSaveType.SaveSoon);
		}

		public bool CanSpend(ItemPrice price, bool notify)
		{
			// All is true on an empty sequence, so a price with no parts is always affordable.
			// Example: parts of 30 and 20 Coins total 50, so holding 40 Coins makes it
			// unaffordable.
			var affordable = Totals(price).All(total => GetAmount(total.Key) >= total.Value);
			if (!affordable && notify)
			{
				OnNotEnoughMoney(price, true);
			}
			return affordable;
		}

		public bool TrySpend(ItemPrice price)
		{
			// The check runs with notify set, so a failed spend raises OnNotEnoughMoney and
			// changes nothing.
			if (!CanSpend(price, true))
			{
				return false;
			}
			// The grouped totals are deducted, so two parts in the same currency are taken
			// together, never checked separately.
			foreach (var total in Totals(price))
			{
				data.Currencies[total.Key] = GetAmount(total.Key) - total.Value;
			}
			Saver.ScheduleSave(ScheduledSaveType.SaveSoon);
			return true;
		}

		private static IEnumerable<KeyValuePair<CurrencyType, int>> Totals(ItemPrice price)
		{
			// Lazy: the grouping runs again on each enumeration, once in CanSpend and once more in
			// TrySpend.
			return price.Parts
				.GroupBy(part => part.Type)
				.Select(group => new KeyValuePair<CurrencyType, int>(group.Key, group.Sum(part => part.Amount)));
		}

		void IPersistent.InitDefaultData()
		{
			var start = DataTables.instance.balanceData.Profile;
			data = new PlayerProfileSaveModel { Level = start.startLevel };
			data.Currencies[CurrencyType.Coins] = start.startCoins;
			data.Currencies[CurrencyType.Bucks] = start.startBucks;
		}

		bool IPersistent<PlayerProfileSaveModel>.Deserialize(PlayerProfileSaveModel model)
		{
			data = model;
			return true;
		}

		PlayerProfileSaveModel IPersistent<PlayerProfileSaveModel>.Serialize()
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
		}

		void IPersistent.OnLoadSkipped()
		{
			((IPersistent)this).InitDefaultData();
		}
	}
}
