/*
 * Sport agency tutorial sequence, needed from the agency start level in the balance data, but only
 * once the SportClubRoom has been expanded at least once. Init needs a named sport club room.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using Rooms.Facade;
	using Rooms.Types;
	using Data;
	
	public class SportAgencyTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		[Inject]
		public DataTables DataTables { get; set; }
		
		public override string Id
		{
			get { return "TutorSportAgencyQuest"; }
		}
		
		private int SportAgencyStartLevel
		{
			get { return DataTables.instance.balanceData.Agency.startLevel; }
		}
		
		public override bool IsNeeded
		{
			// With a start level of 10, a level 12 player whose sport club is still at expand
			// level 0 gets false.
			get { return PlayerProfile.level >= SportAgencyStartLevel && RoomManager.Get<SportClubRoom>().ExpandLevel > 0; }
		}
		
		public override bool Init()
		{
			return (RoomManager.GetRoomNameOfType(Data.Room.RoomType.SportClub) != null);
		}
	}
}
