/*
 * Describes one entry in a preload list: whether a resource or a scene is loaded, and its path.
 * Its flags control whether the scene activates, whether the entry waits for the previous one, and
 * whether startup waits until it has loaded.
 */
using System;
using GalraLio.MyGym.Core.Assets;
using Object = UnityEngine.Object;

namespace GalraLio.MyGym.Core.Loader
{
	[Serializable]
	public class PreloadItem
	{
		public enum ItemType
		{
			Resource,
			Scene,
		}
		
		public ItemType itemType;

		[ResourceSelector(typeof(Object))]
		public string resourcePath;

		public bool allowSceneActivation;
		public bool waitForPrevious;
		public bool delayStartupUntilLoaded;

		public PreloadItem(ItemType itemType, string resourcePath, bool allowSceneActivation = true, bool waitForPrevious = false, bool delayStartupUntilLoaded = false)
		{
			this.itemType = itemType;
			this.resourcePath = resourcePath;
			this.allowSceneActivation = allowSceneActivation;
			this.waitForPrevious = waitForPrevious;
			this.delayStartupUntilLoaded = delayStartupUntilLoaded;
		}
	}
}
