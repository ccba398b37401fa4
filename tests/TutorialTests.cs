// Issue 8: tutorials and cut scenes, in the Player's scene with the real context.
using System;
using System.IO;
using System.Linq;
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Scenarios.CutScenes;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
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

public class TutorialTests
{
	/// <summary>Starts the game; a save at the level (with these rooms) is written before the startup reads it.</summary>
	static GameContextView Start(GameServer server, int level = 0, string rooms = "")
	{
		var view = GameRun.Start(server.Url);
		if (level > 0)
		{
			var save = "{\"components\":{\"PlayerProfile\":{\"level\":" + level + "},\"RoomsData\":{\"rooms\":[" + rooms + "]}}}";
			File.WriteAllBytes(SavePath(view), view.Binder.GetInstance<ISavePacker>().Pack(save));
		}
		Assert.True(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted));
		return view;
	}

	static string SavePath(GameContextView view) =>
		Path.Combine(Application.persistentDataPath, view.Binder.GetInstance<LocallySavedData>().ClientId + ".save");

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
		Assert.False(GameRun.RunUntil(() => !dialog.IsShown, 1));

		EngineHost.Click(GameObject.Find("btnOk"));
		Assert.True(GameRun.RunUntil(() => !tutorial.IsAnyTutorialRunning));
		Assert.Equal(0.5f, camera.CurrentZoomValue, 3);
		Assert.False(camera.states.ManualInputForbidden);
		Assert.False(hud.Get<BackHudButton>().IsSuspended);
		Assert.Null(UnityEngine.Object.FindObjectOfType<AnimatedActionIcon>());
		Assert.True(GameRun.IndexOf("'Tutorial Step' [Step: 1]") < GameRun.IndexOf("'Tutorial Finish'"));
		Assert.True(tutorial.IsTutorialFinished<InitialTutorialSequence>());
		var pipeline = view.Binder.GetInstance<SavePipeline>();
		Assert.True(GameRun.RunUntil(() => File.Exists(SavePath(view))
			&& pipeline.FromBytes(File.ReadAllBytes(SavePath(view))).Components["TutorialData"].ToString().Contains("TutorSequenceVisitorQuest")));
	}

	[Fact]
	public void CutSceneIsRunContinuedByAnotherAndFinishesWhenItStops()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, 4);
		Assert.True(GameRun.RunUntil(() => !view.Binder.GetInstance<LogicTutorial>().IsAnyTutorialRunning));
		var director = view.Binder.GetInstance<CutScenesDirector>();

		var intro = director.Run("Intro");
		var fsm = intro.GetComponent<PlayMakerFSM>().Fsm;
		Assert.Equal("Look", fsm.ActiveState.name);
		Assert.True(GameRun.RunUntil(() => fsm.ActiveState.name == "Wait"));
		Assert.Equal(new Vector3(4, 0, 4), CameraController.instance.LookAtPoint);

		var end = director.Run("IntroEnd");
		Assert.Equal("Back", fsm.ActiveState.name);
		Assert.False(end.IsFinished);
		Assert.True(GameRun.RunUntil(() => end.IsFinished));
		Assert.True(intro.IsFinished);
		Assert.True(GameRun.RunUntil(() => !intro && !end));
		Assert.Throws<InvalidOperationException>(() => director.Run("Outro"));
	}

	[Theory]
	[InlineData(2, "SecondVisitorTutorialSequence", "LinaGymTutorialSequence")]
	[InlineData(3, "TutorBuyEquipQuest,TutorSequenceWheelOfFortuneUnlock", "TutorDailyQuests")]
	[InlineData(4, "TutorBuyEquipQuest,TutorSequenceWheelOfFortuneUnlock", "")]
	[InlineData(5, "TutorBuyEquipQuest,TutorSequenceFriends,TutorSquenceExpand,TutorSequenceWheelOfFortuneUnlock", "")]
	public void SavedLevelStartsTheNeededSequencesOneBlockingAtATime(int level, string finished, string waiting)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, level);

		Assert.True(GameRun.RunUntil(() => Finished(view) == finished), Finished(view));
		Assert.False(GameRun.RunUntil(() => Finished(view) != finished, 1));
		Assert.Equal(waiting, string.Join(",", UnityEngine.Object.FindObjectsOfType<TutorialSequence>().Select(s => s.Id)));

		// The waiting ones end on their signals: the gym switch, a daily quest seen.
		view.Binder.GetInstance<SwitchToAnotherGym>().Dispatch(new Player());
		view.Binder.GetInstance<QuestSeen<DailyQuest, DailyQuestData>>().Dispatch(null);
		Assert.True(GameRun.RunUntil(() => Finished(view) == string.Join(",", new[] { finished, waiting }.Where(s => s != ""))));
	}

	[Fact]
	public void UnlockWindowOfATutorialUnlocksTheSportClubWhoseTutorialThenStarts()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = Start(server, 7, "{\"type\":\"SportClub\",\"expandLevel\":0,\"expandEnd\":\"2000-01-01T00:00:00Z\"}");
		var tutorial = view.Binder.GetInstance<LogicTutorial>();
		var dialog = GUIRoot.instance.confirmWnd;

		Assert.True(GameRun.RunUntil(() => dialog.IsShown && !tutorial.IsAnyTutorialRunning));
		Assert.EndsWith("TutorSquenceExpand,TutorSequenceSportClubUnlock,TutorSequenceWheelOfFortuneUnlock", Finished(view));
		Assert.Equal(Loc.Get("unlockSportClubHeader"), dialog.Header);
		Assert.False(GameObject.Find("Cancel_left").GetComponent<Button>().interactable);
		Assert.True(view.Binder.GetInstance<LogicWheelOfFortune>().HasFreeSpins());

		EngineHost.Click(GameObject.Find("btnOk"));
		Assert.True(GameRun.RunUntil(() => Finished(view).EndsWith(",TutorSequenceSportClubOpen")), Finished(view));
	}
}
