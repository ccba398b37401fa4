using System;

namespace GalraLio.MyGym.Core.Assets
{
	/// <summary>
	/// A string field holding a Resources path to an asset of the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ResourceSelectorAttribute : Attribute
	{
		public readonly Type AssetType;

		public ResourceSelectorAttribute(Type assetType)
		{
			AssetType = assetType;
		}
	}
}
