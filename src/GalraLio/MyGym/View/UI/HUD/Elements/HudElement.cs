using UnityEngine;

namespace GalraLio.MyGym.View.UI.HUD.Elements
{
    /// <summary>
    /// A HUD element: hidden while suspended, and in the global view when it belongs to rooms only.
    /// </summary>
    public class HudElement : MonoBehaviour
    {
        public bool hiddenInGlobalView;

        private bool isSuspended;
        private bool inGlobalView;

        public bool IsSuspended
        {
            get { return isSuspended; }
            set
            {
                isSuspended = value;
                Apply();
            }
        }

        /// <summary>
        /// Called by the HUD with its current view mode.
        /// </summary>
        public void UpdateVisibility(bool globalView)
        {
            inGlobalView = globalView;
            Apply();
        }

        private void Apply()
        {
            gameObject.SetActive(!isSuspended && !(hiddenInGlobalView && inGlobalView));
        }
    }

    public class ExperienceHudElement : HudElement
    {
    }
}
