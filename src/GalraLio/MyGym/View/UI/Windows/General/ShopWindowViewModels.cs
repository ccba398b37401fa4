using System.Collections.Generic;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Shop.Facade;
using UnityWeld.Binding;

namespace GalraLio.MyGym.View.UI.Windows.General
{
    [Binding]
    public class ShopCategoryViewModel
    {
    }

    /// <summary>
    /// View model of a shop window: ShowCategories fills it from the shop a subclass names.
    /// </summary>
    [Binding]
    public abstract class AbstractShopWindowViewModel
    {
        [Inject]
        public ShoppingProvider ShoppingProvider { get; set; }

        /// <summary>
        /// Localisation key of the window's title.
        /// </summary>
        protected abstract string Title { get; }
        protected abstract RoomType RoomToCustomize { get; }
        protected abstract IEnumerable<ShopCategoryViewModel> CategoryModels { get; }
        protected abstract Shop Shop { get; }

        [Binding]
        public string TitleText { get; private set; }

        [Binding]
        public List<ShopCategoryViewModel> Categories { get; } = new List<ShopCategoryViewModel>();

        [Binding]
        public bool IsCustomizeAvailable { get; protected set; }

        public Shop ShownShop { get; private set; }

        public RoomType CustomizedRoom { get; private set; }

        public void ShowCategories()
        {
            ShownShop = Shop;
            CustomizedRoom = RoomToCustomize;
            TitleText = Loc.Get(Title);
            Categories.Clear();
            Categories.AddRange(CategoryModels);
            IsCustomizeAvailable = false;
            OnShowCategories();
        }

        /// <summary>
        /// Runs after the categories are filled; customizing starts unavailable.
        /// </summary>
        protected abstract void OnShowCategories();
    }
}
