using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.Rewards.Types
{
	public class CurrencyReward : Reward
	{
		public CurrencyReward(Currency currency)
		{
			Currency = currency;
		}

		public Currency Currency { get; private set; }

		public CurrencyType CurrencyType
		{
			get { return Currency.Type; }
		}

		public override RewardType Type
		{
			get { return RewardType.Currency; }
		}

		public override int Amount
		{
			get { return Currency.Amount; }
		}
	}

	/// <summary>
	/// Resources for the storage. Source names where they come from (may be null); with
	/// canExceedCapacity they are stored even beyond the storage's capacity.
	/// </summary>
	public class ResourcesReward : Reward
	{
		public ResourcesReward(StorableType resource, int amount, string source, bool canExceedCapacity)
		{
			Resource = resource;
			amountGiven = amount;
			Source = source;
			CanExceedCapacity = canExceedCapacity;
		}

		private readonly int amountGiven;

		public StorableType Resource { get; private set; }

		public string Source { get; private set; }

		public bool CanExceedCapacity { get; private set; }

		public override RewardType Type
		{
			get { return RewardType.Resources; }
		}

		public override int Amount
		{
			get { return amountGiven; }
		}
	}
}
