/*
 * Trainers tutorial sequence, needed once the trainers feature reports CanUse. It has no Init
 * override, so the base Init returns true.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial.Sequences
{
	using Trainers.Facade;

	public class TrainersTutorialSequence : TutorialSequence
	{
		[Inject]
		public LogicTrainers LogicTrainers { get; set; }

		public override bool IsNeeded
		{
			get { return LogicTrainers.CanUseMyFeature.Type == CanUseFeatureResult.ResultType.CanUse; }
		}

		public override string Id
		{
			get { return "TutorSequenceTrainersUnlock"; }
		}
	}
}
