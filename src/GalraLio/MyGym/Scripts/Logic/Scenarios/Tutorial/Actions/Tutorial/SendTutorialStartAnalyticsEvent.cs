/*
 * Tutorial step that reports the tutorial-start analytics event and finishes immediately.
 */
using GalraLio.MyGym.Core.Analytics;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Tutorial
{
    public class SendTutorialStartAnalyticsEvent : TutorialStep
    {
        [Inject]
        public IAnalytics Analytics { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            Analytics.TutorialStartEvent();
            Finish();
        }
    }
}
