/*
 * Supplies the editor's platform settings: an editor in-app store, Facebook as the only social
 * network and fixed key strings. The store URL is a message rather than an address, and OpenStore
 * passes it straight to Application.OpenURL.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.IAP;
using GalraLio.MyGym.Core.Social.Networks;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public class EditorPlatform : Platform
	{
		protected override string StoreUrl => "Not available in editor";

		public override IAPManager CreateInAppManager()
		{
			return new EditorInAppStore();
		}


		public override List<SocialNetwork> Networks
		{
			get { return new List<SocialNetwork>() {new FacebookNetwork()}; }
		}
		
		public override string GameAnalyticsGameKey => string.Empty;
		public override string GameAnalyticsGameSecret => string.Empty;

		public override string DevToDevKey => "Dummy";
		public override string DevToDevSecret => "Dummy";
		public override string UnityAdsId => "UNITY_ADS_GAME_ID";
		public override string AppodealKey => string.Empty;
	}
}
