/*
 * Option objects handed to the shop window and the feature-locked window.
 */
namespace GalraLio.MyGym.View.UI.Windows.General
{
    public class ShopWindowOptions
    {
        public bool ScrollLocked { get; set; }
    }

    public class FeatureLockedWindowOptions
    {
        public string Description { get; set; }
        public bool IsComingSoon { get; set; }
    }
}
