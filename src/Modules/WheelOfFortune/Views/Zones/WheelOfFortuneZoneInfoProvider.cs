/*
 * Supplies the wheel of fortune's zone sign. It reports whether the feature can be used and builds
 * the sign template on each Refresh: either the wheel sprite with the remaining time, or a locked
 * zone. A sign click runs the base handling and then asks the scene's opener to act.
 */
namespace Modules.WheelOfFortune.Views.Zones
{
    using strange.extensions.context.api;
    using GalraLio.MyGym.Logic;
    using GalraLio.MyGym.Logic.Common.SkipLogic;
    using GalraLio.MyGym.Logic.Facades;
    using GalraLio.MyGym.Presentation.Openers;
    using GalraLio.MyGym.View;
    using GalraLio.MyGym.View.UI.GlobalView;
    using GalraLio.MyGym.View.UI.Icons;
    using UnityEngine;

    public sealed class WheelOfFortuneZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject] public LogicWheelOfFortune LogicWheelOfFortune { private get; set; }

        protected override string ZoneNameKey => "WOFWilUnlockAtHeader";

        /// <summary>
        /// Availability maps to Success, and anything else maps to NotUsed.
        /// </summary>
        protected override CanUseFeatureResult FeatureAvailable => LogicWheelOfFortune.IsAvailable ? new CanUseFeatureResult(CanUseFeatureResult.ResultType.Success) : new CanUseFeatureResult(CanUseFeatureResult.ResultType.NotUsed);

        protected override ITimedProcess TimedProcess => null;

        private WheelOfFortuneOpener _opener;
        /// <summary>
        /// The opener is found in the scene on first access and then cached. If none is found, the
        /// search runs again on the next access.
        /// </summary>
        private WheelOfFortuneOpener Opener
        {
            get
            {
                if (_opener == null)
                    _opener = Object.FindObjectOfType<WheelOfFortuneOpener>();

                return _opener;
            }
        }

        public override bool ShouldMoveCameraManually => false;

        public override bool NeedShortSign => true;

        public override void Refresh()
        {
            if (LogicWheelOfFortune.IsAvailable)
            {
                CurrentTemplate = new ZoneWithTextTemplate
                {
                    IsAvailable = LogicWheelOfFortune.IsAvailable,
                    Text = LogicWheelOfFortune.Timer != null ? PrintHelper.GetTimeString((int)LogicWheelOfFortune.Timer.SecondsToFinish) : string.Empty,
                    Sprite = GlobalView.WheelOfFortune
                };
            }
            else
            {
                CurrentTemplate = new LockedZone();
            }
        }

        public override void OnSignClicked()
        {
            base.OnSignClicked();

            // If no opener exists, the click is skipped.
            Opener?.TryClick();
        }
    }
}
