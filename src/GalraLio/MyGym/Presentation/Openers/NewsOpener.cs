/*
 * Opens the news window from a click on this object or on the mailbox's overhead icon, and ignores
 * both while any tutorial is running.
 */
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.View.UI.WindowTypes;
using UnityEngine.EventSystems;
using GalraLio.MyGym.View.News;

namespace GalraLio.MyGym.Presentation.Openers
{
    public class NewsOpener : FeatureOpener
    {
        [Inject]
        public WindowRequestSignal WindowRequestSignal { get; set; }

        [Inject]
        public LogicTutorial LogicTutorial { get; set; }

        protected override void PrepareClickHandler()
        {
            base.PrepareClickHandler();

            // Assumes a MailboxCityObject sits on the same GameObject. Its overhead action is
            // routed through OnClick so it gets the same tutorial check.
            var mailbox = GetComponent<MailboxCityObject>();
            mailbox.overheadUiAction = () => OnClick(null);
        }

        protected override void OnClick(BaseEventData arg)
        {
            if (LogicTutorial.IsAnyTutorialRunning) return;

            WindowRequestSignal.Dispatch(new NewsWindowType());
        }
    }
}
