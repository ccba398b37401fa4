/*
 * A thin UI layer over UIGenericView: write-only properties push text, slider values, visibility
 * and button callbacks to children looked up by name. Outside code sets the public callbacks, and
 * the view only calls them from LateUpdate, SpinEnded and SetUpArrays. Awake must run first,
 * because it fills items and caches wheel, which SetMode relies on in spin mode. Setting mode
 * applies a whole group of element states at once.
 */
using System;
using System.Collections.Generic;

using HedgehogTeam.EasyTouch;

using strange.extensions.mediation.impl;

using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.View.UI.WindowTypes;
using GalraLio.MyGym.View.WheelOfFortune;

using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Prize window: switches button, timer and close states by mode, and turns off EasyTouch on
    /// the main camera while it is open.
    /// </summary>
    [RequireComponent(typeof(UIGenericView))]
    public class WheelOfFortuneView : UIBaseView
    {
        /// <summary>
        /// The four window states; setting the mode property applies one.
        /// </summary>
        public enum Mode
        {
            NoAd,
            WatchAd,
            Spin,
            Timer
        }

        /// <summary>
        /// Filled by Awake in slot order, so items[0] is bound to textItem1 and spriteImage1.
        /// </summary>
        [HideInInspector] public List<WheelItem> items = new List<WheelItem>();

        /// <summary>
        /// Called once per frame from LateUpdate while set, so outside code can refresh things like
        /// the timer text each frame.
        /// </summary>
        [HideInInspector] public OnLiveUpdate_Delegate OnLiveUpdate_Callback;
        [HideInInspector] public Action SetUpArray_Callback;
        [HideInInspector] public Action OnSpinEnded_Callback;

        /// <summary>
        /// Looks up the child wheel on every assignment; it throws if the window has no SpinWheel.
        /// </summary>
        public Action<int> actionItemSelected
        {
            set { GetComponentInChildren<SpinWheel>().actionItemSelected = value; }
        }

        public Action actionWatchAd
        {
            set { genericView.SetButtonCallback("btnWatchAd", value); }
        }

        public float sliderValue
        {
            set { genericView.SetSliderValue("slider", value); }
        }

        public string remainingSpins
        {
            set { genericView.SetText("remainingSpins", value); }
        }

        public string txtTimer
        {
            set { genericView.SetText("txtTimer", value); }
        }

        /// <summary>
        /// Shows or hides the same child whose text txtTimer writes.
        /// </summary>
        public bool txtTimerActive
        {
            set => genericView.SetActive("txtTimer", value);
        }

        public string txtDescription
        {
            set { genericView.SetText("txtDescription", value); }
        }

        public bool txtNoAdsOn
        {
            set { genericView.SetActive("txtNoAds", value); }
        }

        public Mode mode
        {
            set => SetMode(value);
        }

        public SpinWheel wheel { get; private set; }

        /// <summary>
        /// Changes only whether the button reacts to taps, not whether it is shown.
        /// </summary>
        private bool btnWatchAdEnable
        {
            set { genericView.GetComponent<Button>("btnWatchAd").interactable = value; }
        }

        private bool btnWatchAdVisible
        {
            set { genericView.SetActive("btnWatchAd", value); }
        }

        /// <summary>
        /// Hides the close button and blocks closing together, so the button and the close lock
        /// always agree.
        /// </summary>
        private bool canClose
        {
            set => SetCanClose(value);
        }

        public override WindowType Type => new WheelOfFortneView();

        /// <summary>
        /// Binds twelve prize slots, which requires children named textItem1..12 and
        /// spriteImage1..12.
        /// </summary>
        protected void Awake()
        {
            base.Awake();

            // Object to show prizes and counters
            for (int i = 1; i <= 12; i++)
            {
                Text t = genericView.GetComponent<Text>("textItem" + i);
                Image img = genericView.GetComponent<Image>("spriteImage" + i);
                WheelItem item = new WheelItem(img, t);
                items.Add(item);
            }

            wheel = GetComponentInChildren<SpinWheel>();
        }

        private void SetCanClose(bool value)
        {
            genericView.SetActive("btnClose", value);
            PreventWindowClose(!value);
        }

        /// <summary>
        /// Spin and Timer do not touch btnWatchAdEnable, so the button keeps its earlier
        /// interactable state while hidden.
        /// </summary>
        private void SetMode(Mode newMode)
        {
            switch (newMode)
            {
                case Mode.NoAd:
                    btnWatchAdVisible = false;
                    btnWatchAdEnable = false;
                    txtTimerActive = false;
                    canClose = true;
                    txtNoAdsOn = true;
                    break;
                case Mode.WatchAd:
                    btnWatchAdVisible = true;
                    btnWatchAdEnable = true;
                    txtTimerActive = false;
                    canClose = true;
                    txtNoAdsOn = false;
                    break;
                // In spin mode closing is blocked, so the window cannot be dismissed in the middle
                // of a spin.
                case Mode.Spin:
                    btnWatchAdVisible = false;
                    txtTimerActive = false;

                    // wheel was cached in Awake; without a SpinWheel child it is null here and
                    // this line throws.
                    wheel.FSM.SendEvent("enableSpin");
                    canClose = false;
                    txtNoAdsOn = false;
                    break;
                case Mode.Timer:
                    btnWatchAdVisible = false;
                    txtTimerActive = true;
                    canClose = true;
                    txtNoAdsOn = false;
                    break;
            }
        }

        /// <summary>
        /// Runs after every Update in the frame, so the callback sees values already changed that
        /// frame.
        /// </summary>
        private void LateUpdate()
        {
            OnLiveUpdate_Callback?.Invoke();
        }

        /// <summary>
        /// Always returns false here.
        /// </summary>
        public bool CanSpin()
        {
            return false;
        }

        /// <summary>
        /// Does nothing when no callback has been set.
        /// </summary>
        public void SpinEnded()
        {
            OnSpinEnded_Callback?.Invoke();
        }

        /// <summary>
        /// Does nothing when no callback has been set.
        /// </summary>
        public void SetUpArrays()
        {
            SetUpArray_Callback?.Invoke();
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Removed while the window is shown so taps do not reach the scene; OnHide adds it
            // back.
            EasyTouch.RemoveCamera(Camera.main);
        }

        /// <summary>
        /// Adds back the camera removed in OnShow; Camera.main is looked up again, so it must still
        /// be the same camera.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            EasyTouch.AddCamera(Camera.main);
        }

        /// <summary>
        /// Holds one slot's image and label; count writes the number as plain integer text.
        /// </summary>
        public class WheelItem
        {
            private Image img;
            private Text txt;

            public Sprite sprite
            {
                set => img.sprite = value;
            }

            public int count
            {
                set => txt.text = value.ToString();
            }

            public WheelItem(Image img, Text txt)
            {
                this.img = img;
                this.txt = txt;
            }
        }
    }

    namespace WindowTypes
    {
        /// <summary>
        /// Type builds a new instance of this empty type on every read.
        /// </summary>
        public class WheelOfFortneView : WindowType
        {
        }
    }
}
