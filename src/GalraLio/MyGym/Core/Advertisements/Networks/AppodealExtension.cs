using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using GalraLio.MyGym.Core.Strange.Signals;

namespace GalraLio.MyGym.Core.Advertisements.Networks
{
    public class AppodealExtension : IAdvertisementNetwork, IRewardedVideoAdListener, IInterstitialAdListener, IPermissionGrantedListener
    {
        public event OnRewardedVideoAvailable onRewardedVideoAvailable;
        
        public event OnInterstitialAvailable onInterstitialAvailable;
        public event OnRewardedVideoWatched onRewardedVideoWatched;

        public Func<bool> IsInterstitialAllowedProvider { get; set; }

        private readonly object _mutex = new object();
        private bool _init;
        private volatile bool _isShowing;
 
        private int _rewardAmount;
        private string _rewardCurrencyName;
        private bool _hasRewardedVideoReward;

        [Inject]
        public GalraLio.MyGym.Core.PlatformSpecific.IAppodealKeyProvider KeyProvider { get; set; }
        [Inject]
        public ApplicationFocusSignal ApplicationFocusSignal { get; set; }

        private Action<ShowResult, int, string, double> _callback;
        
        private readonly bool _autoCaching;
        public AppodealExtension(bool autoCaching = true)
        {
            _init = false;
            _autoCaching = autoCaching;
        }

	    private async void SendToUnityContext(Action action)
	    {
#if !UNITY_EDITOR
		    await AsyncTools.ToMainThread();
#endif
		    action?.Invoke();
	    }

        #region IAdvertisementNetwork implementation

        public void Init(bool canUsePersonalData)
        {
            if (_init) return;

            ApplicationFocusSignal?.TryAddListener(FocusHandler);
            
            Appodeal.setSmartBanners(false);
            Appodeal.initialize(KeyProvider.AppodealKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, canUsePersonalData);

            Appodeal.setRewardedVideoCallbacks(this);
            Appodeal.setInterstitialCallbacks(this);
            _init = true;
            if (_autoCaching)
            {
                RequestRewardedVideo();
                RequestInterstitial();
            }
            Debug.Log("APPODEAL: Inited");
        }

        public void Reset()
        {
#if !MYGYM_RELEASE
            Debug.Log("Reset");
#endif
            _callback = null;
            _hasRewardedVideoReward = false;
        }

        public void UpdateAds()
        {
        }

        public void RequestRewardedVideo()
        {
            if (!IsRewardedVideoAvailable(string.Empty)) Appodeal.cache(Appodeal.REWARDED_VIDEO);
        }

        public bool ShowRewardedVideo(Action<ShowResult, int, string, double> callback, string placement)
        {
            Debug.Log(string.Format("Show Rewarded Video: inited: {0}, isLoaded: {1}.", _init, Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)));

            if (!IsRewardedVideoAvailable(placement) || !TryLock()) return false;
            _callback = callback;
            _hasRewardedVideoReward = false;

            if (string.IsNullOrEmpty(placement))
            {
                Appodeal.show(Appodeal.REWARDED_VIDEO);
            }
            else
            {
                Appodeal.show(Appodeal.REWARDED_VIDEO, placement);
            }

            Debug.Log("Showing Rewarded Video...");
            return true;
        }

        public bool IsRewardedVideoAvailable(string placement)
        {
            return _init && NotShowing && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && (string.IsNullOrEmpty(placement)
                     ? Appodeal.canShow(Appodeal.REWARDED_VIDEO)
                     : Appodeal.canShow(Appodeal.REWARDED_VIDEO, placement));
        }

        public void RequestInterstitial()
        {
            if (!IsInterstitialAvailable(string.Empty))
            {
                Appodeal.cache(Appodeal.INTERSTITIAL);
            }
        }

        public bool IsInterstitialAvailable(string placement)
        {
            return _init && NotShowing && Appodeal.isLoaded(Appodeal.INTERSTITIAL) && (string.IsNullOrEmpty(placement)
                        ? Appodeal.canShow(Appodeal.INTERSTITIAL)
                        : Appodeal.canShow(Appodeal.INTERSTITIAL, placement));
        }

