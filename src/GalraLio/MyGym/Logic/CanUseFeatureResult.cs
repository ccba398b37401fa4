namespace GalraLio.MyGym.Logic
{
	/// <summary>
	/// A feature facade's answer to "may the player use this now"; Level is the player level the
	/// feature waits for when Type is LockedNeededLevel.
	/// </summary>
	public class CanUseFeatureResult
	{
		public enum ResultType
		{
			CanUse,
			Success,
			NotUsed,
			AvailableForUnlock,
			Pending,
			LockedNeededLevel,
			DependencyLocked,
		}

		public CanUseFeatureResult(ResultType type, int level = 0)
		{
			Type = type;
			Level = level;
		}

		public ResultType Type { get; private set; }

		public int Level { get; private set; }

		public bool CanUse
		{
			get { return Type == ResultType.CanUse || Type == ResultType.Success; }
		}

		/// <summary>
		/// CanUse from unlockLevel on, LockedNeededLevel (with that level) below it.
		/// </summary>
		public static CanUseFeatureResult ForLevel(int playerLevel, int unlockLevel)
		{
			return playerLevel >= unlockLevel
				? new CanUseFeatureResult(ResultType.CanUse)
				: new CanUseFeatureResult(ResultType.LockedNeededLevel, unlockLevel);
		}
	}
}
