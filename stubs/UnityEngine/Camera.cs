// Stand-in for Unity's engine: Camera (an orthographic screen/world mapping).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static Camera s_Main;
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				if (s_Main != null && s_Main.isActiveAndEnabled) return s_Main;
				s_Main = null;
				foreach (Object o in Scene.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && (c.tag == "MainCamera" || s_Main == null)) s_Main = c;
				}
				// When no camera exists, this stub creates one, whereas Unity's Camera.main
				// returns null.
				if (s_Main == null)
				{
					GameObject go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					s_Main = go.AddComponent<Camera>();
				}
				return s_Main;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			Vector3 c = transform.position;
			// The mapping is always orthographic and ignores the camera's rotation, unlike Unity,
			// which uses the camera's real projection and orientation.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
	}
}
