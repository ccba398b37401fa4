// The wheel of fortune in the Player's scene with the real context.
using System;
using System.IO;
using System.Linq;
using Galralio.Base.Utils;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Types;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.Logic.WheelOfFortune;
using GalraLio.MyGym.Modules.Xmas.Logic;
using GalraLio.MyGym.View.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs the real game against a local GameServer and drives the wheel of fortune through its scene,
/// its LogicWheelOfFortune state, its save model, its item factory and its Xmas variant.
/// </summary>
public class WheelOfFortuneTests
{
	/// <summary>
	/// Extra save components spliced after TutorialData; the leading comma lets Start append it
	/// straight into the components object, and it gives fruit-based wheel items a tree and a juice
	/// to work with.
	/// </summary>
	const string Garden = ",\"JuiceBarData\":{\"trees\":{\"1\":{\"definition\":{\"type\":\"Apple\",\"cap\":5,\"growSeconds\":60}}},\"juices\":[\"AppleJuice\"]}";

	/// <summary>Starts the game on a save at the level, the tutorials before the wheel's finished, plus the components.</summary>
	static GameContextView Start(GameServer server, int level, string components = "")
	{
		// The save is packed with this view's own ISavePacker and named after its ClientId, so it
		// can only be written once the view exists; RunUntil then steps the game until the splash
		// is hidden, and on failure the whole log becomes the message.
		var view = GameRun.Start(server.Url);
		var save = "{\"components\":{\"PlayerProfile\":{\"level\":" + level + ",\"currencies\":{\"Coins\":1000}},\"TutorialData\":{\"finished\":[\"TutorDailyQuests\"," +
			"\"TutorBuyEquipQuest\",\"TutorSequenceVisitorQuest\",\"LinaGymTutorialSequence\",\"SecondVisitorTutorialSequence\",\"TutorSequenceSportClubUnlock\"]}" + components + "}}";
		File.WriteAllBytes(SavePath(view), view.Binder.GetInstance<ISavePacker>().Pack(save));
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		return view;
	}

	static string SavePath(GameContextView view) =>
		Path.Combine(Application.persistentDataPath, view.Binder.GetInstance<LocallySavedData>().ClientId + ".save");

	/// <summary>
	/// Currency rewards are counted in the player profile and every other reward is cast to
	/// ResourcesReward and counted in storage, so any other reward type throws here.
	/// </summary>
	static int Held(GameContextView view, Reward reward) => reward is CurrencyReward currency
		? view.Binder.GetInstance<IPlayerProfileManager>().GetAmount(currency.CurrencyType)
		: view.Binder.GetInstance<IStorage>().Count(((ResourcesReward)reward).Resource);

	/// <summary>Clicks the spin button, runs the wheel back to its idle state and checks the landed item's reward was given.</summary>
	static void SpinAndCheckReward(GameContextView view)
	{
		// Amounts are snapshotted before the click so the landed item's balance can be compared
		// with its value before the spin.
		var items = view.Binder.GetInstance<LogicWheelOfFortune>().Items.ToList();
		var held = items.Select(item => Held(view, item.Reward)).ToList();
		var wheel = GUIRoot.instance.wheelOfFortune.wheel;
		EngineHost.Click(GameObject.Find("btnSpin"));
		Assert.True(GameRun.RunUntil(() => wheel.FSM.Fsm.ActiveState.name == "Idle"));
		// itemNumber indexes the same ordered list taken from logic.Items, so the landed reward is
		// found by position.
		var landed = items[wheel.itemNumber].Reward;
		Assert.Equal(held[wheel.itemNumber] + landed.Amount, Held(view, landed));
	}

	/// <summary>
	/// Writes the save model straight into the logic, skipping the file; a negative timerLeft means
	/// no timer, any other value starts one with that many seconds.
	/// </summary>
	static LogicWheelOfFortune Loaded(GameContextView view, int spins, int views, float timerLeft = -1)
	{
		var logic = view.Binder.GetInstance<LogicWheelOfFortune>();
		((IPersistent<WheelOfFortuneSaveModel>)logic).Deserialize(new WheelOfFortuneSaveModel
			{ SpinsMade = spins, ViewsMade = views, Timer = timerLeft < 0 ? null : new TimerFloat(timerLeft) });
		return logic;
	}

