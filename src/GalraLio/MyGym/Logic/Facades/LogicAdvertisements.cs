using System;
using GalraLio.MyGym.Core.Advertisements;
using UnityEngine.Advertisements;

namespace GalraLio.MyGym.Logic.Facades
{
    /// <summary>
    /// The game's side of the ad network: starts it, shows one rewarded video at a time and lets
    /// interstitials through only while no tutorial runs.
    /// </summary>
    public class LogicAdvertisements
    {
        [Inject]
        public IAdvertisementNetwork Network { get; set; }

        [Inject]
        public ITutorialStateProvider TutorialStateProvider { get; set; }

        private bool isShowing;

        [PostConstruct]
        public void Init()
        {
            Network.IsInterstitialAllowedProvider = () => !TutorialStateProvider.IsAnyTutorialRunning;
            Network.onRewardedVideoAvailable += Advertisements.instance.RewardedVideoAvailable;
            // The game asks for no consent, so personal data may be used.
            Network.Init(true);
            Advertisements.instance.UpdateAdverticementEnabled();
        }

        public bool IsRewardedVideoAvailable(string placement, bool logWarning = true)
        {
            var available = !isShowing && Network.IsRewardedVideoAvailable(placement);
            if (!available && logWarning)
                Debug.LogWarning(string.Format("No rewarded video to show for placement {0}", placement));
            return available;
        }

        /// <summary>
        /// False when no video could be shown. Otherwise the callback gets true once the video was
        /// watched to the end (the network pays at least 1) and false when it was skipped.
        /// </summary>
        public bool ShowRewardedVideo(Action<bool> callback, string placement)
        {
            if (!IsRewardedVideoAvailable(placement))
                return false;

            isShowing = true;
            var shown = Network.ShowRewardedVideo((result, amount, currency, ecpm) =>
            {
                isShowing = false;
                Debug.Log(string.Format("Rewarded video {0}: {1} {2}, eCPM {3}", result, amount, currency, ecpm));
                callback?.Invoke(result == ShowResult.Finished);
                Advertisements.instance.UpdateAdverticementEnabled();
            }, placement);
            if (!shown)
                isShowing = false;
            return shown;
        }
    }
}
