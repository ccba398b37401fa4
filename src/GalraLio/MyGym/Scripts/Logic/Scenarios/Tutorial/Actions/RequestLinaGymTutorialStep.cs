/*
 * Tutorial step that sets the shared LinaGymTutorialNeeded flag to true and finishes immediately.
 */
using GalraLio.MyGym.Logic.Tutorial;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    public class RequestLinaGymTutorialStep : TutorialStep
    {
        [Inject]
        public TutorialSharedState TutorialSharedState { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            TutorialSharedState.LinaGymTutorialNeeded = true;
            Finish();
        }
    }
}
