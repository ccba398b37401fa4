/*
 * Sport club unlock tutorial sequence, needed while the room is still at expand level 0 and the
 * player has reached its next expand level. Init needs a named sport club room that is not yet
 * expanded.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial.Sequences
{
	using PlayerProfile;
	using Rooms.Facade;
	using Rooms.Types;

	public class UnlockSportClubTutorialSequence : TutorialSequence
	{
		private string sportClubRoomName;

		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public IRoomManager RoomManager { get; set; }

		public override string Id
		{
			get { return "TutorSequenceSportClubUnlock"; }
		}

		public override bool IsNeeded
		{
			get
			{
				// Either condition alone gives false. For example, with a next expand level of 7,
				// a level 6 player gets false and a level 7 player gets true.
				if (RoomManager.Get<SportClubRoom>().ExpandLevel != 0 || PlayerProfile.level < RoomManager.Get(Data.Room.RoomType.SportClub).GetNextExpandLevel())
				{
					return false;
				}

				return true;
			}
		}

		public override bool Init()
		{
			sportClubRoomName = RoomManager.GetRoomNameOfType(Data.Room.RoomType.SportClub);

			if (sportClubRoomName == null)
			{
				return false;
			}

			if (RoomManager.Get<SportClubRoom>().ExpandLevel > 0)
			{
				return false;
			}

			return true;
		}
	}
}
