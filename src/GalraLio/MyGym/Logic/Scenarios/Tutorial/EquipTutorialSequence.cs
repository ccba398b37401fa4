/*
 * Equipment tutorial sequence, needed from player level 3 onward. Init reports false when the room
 * manager names no FitnessRoom.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using Rooms.Facade;
	using Data;
	
	public class EquipTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		public override bool IsNeeded
		{
			// Level 3 and every later level qualify.
			get { return PlayerProfile.level >= 3; }
		}
		
		public override string Id
		{
			get { return "TutorBuyEquipQuest"; }
		}
		
		public override bool Init()
		{
			return (RoomManager.GetRoomNameOfType(Data.Room.RoomType.FitnessRoom) != null);
		}
	}
}
