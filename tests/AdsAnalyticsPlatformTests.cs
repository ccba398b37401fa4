// Ads, analytics and the platform in the running game (real context, Player's scene).
using System;
using System.IO;
using System.Threading;
using AppodealAds.Unity.Api;
using GalraLio.MyGym.Core.Advertisements;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.Analytics.Platforms;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.View.UI;
using Soomla.Traceback;
using UnityEngine;
using Xunit;

public class AdsAnalyticsPlatformTests
{
	/// <summary>
	/// Every ad call in these tests uses this placement name.
	/// </summary>
	const string Placement = "WheelOfFortune";

	[Fact]
	public void RewardedVideoPaysItsCallbackOnTheLoopThread()
	{
		// The game gets the address of a server that has already been disposed, so these ad checks
		// run with no server behind it.
		var binder = GameRun.Start(StoppedServer(), RuntimePlatform.Android).Binder;
		var ads = binder.GetInstance<LogicAdvertisements>();
		Assert.True(GameRun.Logged("Appodeal: initialized with key 'APPODEAL_APP_KEY'"));
		// The test thread drives the frames, so the callback must arrive on this same thread
		// rather than on the SDK's.
		var loop = Thread.CurrentThread;
		bool? watched = null;
		Thread paidOn = null;

		// The callback keeps the result and the thread it ran on, and the two asserts after
		// RunUntil check them.
		Assert.True(ads.ShowRewardedVideo(result => { watched = result; paidOn = Thread.CurrentThread; }, Placement));
		// The loaded interstitial is not available while the video is on screen.
		Assert.False(binder.GetInstance<IAdvertisementNetwork>().IsInterstitialAvailable(Placement));
		Assert.True(GameRun.RunUntil(() => watched != null));
		Assert.True(watched);
		Assert.Same(loop, paidOn);
		Assert.True(GameRun.Logged("Rewarded video Finished: 1 FitBucks"));
		// The network caches the next video and it can be shown again.
		Assert.True(GameRun.RunUntil(() => ads.IsRewardedVideoAvailable(Placement, false)));
	}

	[Fact]
	public void SkippedVideoPaysNothingAndNoVideoStartsBeforeItsResultArrives()
	{
		// With no platform given, GameRun.Start uses its default, and the server is again already
		// disposed.
		var view = GameRun.Start(StoppedServer());
		var ads = view.Binder.GetInstance<LogicAdvertisements>();
		var network = view.Binder.GetInstance<IAdvertisementNetwork>();
		bool? watched = null;
		// Skipped ads end without the reward; the finally block restores the flag, because it is
		// shared by every later test.
		Appodeal.WatchToEnd = false;
		try
		{
			Assert.True(ads.ShowRewardedVideo(result => watched = result, Placement));
			// The ad closes on the SDK's thread, which caches the next one; the result waits for the loop.
			EngineHost.Frame(1f / 30f);
			// The network is asked directly, not the facade, because the next video is cached on
			// the SDK's thread; the wait is capped at 5 seconds.
			Assert.True(SpinWait.SpinUntil(() => network.IsRewardedVideoAvailable(Placement), 5000));
			// The facade still reports no video because the skipped result has not yet been
			// delivered.
			Assert.False(ads.IsRewardedVideoAvailable(Placement));
			// A second request is refused while the first result is pending; if its callback ever
			// ran, its throw would fail the test.
			Assert.False(ads.ShowRewardedVideo(_ => throw new InvalidOperationException(), Placement));
			Assert.True(GameRun.RunUntil(() => watched != null));
		}
		finally { Appodeal.WatchToEnd = true; }
		// A skipped video reports false and the log shows 0 paid.
		Assert.False(watched);
		Assert.True(GameRun.Logged("Rewarded video Skipped: 0"));
	}

	[Fact]
	public void InterstitialIsRefusedWhileATutorialRuns()
	{
		// The server is disposed at the end of the test by the using declaration.
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		var tutorial = view.Binder.GetInstance<LogicTutorial>();
		var network = view.Binder.GetInstance<IAdvertisementNetwork>();

		// Passing null as the placement shows the interstitial on the network directly.
		Assert.True(network.ShowInterstitial(null));
		Assert.False(network.IsRewardedVideoAvailable(Placement)); // loaded, but an ad is on screen
		// The test waits for both conditions together: a running tutorial and an interstitial
		// loaded again.
		Assert.True(GameRun.RunUntil(() => tutorial.IsAnyTutorialRunning && network.IsInterstitialAvailable(null)));
		Assert.False(network.ShowInterstitial(null));
		// Exactly one shown line means the refused call logged no second show.
		Assert.Single(GameRun.Log.FindAll(line => line == "Interstitial was shown."));
	}

