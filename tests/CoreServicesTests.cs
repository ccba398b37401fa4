// Core services, logging and time, in the running game.
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio;
using GalraLio.MyGym.Core.Custom;
using GalraLio.MyGym.Core.Loader;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Commands;
using GalraLio.MyGym.Core.Strange.Commands.Technical;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Modules.JuiceBar.Shopping;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Openers;
using GalraLio.MyGym.View.UI;
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks framework services of a started game: module flow, configs, update hooks, the signal
/// scheduler, application events, tag activation, HUD commands, settings loading, tween stats and
/// logging. The constructor starts a game view on a fresh server for each test and counts every
/// Tick dispatch in ticks, which the scheduler tests read. The nested signal types give the
/// scheduler and flow tests signals of their own. FixedTime and RecordingLogger replace the global
/// time provider and logger for one test, which restores them.
/// </summary>
public class CoreServicesTests : IDisposable
{
	[Implements] public class Tick : Signal { }
	[Implements] public class StartA : Signal { }
	[Implements] public class StartB : Signal { }
	[Implements] public class StartC : Signal { }
	public class NoSuchSettings : ScriptableObject { }

	/// <summary>
	/// Fixed values let the time and analytics output in the swap test be compared exactly.
	/// </summary>
	class FixedTime : ITime
	{
		public float deltaTime => 0.5f;
		public float realtimeSinceStartup => 42;
		public int frameCount => 7;
		public float timeScale { get; set; } = 1;
		public float time => 40;
	}

	/// <summary>
	/// Prefixes each line with its level so the order and kind of calls can be asserted.
	/// </summary>
	class RecordingLogger : GalraLio.ILogger
	{
		public readonly List<string> Lines = new List<string>();
		public void Log(object message) => Lines.Add("Log: " + message);
		public void LogWarning(object message) => Lines.Add("Warning: " + message);
		public void LogError(object message) => Lines.Add("Error: " + message);
		public void LogFormat(string format, params object[] args) => Lines.Add("Log: " + string.Format(format, args));
		public void LogException(Exception e) => Lines.Add("Exception: " + e.Message);
	}

	readonly GameServer server = GameServer.Start(GameRun.FreePort());
	readonly GameContextView view;
	int ticks;

	public CoreServicesTests()
	{
		view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		// Every Tick dispatch counts, whichever scheduler sent it.
		view.Binder.GetInstance<Tick>().AddListener(() => ticks++);
	}

	public void Dispose() => server.Dispose();

