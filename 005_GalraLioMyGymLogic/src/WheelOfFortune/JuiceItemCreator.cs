/*
 * Supplies juice wheel items. An item can be created only when the juice bar has available juices,
 * and each access to ResourceType picks one of them through RandomFrom.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    using Logic.JuiceBar.Facade;
    using Logic.Storables;
    using System.Linq;

    public class JuiceItemCreator : ResourceWheelItemCreator
    {
        [Inject]
        public LogicJuiceBar JuiceBar { get; set; }
        public override bool CanCreate => this.JuiceBar.availableJuices.Any();
        protected override StorableType ResourceType => RandomFrom(this.JuiceBar.availableJuices);
        protected override WheelItemType ItemType => WheelItemType.Juice;
    }
}
