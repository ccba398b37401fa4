/*
 * Tutorial sequence whose need comes entirely from the LinaGymTutorialNeeded flag on the injected
 * shared tutorial state.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using GalraLio.MyGym.Logic.Tutorial;
	
	public class LinaGymTutorialSequence : TutorialSequence
	{
		[Inject]
		public TutorialSharedState TutorialSharedState { get; set; }
		
		public override bool IsNeeded
		{
			get { return TutorialSharedState.LinaGymTutorialNeeded; }
		}
		
		public override string Id
		{
			get { return "LinaGymTutorialSequence"; }
		}
	}
}
