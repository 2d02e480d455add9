// Stand-in for the NGUI plug-in: labels, inputs, toggles, textures, click events and the UI camera.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }

public class UIInput : MonoBehaviour { public string value = ""; }

public class UIToggle : MonoBehaviour { public bool value; void OnClick() { value = !value; } }

public class UITexture : MonoBehaviour { public Texture mainTexture; }

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera { get { return Camera.main; } }
}

// The host (or a test) sends the OnClick message to a GameObject, as NGUI's camera does on a tap.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick() { if (onClick != null) onClick(gameObject); }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
