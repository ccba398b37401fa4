using System.Linq;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.View.UI.Windows;
using strange.extensions.command.impl;

namespace GalraLio.MyGym.Core.Strange.Commands.Shop
{
    /// <summary>
    /// Base of the shop's buy commands: a plain buy, and a buy paid in bucks for players who lack
    /// the item's own currencies.
    /// </summary>
    public abstract class PurchaseCommand : Command
    {
        [Inject]
        public LogicTutorial LogicTutorial { get; set; }

        [Inject]
        public InspectorSettings<GameplaySetup> Settings { get; set; }

        protected bool TryBuy(SportResourceShopItem item)
        {
            return item.TryBuy();
        }

        /// <summary>
        /// Buys the item with every non-buck part of its price turned into bucks, coinsPerBuck to
        /// a buck, rounded up: 250 coins at 100 per buck cost 3 bucks. On success the view model
        /// takes the new lock and count.
        /// </summary>
        protected void BuyWithBucksInsteadOfCurrencies(SportResourcesShopItemViewModel viewModel, SportResourceShopItem item)
        {
            var rate = Settings.Data.coinsPerBuck;
            var price = item.Price;
            var bucks = price.Parts.Sum(part => part.Type == CurrencyType.Bucks ? part.Amount : (part.Amount + rate - 1) / rate);

            item.Price = new ItemPrice(new Currency(CurrencyType.Bucks, bucks));
            var bought = item.TryBuy();
            item.Price = price;

            if (bought)
            {
                viewModel.Lock = item.GetLock();
                viewModel.InStorage = item.Count;
                viewModel.ForceShowSkip = false;
                viewModel.SkipAvailable = true;
            }
        }
    }
}
