/*
 * Tutorial sequence needed only while the player level is exactly 2. It keeps the base Init, which
 * returns true.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using PlayerProfile;
	
	public class SecondVisitorTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		public override bool IsNeeded
		{
			get { return PlayerProfile.level == 2; }
		}
		
		public override string Id
		{
			get { return "SecondVisitorTutorialSequence"; }
		}
	}
}
