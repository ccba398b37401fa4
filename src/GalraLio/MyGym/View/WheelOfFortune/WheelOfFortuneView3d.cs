/*
 * Drives the wheel's scene object, which has three parts: a clickable overhead icon, an overhead
 * countdown and an animator "Blinking" flag. Awake places the icon at the child named
 * "OverheadPos", and Start removes it outside main game mode. SetTimer creates the countdown
 * overhead on first use and stores the TimerFloat. It then binds this object as the overhead's
 * data source, so EndTime, TotalTime and TimeLeft are read from that timer. When the countdown
 * completes, the overhead hides and the wheel starts blinking.
 */
using System;

using JetBrains.Annotations;

using strange.extensions.mediation.impl;

using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.HUD;
using GalraLio.MyGym.View.UI.OverheadUI;

using UnityEngine;

namespace GalraLio.MyGym.View.WheelOfFortune
{
    public class WheelOfFortuneView3d : strange.extensions.mediation.impl.View, ITimedProcess
    {
        [SerializeField] protected Sprite icon;
        [SerializeField] protected TimerIcon.Holder timerOverhead;
        [SerializeField] protected GenericOverheadIcon.Holder iconHolder;

        [Inject] public Game Game { get; set; }

        private Animator animator;

        private TimerFloat timer;

        /// <summary>
        /// Write-only; relies on the Animator fetched in Awake.
        /// </summary>
        public bool setBlinking { set => animator.SetBool("Blinking", value); }

        /// <summary>
        /// True only when the countdown overhead exists and its icon is active.
        /// </summary>
        public bool timerIsOn => TimerIsOn();

        public bool iconsIsOn
        {
            set
            {
                // Does nothing when the holder or its icon is missing.
                var icon = iconHolder?.icon;
                if (icon == null)
                {
                    return;
                }

                icon.gameObject.SetActive(value);
            }
        }

        public Action overheadUiAction
        {
            set => iconHolder.instance.onClick = value;
        }

        /// <summary>
        /// These read the stored timer, so they hold meaning only after SetTimer has assigned one.
        /// </summary>
        public DateTime EndTime => timer.EndDateTime;
        public float TotalTime => timer.SecondsTotal;
        public float TimeLeft => timer.SecondsToFinish;


        [UsedImplicitly]
        protected override void Awake()
        {
            base.Awake();

            animator = GetComponent<Animator>();

            // Requires a child transform named "OverheadPos"; the icon is pinned to its position
            // once.
            Vector3 pos = transform.Find("OverheadPos").position;
            iconHolder.Instantiate(this);
            iconHolder.icon.worldPositionProvider = new FixedWorldPositionProvider(pos);
            iconHolder.icon.gameObject.SetActive(true);
            iconHolder.instance.sprite = this.icon;
        }

        protected override void Start()
        {
            base.Start();


            if (!Game.IsInMainMode)
                iconHolder.Cleanup();
        }

        public void SetTimer(TimerFloat timer)
        {
            // The overhead is created at most once and reused by later calls.
            if (timerOverhead.instance == null)
                CreateTimer();

            this.timer = timer;

            SetTime();
        }


        public void HideTimer()
        {
            // Does nothing if the countdown overhead was never created.
            if (timerOverhead.instance)
            {
                timerOverhead.icon.gameObject.SetActive(false);
            }
        }

        private void CreateTimer()
        {
            var pos = transform.Find("OverheadPos").position;

            timerOverhead.Instantiate(this);
            timerOverhead.icon.worldPositionProvider = new FixedWorldPositionProvider(pos);
            timerOverhead.icon.gameObject.SetActive(true);
        }

        private void SetTime()
        {
            // Passes this object as the timed process, so the overhead polls the stored timer and
            // calls OnTimerComplete when it ends.
            timerOverhead.instance.SetData(this, OnTimerComplete);
            timerOverhead.icon.gameObject.SetActive(true);
        }

        private void OnTimerComplete()
        {
            timerOverhead.icon.gameObject.SetActive(false);
            // Blinking stays on after completion, because nothing in this class turns it off.
            setBlinking = true;
        }

        private bool TimerIsOn()
        {
            return timerOverhead.instance != null && timerOverhead.icon.gameObject.activeSelf;
        }
    }
}
