// Helpers for tests that run the game: the Player's scene in a fresh data folder, frames run
// until a condition holds (in real time, so HTTP answers can arrive), the game's log kept.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Strange;
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	/// <summary>What the game logged since the last Start.</summary>
	public static readonly List<string> Log = new List<string>();

	static GameRun()
	{
		EngineHost.LogWriter = null;
		EngineHost.LogMessage += (type, text) => { lock (Log) Log.Add(text); };
	}

	/// <summary>Builds the scene in a new data folder; the context starts the startup at once.</summary>
	public static GameContextView Start(string serverUrl, RuntimePlatform platform = RuntimePlatform.LinuxEditor)
	{
		var data = Path.Combine(Path.GetTempPath(), "galralio-tests", Guid.NewGuid().ToString("N"));
		EngineHost.SetPaths(data, Path.Combine(data, "cache"));
		EngineHost.SetPlatform(platform);
		Resources.Load<NetworkSettingsData>("Settings/NetworkSettingsData").serverUrl = serverUrl;
		EngineHost.Reset();
		lock (Log) Log.Clear();
		return SceneBuilder.Build();
	}

	/// <summary>Builds the scene anew in the same data folder: the game restarts.</summary>
	public static GameContextView Restart()
	{
		EngineHost.Reset();
		lock (Log) Log.Clear();
		return SceneBuilder.Build();
	}

	/// <summary>Runs frames until the condition holds or the time is up; returns the condition.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			EngineHost.Frame(1f / 30f);
			Thread.Sleep(2);
		}
		return true;
	}

	public static bool Logged(string text)
	{
		lock (Log) return Log.Exists(line => line.Contains(text));
	}

	/// <summary>Index of the first logged line holding the text, -1 if none.</summary>
	public static int IndexOf(string text)
	{
		lock (Log) return Log.FindIndex(line => line.Contains(text));
	}

	/// <summary>Executes the command through the context's command binder with its payload, as the
	/// signal of a caller the program lacks would.</summary>
	public static void Execute<TCommand, TPayload>(GameContextView view, TPayload payload)
	{
		view.Binder.GetInstance<ICommandBinder>().Bind<Signal<TPayload>>().To<TCommand>().Once();
		view.Binder.GetInstance<Signal<TPayload>>().Dispatch(payload);
	}

	/// <summary>A port on this machine that nothing listens on.</summary>
	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
