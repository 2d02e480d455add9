using UnityEngine;
using GameCenterSDK;

/// <summary>
/// 接收手机原生消息的常驻对象 "MCallbackManager"
/// </summary>
public class MCallbackManager : MonoBehaviour {

	private static MCallbackManager mInstance = null;

	/// <summary>
	/// 创建常驻的 MCallbackManager 对象（已存在时不再创建）
	/// </summary>
	public static void InitCallback() {
		if (mInstance == null) {
			GameObject go = new GameObject("MCallbackManager");
			DontDestroyOnLoad(go);
			mInstance = go.AddComponent<MCallbackManager>();
		}
	}

	/// <summary>
	/// 原生消息，交给 MInterfaceDefault 的监听处理
	/// </summary>
	void OnCallBack(string mMessage) {
		MInterfaceDefault.mInstance.OnListenerCallBack(mMessage);
	}

	/// <summary>
	/// 扫一扫结果
	/// </summary>
	void OnScanQrcode(string mCode) {
		MGlobalDefine.getInstance().MGameData.Scan_Code = mCode;
	}
}
