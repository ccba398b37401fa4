/*
 * Expansion tutorial sequence, needed from level 5, but only after LogicTutorial reports
 * FriendsTutorialSequence finished, which also starts at level 5.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	using GalraLio.MyGym.Logic.Tutorial;
	
	public class ExpandTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public LogicTutorial LogicTutorial { get; set; }
		
		public override string Id
		{
			get { return "TutorSquenceExpand"; }
		}
		
		public override bool IsNeeded
		{
			get { return PlayerProfile.level >= 5 && LogicTutorial.IsTutorialFinished<FriendsTutorialSequence>(); }
		}
	}
}
