using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
	public enum RewardType
	{
		Currency,
		Resources,
	}

	/// <summary>
	/// Something the player receives; shown as RewardPrefix + Amount (e.g. "+100").
	/// </summary>
	public abstract class Reward
	{
		public abstract RewardType Type { get; }

		public abstract int Amount { get; }

		public virtual string RewardPrefix
		{
			get { return "+"; }
		}
	}

	/// <summary>
	/// A screen position, or none (Empty).
	/// </summary>
	public struct OptionalPosition
	{
		public static readonly OptionalPosition Empty = new OptionalPosition();

		public OptionalPosition(Vector3 position)
		{
			HasValue = true;
			Position = position;
		}

		public bool HasValue { get; private set; }

		public Vector3 Position { get; private set; }
	}

	/// <summary>
	/// A reward and where its particles fly from and its explosion shows, if anywhere.
	/// </summary>
	public class RewardOptions
	{
		public Reward Reward { get; set; }

		public OptionalPosition Particles { get; set; }

		public OptionalPosition Explosion { get; set; }
	}

	public interface IRewarder
	{
		void GiveReward(RewardOptions options);
	}
}
