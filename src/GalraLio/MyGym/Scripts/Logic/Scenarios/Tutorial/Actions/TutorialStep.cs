using GalraLio.MyGym.Core.Strange.PlayMaker;
using GalraLio.MyGym.Presentation.Base;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    /// <summary>
    /// Base of the tutorial FSM actions: injected on entering its state, with the scene's presenter
    /// at hand for the HUD, the club view and the other interaction providers.
    /// </summary>
    public abstract class TutorialStep : InjectableFsmStateAction
    {
        private BasePresenter presenter;

        /// <summary>
        /// Looked up in the scene on first use.
        /// </summary>
        protected BasePresenter Presenter
        {
            get
            {
                if (presenter == null) presenter = Object.FindObjectOfType<BasePresenter>();
                return presenter;
            }
        }
    }
}
