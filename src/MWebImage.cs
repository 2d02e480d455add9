using UnityEngine;
using System.Collections;

/// <summary>
/// 加载图片并显示到 NGUI 的 UITexture 上
/// </summary>
public static class MWebImage {

	/// <summary>
	/// 加载 mFolder + mFileName 的图片，显示为 mTarget 的 UITexture 贴图（没有 UITexture 时添加）
	/// </summary>
	/// <param name="mVersion">不为空时作为 ?v= 参数附加到地址上</param>
	/// <param name="mAntiCache">为真时附加随机参数防缓存</param>
	/// <param name="mHideOnError">为真时加载失败隐藏 mTarget</param>
	public static void SetImage(GameObject mTarget, string mFolder, string mFileName, string mVersion, bool mAntiCache, bool mHideOnError) {
		string mURL = mFolder + mFileName;
		if (!string.IsNullOrEmpty(mVersion)) {
			mURL += "?v=" + mVersion;
		}
		if (mAntiCache) {
			mURL = MUtils.URLAntiCacheRandomizer(mURL);
		}
		MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(mURL, (w3, error) => {
			if (mTarget == null) {
				return;
			}
			if (error != null) {
				if (mHideOnError) {
					NGUITools.SetActive(mTarget, false);
				}
				return;
			}
			UITexture mTexture = mTarget.GetComponent<UITexture>();
			if (mTexture == null) {
				mTexture = mTarget.AddComponent<UITexture>();
			}
			mTexture.mainTexture = w3.texture;
		}));
	}
}
