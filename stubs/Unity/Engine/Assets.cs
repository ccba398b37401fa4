// Stand-in of the engine's art assets and renderers: Sprite, Texture/Texture2D, Material,
// MaterialPropertyBlock, Mesh, Renderer, SkinnedMeshRenderer. Nothing is drawn; they hold what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
			=> new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
