using strange.extensions.injector.api;
using GalraLio.MyGym.Logic.Core;

namespace GalraLio.MyGym.Core.Strange
{
    /// <summary>
    /// The scene's "Game Context" object: creates the game's one context when it wakes, after the
    /// objects the context binds (GUIRoot, splash, rewards view) and before the presenters, which
    /// pull in their logic when injected. Gives PlayMaker actions and window models the binder.
    /// </summary>
    public class GameContextView : CoroutinerContextView, IBinderProvider
    {
        public IInjectionBinder Binder => ((GameContext)context).injectionBinder;

        protected void Awake()
        {
            context = new GameContext(this);
        }

        protected void OnDestroy()
        {
            Binder.GetInstance<LogicGuard>().CleanUp();
        }
    }
}
