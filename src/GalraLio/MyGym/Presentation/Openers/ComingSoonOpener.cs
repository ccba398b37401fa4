/*
 * Opens a locked-feature window marked as coming soon when the player clicks, reusing the click
 * gating and setup inherited from FeatureOpener.
 */
using DG.Tweening;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.Presentation.Facades;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.TypeProperty;
using GalraLio.MyGym.View;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Actors;
using GalraLio.MyGym.View.Rooms;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.HUD.Elements.Buttons;
using GalraLio.MyGym.View.UI.OverheadUI;
using GalraLio.MyGym.View.UI.WindowTypes;
using GalraLio.MyGym.View.UI.Windows.General;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GalraLio.MyGym.Presentation.Openers
{
    public class ComingSoonOpener : FeatureOpener
    {
        /// <summary>
        /// Holds the name of a WindowType subclass chosen in the inspector, not an instance.
        /// </summary>
        [SerializeField, TypeSelect(typeof(WindowType))]
        private string windowType;
        
        /// <summary>
        /// Builds a new window type instance from the stored name on every read, so each click
        /// dispatches a fresh object.
        /// </summary>
        private WindowType type => TypeHelper.CreateInstanceOf<WindowType>(windowType);

        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { get; set; }

        protected override void OnClick(BaseEventData arg)
        {
            // Setting IsComingSoon makes the generic feature-locked options carry the coming-soon
            // case, while the chosen window type decides which window opens.
            WindowWithOptionsRequest.Dispatch(type, new FeatureLockedWindowOptions{IsComingSoon = true});
        }
    }
}
