using System.Collections.Generic;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.MyGym.View.UI.GlobalView
{
    /// <summary>
    /// Sign template of an unlocked zone: the status icons of what needs attention.
    /// </summary>
    [Binding]
    public class UnlockedZone : ZoneSignTemplate
    {
        [Binding]
        public List<ZoneInfoStatusIcon> InfoIcons { get; } = new List<ZoneInfoStatusIcon>();
    }

    [Binding]
    public class ZoneInfoStatusIcon
    {
        [Binding]
        public Sprite Sprite { get; }

        public ZoneInfoStatusIcon(Sprite sprite)
        {
            Sprite = sprite;
        }
    }

    /// <summary>
    /// Provider of a zone that starts locked: its sign follows the feature's state, showing the
    /// unlock countdown while the zone is being unlocked and the status icons once it is usable.
    /// </summary>
    public abstract class UnblockableZoneInfoProvider : ZoneInfoProvider
    {
        protected abstract CanUseFeatureResult FeatureAvailable { get; }

        /// <summary>
        /// The unlocking countdown, or null when the zone has none.
        /// </summary>
        protected abstract ITimedProcess TimedProcess { get; }

        public override void Refresh()
        {
            var feature = FeatureAvailable;

            if (feature.CanUse)
                ShowStatusIcons();
            else if (feature.Type == CanUseFeatureResult.ResultType.Pending && TimedProcess != null)
                CurrentTemplate = new UnlockingZone(TimedProcess);
            else if (feature.Type == CanUseFeatureResult.ResultType.AvailableForUnlock)
                CurrentTemplate = new AvailableForUnlockZone();
            else
                CurrentTemplate = new LockedZone();
        }
    }
}
