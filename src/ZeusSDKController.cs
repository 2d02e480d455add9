using UnityEngine;
using GameCenterSDK;
using System;
using System.Collections;

/// <summary>
/// ZeusSDK AD
/// </summary>
public class ZeusSDKController : MSingletonBehaviour<ZeusSDKController> {
#region  field & property

	private MBaseState mPlayVideoAdsStates;
	private MBaseState mSDKMarketStates;

	#endregion

	#region method

	public void ZeusSDKInit()
	{
		MInterfaceDefault.mInstance.ExecuteLoadAds(1, 0);
	}
	
	/// <summary>
	/// Loads the ads.
	/// </summary>
	/// <param name="mCallback">Callback.</param>
	/// <param name="mParameters">Parameters.</param>
	public void ZeusSDKLoadAds (Action<string> mCallback, int mParameters)
	{
		if (mParameters == 0) 
		{
			// A true return from ExecuteLoadAds is reported as success (null); false is reported
			// as "error".
			if (MInterfaceDefault.mInstance.ExecuteLoadAds (1, mParameters)) {
				if (mCallback != null) {
					mCallback (null);
				} else {
					Debug.LogError ("Action is null");
				}
			} else {
				if (mCallback != null) {
					mCallback ("error");
				} else {
					Debug.LogError ("Action is null");
				}
			}
		} else {
			// Any non-zero mParameters reports success without calling the SDK.
			if (mCallback != null) {
				mCallback (null);
			} else {
				Debug.LogError ("Action is null");
			}
		}
	}

	/// <summary>
	/// 获取广告回调
	/// </summary>
	private IEnumerator WaitFor_PlayVideoAdsResult(Action<string, int> mAction) {
		// Same polling as the market result; callbacks carry 2 as the second argument.
		while(mPlayVideoAdsStates.NetState == ENetState.NONE) {
			yield return null;
		}
		yield return new WaitForEndOfFrame();
		if(!MUtils.IsContains(MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal, "error", true)) {
			if(mAction != null) {
				mAction(null, 2);
			} else {
				Debug.LogError("Action is null");
			}
		} else {
			if(mAction != null) {
				mAction("error", 2);
			} else {
				Debug.LogError("Action is null");
			}
		}
		mPlayVideoAdsStates.NetState = ENetState.NONE;
	}
	
	/// <summary>
	/// Shows the ads.
	/// </summary>
	/// <param name="mParameters">Parameters.</param>
	public void ZeusSDKShowAds (Action<string, int> mCallback, int mParameters, int mAdEvent)
	{
		// Video (0) waits on the SDK state through a coroutine. Other kinds call back at once:
		// null when ExecuteShowAds returns true, "error" when it returns false.
		if (mParameters == 0) 
		{
			MCallSDKAPI.GetInstance().Do_ZeusSDKPlayVideoAds(ref mPlayVideoAdsStates, mAdEvent);
			MCoroutineUtils.StartCoroutine (WaitFor_PlayVideoAdsResult(mCallback));
		} else {
			if (MInterfaceDefault.mInstance.ExecuteShowAds(1, mParameters, mAdEvent)) {
				if (mCallback != null) {
					mCallback (null, 2);
				} else {
					Debug.LogError ("Action is null");
				}
			} else {
				if (mCallback != null) {
					mCallback ("error", 2);
				} else {
					Debug.LogError ("Action is null");
				}
			}
		}
	}
	
	/// <summary>
	/// Closes the ads.
	/// </summary>
	/// <param name="mCallback">Callback.</param>
	/// <param name="mParameters">Parameters.</param>
	public void ZeusSDKCloseAds (Action<string> mCallback, int mParameters)
	{
		// As with loading, true means success and false means "error".
		if (MInterfaceDefault.mInstance.ExecuteCloseAds(1, mParameters)) {
			if (mCallback != null) {
				mCallback (null);
			} else {
				Debug.LogError ("Action is null");
			}
		} else {
			if (mCallback != null) {
				mCallback ("error");
			} else {
				Debug.LogError ("Action is null");
			}
		}
	}
	/// <summary>
	/// 获取广告回调
	/// </summary>
	private IEnumerator WaitFor_SDKMarketResult(Action<string> mAction) {
		// Polls each frame until NetState leaves NONE, then reads GotoMarketAward at the end of
		// the frame. Resetting NetState lets the next request wait again.
		while(mSDKMarketStates.NetState == ENetState.NONE) {
			yield return null;
		}
		yield return new WaitForEndOfFrame();

		if(!MUtils.IsContains(MGlobalDefine.getInstance().MGameData.GotoMarketAward, "error", true)) {
			if(mAction != null) {
				mAction(null);
			} else {
				Debug.LogError("Action is null");
			}
		} else {
			if(mAction != null) {
				mAction("error!");
			} else {
				Debug.LogError("Action is null");
			}
		}
		mSDKMarketStates.NetState = ENetState.NONE;
	}

	/// <summary>
	/// Goes to the market.
	/// </summary>
	/// <param name="mCallback">Callback.</param>
	public void ZeusSDKGotoMarket (Action<string> mCallback)
	{
		MCallSDKAPI.GetInstance ().Do_ZeusSDKGotoMarket(ref mSDKMarketStates);
		MCoroutineUtils.StartCoroutine (WaitFor_SDKMarketResult(mCallback));
	}

	#endregion
}
