/*
 * Main window after login: shows the shop name from the login info and works on the coupon code in
 * the input, typed or filled in by the scan window through SetCouponCode. Check writes the error
 * or the coupon details into the label; use shows the reply as a 2-second tip; logout raises
 * LogoutStates and hides.
 */
using UnityEngine;
using GameCenterSDK;

/// <summary>
/// 主界面：提货券检验、使用、扫一扫、注销
/// </summary>
public class MMainManager : MonoBehaviour {

	public static MTokenManager<MMainManager> parent = null;

	private UIInput mInputCoupon;
	private UILabel mLabelCoupon;

	/// <summary>
	/// 显示主界面
	/// </summary>
	public static void Init() {
		MMainManager mMain = parent.Show();
		mMain.gameObject.GetFindChild("Label_ShopName").GetComponent<UILabel>().text = MCallSDKData.getInstance().LoginInfo.shopchild.name;
		// Cleared on every show so a previous session's code and result don't remain.
		mMain.mInputCoupon.value = string.Empty;
		mMain.mLabelCoupon.text = string.Empty;
	}

	/// <summary>
	/// 填入提货券号（扫一扫结果）
	/// </summary>
	public static void SetCouponCode(string mCode) {
		// With no instance the scanned code is dropped.
		if (parent.Instance != null) {
			parent.Instance.mInputCoupon.value = mCode;
		}
	}

	void Awake() {
		mInputCoupon = gameObject.GetFindChild("Input_Coupon").GetComponent<UIInput>();
		mLabelCoupon = gameObject.GetFindChild("Label_Coupon").GetComponent<UILabel>();
		UIEventListener.Get(gameObject.GetFindChild("Button_Check")).onClick = OnClickCheck;
		UIEventListener.Get(gameObject.GetFindChild("Button_Use")).onClick = OnClickUse;
		UIEventListener.Get(gameObject.GetFindChild("Button_Scan")).onClick = (go) => { MQrcodeManager.Init(); };
		UIEventListener.Get(gameObject.GetFindChild("Button_Logout")).onClick = OnClickLogout;
	}

	private void OnClickCheck(GameObject go) {
		MInterfaceCommon.mInstance.Execute_CheckCouponHandler(mInputCoupon.value, (mError, mResult) => {
			if (mError != null) {
				mLabelCoupon.text = mError;
				return;
			}
			Coupon_Info mInfo = mResult.couponinfo;
			// Example: couponname A, goodsname B, goodsnum 2 and endtime T give msg：A B x2 有效期至 T.
			mLabelCoupon.text = mResult.msg + "：" + mInfo.couponname + " " + mInfo.goodsname + " x" + mInfo.goodsnum + " 有效期至 " + mInfo.endtime;
		});
	}

	private void OnClickUse(GameObject go) {
		MInterfaceCommon.mInstance.Execute_UseCouponHandler(mInputCoupon.value, (mMessage) => {
			MessageTips.Init(mMessage, Vector3.zero, true, 2.0f);
		});
	}

	private void OnClickLogout(GameObject go) {
		// 主界面的 UpdateMainWindow 看到注销状态后转到登陆界面
		MGlobalDefine.getInstance().MGameData.LogoutStates = 1;
		parent.Hide();
	}
}
