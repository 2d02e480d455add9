/*
 * A dialog shown through the static MessageDialogWindow.parent that reports one result. SetDialog
 * fills the texts, shows Cancel only for OkAndCancel and arms an optional timeout that Update
 * checks every frame. Close clears the callback and timer before hiding and then calls back, so
 * each shown dialog reports at most once.
 */
using UnityEngine;
using System;

/// <summary>
/// 对话框的样式与结果
/// </summary>
public static class MessageDialogEnum {
	public enum Style {
		Ok,
		OkAndCancel,
	}
	public enum Result {
		Ok,
		Cancel,
	}
}

/// <summary>
/// 对话框
/// </summary>
public static class MessageDialog {

	/// <summary>
	/// 显示对话框
	/// </summary>
	/// <param name="mContent">内容</param>
	/// <param name="mTitle">标题</param>
	/// <param name="mCloseSeconds">大于 0 时到时自动关闭，结果为 Cancel</param>
	/// <param name="mStyle">按钮样式</param>
	/// <param name="mCallback">结果回调</param>
	public static void Show(string mContent, string mTitle, int mCloseSeconds, MessageDialogEnum.Style mStyle, Action<MessageDialogEnum.Result> mCallback) {
		// Settings are applied on each show and replace the callback of a dialog still open, which
		// is then never called.
		MessageDialogWindow.parent.Show().SetDialog(mContent, mTitle, mCloseSeconds, mStyle, mCallback);
	}
}

/// <summary>
/// 对话框界面
/// </summary>
public class MessageDialogWindow : MonoBehaviour {

	public static MTokenManager<MessageDialogWindow> parent = null;

	private Action<MessageDialogEnum.Result> mCallback = null;
	private float mCloseTime = 0f;

	void Awake() {
		UIEventListener.Get(gameObject.GetFindChild("Button_Ok")).onClick = (go) => { Close(MessageDialogEnum.Result.Ok); };
		UIEventListener.Get(gameObject.GetFindChild("Button_Cancel")).onClick = (go) => { Close(MessageDialogEnum.Result.Cancel); };
	}

	public void SetDialog(string mContent, string mTitle, int mCloseSeconds, MessageDialogEnum.Style mStyle, Action<MessageDialogEnum.Result> mCallback) {
		gameObject.GetFindChild("Label_Content").GetComponent<UILabel>().text = mContent;
		gameObject.GetFindChild("Label_Title").GetComponent<UILabel>().text = mTitle;
		NGUITools.SetActive(gameObject.GetFindChild("Button_Cancel"), mStyle == MessageDialogEnum.Style.OkAndCancel);
		this.mCallback = mCallback;
		// Example: shown at Time.time 10 with 3 seconds, the dialog closes as Cancel once
		// Time.time reaches 13.
		mCloseTime = mCloseSeconds > 0 ? Time.time + mCloseSeconds : 0f;
	}

	void Update() {
		if (mCloseTime > 0f && Time.time >= mCloseTime) {
			Close(MessageDialogEnum.Result.Cancel);
		}
	}

	private void Close(MessageDialogEnum.Result mResult) {
		// The callback is taken and cleared first, so a repeat click or timer tick can't call it
		// again, and a callback that opens a new dialog keeps that dialog's settings.
		Action<MessageDialogEnum.Result> mAction = mCallback;
		mCallback = null;
		mCloseTime = 0f;
		parent.Hide();
		if (mAction != null) {
			mAction(mResult);
		}
	}
}
