/*
 * GameHUD reaches the HudElement components under its object, inactive ones included.
 * HudModeSelectStrategy holds the global-or-room flag. Each call to SetGlobalView stores the flag
 * and makes the HUD tell every element to update its visibility for that mode.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.View.UI.HUD.Elements;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.HUD
{
    /// <summary>
    /// Switches the HUD between the city's global view and a room's view.
    /// </summary>
    public class HudModeSelectStrategy
    {
        private readonly GameHUD hud;

        public bool IsGlobalView { get; private set; }

        public HudModeSelectStrategy(GameHUD hud)
        {
            this.hud = hud;
        }

        public void SetGlobalView(bool globalView)
        {
            IsGlobalView = globalView;
            // Every switch is logged, even when the mode did not change.
            Debug.LogFormat("HUD view mode: {0}", globalView ? "global" : "room");
            hud.RequestUpdateHUD();
        }
    }

    /// <summary>
    /// The game HUD: the HUD elements under this object (inactive ones included).
    /// </summary>
    public class GameHUD : MonoBehaviour
    {
        private HudModeSelectStrategy modeSelectStrategy;

        /// <summary>
        /// Created on first access; until SetGlobalView runs, IsGlobalView is false, which means
        /// room view.
        /// </summary>
        public HudModeSelectStrategy ModeSelectStrategy => modeSelectStrategy ?? (modeSelectStrategy = new HudModeSelectStrategy(this));

        public T Get<T>() where T : HudElement
        {
            // Gives the first match in hierarchy order, or null when there is none.
            return GetComponentsInChildren<T>(true).FirstOrDefault();
        }

        public List<T> GetAll<T>() where T : HudElement
        {
            // Searches the hierarchy anew on every call and returns a new list.
            return GetComponentsInChildren<T>(true).ToList();
        }

        public void SuspendAll(bool suspend)
        {
            foreach (var element in GetAll<HudElement>())
                element.IsSuspended = suspend;
        }

        public void RequestUpdateHUD()
        {
            // All elements are updated even when only one mode flag was set.
            foreach (var element in GetAll<HudElement>())
                element.UpdateVisibility(ModeSelectStrategy.IsGlobalView);
        }
    }
}
