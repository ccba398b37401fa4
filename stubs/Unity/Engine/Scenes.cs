// Stand-in of the engine's UnityEngine.SceneManagement (one live scene, always loaded, holding every
// GameObject created in it) and UnityEngine.Advertisements' ShowResult.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public bool isLoaded => true;
		public bool IsValid() => true;
		/// <summary>Parentless objects of the scene, inactive ones included.</summary>
		public GameObject[] GetRootGameObjects() => World.All.Where(g => g.transform.parent == null).ToArray();
	}

	public static class SceneManager
	{
		public static int sceneCount => 1;
		public static Scene GetSceneAt(int index) => new Scene();
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
