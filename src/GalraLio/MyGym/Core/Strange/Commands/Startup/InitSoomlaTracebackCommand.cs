/*
 * Startup command that initializes Soomla Traceback with a user id, preferring the advertising id
 * and falling back to the device unique id. Retain keeps the command alive across the awaited
 * request, and Release ends it. When neither id is available, initialization is skipped with a
 * warning. The analytics platform can retry later with a customer id.
 */
namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	using Analytics.Platforms;
	using System.Threading.Tasks;
	using Debug = GalraLio.Debug;
	using strange.extensions.command.impl;
	using UnityEngine;

	public class InitSoomlaTracebackCommand : Command
	{
		[Inject]
		public SoomlaGlobalContext SoomlaGlobalContext { get; set; }

		public override async void Execute()
		{
			// When already initialized or on an unsupported platform, the command ends
			// synchronously without calling Retain.
			if (SoomlaGlobalContext.IsInitialized || !SoomlaGlobalContext.IsSupported)
				return;

			Retain();

			var userId = await GetAdvertisingIdAsync();
			if (string.IsNullOrEmpty(userId))
			{
				userId = GetDeviceId();
			}

			if (!string.IsNullOrEmpty(userId))
			{
				Debug.Log("Initializing Soomla Traceback...");
				SoomlaGlobalContext.Init(userId);
			}
			else
			{
				Debug.LogWarning("Soomla Traceback will not be initialized, because we cannot provide some User Id to it!");
			}

			Release();
		}

		private static string GetDeviceId()
		{
			var deviceId = SystemInfo.deviceUniqueIdentifier;

			// The unsupported identifier is returned as null, so no shared placeholder becomes the user id.
			Debug.Log(deviceId != SystemInfo.unsupportedIdentifier
				? string.Format("Got valid Device ID ({0}), will use it...", deviceId)
				: "No Unique Device ID available...");

			return deviceId != SystemInfo.unsupportedIdentifier ? deviceId : null;
		}

		private static async Task<string> GetAdvertisingIdAsync()
		{
			var requestIdTcs = new TaskCompletionSource<string>();
			// The callback completes the task source with whatever id it receives, possibly null
			// or empty, and Execute treats an empty id as missing.
			var requestStarted = Application.RequestAdvertisingIdentifierAsync(
				delegate(string advertisingId, bool trackingEnabled, string error)
				{
					Debug.Log(string.Format("Request for Advertising ID completed. Advertising ID: {0}, Tracking enabled: {1}, Error: '{2}'.",
						advertisingId, trackingEnabled, error));
					requestIdTcs.SetResult(advertisingId);
				}
			);

			// When the request is not started, nothing is awaited, and the null result sends
			// Execute to the device id.
			if (requestStarted)
			{
				return await requestIdTcs.Task;
			}

			Debug.Log("Request for Advertising ID not performed, will use fallback mechanism (Device ID)...");
			return null;
		}
	}
}
