/*
 * Holds a view that turns Unity application messages into injected signals. Focus and pause
 * changes are forwarded as their bool values. On quit it sends an "Application Quit" analytics
 * event with the seconds since startup.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.Strange.Signals;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace GalraLio.MyGym.Core.Strange
{
    public class UnityEventsListener : global::strange.extensions.mediation.impl.View
    {
        [Inject]
        public ApplicationPausedSignal ApplicationPausedSignal { get; set; }

        [Inject]
        public ApplicationFocusSignal ApplicationFocusSignal { get; set; }

        [Inject]
        public IInjectionBinder Binder { get; set; }

        [UsedImplicitly]
        void OnApplicationFocus(bool hasFocus)
        {
            // The null-conditional skips dispatch while the signal has not been injected yet.
            ApplicationFocusSignal?.Dispatch(hasFocus);
        }

        [UsedImplicitly]
        void OnApplicationPause(bool pause)
        {
            ApplicationPausedSignal?.Dispatch(pause);
        }

        [UsedImplicitly]
        void OnApplicationQuit()
        {
            // IAnalytics is resolved through the binder at quit time, not injected.
            var analytics = Binder.GetInstance<IAnalytics>();
            // realtimeSinceStartup is in seconds and is not affected by time scale.
            analytics?.GameEvent("Application Quit", new GameEventParam("Time", Time.realtimeSinceStartup));
        }
    }
}
