/*
 * Scan window: Init clears Scan_Code, starts the phone scanner, then checks Scan_Code once a frame
 * until it is non-empty, hands it to the main window and hides. Clearing must come first, or a
 * code left from an earlier scan would end the wait at once.
 */
using UnityEngine;
using System.Collections;
using GameCenterSDK;

/// <summary>
/// 扫一扫界面
/// </summary>
public class MQrcodeManager : MonoBehaviour {

	public static MTokenManager<MQrcodeManager> parent = null;

	/// <summary>
	/// 显示扫一扫界面并调起手机扫码
	/// </summary>
	public static void Init() {
		MQrcodeManager mQrcode = parent.Show();
		MGlobalDefine.getInstance().MGameData.Scan_Code = string.Empty;
		MInterfaceDefault.mInstance.ExecuteScanQrcode();
		mQrcode.StartCoroutine(mQrcode.WaitFor_ScanResult());
	}

	void Awake() {
		UIEventListener.Get(gameObject.GetFindChild("Button_Close")).onClick = (go) => { parent.Hide(); };
	}

	private IEnumerator WaitFor_ScanResult() {
		while (string.IsNullOrEmpty(MGlobalDefine.getInstance().MGameData.Scan_Code)) {
			yield return null;
		}
		MMainManager.SetCouponCode(MGlobalDefine.getInstance().MGameData.Scan_Code);
		parent.Hide();
	}
}
