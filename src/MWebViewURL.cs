/*
 * Opens pages in an in-app web view. Every path ends in MOpenWebURL.OpenURL, which adds and
 * initialises a WebViewObject on the host the first time, then on each call sets margins, shows
 * the view and loads the URL. The payment and URL singletons host the view on their own object;
 * MOpenWebURL hosts it on one Panel_WebView instance kept in a static field.
 */
using System;
using UnityEngine;
using GameCenterSDK;

/// <summary>
/// 网页支付：在应用内网页视图打开支付页 Net_PayURL，参数作为查询字段
/// </summary>
public class MPaymentsURL : MSingletonBehaviour<MPaymentsURL>
{
	public void SetParam(int gamesid, string playercode, int goodsid, int goodsprice, string payremark, int left, int top, int right, int bottom) {
		// Only the two strings are escaped. Example: 1, u1001, 7, 600 give
		// Net_PayURL?gamesid=1&playercode=u1001&goodsid=7&goodsprice=600&payremark= followed by
		// the escaped remark.
		string mURL = MGlobalDefine.getInstance().MGameData.Net_PayURL + "?gamesid=" + gamesid + "&playercode=" + WWW.EscapeURL(playercode)
			+ "&goodsid=" + goodsid + "&goodsprice=" + goodsprice + "&payremark=" + WWW.EscapeURL(payremark);
		MOpenWebURL.OpenURL(gameObject, mURL, null, left, top, right, bottom);
	}
}

/// <summary>
/// 在应用内网页视图打开网址，有 postdata 时以表单提交
/// </summary>
public class MWebViewOpenURL : MSingletonBehaviour<MWebViewOpenURL>
{
	public void SetParam(string url, string postdata, int left, int top, int right, int bottom) {
		MOpenWebURL.OpenURL(gameObject, url, postdata, left, top, right, bottom);
	}
}

/// <summary>
/// 从预制体 Web/Panel_WebView 加载的网页视图（point 未使用）
/// </summary>
public class MOpenWebURL : MonoBehaviour
{
	private static MOpenWebURL mInstance = null;

	/// <summary>
	/// 在已加载的视图上打开网址；视图未加载时不打开
	/// </summary>
	public static void SetParam(string url, string postdata, int point, int left, int top, int right, int bottom) {
		if (mInstance == null) {
			Debug.LogError("Panel_WebView is not loaded");
			return;
		}
		OpenURL(mInstance.gameObject, url, postdata, left, top, right, bottom);
	}

	/// <summary>
	/// 先从预制体加载视图（已加载时复用），再打开网址
	/// </summary>
	public static void Init(string url, string postdata, int point, int left, int top, int right, int bottom) {
		if (mInstance == null) {
			GameObject mPrefab = Resources.Load("Web/Panel_WebView") as GameObject;
			GameObject go = Instantiate(mPrefab);
			// Instantiate adds (Clone) to the name; resetting it lets lookups by Panel_WebView
			// find the object.
			go.name = mPrefab.name;
			// The prefab must carry MOpenWebURL, or mInstance stays null and SetParam logs the
			// error.
			mInstance = go.GetComponent<MOpenWebURL>();
		}
		SetParam(url, postdata, point, left, top, right, bottom);
	}

	/// <summary>
	/// 在 mHost 的 WebViewObject（首次时添加）上按边距显示并加载网址
	/// </summary>
	public static void OpenURL(GameObject mHost, string url, string postdata, int left, int top, int right, int bottom) {
		WebViewObject mWebView = mHost.GetComponent<WebViewObject>();
		// Init runs only when the component is first added, so its log callbacks attach once per
		// host.
		if (mWebView == null) {
			mWebView = mHost.AddComponent<WebViewObject>();
			mWebView.Init((mMsg) => Debug.Log("WebView loaded: " + mMsg), (mMsg) => Debug.LogError("WebView error: " + mMsg));
		}
		mWebView.SetMargins(left, top, right, bottom);
		mWebView.SetVisibility(true);
		mWebView.LoadURL(url, postdata);
	}
}
