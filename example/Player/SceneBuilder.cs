// Builds, in code, the scene objects the program looks up by name, tag or type, with the inspector
// fields they need. Roots are built inactive and woken in order of creation: the objects the
// context binds first, then "Game Context" (it creates the game's context), then the presenters.
// Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalraLio.MyGym.Core.Loader;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Presentation.Facades;
using GalraLio.MyGym.Presentation.Openers;
using GalraLio.MyGym.View.News;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rewards;
using GalraLio.MyGym.View.Rooms;
using GalraLio.MyGym.View.Rooms.BlockGridRoom;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.GlobalView;
using GalraLio.MyGym.View.UI.HUD;
using GalraLio.MyGym.View.UI.HUD.Elements;
using GalraLio.MyGym.View.UI.HUD.Elements.Buttons;
using GalraLio.MyGym.View.UI.HUD.Elements.Counters;
using GalraLio.MyGym.View.UI.OverheadUI;
using GalraLio.MyGym.View.UI.OverheadUI.Components;
using GalraLio.MyGym.View.UI.Windows.General;
using GalraLio.MyGym.View.WheelOfFortune;
using GalraLio.MyGym.Modules.JuiceBar.UI.Windows;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
	/// <summary>
	/// The position in this array sets each notification's id, numbered from one, so
	/// "VisitorsFinishedExercises" gets id "1" and "DailyActive" gets id "13". Inserting a name in
	/// the middle renumbers every notification after it.
	/// </summary>
	static readonly string[] Notifications =
	{
		"VisitorsFinishedExercises", "EquipmentAssemblyComplete", "DailyQuest", "SportResourcesCooldownFinished",
		"SportsmenFinishedExercises", "LaneQuestCooldownFinished", "LaneQuestAlmostFinished", "UnlockedSportClub",
		"UnlockedSportClubRoom", "UnlockedJuiceCafe", "JuiceBarAllOrdersComplete", "WheelOfFortuneAvailable", "DailyActive",
	};

	/// <summary>
	/// Each name becomes a closed child "Window" + name carrying a FeatureWindow. Its windowType
	/// field is set to the full type name, so "HQ" gives "WindowHQ" with
	/// "GalraLio.MyGym.View.UI.WindowTypes.HQ".
	/// </summary>
	static readonly string[] FeatureWindows = { "NewsWindowType", "StorageWindowType", "HQ", "SportAgencyWindowType", "SportAgencyLocked", "StadiumLocked", "BeachLocked" };

	/// <summary>Builds the scene; call after EngineHost.Reset(). Returns the woken context view.</summary>
	public static GameContextView Build()
	{
		// Every top-level object in creation order. The last step of Build activates them in
		// exactly this order, so this list sets the wake order.
		var roots = new List<GameObject>();
		// The root is made inactive before any component is added, so none of its components wake
		// until the final activation loop.
		GameObject Root(string name, params Type[] types)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			roots.Add(go);
			foreach (var type in types) go.AddComponent(type);
			return go;
		}

		// UI: windows, confirm dialog, HUD, wheel window, splash, rewards
		var guiObject = Root("GUIRoot");
		// The GUIRoot fields are filled in below. GameContext reads confirmWnd while binding, so
		// confirmWnd must be assigned before the Game Context root wakes.
		var gui = guiObject.AddComponent<GUIRoot>();
		gui.windows = Child("Windows", guiObject, typeof(UIWindows)).GetComponent<UIWindows>();
		foreach (var type in FeatureWindows)
			Set(Window("Window" + type, gui.windows.gameObject, typeof(FeatureWindow)), "windowType", "GalraLio.MyGym.View.UI.WindowTypes." + type);
		Window("JuiceBarShopWindow", gui.windows.gameObject, typeof(JuiceBarShopWindow));
		// This child gets no name of its own; the Window call further down turns this very object
		// into the wheel window.
		var wheelWindow = Child("WheelOfFortuneWindow", gui.windows.gameObject);
		// There are twelve slots, and that count must match spin.wheelSize and the
		// Enumerable.Range(1, 12) in Show. Show finds "spriteImage1" through "spriteImage12" and
		// "textItem1" through "textItem12" by these names.
		for (var i = 1; i <= 12; i++)
		{
			Child("textItem" + i, wheelWindow, typeof(Text));
			Child("spriteImage" + i, wheelWindow, typeof(Image));
		}
		foreach (var text in new[] { "remainingSpins", "txtTimer", "txtDescription", "txtNoAds" }) Child(text, wheelWindow, typeof(Text));
		Child("slider", wheelWindow, typeof(Slider));
		Child("btnWatchAd", wheelWindow, typeof(Button));
		// The machine enters "Idle" first. Its states are only added further down, after the
		// button and the view exist.
		var fsm = Child("Wheel", wheelWindow, typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>();
		fsm.startState = "Idle";
		// Show's ArrayToUi actions refer to these arrays only by name, so the names must match
		// here and there.
		fsm.variables.Add(new FsmArray { Name = "PrizeIconArray" });
		fsm.variables.Add(new FsmArray { Name = "PrizeValueArray" });
		var spin = fsm.gameObject.AddComponent<SpinWheel>();
		spin.FSM = fsm;
		spin.wheelSize = 12;
		// One linear curve running from (0,0) to (1,1).
		spin.animationCurves = new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
		// A null name makes Window use wheelWindow itself rather than a new child. Window adds
		// btnClose, leaves it active and adds the view, which the cast requires to be a
		// UIBaseView.
		gui.wheelOfFortune = (WheelOfFortuneView)Window(null, wheelWindow, typeof(WheelOfFortuneView), true);
		// The wheel's machine: shows the prizes, offers the spin button on enableSpin, spins, shows the
		// prize for a second, then ends the spin.
		var btnSpin = Child("btnSpin", wheelWindow, typeof(Button));
		// The spin button starts hidden. The Ready state's ActivateGameObject shows it, and
		// resetOnExit hides it again when leaving Ready.
		btnSpin.SetActive(false);
		// Only the Ready state has a transition on "Spin", so a click in any other state does not
		// move the machine.
		btnSpin.GetComponent<Button>().onClick.AddListener(() => fsm.SendEvent("Spin"));
		// Each state gets exactly one transition, from onEvent to the target state.
		void State(string name, string onEvent, string to, params FsmStateAction[] actions) => fsm.states.Add(new FsmState
			{ name = name, actions = actions.ToList(), transitions = { new FsmTransition { @event = onEvent, to = to } } });
		FsmStateAction Call(Component target, string method) => new CallMethod { behaviour = target, methodName = method };
		// The targets are looked up when the action is built, so the numbered slots must already
		// exist. A missing slot makes Find return null, and the GetComponent call on it then
		// throws.
		FsmStateAction Show<T>(string array, string slot) where T : Component => new ArrayToUi { array = new FsmArray { Name = array },
			targets = Enumerable.Range(1, 12).Select(i => (Component)wheelWindow.transform.Find(slot + i).GetComponent<T>()).ToList() };
		State("Idle", "enableSpin", "Ready", Call(gui.wheelOfFortune, "SetUpArrays"), Show<Image>("PrizeIconArray", "spriteImage"), Show<Text>("PrizeValueArray", "textItem"));
		State("Ready", "Spin", "Spinning", new ActivateGameObject { gameObject = btnSpin, resetOnExit = true });
		State("Spinning", "GetPrize", "Prize", Call(spin, "Spin"));
		// After one second the Wait action sends FINISHED, which moves the machine to End.
		State("Prize", "FINISHED", "End", new Wait { time = new FsmFloat { Value = 1 } });
		// End only leaves on "Restart", which takes the machine back to Idle so the prizes are
		// shown again.
		State("End", "Restart", "Idle", Call(gui.wheelOfFortune, "SpinEnded"));

		var confirm = Child("ConfirmWindow", guiObject);
		var panel = Child("panel", confirm);
		Child("header", panel, typeof(Text));
		Child("message", panel, typeof(Text));
		// Each button carries its label as a child Text: txtOk sits under btnOk and txtCancel
		// under btnCancel.
		Child("txtOk", Child("btnOk", panel, typeof(Button)), typeof(Text));
		Child("txtCancel", Child("btnCancel", panel, typeof(Button)), typeof(Text));
		// GameContext binds this one component as both IModalConfirmWindow and IModalDialog.
		gui.confirmWnd = confirm.AddComponent<ModalConfirmWindow>();

		var hud = Child("HUD", guiObject);
		Child("Back", hud, typeof(BackHudButton));
		Child("CoinsButton", hud, typeof(CurrencyHudButton));
		Child("Coins", hud, typeof(HudCurrencyCounter));
		Child("Experience", hud, typeof(ExperienceHudElement));
		gui.hud = hud.AddComponent<GameHUD>();
		Child("Cancel_left", guiObject, typeof(Button));
		// GameContext finds the splash with FindObjectOfType, which sees only active objects. This
		// root is created before Game Context, so it is awake by then.
		Root("Splash", typeof(SplashView));
		var rewarder = Root("Rewards");
		rewarder.AddComponent<RectTransform>();
		var rewardView = rewarder.AddComponent<VisualRewarderView>();
		// Resources.Load returns null when no asset sits at the path, so a missing prefab leaves
		// the field null.
		Set(rewardView, "flyingItemPrefab", Resources.Load<FlyingRewardItem>("Prefabs/FlyingRewardItem"));
		Set(rewardView, "popUpPrefab", Resources.Load<RewardsPopUp>("Prefabs/RewardsPopUp"));
		Set(rewardView, "explosionPrefab", Resources.Load<ParticleSystem>("Prefabs/RewardExplosion"));
		Set(rewardView, "rewards", new List<RewardOptionsItem> { new RewardOptionsItem { Type = RewardType.Resources, MaxExplosionWhen = 10, ParticlesCountType = ParticlesCountType.DivideByTwo } });
		// Builds one options item for every CurrencyType value; each gets a material named after
		// the currency plus "Particles", for example "CoinsParticles".
		Set(rewardView, "currencies", Enum.GetValues(typeof(CurrencyType)).Cast<CurrencyType>()
			.Select(type => new CurrencyOptionsItem { Type = type, MaxExplosionWhen = 1000, ParticlesCountType = ParticlesCountType.Pow, Particles = new Material { name = type + "Particles" } }).ToList());
		Set(Child("CoinsGoal", rewarder, typeof(RewardGoal)).GetComponent<RewardGoal>(), "currencyType", CurrencyType.Coins);
		Set(Child("BucksGoal", rewarder, typeof(RewardGoal)).GetComponent<RewardGoal>(), "currencyType", CurrencyType.Bucks);

		// Camera, overhead root, zone signs and their anchors
		var cameraObject = Root("Main Camera", typeof(Camera), typeof(CameraController));
		// The "MainCamera" tag is what Camera.main looks for.
		cameraObject.tag = "MainCamera";
		cameraObject.GetComponent<CameraController>().enabled = false;
		// The overhead root takes the name that OverheadIconInstanceHolder defines, so the two
		// always agree.
		var overhead = Root(OverheadIconInstanceHolder<OverheadUIIcon>.OverheadRootName);
		// Each zone gets a root anchor and a sign under the overhead root. For GameZone.Gym these
		// are "GymAnchor" and "ZoneSignGym", and the sign's only icon is a blank sprite named
		// "Gym".
		foreach (GameZone zone in Enum.GetValues(typeof(GameZone)))
		{
			var anchor = Root(zone + "Anchor", typeof(ZoneSignAnchor));
			var sign = Child("ZoneSign" + zone, overhead);
			sign.AddComponent<RectTransform>();
			sign.AddComponent<Button>();
			var zoneSign = sign.AddComponent<ZoneSign>();
			Set(zoneSign, "icons", new List<ZoneIcon> { new ZoneIcon { Zone = zone, Icon = Blank(zone.ToString()) } });
			zoneSign.SetZone(zone);
			zoneSign.SetAnchor(anchor.GetComponent<ZoneSignAnchor>());
		}

		// Rooms, in the club (a tutorial's camera looks for a position provider beside the room)
		var club = Root("Club");
		// Builds one RoomView per RoomType under "Club", each named after its type. Only
		// FitnessRoom gets an equipment transform, and the Rooms presenter below makes FitnessRoom
		// the active room.
		foreach (RoomType type in Enum.GetValues(typeof(RoomType)))
		{
			var room = Child(type.ToString(), club).AddComponent<RoomView>();
			room.roomType = type;
			room.lockedText = Child("lockedText", room.gameObject, typeof(Text)).GetComponent<Text>();
			if (type == RoomType.FitnessRoom) room.equipment = new[] { Child("Equipment1", room.gameObject).transform };
		}
		Root("UnblockableCell", typeof(UnblockableCell));

		// City objects: the wheel, mailbox, sport agency, storage, coming-soon stadium
		var wheel = Root("WheelOfFortuneBase", typeof(Animator));
		Child("OverheadPos", wheel);
		var view3d = wheel.AddComponent<WheelOfFortuneView3d>();
		// The prefabs come from the Icon helper, which loads "Prefabs/TimerIcon" and
		// "Prefabs/GenericOverheadIcon".
		Set(view3d, "timerOverhead", new TimerIcon.Holder { prefab = Icon<TimerIcon>() });
		Set(view3d, "iconHolder", new GenericOverheadIcon.Holder { prefab = Icon<GenericOverheadIcon>() });
		wheel.AddComponent<WheelOfFortuneOpener>();
		var mailbox = Root("Mailbox");
		Set(mailbox.AddComponent<MailboxCityObject>(), "iconHolder", new GenericOverheadIcon.Holder { prefab = Icon<GenericOverheadIcon>() });
		mailbox.AddComponent<NewsOpener>();
		var agency = Root("SportAgency");
		// The tag comes from SportAgencyOpener's own constant, so the tag set here and the tag
		// that type declares cannot differ.
		agency.tag = SportAgencyOpener.sportAgencyTag;
		Child("icon_attachment", agency);
		agency.AddComponent<SportAgencyOpener>().overheadIcon = new SingleActionIcon.Holder { prefab = Icon<SingleActionIcon>() };
		Root("StorageBuilding", typeof(StorageOpener));
		// This is the same window type string that FeatureWindows gives the "WindowStadiumLocked"
		// window.
		Set(Root("Stadium", typeof(ComingSoonOpener)).GetComponent<ComingSoonOpener>(), "windowType", "GalraLio.MyGym.View.UI.WindowTypes.StadiumLocked");

		Root("LeanTween", typeof(LeanTweenSetup));
		Root("Events", typeof(GalraLio.MyGym.Core.Strange.UnityEventsListener));
		// The context exists before the presenters wake: each pulls in its logic component when injected.
		var contextObject = Root("Game Context", typeof(GameContextView));
		var notifications = Root("Notifications", typeof(PresentationNotifications)).GetComponent<PresentationNotifications>();
		Set(notifications, "notifications", Notifications.Select((name, i) => new PresentationNotifications.NotificationDescription
			{ name = name, id = (i + 1).ToString(), smallIcon = "notification_small", largeIcon = "", useSound = true, customSoundName = "", useVibration = true }).ToArray());
		// Sets the deadZoneTime field to 60 (the value is a float).
		Set(notifications, "deadZoneTime", 60f);
		Set(Root("Rooms", typeof(RoomsPresenterGame)).GetComponent<RoomsPresenterGame>(), "activeRoom", RoomType.FitnessRoom.ToString());
		Root("PlayerProfile", typeof(PresentationPlayerProfile));
		Root("JuiceBar", typeof(PresentationJuiceBarGame));
		Root("SportAgencyPresenter", typeof(PresentationSportAgency));
		Root("WheelPresenter", typeof(PresentationWheelOfFortune));
		// Activation follows the list order, so each root's components wake in the order in which
		// Root was called.
		foreach (var root in roots) root.SetActive(true);
		return contextObject.GetComponent<GameContextView>();
	}

	/// <summary>
	/// Passing false to SetParent keeps the child's local transform unchanged. The child is itself
	/// active but stays inert while any parent is inactive.
	/// </summary>
	static GameObject Child(string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (var type in types) go.AddComponent(type);
		return go;
	}

	/// <summary>A window with a close button; closed windows are inactive, the wheel's starts open (closed at launch).</summary>
	static UIBaseView Window(string name, GameObject parent, Type type, bool open = false)
	{
		// A null name reuses the parent as the window instead of creating a child.
		var go = name == null ? parent : Child(name, parent);
		Child("btnClose", go, typeof(Button));
		// The active state is set before the view component is added, so a closed window gets its
		// view while it is already inactive.
		go.SetActive(open);
		return (UIBaseView)go.AddComponent(type);
	}

	/// <summary>An overhead icon prefab shipped under Resources/Prefabs.</summary>
	static T Icon<T>() where T : Component => Resources.Load<T>("Prefabs/" + typeof(T).Name);

	/// <summary>
	/// Creates a 1×1 sprite rect with its pivot at the lower-left corner; the sprite has no texture
	/// and carries only the given name.
	/// </summary>
	static Sprite Blank(string name)
	{
		var sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	/// <summary>Sets an inspector field (public or [SerializeField], base classes included).</summary>
	static void Set(object target, string field, object value)
	{
		// GetField with DeclaredOnly searches just one type, so the loop walks from the runtime
		// type up through its base types. This reaches private fields that are declared on base
		// classes.
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			// The first match wins, so a field on a derived type hides a base field with the same
			// name.
			if (info != null) { info.SetValue(target, value); return; }
		}
		// Reaching this point means no type in the chain declares the field; the exception reports
		// the runtime type name and the field name.
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
