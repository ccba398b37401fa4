/*
 * A feature opener whose click dispatches a storage window request; GUIRoot listens to that signal
 * and shows the window.
 */
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.View.UI.WindowTypes;
using UnityEngine.EventSystems;

namespace GalraLio.MyGym.Presentation.Openers
{
    public class StorageOpener : FeatureOpener
    {
        [Inject]
        public WindowRequestSignal WindowRequestSignal { get; set; }

        protected override void OnClick(BaseEventData arg)
        {
            WindowRequestSignal.Dispatch(new StorageWindowType());
        }
    }
}
