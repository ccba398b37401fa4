/*
 * Supplies Fruit wheel items whose resource is drawn from the juice bar's available fruits.
 */
using System.Linq;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.Storables;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class FruitItemCreator : ResourceWheelItemCreator
    {
        [Inject]
        public LogicJuiceBar JuiceBar { get; set; }

        /// <summary>
        /// This is false when availableFruits is empty, and ResourceType reads that same
        /// collection.
        /// </summary>
        public override bool CanCreate => JuiceBar.availableFruits.Any();
        protected override StorableType ResourceType => RandomFrom(JuiceBar.availableFruits);
        protected override WheelItemType ItemType => WheelItemType.Fruit;
    }
}
