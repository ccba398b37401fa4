/*
 * Exercise tutorial sequence for exactly player level 3. Init reports false when the room manager
 * names no FitnessRoom.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using Rooms.Facade;
	using UnityEngine;
	using GalraLio.MyGym.Logic.Tutorial;
	
	public class ThirdLevelExercisesTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		[Inject]
		public LogicTutorial Tutorial { get; set; }

		public override bool IsNeeded
		{
			// EquipTutorialSequence also qualifies at level 3 (>= 3), so both report IsNeeded at
			// that level.
			get { return PlayerProfile.level == 3; }
		}
		
		public override string Id
		{
			get { return "ThirdLevelExercisesTutorial"; }
		}

		public override bool Init()
		{
			return (RoomManager.GetRoomNameOfType(Data.Room.RoomType.FitnessRoom) != null);
		}
	}
}
