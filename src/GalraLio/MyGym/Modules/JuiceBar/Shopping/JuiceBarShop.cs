/*
 * Defines the juice bar shop. Its items are the configured floor entries, each wrapped as a floor
 * shop item, and its sell coefficient comes from the equipment balance data.
 */
using System.Linq;

using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Modules.Xmas;

namespace GalraLio.MyGym.Modules.JuiceBar.Shopping
{
    public class JuiceBarShop : Shop
    {
        [Inject] 
        public JuiceBarConfig Config { get; set; }

        [Inject]
        public DataTables DataTables { get; set; }

        public override string Id { get { return "JuiceCafe"; } }

        public override float SellCoefficient
        {
            // The division is done in float, so a multiplier of 5 gives 0.5.
            get { return DataTables.balanceData.Equipment.sellMultiplier / 10.0f; }
        }

        protected override void FillItems(ShopSaveModel saveModel)
        {
            Items.AddRange(
                Config
                   .FloorsShop
                   .Select(InteriorShopItem.Prepare<FloorShopItem>));
        }
    }
}