	/// <summary>
	/// The three rows cover an Android device with an advertising id, one without an id, and the
	/// editor, where Soomla must stay uninitialised.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, "ad-id-11")]
	[InlineData(RuntimePlatform.Android, "")] // no advertising id: the device id
	[InlineData(RuntimePlatform.LinuxEditor, "ad-id-11")] // not in the editor
	public void AnalyticsStartInitialisesSoomlaOnDevicesAndRecordsEvents(RuntimePlatform platform, string advertisingId)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// Set before the game starts so that analytics reads it; the finally block resets it to
		// null for the tests that follow.
		EngineHost.AdvertisingId = advertisingId;
		try
		{
			var view = GameRun.Start(server.Url, platform);
			Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
			var soomla = view.Binder.GetInstance<SoomlaGlobalContext>();
			Assert.Equal(platform == RuntimePlatform.Android, soomla.IsInitialized);
			if (soomla.IsInitialized)
				Assert.Equal(advertisingId == "" ? SystemInfo.deviceUniqueIdentifier : advertisingId, SoomlaTraceback.UserId);
			Assert.True(GameRun.Logged("Analytics event 'Tutorial Start'"));
		}
		finally { EngineHost.AdvertisingId = null; }
	}

	[Fact]
	public void PayingUserTagWaitsForSoomlasSecondTryAndIsAddedOnce()
	{
		// This test builds the analytics objects itself, without starting the game, so the
		// platform is set directly.
		EngineHost.SetPlatform(RuntimePlatform.Android);
		var analytics = new AnalyticsManager();
		var soomla = new SoomlaGlobalContext();
		// The instance is not kept, so only the effects of its constructor and initialiser count.
		new SoomlaTracebackPlatform(analytics) { SoomlaGlobalContext = soomla };
		// The tags list is static, so entries from earlier tests are cleared first.
		SoomlaTraceback.Tags.Clear();

		// With an empty customer id, one in-app purchase neither initialises Soomla nor adds a
		// tag.
		analytics.SetCustomerId("");
		analytics.SetInAppsCount(1);
		Assert.False(soomla.IsInitialized);
		Assert.Empty(SoomlaTraceback.Tags);

		// Once a real customer id is known, the next in-app count initialises Soomla with id plus
		// platform, and a single tag is added even though two counts were reported.
		analytics.SetCustomerId("cid-11");
		analytics.SetInAppsCount(2);
		Assert.Equal("cid-11.Android", SoomlaTraceback.UserId);
		Assert.Equal(new[] { "WasInApps" }, SoomlaTraceback.Tags);
		EngineHost.SetPlatform(RuntimePlatform.LinuxEditor);
	}

	[Fact]
	public void AndroidDownloadsTheObbAndStartsOnceItIsMounted()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// Disposing it at the end of the test points the game back at the real resources folder.
		using var resources = new ResourcesWithoutCheck();
		var view = GameRun.Start(server.Url, RuntimePlatform.Android);

		// The test waits until some recorded Android call starts with the plugin's launch method.
		Assert.True(GameRun.RunUntil(() => EngineHost.AndroidCalls.Exists(call => call.StartsWith("com.galralio.reloadobbplugin.DummyActivity.Launch"))));
		Assert.True(GameRun.Logged("Main OBB file downloaded"));
		// The game must not start while the check file is missing.
		Assert.False(view.Binder.GetInstance<Game>().HasStarted);
		// Copying the check file back lets the game start.
		resources.Mount();
		Assert.True(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted));
	}

	/// <summary>
	/// Mounted points the data path at an OBB file in the persistent data path; Locked downloads
	/// the OBB and holds it open exclusively.
	/// </summary>
	public enum Obb { Mounted, Locked }

	/// <summary>
	/// The permission dialog appears only for Locked at API level 23 or above, so the 22 row goes
	/// straight to the error; only refusing the permission gives PermissionsDenied.
	/// </summary>
	[Theory]
	[InlineData(Obb.Mounted, 28, false, "CannotContinue")]
	[InlineData(Obb.Locked, 22, false, "CannotContinue")] // permissions come with the install
	[InlineData(Obb.Locked, 28, false, "CannotContinue")] // granted, still unreadable
	[InlineData(Obb.Locked, 28, true, "PermissionsDenied")]
	public void ObbErrorsShowTheirDialogAndQuit(Obb obb, int apiLevel, bool refuse, string error)
	{
		const string read = "android.permission.READ_EXTERNAL_STORAGE";
		// The game is started once, before the paths and permissions change, so that Application's
		// paths exist; Restart then runs it under the new settings.
		GameRun.Start(StoppedServer(), RuntimePlatform.Android);
		using var resources = new ResourcesWithoutCheck();
		// Kept so that the finally block can restore the data path.
		var dataPath = Application.dataPath;
		// Grants are cleared so that every row begins with no permission held.
		AndroidPermissionsManager.Granted.Clear();
		if (refuse) AndroidPermissionsManager.Refused.Add(read);
		EngineHost.AndroidApiLevel = apiLevel;
		FileStream locked = null;
		try
		{
			if (obb == Obb.Mounted) EngineHost.SetPaths(null, null, Path.Combine(Application.persistentDataPath, "main.obb"));
			else
			{
				GooglePlayDownloader.FetchOBB();
				// FileShare.None keeps the game from opening the OBB while this stream is open.
				locked = new FileStream(GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()), FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			}
			var view = GameRun.Restart();
			var dialog = GUIRoot.instance.confirmWnd;
			// 22 is below 23, so that row skips this block, while both rows at 28 take it.
			if (obb == Obb.Locked && apiLevel >= 23)
			{
				Assert.True(GameRun.RunUntil(() => dialog.IsShown));
				Assert.Equal(Loc.Get("AndroidOBB.RequestExternalStoragePermissions.Header"), dialog.Header);
				EngineHost.Click(GameObject.Find("btnOk"));
				// The wait ends when the dialog closes or shows another header, so the permission
				// outcome can be checked next.
				Assert.True(GameRun.RunUntil(() => !dialog.IsShown || dialog.Header != Loc.Get("AndroidOBB.RequestExternalStoragePermissions.Header")));
				Assert.Equal(!refuse, AndroidPermissionsManager.IsPermissionGranted(read));
			}
			Assert.True(GameRun.RunUntil(() => dialog.IsShown));
			Assert.Equal(Loc.Get("AndroidOBBFailed." + error + ".Header"), dialog.Header);
			EngineHost.Click(GameObject.Find("btnOk"));
			Assert.True(GameRun.RunUntil(() => EngineHost.QuitRequested));
			// The store page for the app's identifier is opened only after the CannotContinue
			// error.
			var store = "http://play.google.com/store/apps/details?id=" + Uri.EscapeDataString(Application.identifier);
			Assert.Equal(error == "CannotContinue", EngineHost.OpenedUrls.Contains(store));
			Assert.False(view.Binder.GetInstance<Game>().HasStarted);
		}
		finally
		{
			locked?.Dispose();
			EngineHost.SetPaths(null, null, dataPath);
			EngineHost.AndroidApiLevel = 28;
			AndroidPermissionsManager.Refused.Clear();
		}
	}

	/// <summary>
	/// The using declaration disposes the server before the method returns, so callers get the
	/// address of a server already disposed.
	/// </summary>
	static string StoppedServer()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		return server.Url;
	}

	/// <summary>The game's resources without the check file, as on a device whose OBB isn't mounted;
	/// Mount puts it back, as the engine mounting the OBB.</summary>
	sealed class ResourcesWithoutCheck : IDisposable
	{
		/// <summary>
		/// Captured when the object is built, so Mount and Dispose use the folder in effect at that
		/// moment.
		/// </summary>
		readonly string original = EngineHost.ResourcesFolder;
		/// <summary>
		/// A new folder for each instance keeps parallel or repeated runs apart.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "galralio-tests", Guid.NewGuid().ToString("N"));

		public ResourcesWithoutCheck()
		{
			Directory.CreateDirectory(folder);
			// Every entry except the check file is linked, not copied, so the game sees the real
			// resources without res_check.txt.
			foreach (var entry in Directory.GetFileSystemEntries(original))
				if (Path.GetFileName(entry) != "res_check.txt")
					File.CreateSymbolicLink(Path.Combine(folder, Path.GetFileName(entry)), entry);
			EngineHost.ResourcesFolder = folder;
		}

		/// <summary>
		/// Copying the file from the original folder into the temporary one puts the check file
		/// back.
		/// </summary>
		public void Mount() => File.Copy(Path.Combine(original, "res_check.txt"), Path.Combine(folder, "res_check.txt"));

		public void Dispose() => EngineHost.ResourcesFolder = original;
	}
}