	[Fact]
	public void CoreServicesWorkInTheRunningGame()
	{
		var binder = view.Binder;
		// The add-ons are the flow's modules; the last one ready released the startup. Configs: local ones are the remote defaults.
		var flow = binder.GetInstance<CustomFlowBinder>();
		// Lists only modules that have a start and reached ready; sorting by key makes the
		// comparison independent of order.
		Assert.Equal(new[] { "JuiceBar", "Xmas" }, flow.Modules.Values.Where(module => module.HasStart && module.Ready).Select(module => module.StartKey).OrderBy(key => key));
		Assert.NotNull(binder.GetInstance<ShoppingProvider>().Get<JuiceBarShop>());
		var local = binder.GetInstance<IConfigFetcher>(RemoteConfiguration.FetcherOrigin.Local).GetAllConfigPairs();
		Assert.NotEmpty(local);
		Assert.Equal(local, binder.GetInstance<IConfigFetcher>(RemoteConfiguration.FetcherOrigin.Remote).GetAllConfigPairs());

		int updates = 0, lateUpdates = 0;
		var invoked = false;
		view.PerformOnUpdate(() => updates++);
		view.PerformOnLateUpdate(() => lateUpdates++);
		view.DelayedInvoke(() => invoked = true, 0.2f);
		// Scheduled for now, so Tick fires on the scheduler's next pass.
		binder.GetInstance<SignalScheduler>().Schedule<Tick>(DateTime.UtcNow);
		Assert.True(GameRun.RunUntil(() => ticks == 1 && invoked));
		// By the time the 0.2 s delay passed, at least six updates had run, and each was matched
		// by a late update.
		Assert.True(updates >= 6 && lateUpdates == updates);

		bool? focused = null, paused = null;
		binder.GetInstance<ApplicationFocusSignal>().AddListener(focus => focused = focus);
		binder.GetInstance<ApplicationPausedSignal>().AddListener(pause => paused = pause);
		EngineHost.SendApplicationFocus(false);
		EngineHost.SendApplicationPause(true);
		// Both signals must already have fired when the engine messages return.
		Assert.Equal((false, true), (focused, paused));

		var agency = GameObject.FindGameObjectWithTag(SportAgencyOpener.sportAgencyTag);
		GameRun.Execute<SetGameObjectActiveStateByTagCommand, SetGameObjectActiveStateByTagRequest>(view,
			new SetGameObjectActiveStateByTagRequest { Tag = SportAgencyOpener.sportAgencyTag, ActivationState = false });
		Assert.False(agency.activeSelf);

		// The HUD goes to the global view; the transfer to the club holds the room view's command until the club is active.
		var hud = GUIRoot.instance.hud.ModeSelectStrategy;
		GameRun.Execute<SetHudGlobalViewModeCommand, bool>(view, true);
		Assert.True(hud.IsGlobalView);
		// Binds a one-shot sequence on a plain Signal<bool>: TransferToClubCommand, then
		// SetHudGlobalViewModeCommand, both receiving the same false.
		binder.GetInstance<ICommandBinder>().Bind<Signal<bool>>().To<TransferToClubCommand>().To<SetHudGlobalViewModeCommand>().InSequence().Once();
		binder.GetInstance<Signal<bool>>().Dispatch(false);
		// The HUD is still global right after the dispatch, because the sequence waits for the
		// transfer to finish.
		Assert.True(hud.IsGlobalView);
		Assert.True(GameRun.RunUntil(() => !hud.IsGlobalView));
		Assert.Equal("SportClub", UnityEngine.Object.FindObjectOfType<BasePresenter>().clubInteractionProvider.activeRoomName);

		Assert.NotNull(binder.GetInstance<InspectorSettings<GameplaySetup>>().Data);
		// Injecting a settings type with no asset logs the loading error rather than throwing.
		binder.injector.Inject(new InspectorSettings<NoSuchSettings>());
		Assert.True(GameRun.Logged("Error while loading settings from path Settings/NoSuchSettings"));

		Assert.Equal(500, LeanTween.maxSimulataneousTweens);
		LeanTween.scale(new GameObject("Tweened"), Vector3.one * 2, 10);
		LeanTweenSetup.DumpLeanTweenStats();
		// The tween's object name appears in the stats dump.
		Assert.True(GameRun.Logged("]: Tweened"));

		EngineHost.SendApplicationQuit();
		Assert.True(GameRun.Logged("Analytics event 'Application Quit' [Time: "));
	}

