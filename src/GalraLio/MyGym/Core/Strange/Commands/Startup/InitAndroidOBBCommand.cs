/*
 * On Android, holds startup until resources packed in the OBB expansion file can be loaded.
 * Execute loops: if a marker resource loads, it releases and finishes. Otherwise it inspects the
 * OBB state and either downloads the main file, launches a helper activity so the file gets
 * mounted, requests storage permissions, or shows an error dialog that quits the app. Pause
 * notifications from ApplicationPausedSignal set isPausedNow, which the loop polls to learn when
 * the helper activity or a dialog has returned. The command stays retained throughout, and error
 * paths end through Fail in the dialog's quit callback.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.PlatformSpecific;
using GalraLio.MyGym.Data;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	public class InitAndroidOBBCommand : Command
	{
		
		/// <summary>
		/// A TextAsset that must load from Resources; if it loads, the OBB contents are reachable.
		/// </summary>
		static readonly string resNameToCheckAvailability = "res_check";
		static readonly string[] neededPermissions = new string[] {
			"android.permission.WRITE_EXTERNAL_STORAGE",
			"android.permission.READ_EXTERNAL_STORAGE"
		};

		static readonly string dummyActivityClassName = "com.galralio.reloadobbplugin.DummyActivity";

		enum OBBFileType
		{
			Main,
			Patch,
		}

		/// <summary>
		/// Treated as mounted when the data path itself ends with .obb.
		/// </summary>
		bool IsOBBFileMounted { get { return Application.dataPath.EndsWith(".obb"); } }
		bool IsResourcesAvailable
		{
			get
			{
				var text = Resources.Load<TextAsset>(resNameToCheckAvailability);
				return text != null && text.text != null;
			}
		}

		/// <summary>
		/// May be null, which Execute treats as external storage not being mounted.
		/// </summary>
		string ObbDirectory { get { return GooglePlayDownloader.GetExpansionFilePath(); } }
		/// <summary>
		/// Written by OnApplicationPausedSignal and read by the wait loops in Execute.
		/// </summary>
		bool isPausedNow;

		[Inject]
		public ApplicationPausedSignal ApplicationPausedSignal { get; set; }

		[Inject]
		public IStoreOpener StoreOpener{ get; set; }

		[Inject]
		public QuitFromApp QuitFromApp { get; set; }

		[Inject]
		public View.UI.IModalConfirmWindow ModalConfirmWindow { get; set; }

		public override async void Execute()
		{
			if (Application.platform != RuntimePlatform.Android)
				return;
			
			// Subscribed before the loop so pauses caused by the helper activity or dialogs are
			// tracked; removed after the loop exits.
			ApplicationPausedSignal.AddListener(OnApplicationPausedSignal);
			int androidAPILevel = GetAndroidSDKLevel();

			// Only the success branch calls Release; each failure branch breaks out and leaves the
			// command retained until the error dialog calls Fail.
			Retain();
			// Each pass re-checks from the top; every branch either breaks out or changes the OBB
			// state and then loops again.
			for(;;)
			{
				Debug.Log(string.Format("OS: {0} (API level: {1}). Current application data path: '{2}'.", SystemInfo.operatingSystem, androidAPILevel, Application.dataPath));

				if (IsResourcesAvailable)
				{
					Debug.Log("Resources are seems to be available...");
					Release();
					break;
				}
				else if (IsOBBFileMounted)
				{
					Debug.LogError(string.Format("OBB file is mounted but resources are not available (cannot find mandatory resource named '{0}'). Application must be reinstalled.", resNameToCheckAvailability));
					NotifyUserAboutError("CannotContinue", true);
					break;
				}
				else
				{
					var obbDirectoryPath = ObbDirectory;
					if (obbDirectoryPath == null)
					{
						Debug.LogError("Android external storage directory is not mounted. Cannot continue, it must be mounted first!");
						NotifyUserAboutError("ExternalDirNotMounted", false);
						break;
					}
					else
					{
						var mainObbFilePath = GetOBBFilePath(obbDirectoryPath, OBBFileType.Main);
						if (mainObbFilePath != null)
						{
							if (IsOBBFileAccessible(mainObbFilePath))
							{
								// If the app is already paused, the helper activity is not
								// launched; the loop waits for resume and re-checks resources.
								if (isPausedNow)
								{
									
									do
									{
										await Task.Delay(50);
									}while(isPausedNow);

									Debug.Log(string.Format("OBB Main file seems to be available and accessible (but not mounted): '{0}'.\nAlready paused, will check for resources again...", mainObbFilePath));
								}
								else
								{
									Debug.Log(string.Format("OBB Main file seems to be available and accessible (but not mounted): '{0}'.\nWill invoke DummyActivity, so Unity mounts it...", mainObbFilePath));
									// Launching the activity pauses the Unity activity, so waiting
									// until isPausedNow is false means it has returned. The first
									// 2-second delay also gives the pause signal time to arrive.
									RunDummyActivity();
									do
									{
										await Task.Delay(2000);
									}while(isPausedNow);
									Debug.Log("Dummy Activity finished, trying to check for resources again...");
								}
							}
							else
							{
								// Below API level 23 storage permissions are granted at install
								// time, so an unreadable file cannot be fixed by asking at
								// runtime.
								if (androidAPILevel < 23)
								{
									Debug.LogError(string.Format("OBB file exists but is inaccessible (though permissions are granted) and cannot be mounted: '{0}'.\nApplication must be reinstalled.", mainObbFilePath));
									NotifyUserAboutError("CannotContinue", true);
									break;
								}
								else
								{
									var permissionsInfo = AndroidPermissionsRequester.GetPermissionsState(neededPermissions);
									var pendingPermissionsCount = permissionsInfo.Count(pi => !pi.granted);
									if (pendingPermissionsCount > 0)
									{
										Debug.Log(string.Format("OBB file exists but is not accessible (permissions problem): '{0}'.\nwill request missing permissions: {1}.", mainObbFilePath, string.Join(",", permissionsInfo.Where(pi => !pi.granted).Select(pi => pi.name).ToArray())));
										await ModalConfirmWindow.QueueModalConfirmMessageAsync(
											MyGym.Data.Loc.Get("AndroidOBB.RequestExternalStoragePermissions.Header"), 
											MyGym.Data.Loc.Get("AndroidOBB.RequestExternalStoragePermissions.Message"), 
											false, MyGym.Data.Loc.Get("idContinue"), "Cancel", View.UI.ModalConfirmWindow.IconType.Default);

										// If every permission is now granted, nothing breaks out
										// and the next pass retries opening the file.
										permissionsInfo = await AndroidPermissionsRequester.RequestPermissionsAsync(permissionsInfo, 100);

										if (permissionsInfo.Any(pi => !pi.granted))
										{
											Debug.LogError(string.Format("User denied some requested permissions ({0}). Cannot continue, permissions must be granted first.", string.Join(",", permissionsInfo.Where(pi => !pi.granted).Select(pi => pi.name).ToArray())));
											NotifyUserAboutError("PermissionsDenied", false);
											break;
										}
									}
									else
									{
										Debug.LogError(string.Format("OBB file exists but is inaccessible (though permissions are granted) and cannot be mounted: '{0}'.\nApplication must be reinstalled.", mainObbFilePath));
										NotifyUserAboutError("CannotContinue", true);
										break;
									}
								}
							}
						}
						else
						{
							Debug.Log(string.Format("Will download Main OBB file: {0}...", mainObbFilePath));
							// Starts the download, then polls every 100 ms until the main OBB path
							// resolves to a non-null value.
							GooglePlayDownloader.FetchOBB();
							do
							{
								await Task.Delay(100);
							}
							while (GetOBBFilePath(obbDirectoryPath, OBBFileType.Main) == null);
							Debug.Log("Main OBB file downloaded, will check if it's mounted...");
						}
					}
				}
			}	
			
			// Reached after any break, on success or error.
			ApplicationPausedSignal.RemoveListener(OnApplicationPausedSignal);
		}

		void OnApplicationPausedSignal(bool paused)
		{
			isPausedNow = paused;
		}

		/// <summary>
		/// messageTag selects the localisation keys; for example, "CannotContinue" reads
		/// AndroidOBBFailed.CannotContinue.Header and AndroidOBBFailed.CannotContinue.Message. The
		/// quit action opens the store first when reinstallNeeded, then fails the command and
		/// dispatches quit.
		/// </summary>
		void NotifyUserAboutError(string messageTag, bool reinstallNeeded)
		{
			var title = Loc.Get("AndroidOBBFailed." + messageTag + ".Header");
			var message = Loc.Get("AndroidOBBFailed." + messageTag + ".Message");
			ModalConfirmWindow.QueueModalConfirmMessage(title, message, 
				() => {
					if (reinstallNeeded)
						StoreOpener.OpenStore();
					Fail();
					QuitFromApp.Dispatch(false);
				}, 
				Loc.Get("idQuitGame"),
				null,
				"Cancel", View.UI.ModalConfirmWindow.IconType.Default);
		}

		/// <summary>
		/// A null directory yields null; otherwise the downloader resolves the main or patch path,
		/// and Execute treats a null main path as not yet downloaded.
		/// </summary>
		string GetOBBFilePath(string obbDirectory, OBBFileType obbType)
		{
			if (obbDirectory == null)
				return null;
			
			return obbType == OBBFileType.Main ?
					GooglePlayDownloader.GetMainOBBPath(obbDirectory) :
					GooglePlayDownloader.GetPatchOBBPath(obbDirectory);
		}

		/// <summary>
		/// Any exception thrown while opening the file, such as a permission error, leaves
		/// obbConnected false.
		/// </summary>
		bool IsOBBFileAccessible(string obbFilePath)
		{
			if (obbFilePath == null)
				return false;
			
			// Accessibility is checked by opening the file with a direct FileStream:
			bool obbConnected = false;
			try
			{
				var fStream = System.IO.File.OpenRead(obbFilePath);
				if(fStream!=null)
				{
					obbConnected = true;
					fStream.Close();
				}
				
			}
			catch (Exception) {
			}

			return obbConnected;
		}

		/// <summary>
		/// Reads android.os.Build.VERSION.SDK_INT through JNI. Returns 0 if the lookup throws,
		/// which sends later checks down the below-23 path.
		/// </summary>
		public int GetAndroidSDKLevel()
		{		 
			try
			{
				IntPtr version = AndroidJNI.FindClass("android/os/Build$VERSION");
				IntPtr SDK_INT = AndroidJNI.GetStaticFieldID(version, "SDK_INT", "I");
				return AndroidJNI.GetStaticIntField(version, SDK_INT);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return 0;
			}
		}

		/// <summary>
		/// Calls the static Launch method of the helper Java class with the current Unity activity.
		/// A pending JNI exception is checked right after the call, then described and cleared so
		/// it does not surface in later JNI calls.
		/// </summary>
		static void RunDummyActivity()
		{
			using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				var curActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
				var obbUnityActivityManager = new AndroidJavaClass(dummyActivityClassName);
				
				if (obbUnityActivityManager != null)
				{
					obbUnityActivityManager.CallStatic("Launch", curActivity);
					IntPtr ex = AndroidJNI.ExceptionOccurred();
					if (ex != IntPtr.Zero)
					{
						Debug.LogError(string.Format("Exception occurred while attempting to start activity '{0}' - is the AndroidManifest.xml incorrect?", dummyActivityClassName));
						AndroidJNI.ExceptionDescribe();
						AndroidJNI.ExceptionClear();
					}
				}
				else
				{
					Debug.LogError(string.Format("Cannot instantiate Java class: '{0}'!", dummyActivityClassName));
				}
			}
		}

	}
}