	[Fact]
	public void LockedBelowItsLevelElseFreeSpinThenAdAndSpinRewardThePlayerAndAreSaved()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		Start(server, 2);
		EngineHost.Click(GameObject.Find("WheelOfFortuneBase"));
		// Level 2 is below the wheel's unlock level, so the click only shows the confirm window
		// naming level 3.
		Assert.True(GUIRoot.instance.confirmWnd.IsShown);
		Assert.Equal(Loc.Get("WOFWilUnlockAtMsg") + " 3", GUIRoot.instance.confirmWnd.Message);
		Assert.False(GUIRoot.instance.wheelOfFortune.IsShown);

		var view = Start(server, 3, Garden);
		var logic = view.Binder.GetInstance<LogicWheelOfFortune>();
		var finished = 0;
		view.Binder.GetInstance<WheelOfFortuneSpinFinished>().AddListener(() => finished++);
		// The wheel's tutorial gave a free spin; the zone sign opens the wheel showing items every creator could make.
		Assert.True(logic.HasFreeSpins());
		EngineHost.Click(GameObject.Find("Global View [WheelOfFortune]"));
		Assert.True(GUIRoot.instance.wheelOfFortune.IsShown);
		Assert.Equal(DataTables.instance.wheelItems.Count, logic.Items.Count);
		Assert.All(logic.Items, item => Assert.True(item.Weight > 0));
		// The wheel shows twelve text slots, textItem1 to textItem12, each holding the amount of
		// the item at the same index.
		Assert.Equal(logic.Items.Select(item => item.Reward.Amount.ToString()),
			Enumerable.Range(1, 12).Select(i => GameObject.Find("textItem" + i).GetComponent<Text>().text));

		SpinAndCheckReward(view);
		// The tutorial's free spin changes no counter and raises no WheelOfFortuneSpinFinished.
		Assert.Equal((0, 0, 0), (logic.SpinsMade, logic.ViewsMade, finished));
		Assert.False(logic.HasFreeSpins());
		Assert.Null(GameObject.Find("btnSpin"));

		// Watching an ad adds one view, which is what brings the spin button back.
		EngineHost.Click(GameObject.Find("btnWatchAd"));
		Assert.True(GameRun.RunUntil(() => GameObject.Find("btnSpin") != null));
		Assert.Equal(1, logic.ViewsMade);
		SpinAndCheckReward(view);
		Assert.Equal((1, 1, 1), (logic.SpinsMade, logic.ViewsMade, finished));