	[Fact]
	public void SwappedLoggerAndTimeProviderServeEveryCaller()
	{
		var logger = new RecordingLogger();
		// Keeps the engine's logger and time provider to put back in finally, so later code
		// neither logs into the recorder nor runs on fixed time.
		var (engineLogger, engineTime) = (DebugLoggerAccess.Logger, GalraLio.Time.TimeProvider);
		DebugLoggerAccess.Logger = logger;
		GalraLio.Time.TimeProvider = new FixedTime();
		try
		{
			LeanTween.scale(new GameObject("Tweened"), Vector3.one * 2, 10);
			LeanTweenSetup.DumpLeanTweenStats();
			EngineHost.SendApplicationQuit();
			GalraLio.Debug.Log("log");
			GalraLio.Debug.LogWarning("warning");
			GalraLio.Debug.LogError("error");
			GalraLio.Debug.LogFormat("log {0}", 1);
			GalraLio.Debug.LogWarningFormat("warning {0}", 2);
			GalraLio.Debug.LogErrorFormat("error {0}", 3);
			GalraLio.Debug.LogException(new InvalidOperationException("thrown"));
			Assert.Equal((0.5f, 42f, 7, 40f), (GalraLio.Time.deltaTime, GalraLio.Time.realtimeSinceStartup, GalraLio.Time.frameCount, GalraLio.Time.time));
		}
		finally
		{
			(DebugLoggerAccess.Logger, GalraLio.Time.TimeProvider) = (engineLogger, engineTime);
		}
		// The stats dump reports as a warning through the swapped logger.
		Assert.Contains(logger.Lines, line => line.StartsWith("Warning: LeanTween running: [") && line.EndsWith("]: Tweened"));
		// The quit analytics event takes its time from realtimeSinceStartup, 42 under FixedTime.
		Assert.Contains("Log: Analytics event 'Application Quit' [Time: 42]", logger.Lines);
		// The seven direct calls are the last lines, in order, with the format variants already
		// formatted.
		Assert.Equal(new[] { "Log: log", "Warning: warning", "Error: error", "Log: log 1", "Warning: warning 2", "Error: error 3", "Exception: thrown" }, logger.Lines.TakeLast(7));
		// Nothing from this test reached the game log.
		Assert.False(GameRun.Logged("Application Quit"));
	}

	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 2)]
	public void UniqueScheduleReplacesThePendingOne(bool unique, int expected)
	{
		var scheduler = view.Binder.GetInstance<GameSignalsScheduler>();
		scheduler.Schedule<Tick>(DateTime.UtcNow.AddSeconds(0.2));
		scheduler.Schedule<Tick>(DateTime.UtcNow.AddSeconds(0.4), unique);
		GameRun.RunUntil(() => false, 1.5f);
		Assert.Equal(expected, ticks);
	}

	[Fact]
	public void PeriodicScheduleRepeatsUntilReplaced()
	{
		var scheduler = view.Binder.GetInstance<GameSignalsScheduler>();
		scheduler.SchedulePeriodicly<Tick>(TimeSpan.FromSeconds(0.1));
		Assert.True(GameRun.RunUntil(() => ticks >= 3, 5));
		// A schedule an hour ahead replaces the periodic one, so no tick arrives in the next
		// second.
		scheduler.Schedule<Tick>(DateTime.UtcNow.AddHours(1));
		var seen = ticks;
		GameRun.RunUntil(() => false, 1);
		Assert.Equal(seen, ticks);
	}

	[Fact]
	public void FlowStartsModulesInDependencyOrderAndReleasesWhenAllAreReady()
	{
		var flow = view.Binder.GetInstance<CustomFlowBinder>();
		var channel = view.Binder.GetInstance<InstallModuleChannel>();
		var started = new List<string>();
		var released = 0;
		view.Binder.GetInstance<StartA>().AddListener(() => started.Add("A"));
		view.Binder.GetInstance<StartB>().AddListener(() => started.Add("B"));
		view.Binder.GetInstance<StartC>().AddListener(() => started.Add("C"));
		view.Binder.GetInstance<GameContext.StartupSignal>().AddListener(() => released++);
		// A has no dependencies, B depends on A, and C depends on A and B.
		var a = flow.Bind(typeof(StartA), "A", "A ready");
		flow.Bind(typeof(StartC), "C", "C ready", a, flow.Bind(typeof(StartB), "B", "B ready", a));

		// B's key arrives before A is ready, so nothing starts yet.
		channel.Dispatch("B");
		Assert.Empty(started);
		channel.Dispatch("A");
		// A second "A" does not start A again.
		channel.Dispatch("A");
		Assert.Equal(new[] { "A" }, started);
		// "A ready" starts B, whose key had already come.
		channel.Dispatch("A ready");
		Assert.Equal(new[] { "A", "B" }, started); // C waits for B too
		channel.Dispatch("B ready");
		// C starts once both of its dependencies are ready.
		Assert.Equal(new[] { "A", "B", "C" }, started);
		Assert.Equal(0, released);
		channel.Dispatch("C ready");
		// Startup is released once, when the last module is ready; a repeated ready message does
		// not release it again.
		channel.Dispatch("C ready");
		Assert.Equal(1, released);
	}

	[Fact]
	public void TagWalkReachesTaggedObjectsUnderInactiveParents()
	{
		var root = new GameObject("Root");
		var child = new GameObject("Child");
		child.transform.SetParent(root.transform);
		var tagged = new GameObject("Tagged") { tag = "Switch" };
		tagged.transform.SetParent(child.transform);
		var taggedRoot = new GameObject("TaggedRoot") { tag = "Switch" };
		// All four objects start inactive.
		foreach (var go in new[] { root, child, tagged, taggedRoot }) go.SetActive(false);

		GameRun.Execute<SetGameObjectActiveStateByTagCommand, SetGameObjectActiveStateByTagRequest>(view,
			new SetGameObjectActiveStateByTagRequest { Tag = "Switch", ActivationState = true });
		// The command activates only tagged objects, including the one under inactive parents, and
		// leaves those parents inactive.
		Assert.Equal((false, false, true, true), (root.activeSelf, child.activeSelf, tagged.activeSelf, taggedRoot.activeSelf));
	}
}
