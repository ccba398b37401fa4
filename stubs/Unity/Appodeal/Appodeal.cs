// Stand-in for the Appodeal ads SDK (a device service): Appodeal (static API with the int ad-type
// constants and AppodealAdType overloads) and the listener interfaces. No ad network is reached:
// initialize() enables the requested ad types; cache() makes an ad of an enabled type "loaded" and
// reports it to the listener (failed-to-load for a type not enabled); show() uses the loaded ad up
// and plays a simulated view the user watches to the end (unless WatchToEnd is off), reported at the
// next frame from the SDK's own thread: shown, then (rewarded video) finished with a reward of 1, then
// closed. Everything is logged; state is kept in the static class.
using System.Collections.Generic;
using System.Threading.Tasks;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(bool precache);
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoClosed(bool finished);
	}

	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool isPrecache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface IPermissionGrantedListener
	{
		void writeExternalStorageResponse(int result);
		void accessCoarseLocationResponse(int result);
	}
}

namespace AppodealAds.Unity.Api
{
	[System.Flags]
	public enum AppodealAdType { Interstitial = 1, RewardedVideo = 2 }

	public static class Appodeal
	{
		public const int INTERSTITIAL = (int)AppodealAdType.Interstitial;
		public const int REWARDED_VIDEO = (int)AppodealAdType.RewardedVideo;

		static int enabledTypes, loadedTypes;
		static readonly object gate = new object();

		/// <summary>Whether the user watches a rewarded video to the end (false: closes it early, unrewarded).</summary>
		public static bool WatchToEnd = true;
		static IRewardedVideoAdListener rewardedListener;
		static IInterstitialAdListener interstitialListener;

		public static readonly Dictionary<string, object> ExtraData = new Dictionary<string, object>();

		public static void initialize(string appKey, int adTypes, bool hasConsent)
		{
			enabledTypes |= adTypes;
			Debug.Log($"Appodeal: initialized with key '{appKey}' for types {adTypes} (consent: {hasConsent}).");
		}

		public static void setSmartBanners(bool value) => Debug.Log($"Appodeal: smart banners {value}.");
		public static void setExtraData(string key, int value) => SetExtra(key, value);
		public static void setExtraData(string key, bool value) => SetExtra(key, value);
		static void SetExtra(string key, object value)
		{
			ExtraData[key] = value;
			Debug.Log($"Appodeal: extra data {key} = {value}.");
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedListener = listener;
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;

		public static void onResume() => Debug.Log("Appodeal: resumed.");

		/// <summary>No bids are made by the stand-in network, so no price is predicted.</summary>
		public static double getPredictedEcpm(int adType) => 0;

		public static void cache(AppodealAdType adType) => cache((int)adType);
		public static void cache(int adType)
		{
			var ok = (enabledTypes & adType) == adType;
			if (ok) lock (gate) loadedTypes |= adType;
			Debug.Log($"Appodeal: cache {adType}: {(ok ? "loaded" : "not initialized for this type")}.");
			if ((adType & REWARDED_VIDEO) != 0)
				if (ok) rewardedListener?.onRewardedVideoLoaded(false); else rewardedListener?.onRewardedVideoFailedToLoad();
			if ((adType & INTERSTITIAL) != 0)
				if (ok) interstitialListener?.onInterstitialLoaded(false); else interstitialListener?.onInterstitialFailedToLoad();
		}

		public static bool isLoaded(AppodealAdType adType) => isLoaded((int)adType);
		public static bool isLoaded(int adType) => (loadedTypes & adType) == adType;

		/// <summary>Every placement may show a loaded ad.</summary>
		public static bool canShow(AppodealAdType adType) => isLoaded((int)adType);
		public static bool canShow(AppodealAdType adType, string placement) => isLoaded((int)adType);
		public static bool canShow(int adType) => isLoaded(adType);
		public static bool canShow(int adType, string placement) => isLoaded(adType);

		public static bool show(AppodealAdType adType) => show((int)adType, "default");
		public static bool show(AppodealAdType adType, string placement) => show((int)adType, placement);
		public static bool show(int adType) => show(adType, "default");
		public static bool show(int adType, string placement)
		{
			lock (gate)
			{
				if (!isLoaded(adType)) return false;
				loadedTypes &= ~adType;
			}
			var watched = WatchToEnd;
			Debug.Log($"Appodeal: showing ad {adType} at placement '{placement}'; the user watches it {(watched ? "to the end" : "in part")}.");
			// As on a device, the view's events come after show() has returned (next frame), from the SDK's thread.
			PlayerLoop.context.Post(_ => Task.Run(() =>
			{
				if (adType == REWARDED_VIDEO)
				{
					rewardedListener?.onRewardedVideoShown();
					if (watched) rewardedListener?.onRewardedVideoFinished(1, "reward");
					rewardedListener?.onRewardedVideoClosed(watched);
				}
				else
				{
					interstitialListener?.onInterstitialShown();
					interstitialListener?.onInterstitialClosed();
				}
			}), null);
			return true;
		}
	}
}
