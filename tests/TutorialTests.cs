// Tutorials and cut scenes, in the Player's scene with the real context.
using System;
using System.IO;
using System.Linq;
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Quests.DailyQuest;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Rooms;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Scenarios.CutScenes;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
using GalraLio.MyGym.Logic.Scenarios.Tutorial.Sequences;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.HUD.Elements;
using GalraLio.MyGym.View.UI.HUD.Elements.Buttons;
using GalraLio.MyGym.View.UI.OverheadUI.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the real game, optionally from a packed save with a chosen level and rooms, and checks
/// how tutorials and cut scenes run. Start writes that save after the game is launched but before
/// startup reads it, so each test begins at the state it needs. Finished reads the finished
/// tutorial ids the same way the save would store them. The tests cover the first tutorial step by
/// step, a cut scene handing over to another, which sequences run and wait at a given level, and
/// each sequence's own Init and IsNeeded checks. A room manager that has no rooms makes every
/// room-based sequence refuse to start.
/// </summary>
public class TutorialTests
{
	/// <summary>Starts the game; a save at the level (with these rooms) is written before the startup reads it.</summary>
	static GameContextView Start(GameServer server, int level = 0, string rooms = "")
	{
		// The save has to be in place after the game is launched (so the client id and packer
		// exist) but before the wait below lets startup read it.
		var view = GameRun.Start(server.Url);
		// Level 0 writes nothing, so the game starts as a new player.
		if (level > 0)
		{
			// Only the player level and the rooms list are set. With rooms empty, the rooms array
			// is empty.
			var save = "{\"components\":{\"PlayerProfile\":{\"level\":" + level + "},\"RoomsData\":{\"rooms\":[" + rooms + "]}}}";
			// The JSON is packed with the game's own packer, so startup reads it exactly like a
			// save the game wrote.
			File.WriteAllBytes(SavePath(view), view.Binder.GetInstance<ISavePacker>().Pack(save));
		}
		Assert.True(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted));
		return view;
	}

	static string SavePath(GameContextView view) =>
		Path.Combine(Application.persistentDataPath, view.Binder.GetInstance<LocallySavedData>().ClientId + ".save");

	/// <summary>
	/// Reads the ids in the order the serialized tutorial model keeps them, joined with commas,
	/// which is how the tests compare them.
	/// </summary>
	static string Finished(GameContextView view) =>
		string.Join(",", ((IPersistent<TutorialSaveModel>)view.Binder.GetInstance<LogicTutorial>()).Serialize().Finished);

	[Fact]
	public void FirstGameRunsTheInitialTutorialStepByStepAndSavesItFinished()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server);
		var tutorial = view.Binder.GetInstance<LogicTutorial>();
		var camera = CameraController.instance;
		var hud = GUIRoot.instance.hud;
		var dialog = GUIRoot.instance.confirmWnd;

		// Start and ShowGym: HUD hidden, camera locked and moved; Talk: top HUD, the visitor's skip-ready icon, its dialog.
		Assert.True(GameRun.RunUntil(() => dialog.IsShown));
		Assert.True(tutorial.IsTutorialRunning<InitialTutorialSequence>());
		Assert.True(GameRun.Logged("Analytics event 'Tutorial Start'"));
		Assert.True(camera.states.ManualInputForbidden);
		Assert.Equal(new Vector3(4, 0, 4), camera.LookAtPoint);
		Assert.Equal(0.8f, camera.CurrentZoomValue, 3);
		Assert.True(hud.Get<BackHudButton>().IsSuspended);
		Assert.False(hud.Get<ExperienceHudElement>().IsSuspended);
		Assert.Equal(Loc.Get("tutorialVisitorQuestMessage"), dialog.Message);
		Assert.Equal(AnimatedActionIcon.AnimationType.JumpingTimer, UnityEngine.Object.FindObjectOfType<AnimatedActionIcon>().animationType);
		// False here means the dialog stays up for the whole second, so the tutorial waits for the
		// click.
		Assert.False(GameRun.RunUntil(() => !dialog.IsShown, 1));

		EngineHost.Click(GameObject.Find("btnOk"));
		Assert.True(GameRun.RunUntil(() => !tutorial.IsAnyTutorialRunning));
		Assert.Equal(0.5f, camera.CurrentZoomValue, 3);
		Assert.False(camera.states.ManualInputForbidden);
		Assert.False(hud.Get<BackHudButton>().IsSuspended);
		Assert.Null(UnityEngine.Object.FindObjectOfType<AnimatedActionIcon>());
		// The step event is logged before the finish event.
		Assert.True(GameRun.IndexOf("'Tutorial Step' [Step: 1]") < GameRun.IndexOf("'Tutorial Finish'"));
		Assert.True(tutorial.IsTutorialFinished<InitialTutorialSequence>());
		var pipeline = view.Binder.GetInstance<SavePipeline>();
		// Waits until the file exists and its TutorialData holds the finished sequence, because
		// the save is written some time after the tutorial ends.
		Assert.True(GameRun.RunUntil(() => File.Exists(SavePath(view))
			&& pipeline.FromBytes(File.ReadAllBytes(SavePath(view))).Components["TutorialData"].ToString().Contains("TutorSequenceVisitorQuest")));
	}

	[Fact]
	public void CutSceneIsRunContinuedByAnotherAndFinishesWhenItStops()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// A level-4 save is used; the wait below lets any tutorial started at that level finish
		// first, so the director runs alone.
		var view = Start(server, 4);
		Assert.True(GameRun.RunUntil(() => !view.Binder.GetInstance<LogicTutorial>().IsAnyTutorialRunning));
		var director = view.Binder.GetInstance<CutScenesDirector>();

		var intro = director.Run("Intro");
		var fsm = intro.GetComponent<PlayMakerFSM>().Fsm;
		// Running the scene enters its first state at once, before any frame is pumped.
		Assert.Equal("Look", fsm.ActiveState.name);
		Assert.True(GameRun.RunUntil(() => fsm.ActiveState.name == "Wait"));
		Assert.Equal(new Vector3(4, 0, 4), CameraController.instance.LookAtPoint);

		var end = director.Run("IntroEnd");
		// Running IntroEnd moves the intro's own state machine to Back, which shows the intro
		// being continued rather than replaced.
		Assert.Equal("Back", fsm.ActiveState.name);
		Assert.False(end.IsFinished);
		Assert.True(GameRun.RunUntil(() => end.IsFinished));
		// The intro counts as finished only once the scene that continued it has finished.
		Assert.True(intro.IsFinished);
		// Both are Unity objects, and negating them gives true once they have been destroyed.
		Assert.True(GameRun.RunUntil(() => !intro && !end));
		// No scene by that name exists, and the director throws instead of returning nothing.
		Assert.Throws<InvalidOperationException>(() => director.Run("Outro"));
	}

	[Theory]
	[InlineData(2, "SecondVisitorTutorialSequence", "LinaGymTutorialSequence")]
	[InlineData(3, "TutorSequenceWheelOfFortuneUnlock,TutorBuyEquipQuest", "TutorDailyQuests")]
	public void SavedLevelStartsTheNeededSequencesByPriorityOneBlockingAtATime(int level, string finished, string waiting)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, level);

		Assert.True(GameRun.RunUntil(() => Finished(view) == finished), Finished(view));
		// Finished stays the same for a whole second, so the waiting sequence is not ended by time
		// alone.
		Assert.False(GameRun.RunUntil(() => Finished(view) != finished, 1));
		// The waiting sequences are the TutorialSequence objects still present in the scene.
		Assert.Equal(waiting, string.Join(",", UnityEngine.Object.FindObjectsOfType<TutorialSequence>().Select(s => s.Id)));

		// The waiting ones end on their signals: the gym switch, a daily quest seen.
		view.Binder.GetInstance<SwitchToAnotherGym>().Dispatch(new Player());
		view.Binder.GetInstance<QuestSeen<DailyQuest, DailyQuestData>>().Dispatch(null);
		// Each waiting sequence ends on its own signal and is appended after the ones finished
		// earlier.
		Assert.True(GameRun.RunUntil(() => Finished(view) == finished + "," + waiting));
	}

	[Fact]
	public void UnlockWindowOfATutorialUnlocksTheSportClubWhoseTutorialThenStarts()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// The sport club is at expand level 0 with an expand end already in the past, which sets
		// up the unlock window on load.
		var view = Start(server, 7, "{\"type\":\"SportClub\",\"expandLevel\":0,\"expandEnd\":\"2000-01-01T00:00:00Z\"}");
		var tutorial = view.Binder.GetInstance<LogicTutorial>();
		var dialog = GUIRoot.instance.confirmWnd;

		// Waits for the unlock window to be up with no sequence running, after five others have
		// finished in the order below.
		Assert.True(GameRun.RunUntil(() => dialog.IsShown && !tutorial.IsAnyTutorialRunning));
		Assert.Equal("TutorSequenceFriends,TutorSquenceExpand,TutorSequenceSportClubUnlock,TutorSequenceWheelOfFortuneUnlock,TutorBuyEquipQuest", Finished(view));
		Assert.Equal(Loc.Get("unlockSportClubHeader"), dialog.Header);
		// The left cancel button cannot be pressed, so the window can only be left through OK.
		Assert.False(GameObject.Find("Cancel_left").GetComponent<Button>().interactable);
		Assert.True(view.Binder.GetInstance<LogicWheelOfFortune>().HasFreeSpins());

		EngineHost.Click(GameObject.Find("btnOk"));
		// Accepting the unlock starts the sport club sequence, which then finishes last.
		Assert.True(GameRun.RunUntil(() => Finished(view).EndsWith(",TutorSequenceSportClubOpen")), Finished(view));
	}

	[Theory]
	[InlineData(typeof(InitialTutorialSequence), 2, 0, 0, true, false)]
	[InlineData(typeof(ThirdLevelExercisesTutorialSequence), 3, 0, 0, true, true)]
	[InlineData(typeof(FourthLevelExercisesTutorialSequence), 5, 0, 0, true, false)]
	[InlineData(typeof(DailyQuestTutorialSequence), 4, 0, 0, true, false)]
	[InlineData(typeof(DecorTutorialSequence), 7, 0, 0, true, false)]
	[InlineData(typeof(DecorTutorialSequence), 8, 0, 0, true, true)]
	[InlineData(typeof(TrainersTutorialSequence), 9, 0, 0, true, false)]
	[InlineData(typeof(TrainersTutorialSequence), 10, 0, 0, true, true)]
	[InlineData(typeof(UnlockJuiceBarTutorialSequence), 8, 0, 0, true, false)]
	[InlineData(typeof(UnlockJuiceBarTutorialSequence), 9, 0, 0, true, true)]
	[InlineData(typeof(UnlockJuiceBarTutorialSequence), 9, 0, 1, false, false)]
	[InlineData(typeof(JuiceBarTutorialSequence), 9, 0, 0, true, false)]
	[InlineData(typeof(JuiceBarTutorialSequence), 9, 0, 1, false, true)]
	[InlineData(typeof(SportAgencyTutorialSequence), 5, 0, 0, true, false)]
	[InlineData(typeof(SportAgencyTutorialSequence), 5, 1, 0, true, true)]
	[InlineData(typeof(SportClubTutorialSequence), 12, 2, 0, true, false)]
	[InlineData(typeof(UnlockSportClubTutorialSequence), 6, 0, 0, true, false)]
	[InlineData(typeof(UnlockSportClubTutorialSequence), 12, 1, 0, false, false)]
	public void LevelsAndFeatureStatesDecideInitAndNeed(Type type, int level, int club, int cafe, bool init, bool needed)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, level, $"{{\"type\":\"SportClub\",\"expandLevel\":{club}}},{{\"type\":\"JuiceCafe\",\"expandLevel\":{cafe}}}");
		// Each sequence is created alone as a component and filled by the game's injector, so only
		// its own checks decide the outcome.
		var sequence = (TutorialSequence)new GameObject(type.Name).AddComponent(type);
		view.Binder.injector.Inject(sequence);

		Assert.Equal(init, sequence.Init());
		Assert.Equal(needed, sequence.IsNeeded);
	}

	/// <summary>
	/// Gives no room for any type, refuses every transit, and drops handlers for the unlock event,
	/// so nothing can ever report a room.
	/// </summary>
	class NoRooms : IRoomManager
	{
		public event Action<RoomType> OnRoomUnlockComplete { add { } remove { } }
		public Room Get(RoomType type) => null;
		public T Get<T>() where T : Room => null;
		public string GetRoomNameOfType(RoomType type) => null;
		public bool TryTransitTo(RoomType type) => false;
	}

	[Theory]
	[InlineData(typeof(EquipTutorialSequence))]
	[InlineData(typeof(DecorTutorialSequence))]
	[InlineData(typeof(ThirdLevelExercisesTutorialSequence))]
	[InlineData(typeof(FourthLevelExercisesTutorialSequence))]
	[InlineData(typeof(SportAgencyTutorialSequence))]
	[InlineData(typeof(SportClubTutorialSequence))]
	[InlineData(typeof(UnlockSportClubTutorialSequence))]
	public void WithoutItsRoomASequenceRefusesInit(Type type)
	{
		var sequence = (TutorialSequence)new GameObject(type.Name).AddComponent(type);
		// The room manager is set through reflection with no injection at all, so the room lookup
		// is the only dependency Init can fail on.
		type.GetProperty("RoomManager").SetValue(sequence, new NoRooms());

		Assert.False(sequence.Init());
	}
}
