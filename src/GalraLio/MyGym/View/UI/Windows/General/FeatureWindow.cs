using GalraLio.Shared.Utils;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.Windows.General
{
    /// <summary>
    /// A window with no view class of its own (news, storage, HQ, sport agency, locked features):
    /// its type is the WindowType class named in the inspector. Opened with
    /// FeatureLockedWindowOptions it shows their description and coming-soon mark.
    /// </summary>
    public class FeatureWindow : UIBaseView
    {
        [SerializeField]
        protected string windowType;

        public string Description { get; private set; }

        public bool IsComingSoon { get; private set; }

        public override WindowType Type => TypeHelper.CreateInstanceOf<WindowType>(windowType);

        public override void Show(object options)
        {
            var locked = options as FeatureLockedWindowOptions;
            Description = locked?.Description;
            IsComingSoon = locked?.IsComingSoon ?? false;
            base.Show(options);
        }
    }
}
