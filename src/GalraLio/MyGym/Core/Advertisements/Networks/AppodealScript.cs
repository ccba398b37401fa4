/*
 * Wraps the Appodeal SDK as an ad network offering interstitial and rewarded video ads. The SDK
 * listener callbacks only set flags under a lock: loaded flags, the showing flag, and a pending
 * reward with its amount. UpdateAds is polled by the caller. It reads and clears those flags and
 * raises the public events and the stored show callback, so subscribers are notified inside
 * UpdateAds rather than inside the SDK callbacks. Init must run first; until then the show methods
 * return false, the request methods do nothing, and UpdateAds only clears flags.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System;
using GalraLio;
using GalraLio.MyGym.Core.PlatformSpecific;
using UnityEngine;
using UnityEngine.Advertisements;

namespace GalraLio.MyGym.Core.Advertisements.Networks
{
    public class AppodealScript : IAdvertisementNetwork, IRewardedVideoAdListener, IInterstitialAdListener, IPermissionGrantedListener
    {
        /// <summary>
        /// Must be assigned before Init, which reads AppodealKey from it to initialize the SDK.
        /// </summary>
        [Inject]
        public IAppodealKeyProvider KeyProvider { get; set; }

        /// <summary>
        /// Set by ShowRewardedVideo when a show starts, invoked by UpdateAds when a reward is
        /// pending, and cleared by Reset and at the start of every ShowRewardedVideo call.
        /// </summary>
        private Action<ShowResult, int, string> callback = null;
        /// <summary>
        /// True from a successful show call until the ad closes or finishes; while true, both
        /// caching requests return without asking the SDK for a new ad.
        /// </summary>
        private bool isShowing = false;

        private int rewardAmount = 0;
        private string rewardCurrencyName = null;
        /// <summary>
        /// Written by the SDK callbacks and consumed by UpdateAds, which clears each flag as it
        /// raises the matching event, so one load or reward produces one notification.
        /// </summary>
        private bool hasRewardedVideoReward = false;
        private bool isRewardedVideoLoaded = false;
        private bool isInterstitialLoaded = false;

        /// <summary>
        /// Событие показа рекламы.
        /// </summary>
        public event OnRewardedVideoAvailable onRewardedVideoAvailable;

        public event OnInterstitialAvailable onInterstitialAvailable;

        /// <summary>
        /// Событие окончания просмотра рекламы.
        /// </summary>
        public event OnRewardedVideoWatched onRewardedVideoWatched;

        /// <summary>
        /// Guards Init so the SDK is initialized and the listeners are registered at most once per
        /// instance.
        /// </summary>
        private bool inited = false;

        /// <summary>
        /// Is Interstitial Allowed Provider
        /// </summary>
        public Func<bool> IsInterstitialAllowedProvider { get; set; }

        public AppodealScript()
        {
            inited = false;
        }

        #region Video Callbacks
        /// <summary>
        /// Only records the load; onRewardedVideoAvailable is raised later, on the next UpdateAds
        /// call.
        /// </summary>
        void IRewardedVideoAdListener.onRewardedVideoLoaded(bool precache)
        {
            lock (this)
            {
                Debug.Log("Rewarded Video is loaded.");
                this.isRewardedVideoLoaded = true;
            }
        }

        void IRewardedVideoAdListener.onRewardedVideoFailedToLoad()
        {
            Debug.Log("Rewarded Video failed to load.");
        }

        void IRewardedVideoAdListener.onRewardedVideoShown()
        {
            Debug.Log("Rewarded Video was shown.");
        }

        /// <summary>
        /// Only clears the showing state; a video closed with finished false never sets
        /// hasRewardedVideoReward, so the caller's callback is not invoked.
        /// </summary>
        void IRewardedVideoAdListener.onRewardedVideoClosed(bool finished)
        {
            lock (this)
            {
                this.isShowing = false;
                Debug.Log("Rewarded Video is closed. Finished: " + finished);
            }
        }

        /// <summary>
        /// The reward amount is truncated by the int cast, so 2.7 becomes 2. The currency name is
        /// fixed and ignores the name argument. UpdateAds later raises the amount to at least 1, so
        /// an amount of 0.4 is delivered as 1.
        /// </summary>
        void IRewardedVideoAdListener.onRewardedVideoFinished(double amount, string name)
        {
            lock (this)
            {
                Debug.Log("Reward: Name: " + name + ", Amount: " + amount);
                this.rewardAmount = (int)amount;
                this.rewardCurrencyName = "FitBucks";
                this.isShowing = false;
                this.hasRewardedVideoReward = true;
            }
        }
        #endregion

        #region Interstitial Callbacks
        void IInterstitialAdListener.onInterstitialLoaded(bool isPrecache)
        {
            lock (this)
            {
                Debug.Log("Interstitial is loaded.");
                this.isInterstitialLoaded = true;
            }
        }

        void IInterstitialAdListener.onInterstitialFailedToLoad()
        {
            Debug.Log("Interstitial failed to load.");
        }

        void IInterstitialAdListener.onInterstitialShown()
        {
            Debug.Log("Interstitial was shown.");
        }

        void IInterstitialAdListener.onInterstitialClosed()
        {
            Debug.Log("Interstitial is closed.");
            this.isShowing = false;
        }

        void IInterstitialAdListener.onInterstitialClicked()
        {
            Debug.Log("Interstitial is clicked.");
        }
        #endregion

        #region Main API
        /// <summary>
        /// Only the first call has effect, so a later call with a different canUsePersonalData is
        /// ignored. Both ad types are combined into one bitmask, and the listeners are registered
        /// after initialize.
        /// </summary>
        void IAdvertisementNetwork.Init(bool canUsePersonalData)
        {
            if (!inited)
            {
                Appodeal.setSmartBanners(false);

                int adTypes = (int)(AppodealAdType.Interstitial | AppodealAdType.RewardedVideo);
                Appodeal.initialize(KeyProvider.AppodealKey, adTypes, canUsePersonalData);

                Appodeal.setRewardedVideoCallbacks(this);
                Appodeal.setInterstitialCallbacks(this);

                inited = true;
                Debug.Log("APPODEAL: Inited");
            }
        }

        /// <summary>
        /// Drops the stored callback and any reward not yet delivered by UpdateAds, so that reward
        /// is never reported.
        /// </summary>
        void IAdvertisementNetwork.Reset()
        {
            this.callback = null;
            this.hasRewardedVideoReward = false;
        }

        /// <summary>
        /// Before Init, pending flags are discarded. Once Init has run, the reward is delivered
        /// first, then the availability events, all under the same lock as the SDK callbacks.
        /// </summary>
        void IAdvertisementNetwork.UpdateAds()
        {
            if (!inited)
            {
                hasRewardedVideoReward = false;
                isRewardedVideoLoaded = false;
                isInterstitialLoaded = false;
            }
            else
            {
                lock (this)
                {
                    if (hasRewardedVideoReward)
                    {
                        hasRewardedVideoReward = false;
                        onRewardedVideoWatched?.Invoke();
                        // Reports the reward with a minimum amount of 1; for example, a recorded
                        // amount of 0 is reported as 1, and 5 is reported as 5.
                        callback?.Invoke(ShowResult.Finished, Mathf.Max(rewardAmount, 1), rewardCurrencyName);
                    }

                    if (isRewardedVideoLoaded)
                    {
                        isRewardedVideoLoaded = false;
                        onRewardedVideoAvailable?.Invoke();
                    }

                    if (isInterstitialLoaded)
                    {
                        isInterstitialLoaded = false;
                        onInterstitialAvailable?.Invoke();
                    }
                }
            }
        }

        void IAdvertisementNetwork.RequestRewardedVideo()
        {
            RequestRewardedVideoInternal();
        }

        /// <summary>
        /// Returns true only when a show call was issued. The caller's four-argument callback is
        /// adapted to the three-argument field, and the fourth argument is always passed as 0.
        /// </summary>
        bool IAdvertisementNetwork.ShowRewardedVideo(Action<ShowResult, int, string, double> callback, string placement)
        {
            Debug.Log(string.Format("Show Rewarded Video: inited: {0}, isLoaded: {1}.",
                inited,
                Appodeal.isLoaded(AppodealAdType.RewardedVideo)));

            if (!inited)
            {
                return false;
            }

            // Cleared before the availability check, so a failed show leaves no callback from an
            // earlier request that could fire on a later reward.
            this.callback = null;
            // With a null placement, the placement-free canShow overload is used; the same rule
            // applies to the show call below.
            if (Appodeal.isLoaded(AppodealAdType.RewardedVideo) &&
                (placement != null ? Appodeal.canShow(AppodealAdType.RewardedVideo, placement) : Appodeal.canShow(AppodealAdType.RewardedVideo)))
            {
                this.callback = (result, amount, name) => callback(result, amount, name, 0);
                isShowing = true;

                if (placement == null)
                {
                    Appodeal.show(AppodealAdType.RewardedVideo);
                }
                else
                {
                    Appodeal.show(AppodealAdType.RewardedVideo, placement);
                }
                Debug.Log("Showing Rewarded Video...");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the show methods, this does not check inited and asks the SDK directly.
        /// </summary>
        bool IAdvertisementNetwork.IsRewardedVideoAvailable(string placement)
        {
            return Appodeal.isLoaded(AppodealAdType.RewardedVideo) && (placement != null ? Appodeal.canShow(AppodealAdType.RewardedVideo, placement) : Appodeal.canShow(AppodealAdType.RewardedVideo));
        }

        /// <summary>
        /// Skips caching when not initialized, when an interstitial is already loaded, or while any
        /// ad is showing.
        /// </summary>
        void IAdvertisementNetwork.RequestInterstitial()
        {
            if (!inited || Appodeal.isLoaded(AppodealAdType.Interstitial) || isShowing)
            {
                return;
            }

            Appodeal.cache(AppodealAdType.Interstitial);
        }

        bool IAdvertisementNetwork.IsInterstitialAvailable(string placement)
        {
            return Appodeal.isLoaded(AppodealAdType.Interstitial) && (placement != null ? Appodeal.canShow(AppodealAdType.Interstitial, placement) : Appodeal.canShow(AppodealAdType.Interstitial));
        }

        /// <summary>
        /// Returns true only when a show call was issued. isShowing is cleared again by
        /// onInterstitialClosed.
        /// </summary>
        bool IAdvertisementNetwork.ShowInterstitial(string placement)
        {
            Debug.Log(string.Format("Show Interstitial: inited: {0}, isLoaded: {1}.",
                inited,
                Appodeal.isLoaded(AppodealAdType.Interstitial)));

            if (!inited)
            {
                return false;
            }

            // Consulted only after initialization, so the provider must be assigned by then;
            // returning false blocks the show even when an ad is loaded.
            bool isAllowed = IsInterstitialAllowedProvider();
            if (!isAllowed)
            {
                return false;
            }

            if (Appodeal.isLoaded(AppodealAdType.Interstitial) &&
                (placement != null ? Appodeal.canShow(AppodealAdType.Interstitial, placement) : Appodeal.canShow(AppodealAdType.Interstitial)))
            {
                isShowing = true;

                if (placement == null)
                {
                    Appodeal.show(AppodealAdType.Interstitial);
                }
                else
                {
                    Appodeal.show(AppodealAdType.Interstitial, placement);
                }

                Debug.Log("Showing Interstitial...");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes the level to the SDK as extra data under the key "Level".
        /// </summary>
        void IAdvertisementNetwork.SetupCurLevel(int level)
        {
            Appodeal.setExtraData("Level", level);
            Debug.Log(string.Format("SetupCurLevel: Level: {0}", level));
        }

        void IAdvertisementNetwork.SetupInAppsCount(int count)
        {
            // Only whether any purchases happened is sent, so a count of 3 becomes true and 0
            // becomes false.
            bool wasInApps = count > 0;
            Appodeal.setExtraData("WasInApps", wasInApps);
            Debug.Log(string.Format("SetupInAppsCount: WasInApps: {0}", wasInApps));
        }

        /// <summary>
        /// Called when write External Storage response is received.
        /// </summary>
        void IPermissionGrantedListener.writeExternalStorageResponse(int result)
        {
            Debug.LogFormat("WriteExternalStorageResponse result: {0}.", result);
        }

        /// <summary>
        /// Called when access Coarse Location response is received.
        /// </summary>
        void IPermissionGrantedListener.accessCoarseLocationResponse(int result)
        {
            Debug.LogFormat("AccessCoarseLocationResponse result: {0}.", result);
        }
        #endregion

        /// <summary>
        /// Applies the same guards as RequestInterstitial to the rewarded video type: not
        /// initialized, already loaded, or an ad showing.
        /// </summary>
        private void RequestRewardedVideoInternal()
        {
            if (!inited || Appodeal.isLoaded(AppodealAdType.RewardedVideo) || isShowing)
            {
                return;
            }

            Appodeal.cache(AppodealAdType.RewardedVideo);
        }
    }
}
