// Stand-in for Unity's engine: Material and Shader.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material(Shader shader) { name = ""; }
	}
}
