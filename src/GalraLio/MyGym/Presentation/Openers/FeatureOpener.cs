/*
 * Base for clickable scene objects that open a feature. After the GameStarted signal fires, it
 * wires a pointer-click handler into the object's EventTrigger, but only in main mode or when demo
 * mode is allowed for this opener. TryClick applies the same gate for code-driven clicks.
 * Subclasses implement OnClick and may extend PrepareClickHandler.
 */
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Core;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalraLio.MyGym.Presentation.Openers
{
    /// <summary>
    /// RequireComponent guarantees the EventTrigger that PrepareClickHandler fetches without a null
    /// check.
    /// </summary>
    [RequireComponent(typeof(EventTrigger))]
    public abstract class FeatureOpener : strange.extensions.mediation.impl.View
    {
        [SerializeField, EditorAssigned]
        protected bool activeInDemoMode;

        [Inject]
        public Game Game { get; set; }

        [Inject]
        public GameStarted GameStarted { get; set; }

        protected override void Start()
        {
            base.Start();
            // The click handler is set up only after the game has started, because the mode check
            // needs Game to be ready.
            GameStarted.AddListener(OnGameStarted);
        }

        protected virtual void OnGameStarted(bool arg)
        {
            if (Game.IsInMainMode || activeInDemoMode)
            {
                PrepareClickHandler();
            }
        }

        protected virtual void PrepareClickHandler()
        {
            EventTrigger trigger = GetComponent<EventTrigger>();

            EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
            // Clearing first removes entries set in the inspector or by an earlier call, so a
            // repeated GameStarted signal leaves exactly one click entry instead of stacking
            // callbacks.
            trigger.triggers.Clear();
            triggerEvent.AddListener(OnClick);
            trigger.triggers.Add(new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerClick,
                callback = triggerEvent
            });
        }

        public void TryClick()
        {
            if (Game.IsInMainMode || activeInDemoMode)
            {
                // Passes null as the event data, so every OnClick override must work without it.
                OnClick(null);
            }
        }

        protected abstract void OnClick(BaseEventData arg);
    }
}
