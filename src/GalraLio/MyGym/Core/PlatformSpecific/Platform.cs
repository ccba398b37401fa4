/*
 * Serves as the base for per-platform settings, and one object implements the store-opening,
 * analytics key, ad ID and social network provider interfaces. Subclasses supply the store URL,
 * the in-app manager and the keys, and OpenStore opens the subclass's URL. Networks returns a new
 * list on each read, empty unless a subclass overrides it.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.Advertisements;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.IAP;
using GalraLio.MyGym.Core.Social.Networks;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public abstract class Platform : IStoreOpener,
		IGameAnalyticsKeysProvider,
		IUnityAdsIdProvider,
		IAppodealKeyProvider,
		ISocialNetworksProvider,
		IDevToDevKeysProvider
	{
		protected abstract string StoreUrl { get; }
		public abstract IAPManager CreateInAppManager();

		public void OpenStore()
		{
			UnityEngine.Application.OpenURL(StoreUrl);
		}

		public abstract string GameAnalyticsGameKey { get; }
		public abstract string GameAnalyticsGameSecret { get; }
		public abstract string DevToDevKey { get; }
		public abstract string DevToDevSecret { get; }
		public abstract string UnityAdsId { get; }
		public abstract string AppodealKey { get; }

		public virtual void MarkFileAsNonBackUpable(string path)
		{
			// Empty by default.
		}

		public virtual List<SocialNetwork> Networks
		{
			get { return new List<SocialNetwork>(); }
		}
	}
}
