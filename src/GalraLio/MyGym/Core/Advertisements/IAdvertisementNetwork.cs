using System;
using UnityEngine.Advertisements;

namespace GalraLio.MyGym.Core.Advertisements
{
	/// <summary>
	/// An ad network. The rewarded video callback gets the result, the reward amount and currency
	/// name, and the network's eCPM.
	/// </summary>
	public interface IAdvertisementNetwork
	{
		event OnRewardedVideoAvailable onRewardedVideoAvailable;
		event OnInterstitialAvailable onInterstitialAvailable;
		event OnRewardedVideoWatched onRewardedVideoWatched;

		/// <summary>
		/// Asked before each interstitial.
		/// </summary>
		Func<bool> IsInterstitialAllowedProvider { get; set; }

		void Init(bool canUsePersonalData);
		void Reset();
		void UpdateAds();

		void RequestRewardedVideo();
		bool IsRewardedVideoAvailable(string placement);
		bool ShowRewardedVideo(Action<ShowResult, int, string, double> callback, string placement);

		void RequestInterstitial();
		bool IsInterstitialAvailable(string placement);
		bool ShowInterstitial(string placement);

		void SetupCurLevel(int level);
		void SetupInAppsCount(int count);
	}
}