		var pipeline = view.Binder.GetInstance<SavePipeline>();
		// Polls until the game's own save has rewritten the file, then compares the component's
		// compact JSON.
		Assert.True(GameRun.RunUntil(() => pipeline.FromBytes(File.ReadAllBytes(SavePath(view))).Components["WheelOfFortuneData"].ToString(Formatting.None)
			== "{\"spinsMade\":1,\"viewsMade\":1,\"timer\":null}"));
	}

	/// <summary>
	/// Each row breaks one rule: spins equal to views leaves no unused view, 3 spins is the
	/// maximum, and a running timer blocks spinning.
	/// </summary>
	[Theory]
	[InlineData(1, 1, false)]
	[InlineData(3, 4, false)]
	[InlineData(0, 1, true)]
	public void CanSpinNeedsAnUnusedViewNoTimerAndSpinsBelowTheMaximum(int spins, int views, bool timer)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		Assert.False(Loaded(GameRun.Start(server.Url), spins, views, timer ? 100 : -1).CanSpin());
	}

	[Fact]
	public void TheSpinReachingTheMaximumStartsTheResetTimerAndItsResetClearsTheCounters()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// From 1 spin, the first IncSpins reaches 2 with no timer; the second reaches 3 and starts
		// a timer of SecondsToReset.
		var logic = Loaded(Start(server, 3), 1, 3);
		logic.IncSpins();
		Assert.Null(logic.Timer);
		logic.IncSpins();
		Assert.Equal(3, logic.SpinsMade);
		Assert.Equal(logic.SecondsToReset, logic.Timer.SecondsTotal);
		Assert.False(logic.CanSpin());

		logic.ResetTimer();
		Assert.Equal((0, 0, null), (logic.SpinsMade, logic.ViewsMade, logic.Timer));
	}

	/// <summary>Load repairs the counters (maximum 3), then moves the timer on by the offline time.</summary>
	[Theory]
	[InlineData(3, 3, -1, 60, 3, 3, 14340)]
	[InlineData(4, 5, -1, 0, 2, 3, -1)]
	[InlineData(1, 1, 100, 0, 1, 1, -1)]
	[InlineData(2, 1, -1, 0, 1, 1, -1)]
	[InlineData(3, 3, 100, 60, 3, 3, 40)]
	public void LoadRepairsTheCountersAndFastForwardsTheTimer(int spins, int views, float left, int offline, int newSpins, int newViews, float newLeft)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var logic = Loaded(GameRun.Start(server.Url), spins, views, left);
		((IPersistent)logic).OnPostLoad(TimeSpan.FromSeconds(offline), DateTime.UtcNow);
		Assert.Equal((newSpins, newViews), (logic.SpinsMade, logic.ViewsMade));
		if (newLeft < 0) Assert.Null(logic.Timer);
		else Assert.InRange(logic.Timer.SecondsToFinish, newLeft - 2, newLeft);
	}

	[Fact]
	public void WeightedMapPicksByWeightAndNeverAZeroWeight()
	{
		// The fixed seed makes the 4000 picks repeatable; an empty map returns null and a zero
		// weight is never chosen, while a 1:3 weight should give a ratio near 3.
		var map = new WeightedMap<string>(new System.Random(7));
		Assert.Null(map.Get());
		map.Add("none", 0);
		map.Add("one", 1);
		map.Add("three", 3);
		var picks = Enumerable.Range(0, 4000).Select(_ => map.Get()).ToList();
		Assert.DoesNotContain("none", picks);
		Assert.InRange(picks.Count(p => p == "three") / (double)picks.Count(p => p == "one"), 2.7, 3.3);
	}

	[Theory]
	[InlineData("{'type':'Currency','subtype':'None','value':2}")]
	[InlineData("{'type':'Currency','subtype':'Gold','value':2}")]
	[InlineData("{'type':'Fruit','value':2}")]
	public void FactoryFallsBackToHundredCoinsWhenACreatorFailsOrCannotCreate(string config)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// The save here has no Garden component; an unknown currency subtype, a Gold currency and
		// a Fruit item each end as 100 coins.
		var item = Start(server, 3).Binder.GetInstance<WheelItemsFactory>().CreateItem(JsonConvert.DeserializeObject<WheelItemConfig>(config));
		var reward = Assert.IsType<CurrencyReward>(item.Reward);
		Assert.Equal((CurrencyType.Coins, 100), (reward.CurrencyType, reward.Amount));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DuringXmasTheWheelsFruitsAreThreeSnowflakesOfTheSameWeight(bool xmas)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, 3, Garden);
		var timeline = view.Binder.GetInstance<XmasTimeline>();
		// The configured start is checked first, then the window is moved to begin a day before or
		// after now and last two days, so now falls inside it only when xmas is true.
		Assert.Equal(new DateTime(2026, 12, 20), timeline.Start.ToUniversalTime().Date);
		timeline.Start = DateTime.UtcNow.AddDays(xmas ? -1 : 1);
		timeline.End = timeline.Start.AddDays(2);

		var items = view.Binder.GetInstance<IWheelItemsProvider>().GetItems();
		var configs = DataTables.instance.wheelItems;
		for (var i = 0; i < configs.Count; i++)
		{
			// Only fruit items change, and only during the window; they become three snowflakes
			// while keeping the configured weight, and every other item keeps its configured type.
			var snow = xmas && configs[i].Type == WheelItemType.Fruit;
			Assert.Equal(snow ? WheelItemType.Currency : configs[i].Type, items[i].Type);
			Assert.Equal(configs[i].Weight, items[i].Weight);
			if (snow) Assert.Equal((CurrencyType.XmasSnowflakes, 3), (((CurrencyReward)items[i].Reward).CurrencyType, items[i].Reward.Amount));
		}
	}
}
