// Stand-in of the engine's image assets: Sprite, Texture/Texture2D. Nothing is drawn; a sprite is named
// after its texture and a texture keeps its size. (Materials and renderers are in Components.cs.)
namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
