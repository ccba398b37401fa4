/*
 * Tutorial step that waits until the HUD has a BackHudButton, suspends it, and finishes. It
 * un-suspends the same button when the state exits.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Presentation;
using GalraLio.MyGym.View.UI.HUD.Elements.Buttons;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
	public class DeactivateBackButtonStep : TutorialStep
	{
		/// <summary>
		/// Kept so OnExit restores the same button that was suspended.
		/// </summary>
		private BackHudButton backHudButton;

		public override void OnUpdate()
		{
			base.OnUpdate();
			backHudButton = Presenter.gui.hud.Get<BackHudButton>();
			// Until the button exists, the step keeps polling on each update.
			if (backHudButton != null)
			{
				backHudButton.IsSuspended = true;
				Finish();
			}
		}

		public override void OnExit()
		{
			base.OnExit();
			backHudButton.IsSuspended = false;
		}
	}
}
