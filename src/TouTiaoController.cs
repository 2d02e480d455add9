/*
 * Connects TouTiao video ads to the native SDK through MCallSDKAPI. Each Execute method passes its
 * MBaseState by ref and starts a coroutine that waits every frame until NetState leaves NONE. The
 * coroutine then reads the result string from MGameData and calls back with null or "error", with
 * 1 as the second argument for play results. Only mParameters 0 reaches the SDK; 1 and 2 report
 * "error" at once.
 */
using UnityEngine;
using GameCenterSDK;
using System;
using System.Collections;

/// <summary>
/// TOUTIAO AD
/// </summary>
public class TouTiaoController : MSingletonBehaviour<TouTiaoController> {
#region  field & property

	private MBaseState mLoadVideoAdsStates;
	private MBaseState mPlayVideoAdsStates;

	#endregion

	#region method
	
	/// <summary>
	/// 获取广告回调
	/// </summary>
	private IEnumerator WaitFor_LoadVideoAdsResult(Action<string> mAction) {
		while(mLoadVideoAdsStates.NetState == ENetState.NONE) {
			yield return null;
		}
		// Waits one more frame end after the state changes before the result string is read.
		yield return new WaitForEndOfFrame();

		if(!MUtils.IsContains(MGlobalDefine.getInstance().MGameData.LoadVideoAdsVal, "error", true)) {
			if(mAction != null) {
				mAction(null);
			} else {
				Debug.LogError("Action is null");
			}
		} else {
			if(mAction != null) {
				mAction("error");
			} else {
				Debug.LogError("Action is null");
			}
		}
		// Resetting to NONE makes the next load wait for a fresh result.
		mLoadVideoAdsStates.NetState = ENetState.NONE;
	}

	/// <summary>
	/// 请求广告
	/// </summary>
	private bool Execute_LoadVideoAds(Action<string> mCallback) {
		MCallSDKAPI.GetInstance ().Do_LoadTTVideoAds(ref mLoadVideoAdsStates);
		MCoroutineUtils.StartCoroutine (WaitFor_LoadVideoAdsResult(mCallback));
		return true;
	}

	/// <summary>
	/// 获取广告回调
	/// </summary>
	private IEnumerator WaitFor_PlayVideoAdsResult(Action<string, int> mAction) {
		while(mPlayVideoAdsStates.NetState == ENetState.NONE) {
			yield return null;
		}
		yield return new WaitForEndOfFrame();
		if(!MUtils.IsContains(MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal, "error", true)) {
			if(mAction != null) {
				mAction(null, 1);
			} else {
				Debug.LogError("Action is null");
			}
		} else {
			if(mAction != null) {
				mAction("error", 1);
			} else {
				Debug.LogError("Action is null");
			}
		}
		mPlayVideoAdsStates.NetState = ENetState.NONE;
	}

	/// <summary>
	/// 请求广告
	/// </summary>
	private bool Execute_PlayVideoAds(Action<string, int> mCallback) {
		MCallSDKAPI.GetInstance ().Do_PlayTTVideoAds(ref mPlayVideoAdsStates);
		MCoroutineUtils.StartCoroutine (WaitFor_PlayVideoAdsResult(mCallback));
		return true;
	}

	/// <summary>
	/// Loads the TouTiao ads.
	/// </summary>
	/// <param name="mCallback">Callback.</param>
	public static void LoadTouTiaoAds(Action<string> mCallback, int mParameters) {
		// Values other than 0, 1 and 2 return without invoking the callback.
		if (mParameters == 0) 
		{
			MSingletonBehaviour<TouTiaoController>.mInstance.Execute_LoadVideoAds(mCallback);
		} else if (mParameters == 1) 
		{
			if (mCallback != null) {
				mCallback ("error");
			}
		} else if (mParameters == 2) 
		{ 
			if (mCallback != null) {
				mCallback ("error");
			}
		}
	}

	public static void ShowTouTiaoAds(Action<string, int> mCallback, int mParameters) {
		if (mParameters == 0) 
		{
			MSingletonBehaviour<TouTiaoController>.mInstance.Execute_PlayVideoAds(mCallback);
		} else if (mParameters == 1) 
		{
			if (mCallback != null) {
				mCallback ("error", 1);
			}
		} else if (mParameters == 2) 
		{
			if (mCallback != null) {
				mCallback ("error", 1);
			}
		}
	}
	#endregion
}
