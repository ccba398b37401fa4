/*
 * Tags the Soomla Traceback user as a paying one once the controller reports at least one in-app
 * purchase. If Traceback is not yet initialized when the purchase count arrives, the tag is
 * deferred. The customer id event then retries initialization with the customer id plus the
 * platform name. On success it adds the deferred tag.
 */
namespace GalraLio.MyGym.Core.Analytics.Platforms
{
	using System.Collections.Generic;
	using Soomla.Traceback;
	using System.Threading.Tasks;
	using UnityEngine;
	using Debug = GalraLio.Debug;

	public sealed class SoomlaTracebackPlatform : IAnalyticsPlatform
	{
		private bool payingUserTrackPending;
		private bool payingUserTracked;
		[Inject] public SoomlaGlobalContext SoomlaGlobalContext { get; set; }

		public SoomlaTracebackPlatform(IAnalyticsPlatformController controller) {
			controller.onSetCustomerId += OnSetCustomerId;
			controller.onSetInAppsCountEvent += OnSetInAppsCountEvent;
		}

		Task<bool> IAnalyticsPlatform.InitAsync() {
			return Task.FromResult(true);
		}

		private void OnSetCustomerId(string id) {
			if (!SoomlaGlobalContext.IsInitialized && SoomlaGlobalContext.IsSupported && !string.IsNullOrEmpty(id)) {
				// For example, id 42 on Android gives "42.Android".
				var userId = string.Format("{0}.{1}", id, Application.platform.ToString());
				Debug.Log(string.Format("Initializing Soomla Traceback. 2nd try, using our User Id: '{0}'...", userId));
				SoomlaGlobalContext.Init(userId);
				if (SoomlaGlobalContext.IsInitialized) {
					if (payingUserTrackPending) {
						TrackPayingUser();
						payingUserTrackPending = false;
					}
				}
			}
		}

		private void OnSetInAppsCountEvent(int count) {
			if (count > 0) {
				if (SoomlaGlobalContext.IsInitialized) {
					TrackPayingUser();
				} else {
					payingUserTrackPending = true;
				}
			}
		}

		private void TrackPayingUser() {
			// Keeps the tag from being added twice when both the count event and the deferred path
			// reach this method.
			if (payingUserTracked)
				return;

			SoomlaTraceback.AddTags(new List<string> { "WasInApps" });
			payingUserTracked = true;
		}
	}
}
