/*
 * Suspends the HUD on entry and finishes at once; nothing here resumes it when the state is left.
 */
using GalraLio.MyGym.Presentation;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
    public class HideHudStep : TutorialStep
    {
        public override void OnEnter()
        {
            base.OnEnter();
            // Suspends every HUD element; ShowHudStep undoes this.
            Presenter.gui.hud.SuspendAll(true);
            Finish();
        }
    }
}
