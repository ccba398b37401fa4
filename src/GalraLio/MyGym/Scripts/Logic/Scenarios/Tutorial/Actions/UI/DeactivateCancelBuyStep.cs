/*
 * Tutorial step that polls each update for a GameObject named Cancel_left with a Button component,
 * makes that button non-interactable, and finishes. Nothing in this step re-enables the button.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
	public class DeactivateCancelBuyStep : TutorialStep
	{
		public override void OnUpdate()
		{
			base.OnUpdate();
			var cancelBuyButton = GameObject.Find("Cancel_left")?.GetComponent<Button>();
			if (cancelBuyButton != null)
			{
				cancelBuyButton.interactable = false;
				Finish();
			}
		}
	}
}
