/*
 * Counts what the player stores, per storable kind, in a save model keyed by the kind's name. The
 * save model is registered with the saver when the object is built. Capacity and upgrade cost are
 * read from the balance data on every access. Capacity is shared by all kinds together, and Add
 * clamps to the free space unless told it may exceed it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Serialization;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Storables
{
	public interface IStorage
	{
		int Capacity { get; }

		Currency CapacityUpgradeCost { get; }

		int CountTotal { get; }

		bool IsFull { get; }

		int Count(StorableType type);

		/// <summary>
		/// Stores up to the free space (all of it with canExceedCapacity); returns how many were
		/// stored.
		/// </summary>
		int Add(StorableType type, int amount, bool canExceedCapacity);

	}

	[SaveComponent("Storage")]
	public class StorageSaveModel : IComponentSave
	{
		/// <summary>
		/// Keyed by StorableType.Name, so two kinds with the same name share one count.
		/// </summary>
		[JsonProperty("items")] public Dictionary<string, int> Items { get; set; } = new Dictionary<string, int>();
	}

	/// <summary>
	/// Counts what the player holds, by kind; capacity and upgrade cost come from the balance data.
	/// </summary>
	public class Storage : IStorage, IPersistent<StorageSaveModel>
	{
		[Inject]
		public ISaver Saver { get; set; }

		private StorageSaveModel data = new StorageSaveModel();

		[PostConstruct]
		public void Construct()
		{
			Saver.Register(this);
		}

		public int Capacity
		{
			get { return DataTables.instance.balanceData.Storage.capacity; }
		}

		public Currency CapacityUpgradeCost
		{
			// A new Currency in Coins is built on each read.
			get { return new Currency(CurrencyType.Coins, DataTables.instance.balanceData.Storage.upgradeCoins); }
		}

		public int CountTotal
		{
			// The sum over all kinds is what is compared with the single capacity.
			get { return data.Items.Values.Sum(); }
		}

		public bool IsFull
		{
			// Also true above capacity, which adds allowed to exceed it can reach.
			get { return CountTotal >= Capacity; }
		}

		public Priority LoadPriority
		{
			get { return Priority.Normal; }
		}

		public int Count(StorableType type)
		{
			int count;
			return data.Items.TryGetValue(type.Name, out count) ? count : 0;
		}

		public int Add(StorableType type, int amount, bool canExceedCapacity)
		{
			// With capacity 100 and 95 stored, adding 10 stores 5; at 120 stored, the free space
			// is -20 and Max makes it 0. A zero or negative amount stores nothing and returns 0,
			// except with canExceedCapacity, where the amount itself is returned.
			var stored = canExceedCapacity ? amount : Math.Max(0, Math.Min(amount, Capacity - CountTotal));
			// A save is scheduled only when something was actually stored.
			if (stored > 0)
			{
				data.Items[type.Name] = Count(type) + stored;
				Saver.ScheduleSave(ScheduledSaveType.SaveSoon);
			}
			return stored;
		}

		void IPersistent.InitDefaultData()
		{
			data = new StorageSaveModel();
		}

		bool IPersistent<StorageSaveModel>.Deserialize(StorageSaveModel model)
		{
			data = model;
			return true;
		}

		StorageSaveModel IPersistent<StorageSaveModel>.Serialize()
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
			data = new StorageSaveModel();
		}
	}
}
