/*
 * Sport club opening tutorial sequence, needed while the SportClubRoom is at expand level 1. Init
 * needs a named sport club room, then listens for unlocks so that unlocking a SportClub reruns
 * LogicTutorial.StartNeededSequences. The listener is removed when the game mode context is
 * removed.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial.Sequences
{
	using GalraLio.MyGym.Core.Strange.Signals;
	using Data.Room;
	using Rooms.Facade;
	using Rooms.Types;
	using GalraLio.MyGym.Logic.Tutorial;
	
	public class SportClubTutorialSequence : TutorialSequence
	{
		private string sportClubRoomName;

		[Inject]
		public LogicTutorial LogicTutorial { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		[Inject]
		public GameModeContextRemoved GameModeContextRemoved { get; set; }

		public override string Id
		{
			get { return "TutorSequenceSportClubOpen"; }
		}

		public override bool IsNeeded
		{
			get { return RoomManager.Get<SportClubRoom>().ExpandLevel == 1; }
		}

		private void OnRoomUnlock(RoomType type)
		{
			if (type == RoomType.SportClub)
			{
				LogicTutorial.StartNeededSequences();
			}
		}

		public override bool Init()
		{
			sportClubRoomName = RoomManager.GetRoomNameOfType(RoomType.SportClub);

			// No sport club room: Init reports false before registering any handler, so there is
			// nothing for CleanUp to undo.
			if (sportClubRoomName == null)
			{
				return false;
			}

			RoomManager.OnRoomUnlockComplete += OnRoomUnlock;
			GameModeContextRemoved.AddListener(CleanUp);
			
			return true;
		}
		
		private void CleanUp()
		{
			GameModeContextRemoved.RemoveListener(CleanUp);
			RoomManager.OnRoomUnlockComplete -= OnRoomUnlock;
		}
	}
}
