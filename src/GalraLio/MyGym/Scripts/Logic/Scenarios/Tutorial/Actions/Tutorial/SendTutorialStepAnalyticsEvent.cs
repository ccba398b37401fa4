/*
 * Tutorial step that reports a numbered tutorial step to analytics when its state is entered, then
 * finishes.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.Core.Analytics;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Tutorial
{
    public class SendTutorialStepAnalyticsEvent : TutorialStep
    {
        /// <summary>
        /// Number read from the FSM variable at entry time.
        /// </summary>
        public FsmInt StepIp;

        [Inject]
        public IAnalytics Analytics { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            // The int value is passed through to analytics unchanged.
            Analytics.TutorialStepEvent(StepIp.Value);
            Finish();
        }
    }
}
