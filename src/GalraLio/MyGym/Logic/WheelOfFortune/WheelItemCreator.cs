namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PlayerProfile;

	/// <summary>
	/// Builds one kind of wheel item from its config. Creators are shared and injected before
	/// each use.
	/// </summary>
	public abstract class WheelItemCreator
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		/// <summary>
		/// False when the player has nothing this creator could give.
		/// </summary>
		public virtual bool CanCreate
		{
			get { return true; }
		}

		public abstract WheelItem Create(WheelItemConfig config);

		/// <summary>
		/// Value plus LevelCoefficient per player level, moved at random by up to Dispersion
		/// percent either way, at least 1. Example: value 100, coefficient 10, level 5 and
		/// dispersion 20 give 120 to 180.
		/// </summary>
		protected int CalculateAmount(WheelItemConfig config)
		{
			var amount = config.Value + config.LevelCoefficient * PlayerProfile.level;
			var spread = UnityEngine.Random.Range(-config.Dispersion, config.Dispersion + 1) / 100f;
			return Math.Max(1, (int)Math.Round(amount * (1 + spread)));
		}

		protected static T RandomFrom<T>(IEnumerable<T> items)
		{
			var list = items.ToList();
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
