/*
 * Supplies the Android build's platform settings: the Android in-app store, the service keys, a
 * Google Play store page built from the app's identifier, and Facebook and Google Play as social
 * networks.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.IAP;
using GalraLio.MyGym.Core.Social.Networks;
using UnityEngine;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public class AndroidPlatform : Platform
	{
		public override IAPManager CreateInAppManager()
		{
			return new AndroidInAppStore();
		}

		public override string GameAnalyticsGameKey => "GAMEANALYTICS_GAME_KEY";
		public override string GameAnalyticsGameSecret => "GAMEANALYTICS_GAME_SECRET";
		public override string UnityAdsId => "UNITY_ADS_GAME_ID";

		protected override string StoreUrl
		{
			// The identifier is URL-escaped before it goes into the id query parameter, so the
			// link stays well formed.
			get { return string.Format("http://play.google.com/store/apps/details?id={0}", WWW.EscapeURL(Application.identifier)); }
		}

		public override string AppodealKey => "APPODEAL_APP_KEY";
		public override string DevToDevKey => "DEVTODEV_APP_KEY";
		public override string DevToDevSecret => "DEVTODEV_SECRET";

		public override List<SocialNetwork> Networks
		{
			get { return new List<SocialNetwork>() {new FacebookNetwork(), new GooglePlayNetwork()}; }
		}
	}
}
