/*
 * Friends tutorial sequence, needed at level 5 and above. ExpandTutorialSequence waits until
 * LogicTutorial reports this one finished.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	
	public class FriendsTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		public override string Id
		{
			get { return "TutorSequenceFriends"; }
		}
		
		public override bool IsNeeded
		{
			get
			{
				return PlayerProfile.level >= 5;
			}
		}
	}
}
