using System;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.GlobalView
{
    /// <summary>
    /// The city's zones that carry a sign; each names the ZoneInfoProvider bound for it.
    /// </summary>
    public enum GameZone
    {
        Gym,
        SportClub,
        JuiceBar,
        SportAgency,
        Storage,
        HQ,
        WheelOfFortune,
        FootballStadium,
        TennisStadium,
        BeachVolleyball
    }

    /// <summary>
    /// The sign icon of a zone.
    /// </summary>
    [Serializable]
    public class ZoneIcon
    {
        public GameZone Zone;
        public Sprite Icon;
    }

    /// <summary>
    /// Marks the point in the city that a zone's sign hangs over.
    /// </summary>
    public class ZoneSignAnchor : MonoBehaviour
    {
    }
}
