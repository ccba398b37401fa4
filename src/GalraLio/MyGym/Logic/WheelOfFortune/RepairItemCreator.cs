/*
 * Produces a repair wheel reward whose resource is always Wrench; only the amount depends on the
 * config.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Storables;

	public class RepairItemCreator : ResourceWheelItemCreator
	{
		protected override StorableType ResourceType
		{
			get
			{
				return Storable.OfType<Wrench>();
			}
		}

		protected override WheelItemType ItemType
		{
			get
			{
				return WheelItemType.Repair;
			}
		}
	}
}
