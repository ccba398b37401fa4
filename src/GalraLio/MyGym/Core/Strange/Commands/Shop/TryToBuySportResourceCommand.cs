/*
 * Command that tries to buy the sport resource shown by an injected shop view model. It finds the
 * scene's BasePresenter to reach the storage. It refuses the purchase when storage is full, unless
 * a tutorial is running. On a successful TryBuy it refreshes the view model. On failure it falls
 * back to BuyWithBucksInsteadOfCurrencies.
 */
using System;
using GalraLio.MyGym.Core;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Providers;
using GalraLio.MyGym.View.UI.Windows;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Shop
{
    public class TryToBuySportResourceCommand : PurchaseCommand
    {
        [Inject]
        public SportResourcesShopItemViewModel ViewModel { get; set; }

        public override void Execute()
        {
            // Takes the first BasePresenter found in the loaded scenes. If none exists, the member
            // access throws.
            IPlayerProfileInteractionProvider playerProfileInteractionProvider = UnityEngine.Object.FindObjectOfType<BasePresenter>().playerProfileInteractionProvider;


            SportResourceShopItem item = ViewModel.Data;


            // A running tutorial lets the purchase through even when storage is full.
            if (playerProfileInteractionProvider.storage.IsFull && !LogicTutorial.IsAnyTutorialRunning)
            {
                playerProfileInteractionProvider.WarnStorageIsFull(showTutorial: true);
                return;
            }

            if (TryBuy(item))
            {
                // The lock, stored count and skip flags are all updated from the item only after
                // the purchase succeeds.
                ViewModel.Lock = item.GetLock();
                ViewModel.InStorage = item.Count;
                ViewModel.ForceShowSkip = false;
                ViewModel.SkipAvailable = true;
            }
            else
            {
                BuyWithBucksInsteadOfCurrencies(ViewModel, item);
                return;
            }
        }
    }
}
