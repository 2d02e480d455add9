using UnityEngine;

/// <summary>
/// 等待提示
/// </summary>
public class MessageWaiting : MonoBehaviour {

	public static MTokenManager<MessageWaiting> parent = null;

	/// <summary>
	/// 显示等待提示
	/// </summary>
	public static void Init(Vector3 mPosition) {
		parent.Show().transform.localPosition = mPosition;
	}

	/// <summary>
	/// 隐藏等待提示
	/// </summary>
	public static void Hide() {
		parent.Hide();
	}
}
