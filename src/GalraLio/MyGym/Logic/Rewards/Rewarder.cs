/*
 * Picks the receiver by the reward's runtime class. A reward that is neither a currency nor a
 * resource changes no state but still gets its visuals. The particles and the explosion are
 * checked separately, so both can play for one reward.
 */
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rewards.Types;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.View.Rewards;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
	/// <summary>
	/// Gives rewards at once (currencies to the profile, resources to the storage), then shows the
	/// particles and the explosion the options ask for.
	/// </summary>
	public class Rewarder : IRewarder
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public IStorage Storage { get; set; }

		[Inject]
		public IVisualRewarder VisualRewarder { get; set; }

		public void GiveReward(RewardOptions options)
		{
			var reward = options.Reward;
			var currency = reward as CurrencyReward;
			if (currency != null)
			{
				PlayerProfile.Add(currency.Currency);
			}

			var resources = reward as ResourcesReward;
			if (resources != null)
			{
				// Storage may take less than asked. Example: with 6 free places and 10 resources,
				// 6 are stored and the warning reads "6 of 10".
				var added = Storage.Add(resources.Resource, resources.Amount, resources.CanExceedCapacity);
				if (added < resources.Amount)
				{
					// Only a warning is logged; the part that did not fit is not kept anywhere by
					// this method.
					Debug.LogWarning(string.Format("Storage is full: {0} of {1} {2} from {3} were stored",
						added, resources.Amount, resources.Resource, resources.Source));
				}
			}

			if (options.Particles.HasValue)
			{
				// The second argument is passed as null here.
				VisualRewarder.GiveRewardWithParticles(options, null);
			}
			if (options.Explosion.HasValue)
			{
				VisualRewarder.ShowParticlesExplosion(reward, options.Explosion.Position);
			}
		}
	}
}
