/*
 * Connects the wheel of fortune view, its 3D scene counterpart and the wheel logic. Awake hands
 * callbacks to the view, which then drives updates, spin setup, spin end and item selection
 * through them. isPerformingFreeSpin is shared state: UpdateView sets it when a free spin is
 * available, and OnSpinEnded clears it. Rewarded-video events refresh the overhead icons.
 */
namespace GalraLio.MyGym.Presentation.Facades {
	using Core.Advertisements;
	using Data;
	using HutongGames.PlayMaker;
	using Logic.Facades;
	using Logic.Tutorial;
	using UnityEngine;
	using Base;
	using View;
	using View.Rewards;
	using View.UI;
	using View.WheelOfFortune;
	using Debug = GalraLio.Debug;

	public class PresentationWheelOfFortune : BasePresenter<
		PresentationWheelOfFortune,
		LogicWheelOfFortune> {

		private WheelOfFortuneView view;
		private WheelOfFortuneView3d view3d;
		private bool isPerformingFreeSpin;

		[Inject]
		public LogicTutorial LogicTutorial { get; set; }

		[Inject]
		public IVisualRewarder VisualRewarder { get; set; }

		protected override void Awake() {
			base.Awake();
			view = gui.wheelOfFortune;
			view.OnUpdateContentOnShow_Callback = UpdateView;
			view.SetUpArray_Callback = SetUpItemsOnFSM;
			view.OnSpinEnded_Callback = OnSpinEnded;
			view.actionItemSelected = OnItemSelected;
			view.actionWatchAd = WatchAd;

			view3d = FindObjectOfType<WheelOfFortuneView3d>();
			// These subscriptions are paired with the removals in OnDestroy, so the ads singleton
			// keeps no handler pointing at a destroyed presenter.
			Advertisements.instance.onRewardedVideoAvailable += UpdateOverheadUI;
			Advertisements.instance.UpdateAdverticementEnabled_Callback += UpdateOverheadUI;
		}

		protected override void Start() {
			base.Start();

			UpdateOverheadUI();
		}

		protected override void OnDestroy() {
			Advertisements.instance.onRewardedVideoAvailable -= UpdateOverheadUI;
			Advertisements.instance.UpdateAdverticementEnabled_Callback -= UpdateOverheadUI;
		}

		private void SetUpItemsOnFSM() {
			// Only min(view slots, logic items) entries are written; for example, 8 slots and 10
			// items fill 8 entries.
			int itemsCount = Mathf.Min(view.items.Count, logic.Items.Count);

			FsmArray fsmIcons = view.wheel.FSM.FsmVariables.GetFsmArray("PrizeIconArray");
			FsmArray fsmValues = view.wheel.FSM.FsmVariables.GetFsmArray("PrizeValueArray");

			Sprite[] icons = new Sprite[itemsCount];
			string[] faceUpValues = new string[itemsCount];
			for(int idx = 0; idx < itemsCount; ++idx) {
				var item = logic.Items[idx];
				var options = VisualRewarder.PrepareVisualOptionsFor(item.Reward);
				icons[idx] = options.Icon;
				faceUpValues[idx] = item.Reward.Amount.ToString();
			}

			fsmIcons.Values = icons;
			fsmValues.Values = faceUpValues;
		}

		private void OnSpinEnded() {
			// A free spin is settled with CompleteFreeSpin instead of SpinEnded. Clearing the flag
			// here lets the next UpdateView offer another free spin if any remain.
			if (isPerformingFreeSpin) {
				logic.CompleteFreeSpin();
				isPerformingFreeSpin = false;
			} else {
				logic.SpinEnded();
			}

			logic.RandomizeItems();
			SetUpItemsOnFSM();
			view.wheel.FSM.SendEvent("Restart");
		}

		public void OnPostLoad() {
			UpdateTimerOnScene();
		}

		public void ShowView() {
			view.Show();
		}

		private void OnItemSelected(int idx) {
			logic.GiveRewardForSpin(idx, !isPerformingFreeSpin);
			UpdateView();
			UpdateTimerOnScene();
		}

		private void UpdateOverheadUI() {
			// Overhead icons show only when no cooldown timer is running and a rewarded video is
			// available.
			view3d.iconsIsOn = logic.Timer == null && HasAds();
		}

		private void UpdateView() {
			if (view == null || view.gameObject == null) {
				Debug.LogError("PresentationWheelOfFortune:UpdateView [view == null || view.gameObject == null]");
				return;
			}

			if (view.items.Count != logic.Items.Count) {
				Debug.LogError("PresentationWheelOfFortune : view.items.Count != logic.items.Count");
			}

			// A pending free spin overrides everything else. The view switches to Spin mode, and
			// the flag is set so the free spin is not offered again until it ends.
			var hasFreeSpin = logic.HasFreeSpins() && !isPerformingFreeSpin;
			if (hasFreeSpin) {
				view.remainingSpins = Loc.Get("idFreeSpin");
				isPerformingFreeSpin = true;
				view.mode = WheelOfFortuneView.Mode.Spin;
				return;
			}

			if (logic.Timer != null) {
				view.txtDescription = Loc.Get("idWheelNeedtoWait");
			} else {
				view.txtDescription = (HasAds() || logic.CanSpin()) ? Loc.Get("idWheelRules") : Loc.Get("idWheelNoAds");
			}

			view.remainingSpins = Loc.Get("wheelRmnngSpns") + " : " + string.Format("{0}/{1}", logic.SpinsMade, logic.SpinsMax);
			// For example, 2 of 5 spins made gives 0.4.
			view.sliderValue = (float)logic.SpinsMade / logic.SpinsMax;

			// A running timer wins. Otherwise the mode is Spin if a spin is allowed, else WatchAd
			// when ads exist or NoAd when they don't. Only Timer mode keeps the live-update
			// callback.
			if (logic.Timer != null) {
				view.mode = WheelOfFortuneView.Mode.Timer;
				view.OnLiveUpdate_Callback = UpdateTimer;
			} else {
				view.OnLiveUpdate_Callback = null;
				if (HasAds()) {
					view.mode = logic.CanSpin() ? WheelOfFortuneView.Mode.Spin : WheelOfFortuneView.Mode.WatchAd;
				} else {
					view.mode = logic.CanSpin() ? WheelOfFortuneView.Mode.Spin : WheelOfFortuneView.Mode.NoAd;
				}
			}
		}

		private void UpdateTimer() {
			if (logic.Timer != null) {
				var secondsToFinish = logic.Timer.SecondsToFinish;
				// Once the countdown reaches zero, the logic timer is reset and the view
				// recomputed, which chooses a mode other than Timer if the timer is then null.
				if (secondsToFinish > 0) {
					view.txtTimer = Loc.Get("wheelSpnsRst") + " " + logic.Timer.TimeSpan.GetTimeString();
				} else {
					logic.ResetTimer();
					UpdateView();
				}
			}
		}

		private void UpdateTimerOnScene() {
			if (logic.Timer != null && logic.Timer.SecondsToFinish > 0) {
				view3d.setBlinking = false;
				// Skipped when the 3D timer is already shown, so the timer is not restarted on
				// every call.
				if (view3d.timerIsOn) return;

				view3d.SetTimer(logic.Timer);
			} else {
				view3d.setBlinking = true;
				if (!view3d.timerIsOn) return;

				view3d.HideTimer();
			}
		}

		private bool HasAds() {
			return logic.IsRewardedVideoAvailable();
		}

		private void WatchAd() {
			// Views are counted only when the video actually starts; the callback refreshes the
			// view whatever the result.
			if (logic.ShowRewardedVideo(result => OnAdWatched(result))) {
				logic.IncViews();
			}
		}

		private void OnAdWatched(bool result) {
			UpdateView();
		}
	}
}
