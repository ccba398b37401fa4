// The console player: loads the program, builds its scene (SceneBuilder), runs frames at 30 per
// second and reads commands, one a line, from standard input. What the game logs is the output.
//   dotnet run --project example/Player -- [--data <folder>] [--platform android|editor] [--server <url>]
// Commands: click <object name or path>, pause, resume, focus [off], wait <seconds>, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GalraLio.MyGym.Core.Network;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.CurrentDirectory, "PlayerData"), platform = "editor", server = null;
		for (var i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--data": data = Path.GetFullPath(args[i + 1]); break;
				case "--platform": platform = args[i + 1]; break;
				case "--server": server = args[i + 1]; break;
				default: Console.Error.WriteLine("Unknown option " + args[i]); return 2;
			}
		}

		EngineHost.SetPaths(data, Path.Combine(data, "cache"));
		EngineHost.SetPlatform(platform == "android" ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor);
		// The server address lives in the network settings; the host may point them elsewhere.
		if (server != null) Resources.Load<NetworkSettingsData>("Settings/NetworkSettingsData").serverUrl = server;
		EngineHost.Reset();
		SceneBuilder.Build();

		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		var clock = Stopwatch.StartNew();
		var frames = 0L;
		var waitUntil = 0f;
		while (!EngineHost.QuitRequested)
		{
			if (Time.unscaledTime >= waitUntil)
			{
				if (lines.IsCompleted) break;
				if (lines.TryTake(out var line)) waitUntil = Run(line.Trim());
			}
			EngineHost.Frame(FrameTime);
			var ahead = (long)(++frames * FrameTime * 1000) - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep((int)ahead);
		}
		EngineHost.SendApplicationQuit();
		return 0;
	}

	/// <summary>Runs one command; returns the game time until which the next one waits.</summary>
	static float Run(string line)
	{
		var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		var arg = parts.Length > 1 ? parts[1] : null;
		switch (parts.Length > 0 ? parts[0] : "")
		{
			case "": break;
			case "click":
				var target = arg == null ? null : GameObject.Find(arg);
				if (target == null) Console.WriteLine($"> no active object '{arg}'");
				else EngineHost.Click(target);
				break;
			case "pause": EngineHost.SendApplicationPause(true); break;
			case "resume": EngineHost.SendApplicationPause(false); break;
			case "focus": EngineHost.SendApplicationFocus(arg != "off"); break;
			case "wait":
				if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds))
					return Time.unscaledTime + seconds;
				Console.WriteLine("> wait <seconds>");
				break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine($"> unknown command '{parts[0]}' (click, pause, resume, focus [off], wait, quit)"); break;
		}
		return 0;
	}
}
