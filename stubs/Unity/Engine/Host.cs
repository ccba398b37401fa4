// Stand-in of the engine's player, as seen by a host program (the console Player, tests).
//
// Host surface (UnityEngine.EngineHost, all static):
//   Reset()                              empty the scene (OnDisable/OnDestroy sent), zero Time, new loop context; the caller's
//                                        thread becomes the loop thread. Host settings are kept
//   Frame(dt)                            run one frame of dt seconds (Start, Update, coroutines, posted async
//                                        continuations, LateUpdate, end-of-frame Destroy)
//   Advance(seconds)                     run frames of 1/30 s until that much unscaled time has passed
//   SendApplicationPause(bool) / SendApplicationFocus(bool) / SendApplicationQuit()   message every live behaviour
//   Click(GameObject)                    a pointer click: Button.onClick (if interactable) and EventTrigger PointerClick entries
//   SetPlatform(RuntimePlatform)         Android, IPhonePlayer or an editor (default LinuxEditor)
//   SetReachability(NetworkReachability) what Application.internetReachability reports (default local network)
//   SetPaths(persistentDataPath, temporaryCachePath, dataPath)   null keeps a value
//   ResourcesFolder                      folder Resources.Load reads (default "Resources" beside the entry binaries)
//   LogWriter / LogMessage               where Debug lines go: a TextWriter ("[Log] text", default Console.Out, null = none)
//                                        and an event (type, text)
//   OpenedUrls, QuitRequested            what Application.OpenURL / Application.Quit asked for
//   AdvertisingId                        the device's advertising id (null = derived from the device id)
//   AndroidApiLevel, AndroidCalls        the Android device's API level (default 28) and the Java static calls made
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static TextWriter LogWriter { get; set; } = Console.Out;
		public static Action<LogType, string> LogMessage;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested { get; set; }
		public static string AdvertisingId { get; set; }
		public static int AndroidApiLevel { get; set; } = 28;
		public static readonly List<string> AndroidCalls = new List<string>();
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Reset()
		{
			PlayerLoop.Reset();
			QuitRequested = false;
			OpenedUrls.Clear();
		}

		public static void Frame(float dt) => PlayerLoop.Frame(dt);
		public static void Advance(float seconds)
		{
			for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end - 1e-5f;)
				PlayerLoop.Frame(Math.Min(1f / 30f, end - Time.unscaledTime));
		}

		public static void SendApplicationPause(bool paused) => PlayerLoop.Broadcast("OnApplicationPause", paused);
		public static void SendApplicationFocus(bool focused) => PlayerLoop.Broadcast("OnApplicationFocus", focused);
		public static void SendApplicationQuit() => PlayerLoop.Broadcast("OnApplicationQuit", null);

		public static void Click(GameObject target)
		{
			var button = target.GetComponent<Button>();
			if (button != null && button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
			var trigger = target.GetComponent<EventTrigger>();
			if (trigger != null && trigger.isActiveAndEnabled)
				foreach (var entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerClick).ToList())
					entry.callback?.Invoke(new BaseEventData());
		}

		public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
		public static void SetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;
		public static void SetPaths(string persistentDataPath, string temporaryCachePath = null, string dataPath = null)
		{
			Application.persistentPath = persistentDataPath ?? Application.persistentPath;
			Application.cachePath = temporaryCachePath ?? Application.cachePath;
			Application.dataPath = dataPath ?? Application.dataPath;
		}
	}
}
