namespace GalraLio.MyGym.Data
{
	public enum SportsmanType
	{
		Beginner,
		Amateur,
		Professional,
		Champion,
	}

	public class SportsmanData
	{
		public string locNameId;
	}

	public class BalanceData
	{
		public EquipmentBalance Equipment;
		public QuestsBalance Quests;
		public AgencyBalance Agency;
		public NotificationsBalance Notifications;
		public ProfileBalance Profile;
		public StorageBalance Storage;

		public class EquipmentBalance
		{
			public int sellMultiplier;
		}

		public class QuestsBalance
		{
			public DailyQuestsBalance DailyQuests;
		}

		public class DailyQuestsBalance
		{
			public int startLevel;
		}

		public class AgencyBalance
		{
			public int startLevel;
		}

		public class NotificationsBalance
		{
			public int[] dailyActiveRemainderDays;
		}

		/// <summary>
		/// What a new player starts with.
		/// </summary>
		public class ProfileBalance
		{
			public int startLevel;
			public int startCoins;
			public int startBucks;
		}

		public class StorageBalance
		{
			public int capacity;
			public int upgradeCoins;
		}
	}

	public class RewardedVideosPlacements
	{
		public WheelOfFortune WheelOfFortune;
	}

	/// <summary>
	/// The wheel's limits: unlock level, ad placement, spins (and views) per cycle and the reset
	/// lock in seconds.
	/// </summary>
	public class WheelOfFortune
	{
		public int MinLevel;
		public string PlacementStr;
		public int Reset;
		public int Views;
	}

	/// <summary>
	/// A sport resource of the default shop: bought one at a time, then locked for cooldown
	/// seconds (skippable for skipPrice); locked until the gym reaches gymExpandLevel.
	/// </summary>
	public class SportResourceConfig
	{
		public string type;
		public int gymExpandLevel;
		public int cooldown;
		public PriceConfig price;
		public PriceConfig skipPrice;
	}

	/// <summary>
	/// Texts of a promo offer (localisation keys), its discount in percent and duration in seconds.
	/// </summary>
	public class PromoPurchases
	{
		public string header;
		public string description;
		public int discount;
		public int duration;
	}
}
