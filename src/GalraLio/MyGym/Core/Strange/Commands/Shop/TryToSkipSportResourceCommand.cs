/*
 * Command that asks the view model's sport resource item to skip its wait. It clears the view
 * model lock only when the result is Skipped. The command is async void and does not call Retain,
 * so the framework sees it as finished before the skip completes.
 */
using GalraLio.MyGym.Logic.Common.SkipLogic;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.View.UI.Windows;
using strange.extensions.command.impl;

namespace GalraLio.MyGym.Core.Strange.Commands.Shop
{
    public class TryToSkipSportResourceCommand : Command
    {
        [Inject]
        public SportResourcesShopItemViewModel ViewModel { get; set; }

        public override async void Execute()
        {
            SportResourceShopItem item = ViewModel.Data;

            SkipResult skipResult = await item.TrySkipAsync();

            if (skipResult == SkipResult.Skipped)
            {                
                ViewModel.Lock = new NoLock();
            }
        }
    }
}
