/*
 * Undoes HideHudStep by passing false to the same SuspendAll call, then finishes at once without
 * waiting.
 */
using GalraLio.MyGym.Presentation;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
    public class ShowHudStep : TutorialStep
    {
        public override void OnEnter()
        {
            base.OnEnter();
            Presenter.gui.hud.SuspendAll(false);
            Finish();
        }
    }
}
