/*
 * Produces an expansion-material wheel reward. Each read of ResourceType passes the four listed
 * types to RandomFrom, so each created item may carry a different material.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using System.Collections.Generic;
	using Storables;

	public class ExpandItemCreator : ResourceWheelItemCreator
	{
		protected override StorableType ResourceType
		{
			get
			{
				return RandomFrom(new List<StorableType>
				{
					Storable.OfType<Brick>(),
					Storable.OfType<Cement>(),
					Storable.OfType<Ruler>(),
					Storable.OfType<Drill>(),
				});
			}
		}

		protected override WheelItemType ItemType
		{
			get
			{
				return WheelItemType.Expand;
			}
		}
	}
}
