using UnityEngine;

namespace GalraLio.MyGym.Core.Assets
{
	/// <summary>
	/// One shared asset of T, loaded from Resources by its type name on first use; a fresh instance
	/// stands in when none is shipped.
	/// </summary>
	public static class SingletonResource<T> where T : ScriptableObject
	{
		private static T loaded;

		public static T instance
		{
			get { return loaded != null ? loaded : (loaded = Resources.Load<T>(typeof(T).Name) ?? ScriptableObject.CreateInstance<T>()); }
		}
	}
}
