/*
 * Tutorial sequence needed only while the player is at level 1. It overrides no Init, so the base
 * Init returns true.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using Rooms.Facade;
	using UnityEngine;
	
	public class InitialTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		public override bool IsNeeded
		{
			get { return PlayerProfile.level == 1; }
		}
		
		public override string Id
		{
			get { return "TutorSequenceVisitorQuest"; }
		}
	}
}
