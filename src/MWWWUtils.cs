using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// WWW 请求工具类
/// </summary>
public static class MWWWUtils {

	/// <summary>
	/// GET 请求，完成后回调 (WWW, 错误信息；成功时为 null)
	/// </summary>
	public static IEnumerator WWWGetRequest(string mURL, Action<WWW, string> mCallback) {
		WWW w3 = new WWW(mURL);
		yield return w3;
		Debug.Log("WWW GET " + mURL + (w3.error == null ? " OK" : " ERROR:" + w3.error));
		if (mCallback != null) {
			mCallback(w3, w3.error);
		}
	}
}