        public bool ShowInterstitial(string placement)
        {
            Debug.Log(string.Format("Show Interstitial: inited: {0}, isLoaded: {1}.", _init, Appodeal.isLoaded(Appodeal.INTERSTITIAL)));

            if (IsInterstitialAllowedProvider?.Invoke() == false) return false;
            if (!IsInterstitialAvailable(placement) || !TryLock()) return false;
            Debug.Log("Showing Interstitial...");
            if (string.IsNullOrEmpty(placement))
            {
                Appodeal.show(Appodeal.INTERSTITIAL);
            }
            else
            {
                Appodeal.show(Appodeal.INTERSTITIAL, placement);
            }

            return true;
        }
        
        #endregion

        public void SetupCurLevel(int level)
        {
            Appodeal.setExtraData("Level", level);
            Debug.Log(string.Format("SetupCurLevel: Level: {0}", level));
        }

        public void SetupInAppsCount(int count)
        {
            bool wasInApps = count > 0;
            Appodeal.setExtraData("WasInApps", wasInApps);
            Debug.Log(string.Format("SetupInAppsCount: WasInApps: {0}", wasInApps));
        }
        
        private bool TryLock()
        {
            lock (_mutex)
            {
                if (!_init || _isShowing) return false;
                _isShowing = true;
                return true;
            }
        }

        private bool NotShowing 
        {
            get
            {
                lock (_mutex)
                {
                    return !_isShowing;
                }
            } 
        }

        private void FocusHandler(bool hasFocus)
        {  
            if (hasFocus) Appodeal.onResume();
        }

        #region IRewardedVideoAdListener
        public void onRewardedVideoLoaded(bool precache)
        {
            Debug.Log("Rewarded Video is loaded.");
            SendToUnityContext(() =>
            {
                onRewardedVideoAvailable?.Invoke();
            });
        }

        public void onRewardedVideoFailedToLoad()
        {
            Debug.Log("Rewarded Video failed to load.");
        }

        public void onRewardedVideoShown()
        {
            Debug.Log("Rewarded Video was shown.");
        }

        public void onRewardedVideoClosed(bool finished)
        {
            Debug.Log(string.Format("Rewarded Video is closed. Finished: {0}", finished));
            var ecpm = Appodeal.getPredictedEcpm(Appodeal.REWARDED_VIDEO);

            if (_hasRewardedVideoReward | finished)
            {
                _hasRewardedVideoReward = true;
                lock (_mutex)
                {
                    _isShowing = false;
                }
                SendToUnityContext(() =>
                {
                    _callback?.Invoke(ShowResult.Finished, Mathf.Max(_rewardAmount, 1), _rewardCurrencyName, ecpm);
                    _callback = null;
                    _hasRewardedVideoReward = false;
 
                    onRewardedVideoWatched?.Invoke();
                });
            }
            else
            {
                lock (_mutex)
                {
                    _isShowing = false;
                }
                SendToUnityContext(() =>
                {
                    _callback?.Invoke(ShowResult.Skipped, 0, _rewardCurrencyName, ecpm);
                    _callback = null;
                    _hasRewardedVideoReward = false; 
                });
            }
            
            if (_autoCaching) RequestRewardedVideo();
        }

        public void onRewardedVideoFinished(double amount, string name)
        {
            Debug.LogFormat("Reward: Name: {0}, Amount: {1}", name, amount);
            _rewardAmount = (int)amount;
            _rewardCurrencyName = "FitBucks";
            _hasRewardedVideoReward = true;
        }
        #endregion

        #region IInterstitialAdListener
        public void onInterstitialLoaded(bool isPrecache)
        {
            Debug.Log("Interstitial is loaded.");
            SendToUnityContext(() =>
            {
                onInterstitialAvailable?.Invoke();
            });
        }

        public void onInterstitialFailedToLoad()
        {
            Debug.Log("Interstitial failed to load.");
        }

        public void onInterstitialShown()
        {
            Debug.Log("Interstitial was shown.");
        }

        public void onInterstitialClosed()
        {
            Debug.Log("Interstitial is closed.");
            lock (_mutex)
            {
                _isShowing = false;
            }
            if (_autoCaching) RequestInterstitial();
        }

        public void onInterstitialClicked()
        {
            Debug.Log("Interstitial is clicked.");
        }
        #endregion

        #region IPermissionGrantedListener
        public void writeExternalStorageResponse(int result)
        {
            Debug.LogFormat("WriteExternalStorageResponse result: {0}.", result);
        }

        public void accessCoarseLocationResponse(int result)
        {
            Debug.LogFormat("AccessCoarseLocationResponse result: {0}.", result);
        }
        #endregion
    }
}
