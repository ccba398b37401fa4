using System.Threading.Tasks;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.Shop.Items
{
	public enum SkipResult
	{
		Skipped,
		NothingToSkip,
		NotEnoughMoney,
	}

	/// <summary>
	/// Why an item can not be bought now.
	/// </summary>
	public interface ILock
	{
		bool IsLocked { get; }

		bool IsLockedByGymExpand { get; }
	}

	public class NoLock : ILock
	{
		public bool IsLocked
		{
			get { return false; }
		}

		public bool IsLockedByGymExpand
		{
			get { return false; }
		}
	}

	/// <summary>
	/// Locked until the timer runs out.
	/// </summary>
	public class CooldownLock : ILock
	{
		public CooldownLock(TimerFloat timer)
		{
			Timer = timer;
		}

		public TimerFloat Timer { get; private set; }

		public bool IsLocked
		{
			get { return Timer.SecondsToFinish > 0; }
		}

		public bool IsLockedByGymExpand
		{
			get { return false; }
		}
	}

	/// <summary>
	/// Locked until the gym is expanded to the item's level.
	/// </summary>
	public class GymExpandLock : ILock
	{
		public bool IsLocked
		{
			get { return true; }
		}

		public bool IsLockedByGymExpand
		{
			get { return true; }
		}
	}

	public abstract class ShopItem
	{
		public ItemPrice Price { get; set; }

		/// <summary>
		/// State kept for the item in its shop's save; set when the shop is prepared.
		/// </summary>
		public ShopSaveModel SaveModel { get; set; }

		/// <summary>
		/// The running cooldown of the item, or null.
		/// </summary>
		public virtual TimerFloat Cooldown
		{
			get { return null; }
		}
	}

	/// <summary>
	/// An item of the estate types table.
	/// </summary>
	public class EstateShopItem : ShopItem
	{
		public int Id { get; set; }

		public int LevelRequirement { get; set; }
	}

	public class InteriorShopItem : EstateShopItem
	{
		/// <summary>
		/// A T for the config; its Price is the config's resolved price, if resolved.
		/// </summary>
		public static T Prepare<T>(InteriorShopConfig config) where T : InteriorShopItem, new()
		{
			var price = config.PriceConfig != null ? config.PriceConfig.Price : null;
			return new T
			{
				Id = config.Id,
				LevelRequirement = config.LevelRequirement,
				Price = price != null ? price.ToItemPrice() : null,
			};
		}
	}

	public class FloorShopItem : InteriorShopItem
	{
	}

	/// <summary>
	/// A sport resource: bought one at a time into the storage, then locked for its cooldown,
	/// which can be skipped for SkipPrice.
	/// </summary>
	public class SportResourceShopItem : ShopItem
	{
		[Inject]
		public IStorage Storage { get; set; }

		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public IRoomManager RoomManager { get; set; }

		[Inject]
		public ISaver Saver { get; set; }

		public StorableType StorableType { get; set; }

		public int GymExpandLevel { get; set; }

		public int CooldownSeconds { get; set; }

		public ItemPrice SkipPrice { get; set; }

		/// <summary>
		/// How many are in the storage.
		/// </summary>
		public int Count
		{
			get { return Storage.Count(StorableType); }
		}

		public override TimerFloat Cooldown
		{
			get
			{
				TimerFloat timer;
				return SaveModel.Timers.TryGetValue(StorableType.Name, out timer) && timer.SecondsToFinish > 0 ? timer : null;
			}
		}

		public ILock GetLock()
		{
			var gym = RoomManager.Get(RoomType.FitnessRoom);
			if ((gym != null ? gym.ExpandLevel : 0) < GymExpandLevel)
			{
				return new GymExpandLock();
			}
			var cooldown = Cooldown;
			return cooldown != null ? new CooldownLock(cooldown) : new NoLock();
		}

		/// <summary>
		/// Pays and stores one, then starts the cooldown. Fails while locked, with a full storage
		/// or without the money.
		/// </summary>
		public bool TryBuy()
		{
			if (GetLock().IsLocked || Storage.IsFull || !PlayerProfile.TrySpend(Price))
			{
				return false;
			}
			Storage.Add(StorableType, 1, false);
			SaveModel.Timers[StorableType.Name] = new TimerFloat(CooldownSeconds);
			Saver.ScheduleSave(ScheduledSaveType.SaveSoon);
			return true;
		}

		public Task<SkipResult> TrySkipAsync()
		{
			if (Cooldown == null)
			{
				return Task.FromResult(SkipResult.NothingToSkip);
			}
			if (!PlayerProfile.TrySpend(SkipPrice))
			{
				return Task.FromResult(SkipResult.NotEnoughMoney);
			}
			SaveModel.Timers.Remove(StorableType.Name);
			Saver.ScheduleSave(ScheduledSaveType.SaveSoon);
			return Task.FromResult(SkipResult.Skipped);
		}
	}
}
