/*
 * Login window: a login click copies account, password and remember choice into the shared player
 * info and runs the login handler. Success hides the window and moves the global state to the main
 * window; an error shows as a 2-second tip and leaves the window open.
 */
using UnityEngine;
using GameCenterSDK;

/// <summary>
/// 登陆界面
/// </summary>
public class MLoginManager : MonoBehaviour {

	/// <summary>
	/// Must be assigned before Init or any click, since both use it without a check.
	/// </summary>
	public static MTokenManager<MLoginManager> parent = null;

	private UIInput mInputAccount;
	private UIInput mInputPassword;
	private UIToggle mToggleRemember;

	/// <summary>
	/// 显示登陆界面
	/// </summary>
	public static void Init() {
		parent.Show();
	}

	void Awake() {
		mInputAccount = gameObject.GetFindChild("Input_Account").GetComponent<UIInput>();
		mInputPassword = gameObject.GetFindChild("Input_Password").GetComponent<UIInput>();
		mToggleRemember = gameObject.GetFindChild("Toggle_Remember").GetComponent<UIToggle>();
		UIEventListener.Get(gameObject.GetFindChild("Button_Login")).onClick = OnClickLogin;
	}

	private void OnClickLogin(GameObject go) {
		MDataPlayerInfo mPlayer = MCallSDKData.getInstance().PlayerInfo;
		mPlayer.LoginName = mInputAccount.value;
		mPlayer.LoginPwd = mInputPassword.value;
		mPlayer.Rememb = mToggleRemember.value ? 1 : 0;
		MInterfaceCommon.mInstance.Execute_LoginHandler(mPlayer.LoginName, mPlayer.LoginPwd, (mError) => {
			if (mError == null) {
				parent.Hide();
				MGlobalController.ExecuteStep(GameStates.STATE_MAINWINDOW);
			} else {
				MessageTips.Init(mError, Vector3.zero, true, 2.0f);
			}
		});
	}
}
