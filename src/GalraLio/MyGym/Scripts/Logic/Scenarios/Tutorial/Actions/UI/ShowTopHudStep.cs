/*
 * Tutorial step that lifts the suspension from the top HUD elements, refreshes the HUD, and
 * finishes.
 */
using GalraLio.MyGym.Presentation;
using GalraLio.MyGym.View.UI.HUD.Elements.Buttons;
using GalraLio.MyGym.View.UI.HUD.Elements.Counters;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
	public class ShowTopHudStep : TutorialStep
	{
		public override void OnEnter()
		{
			base.OnEnter();
			var hud = Presenter.gui.hud;

			// Un-suspends the experience element, every currency button and every currency
			// counter.
			hud.Get<View.UI.HUD.Elements.ExperienceHudElement>().IsSuspended = false;
			hud.GetAll<CurrencyHudButton>().ForEach(button => button.IsSuspended = false);
			hud.GetAll<HudCurrencyCounter>().ForEach(counter => counter.IsSuspended = false);
			// The update request follows the un-suspending so the elements refresh with current
			// values.
			hud.RequestUpdateHUD();
			
			Finish();
		}
	}
}
