using System;

namespace GalraLio.MyGym.Core.Advertisements
{
	/// <summary>
	/// Ad events for views that live outside the context; LogicAdvertisements raises them.
	/// </summary>
	public class Advertisements
	{
		public static readonly Advertisements instance = new Advertisements();

		public event OnRewardedVideoAvailable onRewardedVideoAvailable;

		/// <summary>
		/// Whether an ad can be shown may have changed.
		/// </summary>
		public event Action UpdateAdverticementEnabled_Callback;

		public void RewardedVideoAvailable()
		{
			onRewardedVideoAvailable?.Invoke();
		}

		public void UpdateAdverticementEnabled()
		{
			UpdateAdverticementEnabled_Callback?.Invoke();
		}
	}
}
