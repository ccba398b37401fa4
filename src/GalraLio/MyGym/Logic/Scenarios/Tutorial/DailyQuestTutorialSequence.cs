/*
 * Daily quest tutorial sequence whose need depends only on the player's level. It keeps the base
 * Init.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using Rooms.Facade;
	using Data;
	
	public class DailyQuestTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		[Inject]
		public DataTables DataTables { get; set; }
		
		public override string Id
		{
			get { return "TutorDailyQuests"; }
		}
		
		public override bool IsNeeded
		{
			// Equality, not >=: with a start level of 6, only a level 6 player qualifies, and
			// level 7 no longer does.
			get { return PlayerProfile.level == DataTables.instance.balanceData.Quests.DailyQuests.startLevel; }
		}
	}
}
