/*
 * Juice bar tutorial sequence, needed once the juice bar feature reports CanUse. While the feature
 * is not yet usable, Init listens for room unlocks so that unlocking the JuiceCafe makes
 * LogicTutorial start needed sequences again. Both subscriptions are dropped when the game mode
 * context is removed.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial.Sequences
{
	using System;
	using GalraLio.MyGym.Core.Strange.Signals;
	using Data.Room;
	using JuiceBar.Facade;
	using Rooms.Facade;
	using GalraLio.MyGym.Logic.Tutorial;

	public class JuiceBarTutorialSequence : TutorialSequence
	{
		[Inject]
		public LogicJuiceBar LogicJuiceBar { get; set;}
		
		[Inject]
		public LogicTutorial LogicTutorial { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		[Inject]
		public GameModeContextRemoved GameModeContextRemoved { get; set; }

		public override string Id
		{
			get { return "TutorSequenceJuiceBar"; }
		}

		public override bool IsNeeded
		{
			get { return LogicJuiceBar.CanUseMyFeature.Type == CanUseFeatureResult.ResultType.CanUse; }
		}

		private void OnRoomUnlock(RoomType type)
		{
			if (type == RoomType.JuiceCafe)
			{
				LogicTutorial.StartNeededSequences();
			}
		}

		public override bool Init()
		{
			// Already usable, so there is nothing to wait for: Init reports false and subscribes
			// to nothing.
			if (LogicJuiceBar.CanUseMyFeature.Type == CanUseFeatureResult.ResultType.CanUse)
			{
				return false;
			}

			RoomManager.OnRoomUnlockComplete += OnRoomUnlock;
			GameModeContextRemoved.AddListener(CleanUp);

			return true; 
		}

		private void CleanUp()
		{
			// Removes its own listener as well, so one Init is cleaned up at most once.
			GameModeContextRemoved.RemoveListener(CleanUp);
			RoomManager.OnRoomUnlockComplete -= OnRoomUnlock;
		}
	}
}
