// Stand-in of the engine's application services: Application (paths, platform, identity, OpenURL, Quit,
// advertising id, internet reachability), Debug (log lines with a level prefix, sent to EngineHost's writer and event),
// PlayerPrefs (a JSON file in persistentDataPath), SystemInfo, QualitySettings and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string persistentPath, cachePath;

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxEditor;
		public static bool isEditor => platform.ToString().EndsWith("Editor");
		public static string dataPath { get; internal set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath => Existing(persistentPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName));
		public static string temporaryCachePath => Existing(cachePath ??= Path.Combine(Path.GetTempPath(), companyName, productName));
		public static string identifier { get; } = "com.galralio.mygym";
		public static string productName { get; } = "MyGym";
		public static string companyName { get; } = "GalraLio";
		public static string version { get; } = "1.0";
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		static string Existing(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>No browser here: the URL is logged and recorded in EngineHost.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Records the request (EngineHost.QuitRequested); the host ends the loop and sends OnApplicationQuit.</summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			Debug.Log("Application.Quit requested");
		}

		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		/// <summary>Device stand-in: on Android/iOS the id (EngineHost.AdvertisingId, else one derived from the device id)
		/// is delivered on the next frame; elsewhere the request is not supported and false is returned.</summary>
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
		{
			if (platform != RuntimePlatform.Android && platform != RuntimePlatform.IPhonePlayer) return false;
			var id = EngineHost.AdvertisingId ?? new Guid(MD5.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier))).ToString();
			PlayerLoop.context.Post(_ => callback(id, true, ""), null);
			return true;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static readonly object writing = new object();

		internal static void Write(LogType type, string text)
		{
			lock (writing)
			{
				var line = $"[{type}] {text}";
				EngineHost.LogWriter?.WriteLine(line);
				EngineHost.LogMessage?.Invoke(type, text);
			}
		}

		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
		/// <summary>No scene view to draw in: the line is written to the log.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) => Write(LogType.Log, $"DrawLine {start} -> {end}");
	}

	/// <summary>Key/value store kept in a JSON file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> store;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Store
		{
			get
			{
				var file = FilePath;
				if (store == null || loadedFrom != file)
				{
					store = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					loadedFrom = file;
				}
				return store;
			}
		}

		public static void SetString(string key, string value)
		{
			Store[key] = value;
			Save();
		}
		public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out var v) ? v : defaultValue;
		public static void DeleteAll() { Store.Clear(); Save(); }
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Store));
		}
	}

	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		/// <summary>Stable per machine and user (a hash of both).</summary>
		public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		public static string operatingSystem => Application.platform == RuntimePlatform.Android ? "Android OS (device stand-in)" : System.Runtime.InteropServices.RuntimeInformation.OSDescription;
	}

	public static class QualitySettings
	{
		public static int asyncUploadTimeSlice { get; set; } = 2;
	}

	public static class WWW
	{
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
