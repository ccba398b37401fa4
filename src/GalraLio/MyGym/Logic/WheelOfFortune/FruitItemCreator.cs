/*
 * Produces a fruit wheel reward drawn from the juice bar's available fruits. CanCreate is false
 * when none are available, which makes the factory substitute its default item.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using JuiceBar.Facade;
	using Storables;
	using System.Linq;

	public class FruitItemCreator : ResourceWheelItemCreator
	{
		[Inject]
		public LogicJuiceBar JuiceBar { get; set; }

		public override bool CanCreate {
			get {
				return JuiceBar.availableFruits.Any();
			}
		}

		protected override StorableType ResourceType {
			get {
				return RandomFrom(JuiceBar.availableFruits);
			}
		}

		protected override WheelItemType ItemType {
			get {
				return WheelItemType.Fruit;
			}
		}
	}
}
