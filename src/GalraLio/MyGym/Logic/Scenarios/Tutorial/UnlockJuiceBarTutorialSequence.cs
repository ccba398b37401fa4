/*
 * Juice bar unlock tutorial sequence, needed while the feature reports AvailableForUnlock. Init
 * reports false once the feature is CanUse, the state in which JuiceBarTutorialSequence becomes
 * needed.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using JuiceBar.Facade;
	
	public class UnlockJuiceBarTutorialSequence : TutorialSequence
	{
		[Inject]
		public LogicJuiceBar LogicJuiceBar { get; set;}

		public override string Id
		{
			get { return "TutorSequenceJuiceBarOpen"; }
		}

		public override bool IsNeeded
		{
			get { return LogicJuiceBar.CanUseMyFeature.Type == CanUseFeatureResult.ResultType.AvailableForUnlock; }
		}

		public override bool Init()
		{
			return LogicJuiceBar.CanUseMyFeature.Type != CanUseFeatureResult.ResultType.CanUse;
		}
	}
}
