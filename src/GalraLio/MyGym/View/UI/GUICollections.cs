using System;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.View.UI.Icons;
using UnityEngine;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Collections of GUI art used across screens.
    /// </summary>
    public class GUICollections : ScriptableObject
    {
        public SportsmenIcons sportsmenIcons = new SportsmenIcons();
    }

    [Serializable]
    public class SportsmenIcons
    {
        /// <summary>
        /// The icon at Resources "Icons/Sportsmen/&lt;type&gt;".
        /// </summary>
        public Sprite GetSportsmanIcon(SportsmanType type)
        {
            return IconSprites.Get("Sportsmen/" + type);
        }
    }
}
