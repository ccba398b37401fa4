// Zone signs, feature openers and the sport-resource shop commands in the running game
// (the Player's scene, the real context).
using System;
using System.Linq;
using System.Reflection;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Commands.Shop;
using GalraLio.MyGym.Core.Strange.Commands.Technical;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Estate;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.JuiceBar;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Quests;
using GalraLio.MyGym.Logic.Quests.Facade;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Logic.SportAgency.Facade;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Openers;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.GlobalView;
using GalraLio.MyGym.View.UI.GlobalView.Zones;
using GalraLio.MyGym.View.UI.WindowTypes;
using GalraLio.MyGym.View.UI.Windows;
using GalraLio.MyGym.View.UI.Windows.General;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the started game through its dependency binder and scene objects to check zone signs,
/// feature openers, shop commands and camera centring. Each test gets its own game server, which is
/// disposed afterwards. Start brings up a game view against that server, waits for startup and
/// loads the tutorial state the test needs. Get resolves services from that view, and Profile
/// overwrites level and purse the way a loaded save would. Tests change state directly on services,
/// then either wait with Refresh for the signs to pick it up, or execute a command through GameRun
/// and read the resulting view model, window or currency.
/// </summary>
public class CityTests : IDisposable
{
	readonly GameServer server = GameServer.Start(GameRun.FreePort());
	GameContextView view;

	public void Dispose() => server.Dispose();

