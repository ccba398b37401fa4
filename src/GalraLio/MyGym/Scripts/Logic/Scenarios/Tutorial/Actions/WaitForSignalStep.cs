using HutongGames.PlayMaker;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    /// <summary>
    /// Listens to the signal while its state is active; subclasses decide what a dispatch does,
    /// usually sending FinishEvent.
    /// </summary>
    public abstract class WaitForSignalStep<TSignal, TPayload> : TutorialStep where TSignal : Signal<TPayload>
    {
        public FsmEvent FinishEvent;

        [Inject]
        public TSignal Signal { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            Signal.AddListener(OnSignal);
        }

        public override void OnExit()
        {
            base.OnExit();
            Signal.RemoveListener(OnSignal);
        }

        protected abstract void OnSignal(TPayload payload);
    }
}
