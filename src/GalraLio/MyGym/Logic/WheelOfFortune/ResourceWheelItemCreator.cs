/*
 * Base for resource wheel items. Create reads the subclass's ItemType and ResourceType once each,
 * then pairs the resource with the computed amount and the config weight.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Rewards.Types;
	using Storables;
	
	public abstract class ResourceWheelItemCreator : WheelItemCreator {
		public override WheelItem Create(WheelItemConfig config) {
			return new WheelItem {
				Type = ItemType,
				Reward = new ResourcesReward(ResourceType, CalculateAmount(config), null, true),
				Weight = config.Weight
			};
		}

		protected abstract StorableType ResourceType { get; }

		protected abstract WheelItemType ItemType { get; }
	}
}