	/// <summary>Starts the game; returns once it started and the first session's tutorial ended.</summary>
	void Start(GameMode mode = GameMode.Main, bool tutorialRunning = false)
	{
		// Reuses a view the test already started, so a test can reach scene objects before the
		// mode is chosen.
		view = view ?? GameRun.Start(server.Url);
		Get<Game>().Mode = mode;
		// Unless a tutorial should run, the save loads as a player's who finished them all.
		if (!tutorialRunning) Get<SwitchGameState>().AddListener(state => ((IPersistent<TutorialSaveModel>)Get<LogicTutorial>())
			.Deserialize(new TutorialSaveModel { Finished = Get<ITutorialsProvider>().GetTutorialSequences().Select(s => s.Id).ToList() }));
		var tutorial = Get<LogicTutorial>();
		// All three must hold: the game started, the tutorial state is as requested, and the
		// splash line was logged. On timeout the whole game log becomes the failure message.
		Assert.True(GameRun.RunUntil(() => Get<Game>().HasStarted && tutorial.IsAnyTutorialRunning == tutorialRunning
			&& GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
	}

	/// <summary>
	/// Every lookup goes to the current view's binder, so it needs a started view first.
	/// </summary>
	T Get<T>() => view.Binder.GetInstance<T>();

	/// <summary>The profile as a save with that level and purse would load it.</summary>
	void Profile(int level, int coins = 1000, int bucks = 10) => ((IPersistent<PlayerProfileSaveModel>)Get<IPlayerProfileManager>())
		.Deserialize(new PlayerProfileSaveModel { Level = level, Currencies = { [CurrencyType.Coins] = coins, [CurrencyType.Bucks] = bucks } });

	/// <summary>
	/// Signs are found by a scene object name built from the zone, e.g. "Global View [Storage]" for
	/// GameZone.Storage.
	/// </summary>
	static ZoneSignViewModel Sign(GameZone zone) => GameObject.Find($"Global View [{zone}]").GetComponent<ZoneSignViewModel>();

	/// <summary>
	/// Windows are looked up by a fresh instance of their window type and cast to FeatureWindow.
	/// </summary>
	static FeatureWindow Window<T>() where T : WindowType, new() => (FeatureWindow)GUIRoot.instance.windows.Get(new T());

	/// <summary>Runs past the signs' next refresh.</summary>
	static void Refresh() => GameRun.RunUntil(() => false, 1.2f);

	[Fact]
	public void StorageSignShowsItsProvidersTemplateAndOpensTheStorage()
	{
		Start();
		var sign = Sign(GameZone.Storage);
		Assert.Equal("Storage", sign.Icon.name);
		Assert.IsType<StorageZoneInfoProvider>(sign.InfoProvider);
		// Only the storage sign is 280 wide; the gym sign shows that this width is not shared by
		// every sign.
		Assert.Equal(280, sign.GetComponent<RectTransform>().sizeDelta.x);
		Assert.NotEqual(280, Sign(GameZone.Gym).GetComponent<RectTransform>().sizeDelta.x);
		// An empty storage with room for 50 reads "0/50".
		Assert.Equal("0/50", ((StorageZone)sign.Template).Text);

		var changed = 0;
		sign.PropertyChanged += (sender, args) => changed++;
		// Adding 50 Protein fills all 50 places, which must make the template full and offer an
		// upgrade.
		Get<IStorage>().Add(new StorableType("Protein"), 50, false);
		Refresh();
		var template = (StorageZone)sign.Template;
		// changed counts the PropertyChanged events raised while the refresh rebuilt the template.
		Assert.True(changed > 0 && template.IsFull && template.IsUpgradeAvailable);
		Assert.Equal("50/50", template.Text);

		EngineHost.Click(sign.gameObject);
		Assert.True(Window<StorageWindowType>().IsShown);
	}

	[Fact]
	public void JuiceBarIconsAreGroupedLargestGroupFirst()
	{
		Start();
		// Level 9, with the juice cafe expanded once, makes the bar's sign an UnlockedZone.
		Profile(9);
		Get<IRoomManager>().Get(RoomType.JuiceCafe).Data.expandLevel = 1;
		// Two juicers are in a workout until an hour from now; person 2 also gets a completed
		// juice quest.
		Get<IPersonManager>().persons[1] = new PersonJuicer { id = 1, state = PersonState.Workout, exerciseEndTime = DateTime.UtcNow.AddHours(1) };
		Get<IPersonManager>().persons[2] = new PersonJuicer { id = 2, state = PersonState.Workout, exerciseEndTime = DateTime.UtcNow.AddHours(1) };
		Get<LogicQuests>().juiceQuests.Quests.Add(new Quest { PersonId = 2, Completed = true });
		var juiceBar = Get<LogicJuiceBar>();
		juiceBar.FruitTrees[1] = new FruitTree { Definition = new FruitTreeDefinition { type = new StorableType("Apple"), cap = 1, growSeconds = 1 } };
		// Two orders of the same juice form a group of two, so both OrangeJuice icons come first;
		// the single icons follow in the listed order.
		foreach (var juice in new[] { "OrangeJuice", "OrangeJuice" })
			juiceBar.Orders.Add(new JuiceOrder { Juice = new StorableType(juice), Time = new TimerFloat(0) });
		var sign = Sign(GameZone.JuiceBar);
		Refresh();
		var icons = ((UnlockedZone)sign.Template).InfoIcons.Select(icon => icon.Sprite).ToList();
		// icon?.name keeps a missing sprite as null in the comparison instead of throwing.
		Assert.Equal(new[] { "Storables/OrangeJuice", "Storables/OrangeJuice", "GlobalView/NewClient", "GlobalView/CoinsRewardAvailable", "Storables/Apple" },
			icons.Select(icon => icon?.name));
	}

	/// <summary>
	/// Each row sets level, expand level and seconds left. Level 1 is locked, level 7 with nothing
	/// expanded can be unlocked, 450 seconds left is unlocking, and expand level 1 is unlocked.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 0, typeof(LockedZone))]
	[InlineData(7, 0, 0, typeof(AvailableForUnlockZone))]
	[InlineData(7, 0, 450, typeof(UnlockingZone))]
	[InlineData(7, 1, 0, typeof(UnlockedZone))]
	public void SportClubSignFollowsTheUnlock(int level, int expandLevel, int secondsLeft, Type template)
	{
		Start();
		Profile(level);
		var room = Get<IRoomManager>().Get(RoomType.SportClub).Data;
		room.expandLevel = expandLevel;
		// A secondsLeft of 0 means no running unlock, so the end time is cleared.
		room.expandEndTime = secondsLeft > 0 ? DateTime.UtcNow.AddSeconds(secondsLeft) : (DateTime?)null;
		var sign = Sign(GameZone.SportClub);
		Refresh();
		Assert.IsType(template, sign.Template);
		if (sign.Template is UnlockingZone unlocking)
		{
			// 450 s of the 1800 s unlock left: three quarters done.
			Assert.InRange(unlocking.TimeProcess, 0.749f, 0.752f);
			// 450 s is 7 min 30 s, so the text begins with "7m".
			Assert.StartsWith("7m", unlocking.Text);
			// Moving the end time to now shows the completed text at once, with no Refresh in
			// between.
			room.expandEndTime = DateTime.UtcNow;
			Assert.Equal(Loc.Get("idCompleted"), unlocking.Text);
		}
		// A click goes to the club unless it is locked.
		EngineHost.Click(sign.gameObject);
		// RunUntil with a 2 s limit returns whether the active room became SportClub; only the
		// locked row expects false.
		Assert.Equal(template != typeof(LockedZone), GameRun.RunUntil(() => UnityEngine.Object.FindObjectOfType<BasePresenter>().clubInteractionProvider.activeRoomName == "SportClub", 2));
	}

	[Theory]
	[InlineData("Stadium", typeof(StadiumLocked))]
	[InlineData("Mailbox", typeof(NewsWindowType))]
	[InlineData("SportAgency", typeof(SportAgencyLocked))]
	public void OpenerClickOpensItsWindow(string building, Type window)
	{
		Start();
		EngineHost.Click(GameObject.Find(building));
		// Activator builds the window type from the row's Type, so one test covers three openers.
		var shown = (FeatureWindow)GUIRoot.instance.windows.Get((WindowType)Activator.CreateInstance(window));
		Assert.True(shown.IsShown);
		// Only the stadium's window is marked coming soon.
		Assert.Equal(building == "Stadium", shown.IsComingSoon);
		// The agency's locked window must show the unlock message as its description.
		if (building == "SportAgency") Assert.Equal(Loc.Get("sportAgencyUnlockMsg"), shown.Description);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OpenersInDemoModeOpenOnlyWhenAllowed(bool allowed)
	{
		// The view is started before Start so the opener's private activeInDemoMode field can be
		// set by reflection before the game runs in Demo mode; Start then reuses this view.
		view = GameRun.Start(server.Url);
		var opener = GameObject.Find("Stadium").GetComponent<ComingSoonOpener>();
		typeof(FeatureOpener).GetField("activeInDemoMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(opener, allowed);
		Start(GameMode.Demo);
		EngineHost.Click(opener.gameObject);
		Assert.Equal(allowed, Window<StadiumLocked>().IsShown);
		// Closed between the two tries so the TryClick result is seen on its own.
		Window<StadiumLocked>().Close();
		opener.TryClick();
		Assert.Equal(allowed, Window<StadiumLocked>().IsShown);
	}

	[Fact]
	public void NewsOpenerIsBlockedWhileATutorialRuns()
	{
		// Skips the finished-tutorial save, so the wait in Start holds until a tutorial is
		// running.
		Start(tutorialRunning: true);
		EngineHost.Click(GameObject.Find("Mailbox"));
		Assert.False(Window<NewsWindowType>().IsShown);
	}

	[Fact]
	public void SportAgencyOpenerFollowsItsFeatureState()
	{
		Start();
		// Level 4 with the club unlocked leaves the agency locked, and its window names level 5.
		Profile(4);
		var club = Get<IRoomManager>().Get(RoomType.SportClub).Data;
		club.expandLevel = 1;
		var agency = GameObject.Find("SportAgency");
		EngineHost.Click(agency);
		Assert.Equal(Loc.Get("sportAgencyUnlockLVL", 5), Window<SportAgencyLocked>().Description);

		// At the agency's level, the club's finished unlock completes when the player goes there.
		Profile(5);
		// Expand level 0 with an end time already reached is an unlock that finished but was not
		// yet completed.
		club.expandLevel = 0;
		club.expandEndTime = DateTime.UtcNow;
		var icon = agency.GetComponent<SportAgencyOpener>().overheadIcon.instance.gameObject;
		Assert.False(icon.activeSelf);
		// Clicking the club sign completes the unlock, which is what shows the agency's overhead
		// icon.
		EngineHost.Click(Sign(GameZone.SportClub).gameObject);
		Assert.True(icon.activeSelf);
		// While the club is in edit mode, clicking the icon opens nothing.
		Get<LogicSportAgency>().isClubInEditMode = true;
		EngineHost.Click(icon);
		Assert.False(Window<SportAgencyWindowType>().IsShown);
		Get<LogicSportAgency>().isClubInEditMode = false;
		EngineHost.Click(icon);
		Assert.True(Window<SportAgencyWindowType>().IsShown);
	}

	SportResourcesShopItemViewModel Protein()
	{
		// First throws if the default shop has no Protein item.
		var item = Get<ShoppingProvider>().DefaultShop.GetItems<SportResourceShopItem>().First(i => i.StorableType.Name == "Protein");
		// ForceShowSkip starts true so a test can see the buy command clear it.
		return new SportResourcesShopItemViewModel { Data = item, Lock = item.GetLock(), ForceShowSkip = true };
	}

	[Theory]
	[InlineData(1000, 10, 950, 10)]
	[InlineData(0, 10, 0, 9)]
	public void BuyCommandStoresTheResourceOrPaysInBucks(int coins, int bucks, int coinsLeft, int bucksLeft)
	{
		Start();
		Profile(1, coins, bucks);
		var model = Protein();
		GameRun.Execute<TryToBuySportResourceCommand, SportResourcesShopItemViewModel>(view, model);
		Assert.Equal(1, model.InStorage);
		// After a buy the item is locked, its skip is offered, and the forced skip flag is
		// cleared.
		Assert.True(model.Lock.IsLocked && model.SkipAvailable && !model.ForceShowSkip);
		Assert.Equal(coinsLeft, Get<IPlayerProfileManager>().GetAmount(CurrencyType.Coins));
		Assert.Equal(bucksLeft, Get<IPlayerProfileManager>().GetAmount(CurrencyType.Bucks));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BuyWithFullStorageWarnsUnlessATutorialRuns(bool tutorialRunning)
	{
		Start(tutorialRunning: tutorialRunning);
		// 50 Vitamins fill the storage, so Protein cannot be added.
		Get<IStorage>().Add(new StorableType("Vitamins"), 50, false);
		var model = Protein();
		GameRun.Execute<TryToBuySportResourceCommand, SportResourcesShopItemViewModel>(view, model);
		Assert.Equal(0, model.InStorage);
		// During the tutorial its own dialog is up: a warning would wait in the queue.
		var dialog = GUIRoot.instance.confirmWnd;
		// Either the storage warning is the dialog shown, or it waits in the queue. With a
		// tutorial running the expression must be false, so no warning is shown or queued.
		Assert.Equal(!tutorialRunning, dialog.Header == Loc.Get("storageHeader") || dialog.QueuedCount > 0);
		if (tutorialRunning) return;
		// OK on the warning leads to the storage window.
		EngineHost.Click(GameObject.Find("btnOk"));
		Assert.True(Window<StorageWindowType>().IsShown);
	}

	[Theory]
	[InlineData(10, true)]
	[InlineData(0, false)]
	public void SkipCommandClearsTheLockOnlyWhenSkipped(int bucks, bool skipped)
	{
		Start();
		var model = Protein();
		// The buy locks the item first; bucks are set only afterwards, so the skip alone sees 0 or
		// 10 bucks.
		GameRun.Execute<TryToBuySportResourceCommand, SportResourcesShopItemViewModel>(view, model);
		Profile(1, 1000, bucks);
		GameRun.Execute<TryToSkipSportResourceCommand, SportResourcesShopItemViewModel>(view, model);
		// A skip that goes through replaces the lock with NoLock; with 0 bucks the lock stays.
		Assert.Equal(skipped, model.Lock is NoLock);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void CameraCentresOnTheFirstAvailableLockedEquipment(int estateType, bool moves)
	{
		Start();
		var equipment = Get<IEquipmentManager>().Equipments;
		// Equipment 1 is a locked item of estate type 1 in the sport club; items 2 and 3 take the
		// row's estate type, one locked and one working.
		equipment[1] = new Equipment { id = 1, estateTypeId = 1, roomType = RoomType.SportClub, state = EquipmentState.Locked };
		equipment[2] = new Equipment { id = 2, estateTypeId = estateType, roomType = RoomType.FitnessRoom, state = EquipmentState.Locked };
		equipment[3] = new Equipment { id = 3, estateTypeId = estateType, roomType = RoomType.FitnessRoom, state = EquipmentState.Working };
		// Equipment1 is placed at a known point for the camera check.
		GameObject.Find("Equipment1").transform.position = new Vector3(4, 0, 6);
		GameRun.Execute<CenterCameraOnSportEquip, EstateShopItem>(view, new EstateShopItem { Id = estateType });
		// For type 1 the camera must reach (4,0,6) within 3 s. For type 2 only items 2 and 3
		// match, so it must not.
		Assert.Equal(moves, GameRun.RunUntil(() => (CameraController.instance.LookAtPoint - new Vector3(4, 0, 6)).magnitude < 0.01f, 3));
	}
}
