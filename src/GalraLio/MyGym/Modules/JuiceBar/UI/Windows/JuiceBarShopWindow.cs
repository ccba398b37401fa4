/*
 * Defines the juice bar shop window and its bound view model. The view model supplies a title key,
 * targets the juice cafe room for customization, offers no categories and looks up the
 * JuiceBarShop from the shopping provider. When the window parses its options, it asks the view
 * model to show categories.
 */
using System.Collections.Generic;

using UnityWeld.Binding;

using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Modules.JuiceBar.Shopping;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.Windows;
using GalraLio.MyGym.View.UI.Windows.General;
using GalraLio.MyGym.View.UI.WindowTypes;

namespace GalraLio.MyGym.Modules.JuiceBar.UI.Windows
{
    [Binding]
    public class JuiceBarShopWindowViewModel : AbstractShopWindowViewModel
    {
        protected override string Title { get { return "shopJuiceBar"; } }
        protected override RoomType RoomToCustomize
        {
            get { return RoomType.JuiceCafe; }
        }
        protected override IEnumerable<ShopCategoryViewModel> CategoryModels
        {
            get
            {
                // Yields nothing, so the category sequence is empty.
                yield break;
            }
        }

        protected override void OnShowCategories()
        {
            // Turns customization on whenever categories are shown.
            IsCustomizeAvailable = true;
        }

        protected override Shop Shop
        {
            // The shop is looked up on each read rather than stored.
            get { return ShoppingProvider.Get<JuiceBarShop>(); }
        }
    }

    public class JuiceBarShopWindow : Window<JuiceBarShopWindowViewModel, ShopWindowOptions>
    {
        public override WindowType Type
        {
            // Each read creates a new window type instance.
            get { return new JuiceBarShopWindowType(); }
        }

        protected override ShopWindowOptions DefaultOptions
        {
            get
            {
                return new ShopWindowOptions
                            {
                                ScrollLocked = false,
                            };
            }
        }
        
        /// <summary>
        /// The passed options are not read; parsing only triggers showing categories.
        /// </summary>
        protected override void ParseOptions(ShopWindowOptions opts)
        {
            ViewModel.ShowCategories();
        }
    }
}
