/*
 * Initializes Soomla Traceback once, and only on Android or iOS devices outside the editor; Init
 * calls after a success do nothing.
 */
namespace GalraLio.MyGym.Core.Analytics.Platforms
{
	using Soomla.Traceback;
	using UnityEngine;

	public class SoomlaGlobalContext
	{
		private readonly string AppKey = "YOUR_SOOMLA_APP_KEY";

		public bool IsSupported
		{
			get
			{
				var platform = Application.platform;
				var isEditor = Application.isEditor;
				return !isEditor && (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer);
			}
		}

		public bool IsInitialized
		{
			get; private set;
		}

		public void Init(string userId)
		{
			if (!IsSupported)
				return;

			if (IsInitialized)
				return;

			SoomlaTraceback.Initialize(AppKey, userId);
			// This is set only after Initialize returns, so if Initialize throws, the flag stays
			// false and a later Init can try again.
			IsInitialized = true;
		}
	}
}
