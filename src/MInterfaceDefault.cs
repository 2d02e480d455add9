/*
 * Abstract platform layer declaring the device, SDK, ad, clipboard and device-check operations
 * that MInterfaceCommon calls. mInstance always constructs MInterfaceAndroid, so every call
 * through it goes to that implementation.
 */
using System;
using UnityEngine;

public abstract class MInterfaceDefault
{
    private static readonly object _lockObject = new object();
    private static MInterfaceDefault _instance;
    private static MInterfaceDefault.CallbackHandler mListenerHandler;

    public static MInterfaceDefault mInstance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lockObject)
                {
                    // The second check inside the lock keeps two threads that both saw null from
                    // creating two instances.
                    if (_instance == null)
                    {
                        _instance = new MInterfaceAndroid();
                    }
                }
            }
            return _instance;
        }
    }

    //回调函数声明
    public delegate void CallbackHandler(String data);
    /// <summary>
    /// Starts as a no-op lambda, so invoking it with no subscribers does not throw.
    /// </summary>
    public CallbackHandler OnListenerCallBack = (a) => { };

	/// <summary>
	/// Protected, so only subclasses such as MInterfaceAndroid can create an instance.
	/// </summary>
	protected MInterfaceDefault() { }

    #region 收费与弹窗
    public abstract bool InitInterface(Action<bool> mCallback);
    /// <summary>
    /// RoundInitSDK calls this once, and its completion is not tracked; only the device checks gate
    /// startup.
    /// </summary>
    public abstract void ExecuteInitSDK();

    /// <summary>
    /// Must fill in MGameData.Local_VersionName and a positive Local_VersionCode, or
    /// IsGetConfigDone keeps startup waiting.
    /// </summary>
    public abstract bool GetConfigureInfo();
    public abstract bool ExecuteUpdateApp(String downURL, String downName);

    public abstract bool CheckDirectory(bool automk);
    public abstract bool CheckFirstStartup();
    /// <summary>
    /// Called by Execute_LoginHandler after a successful shop login.
    /// </summary>
    public abstract bool ExecuteSaveLoginInfo();
    public abstract bool ExecuteReadLoginInfo();
    public abstract String GetDeviceID();
    public abstract String GetSystemVersion();
    public abstract String GetSystemModel();
    public abstract String GetDeviceBrand();
    public abstract bool ExecuteStartLocation();

    public abstract bool ExecuteCheckActivity(String packageName);
    public abstract bool CallFuncStatusBarEnable(bool mEnable, int mAlpha);
    public abstract bool ExecuteScanQrcode();
    public abstract void CopyToClipboard(string mText);
    public abstract string GetClipboardContent();
    #endregion

    #region 安全性验证
    /// <summary>
    /// Each check returns true when its condition is detected. While Enable_AppStore is 0,
    /// IsInitSDKDone calls six of them every frame and blocks startup on any true;
    /// ExecuteCheckIsVirtual is not one of those six.
    /// </summary>
    public abstract bool ExecuteCheckIsRoot();
    public abstract bool ExecuteCheckIsEmulator();
    public abstract bool ExecuteCheckIsVirtual();
    public abstract bool ExecuteCheckIsXposedExist();
    public abstract bool ExecuteCheckXposedExist();
    public abstract bool ExecuteCheckIsBeingTraced();
    public abstract bool ExecuteCheckLightSensor();
    #endregion

    #region 常规接口
    public abstract bool ExecuteNativeShare(int mShareStyle, string mFileName);
    #endregion

    #region 微信SDK相关
    public abstract bool WXSDKLogin();
    public abstract bool WXSDKLogout();
    public abstract bool WXSDKShare(int mSharePlatform, int mShareType, int mShareStyle, string mShareURL, string mShareTitle, string mShareDesc, string mGameID, string mRoomID, string mFileName);
    public abstract void WXSDKMiniProgram(string mUserName, string mPath, int mType);
    #endregion

    #region QQSDK相关
    public abstract bool QQSDKLogin();
    public abstract bool QQSDKLogout();
    #endregion

    #region 登录SDK接口
    public abstract bool ExecuteSDKLogin();
    public abstract bool ExecuteSDKLogout();
    public abstract bool ExecuteSDKExit();
    #endregion

    #region 广告
    public abstract bool ExecuteLoadAds(int mAdPlatform, int mAdParam);
    public abstract bool ExecuteShowAds(int mAdPlatform, int mAdParam, int mAdEvent);
    public abstract bool ExecuteCloseAds(int mAdPlatform, int mAdParam);
    #endregion

    #region 推广
    public abstract bool ExecuteShowMarket();
    public abstract bool ExecuteGotoMarket();
    #endregion

    #region Test
    public abstract int SDKTestGetNum();
    #endregion
}
