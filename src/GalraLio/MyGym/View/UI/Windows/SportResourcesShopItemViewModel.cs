using GalraLio.MyGym.Logic.Shop.Items;
using UnityWeld.Binding;

namespace GalraLio.MyGym.View.UI.Windows
{
    /// <summary>
    /// Shop cell of a sport resource: the item, its lock, how many are stored and the skip state.
    /// </summary>
    [Binding]
    public class SportResourcesShopItemViewModel
    {
        public SportResourceShopItem Data { get; set; }

        [Binding]
        public ILock Lock { get; set; }

        [Binding]
        public int InStorage { get; set; }

        [Binding]
        public bool ForceShowSkip { get; set; }

        [Binding]
        public bool SkipAvailable { get; set; }
    }
}
