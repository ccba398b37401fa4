/*
 * Produces a juice wheel reward drawn from the juice bar's available juices. CanCreate is false
 * when none are available, which makes the factory substitute its default item.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using JuiceBar.Facade;
	using System.Linq;
	using Storables;

	public class JuiceItemCreator : ResourceWheelItemCreator
	{
		[Inject]
		public LogicJuiceBar JuiceBar { get; set; }

		public override bool CanCreate {
			get {
				return JuiceBar.availableJuices.Any();
			}
		}

		protected override StorableType ResourceType {
			get {
				return RandomFrom(JuiceBar.availableJuices);
			}
		}

		protected override WheelItemType ItemType {
			get {
				return WheelItemType.Juice;
			}
		}
	}
}
