/*
 * Produces a storage-tool wheel reward. Each read of ResourceType passes the four listed types to
 * RandomFrom, so each created item may carry a different tool.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using System.Collections.Generic;
	using Storables;

	public class StorageItemCreator : ResourceWheelItemCreator
	{
		protected override StorableType ResourceType {
			get {
				return RandomFrom(new List<StorableType> {
					Storable.OfType<Saw>(),
					Storable.OfType<ProductionHelmet>(),
					Storable.OfType<Ink>(),
					Storable.OfType<Hammer>(),
				});
			}
		}

		protected override WheelItemType ItemType {
			get {
				return WheelItemType.Storage;
			}
		}
	}
}
