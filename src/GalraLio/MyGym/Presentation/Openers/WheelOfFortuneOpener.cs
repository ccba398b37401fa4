/*
 * Opens the wheel of fortune from its scene object, and the 3D overhead UI reuses the same click
 * handler. A locked wheel shows its unlock level. An unlocked wheel opens only when no other
 * tutorial is running and no cooldown remains, and it rerolls its items first.
 */
namespace GalraLio.MyGym.Presentation.Openers {
	using Data;
	using Facades;
	using Logic.Facades;
	using Logic.Scenarios.Tutorial;
	using Logic.Tutorial;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using View;
	using View.UI;
	using View.WheelOfFortune;

	public class WheelOfFortuneOpener : FeatureOpener {
		[Inject]
		public LogicWheelOfFortune WheelOfFortune { get; set; }

		[Inject]
		public LogicTutorial LogicTutorial { get; set; }

		protected override void PrepareClickHandler() {
			base.PrepareClickHandler();

			var wof3d = GetComponent<WheelOfFortuneView3d>();
			wof3d.overheadUiAction = () => OnClick(null);
		}

		protected override void OnClick(BaseEventData arg) {
			if (!WheelOfFortune.IsAvailable) {
				var guiRoot = FindObjectOfType<GUIRoot>();
				guiRoot.confirmWnd.OnCustom(Loc.Get("WOFWilUnlockAtHeader"), Loc.Get("WOFWilUnlockAtMsg") + string.Format(" {0}", WheelOfFortune.LevelOfUnlock));
			} else {
				// The wheel's own tutorial is let through so that it can open the wheel.
				if (LogicTutorial.IsAnyTutorialRunning && !LogicTutorial.IsTutorialRunning<WheelOfFortuneTutorialSequence>()) return;

				if (WheelOfFortune.Timer != null && WheelOfFortune.Timer.SecondsToFinish > 0f) return;

				WheelOfFortune.RandomizeItems();

				FindObjectOfType<PresentationWheelOfFortune>().ShowView();
			}
		}
	}
}
