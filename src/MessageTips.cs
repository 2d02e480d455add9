/*
 * Shows one reused tip through the static parent token, which must be set before Init is called.
 * Init fills the label and sets a deadline, and Update hides the tip once Time.time reaches that
 * deadline, if auto-hide was requested.
 */
using UnityEngine;

/// <summary>
/// 提示信息：显示一段文字，到时自动隐藏
/// </summary>
public class MessageTips : MonoBehaviour {

	public static MTokenManager<MessageTips> parent = null;

	private bool mAutoHide = false;
	private float mHideTime = 0f;

	/// <summary>
	/// 显示提示
	/// </summary>
	/// <param name="mText">提示内容</param>
	/// <param name="mPosition">显示位置</param>
	/// <param name="mAutoHide">为真时 mSeconds 秒后自动隐藏</param>
	/// <param name="mSeconds">显示秒数</param>
	public static void Init(string mText, Vector3 mPosition, bool mAutoHide, float mSeconds) {
		MessageTips mTips = parent.Show();
		mTips.transform.localPosition = mPosition;
		mTips.gameObject.GetFindChild("Label_Message").GetComponent<UILabel>().text = mText;
		mTips.mAutoHide = mAutoHide;
		// The deadline is absolute game time, so Time.time 10 with mSeconds 2 gives a deadline of
		// 12.
		mTips.mHideTime = Time.time + mSeconds;
	}

	void Update() {
		if (mAutoHide && Time.time >= mHideTime) {
			mAutoHide = false;
			parent.Hide();
		}
	}
}
