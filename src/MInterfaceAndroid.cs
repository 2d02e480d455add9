/*
 * Bridges game code to the Android Java side through the Unity activity object. The constructor
 * captures that activity, and most overrides forward to a named Java method on it through SDKCall,
 * which logs any exception and returns the type's default value. Java reports results back as one
 * string. InitInterface installs ExecuteCallBackMessage as OnListenerCallBack, so InitInterface
 * must run before any of those replies can be routed. A numeric code in each reply picks the
 * handler singleton that gets the message. GetConfigureInfo loads configure.json asynchronously
 * into the shared MGlobalDefine game data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCenterSDK;

public class MInterfaceAndroid : MInterfaceDefault
{
    /// <summary>
    /// Java activity taken from UnityPlayer.currentActivity in the constructor; every SDKCall and
    /// SDKCallStatic goes through this object.
    /// </summary>
    private AndroidJavaObject ActivityContext = null;
    /// <summary>
    /// Guards InitInterface so the callback manager and parameter setup run only on the first call.
    /// </summary>
    protected bool mInitDone = false;
    public MInterfaceAndroid()
    {
        if (this.ActivityContext == null)
        {
            // The using block disposes only the UnityPlayer class handle; the activity object it
            // returned is kept in ActivityContext.
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                this.ActivityContext = ajc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }

    #region [SDK外部接口]
    /// <summary>
    /// Calls an instance method on the activity. If the Java call throws, the error is logged and
    /// default(T) is returned: false for bool, 0 for int, null for string. Callers cannot tell that
    /// value apart from a real result.
    /// </summary>
    private T SDKCall<T>(string method, params object[] param)
    {
        try
        {
            return ActivityContext.Call<T>(method, param);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
        return default(T);
    }
    private void SDKCall(string method, params object[] param)
    {
        try
        {
            ActivityContext.Call(method, param);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// Same pattern as SDKCall but invokes a static Java method on the activity's class.
    /// </summary>
    private T SDKCallStatic<T>(string method, params object[] param)
    {
        try
        {
            return ActivityContext.CallStatic<T>(method, param);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
        return default(T);
    }
    private void SDKCallStatic(string method, params object[] param)
    {
        try
        {
            ActivityContext.CallStatic(method, param);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// Returns true on every call. Only the first call wires up the message handler; later calls
    /// report success to mCallback at once.
    /// </summary>
    public override bool InitInterface(Action <bool> mCallback)
    {
        if (!mInitDone)
        {
            // The flag is set before the setup steps, so a second call made during setup takes the
            // else branch.
            mInitDone = true;
            MCallbackManager.InitCallback();
            // Without this assignment the Java replies have no route to ExecuteCallBackMessage.
            this.OnListenerCallBack = ExecuteCallBackMessage;
            MInterfaceCommon.mInstance.InitParameter(mCallback);
        }
        else
        {
            // On repeated calls the callback is optional and gets true right away.
            if (mCallback != null)
                mCallback(true);
        }
        return true;
    }
    // 接收消息处理
    private void ExecuteCallBackMessage(string result)
    {
        // The reply must contain both "code" and "msg" keys. A missing key makes the dictionary
        // indexer throw, and a non-numeric code makes Convert.ToInt32 throw.
        Dictionary<string, string> callBackMaps = MUtils.StringToDictionary(result);
        int pcode = Convert.ToInt32(callBackMaps["code"]);
        string pmsg = callBackMaps["msg"];
        // For example, a reply whose code is 13 goes to OnLoginFail, and code 49 or 50 goes to the
        // TouTiao ad-load handler. Codes 0, 1 and any unlisted code are ignored.
        switch (pcode)
        {
            case 0:
            case 1:
                break;
            case 12:
                OnLoginSuccess(pmsg);
                break;
            case 13:
            case 14:
            case 15:
            case 16:
                OnLoginFail(pmsg);
                break;
            case 4:
                OnDownloadCancel(pmsg);
                break;
            case 29:
                ActivityOnRestart();
                break;
            case 47:
                OnLocationSuccess(pmsg);
                break;
            case 48:
                OnLocationFail(pmsg);
                break;
            case 49:
            case 50:
                OnLoadVideoAdsHandler(pmsg);
                break;
            case 51:
            case 52:
                OnPlayVideoAdsHandler(pmsg);
                break;
            case 45:
            case 46:
                OnShareHandler(pmsg);
                break;
            case 27:
                OnOpenShopHandler(pmsg);
                break;
            default:
                break;
        }
    }
    // 窗体恢复
    private void ActivityOnRestart()
    {
    }
    /// <summary>
    /// An empty message is dropped. Otherwise the message goes to the first login flow whose
    /// RunState is 1, checked in order WeiXin, then QQ, then the general SDK handler as the
    /// fallback.
    /// </summary>
    private void OnLoginSuccess(string mMessage)
    {
        if (string.IsNullOrEmpty(mMessage))
            return;
        if (MHandlerWeiXin.getInstance().StateWeiXinLogin.RunState == 1)
            MHandlerWeiXin.getInstance().From_GetWeiXinLoginState(mMessage);
        else if (MHandlerQQ.getInstance().StateQQLogin.RunState == 1)
            MHandlerQQ.getInstance().From_GetQQLoginState(mMessage);
        else
            MHandlerSDK.getInstance().From_GetSDKLoginState(mMessage);
    }
    /// <summary>
    /// Uses the same WeiXin, QQ, SDK priority as OnLoginSuccess but passes the literal "error"
    /// instead of the received message.
    /// </summary>
    private void OnLoginFail(string mMessage)
    {
        if (string.IsNullOrEmpty(mMessage))
            return;
        if (MHandlerWeiXin.getInstance().StateWeiXinLogin.RunState == 1)
            MHandlerWeiXin.getInstance().From_GetWeiXinLoginState("error");
        else if (MHandlerQQ.getInstance().StateQQLogin.RunState == 1)
            MHandlerQQ.getInstance().From_GetQQLoginState("error");
        else
            MHandlerSDK.getInstance().From_GetSDKLoginState("error");
    }
    private void OnDownloadCancel(string mMessage)
    {
        if (string.IsNullOrEmpty(mMessage))
            return;
    }
    /// <summary>
    /// Codes 47 and 48 both end in the same location handler; success and failure are told apart
    /// only by the message text.
    /// </summary>
    private void OnLocationSuccess(string mMessage)
    {
        MHandlerLocation.getInstance().From_GetStartLocationState(mMessage);
    }
    private void OnLocationFail(string mMessage)
    {
        MHandlerLocation.getInstance().From_GetStartLocationState(mMessage);
    }
    private void OnLoadVideoAdsHandler(string mMessage)
    {
        MHandlerTouTiao.getInstance().From_GetLoadVideoAdsState(mMessage);
    }
    /// <summary>
    /// Play results go to TouTiao while its play-video state is running (RunState 1) and to ZeusSDK
    /// otherwise.
    /// </summary>
    private void OnPlayVideoAdsHandler(string mMessage)
    {
        if (MHandlerTouTiao.getInstance().StatePlayVideoAds.RunState == 1)
            MHandlerTouTiao.getInstance().From_GetPlayVideoAdsState(mMessage);
        else
            MHandlerZeusSDK.getInstance().From_GetPlayVideoAdsState(mMessage);
    }
    /// <summary>
    /// A WeiXin share in progress receives the result; any other share result is treated as a
    /// native share.
    /// </summary>
    private void OnShareHandler(string mMessage)
    {
        // 封装代码通讯
        if (MHandlerWeiXin.getInstance().StateWeiXinShare.RunState == 1)
            MHandlerWeiXin.getInstance().From_GetWeiXinShareState(mMessage);
        else
            MHandlerWeiXin.getInstance().From_GetNativeShareState(mMessage);
    }
    private void OnOpenShopHandler(string mMessage)
    {
        // 封装代码通讯
        MHandlerZeusSDK.getInstance().From_GetGotoMarketState(mMessage);
    }
    #endregion


    #region [启动，注册，下载及安装更新]
    public override void ExecuteInitSDK()
    {
        MSingletonBehaviour<ZeusSDKController>.GetInstance().ZeusSDKInit();
    }
    private Action<WWW, string> getConfigure_Action = null;
    private string getConfigure_result = null;
    public override bool GetConfigureInfo()
    {
        // The version code and name are read synchronously from Java. If a call fails, 0 and null
        // are stored.
        int versioncode = SDKCall<int>("GetSysVersionCode");
        string versionname = SDKCall<string>("GetSysVersionName");
        MGlobalDefine.getInstance().MGameData.Local_VersionCode = versioncode;
        MGlobalDefine.getInstance().MGameData.Local_VersionName = versionname;
        // Runs when the coroutine finishes the request. It fills the global game data only on
        // success; on failure it keeps the error text in getConfigure_result.
        getConfigure_Action = (WWW w3, string error) =>
        {
            if (error == null)
            {
                try
                {
                    getConfigure_result = w3.text;
                    // 转码
                    VarConfigure _VarConfigure = JsonUtility.FromJson<VarConfigure>(getConfigure_result);
                    // Each field is decrypted in turn. An exception stops the sequence, so fields
                    // after the failing one keep their earlier values.
                    MGlobalDefine.getInstance().MGameData.HealthGame = MUtils.FileDecrypt(_VarConfigure.HealthGame);
                    MGlobalDefine.getInstance().MGameData.Copyrights = MUtils.FileDecrypt(_VarConfigure.Copyrights);
                    MGlobalDefine.getInstance().MGameData.WeiXin_AppID = MUtils.FileDecrypt(_VarConfigure.WXAppID);
                    MGlobalDefine.getInstance().MGameData.WeiXin_AppSecret = MUtils.FileDecrypt(_VarConfigure.WXAppSecret);
                    MGlobalDefine.getInstance().MGameData.QQ_AppID = MUtils.FileDecrypt(_VarConfigure.QQAppID);
                    MGlobalDefine.getInstance().MGameData.TouTiao_AppID = MUtils.FileDecrypt(_VarConfigure.TTAppID);
                    MGlobalDefine.getInstance().MGameData.TouTiao_AppName = MUtils.FileDecrypt(_VarConfigure.TTAppName);
                    MGlobalDefine.getInstance().MGameData.TouTiao_AppCode = MUtils.FileDecrypt(_VarConfigure.TTAppCode);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Decode Error: " + ex.Data);
                }
            }
            else
            {
                getConfigure_result = w3.error;
                Debug.LogError("JSON错误，Configure.json不存在! URL=" + w3.url + ", ERROR:" + w3.error);
            }
        };
        // The file name is appended directly, so GetStreamPath must already end with a separator.
        string pathFinal = MPlatformPathUtils.GetStreamPath() + "configure.json";
        // 加载外部数据
        MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(pathFinal, getConfigure_Action));
        // Returns true as soon as the request is started, before configure.json has loaded; the
        // data fields are filled later by the callback.
        return true;
    }
    public override bool ExecuteUpdateApp(string downURL, string downName)
    {
        // "Download" and 1 are fixed arguments passed along with the caller's URL and file name.
        SDKCall("RunCheckUpdate", "Download", downURL, downName, 1);
        return true;
    }
    public override bool CheckDirectory(bool automk)
    {
        // The Java result is inverted. If the Java call throws, SDKCall returns false, so this
        // method returns true.
        return !SDKCall<bool>("CheckFirstRunApk", automk, MGlobalDefine.BRAVERIX_LOCALFILE);
    }
    /// <summary>
    /// Calls CheckDirectory with automk false, so the local file is checked but not created.
    /// </summary>
    public override bool CheckFirstStartup()
    {
        return CheckDirectory(false);
    }
    #endregion

    #region [登录，测试函数]
    public override bool ExecuteSaveLoginInfo()
    {
        SDKCall("SaveLoginInfo", MGlobalDefine.BRAVERIX_LOCALFILE, MCallSDKData.getInstance().PlayerInfo.Rememb, MCallSDKData.getInstance().PlayerInfo.LoginName, MCallSDKData.getInstance().PlayerInfo.LoginPwd);
        return true;
    }
    public override bool ExecuteReadLoginInfo()
    {
        // Each value comes from a separate Java call keyed by the same local file. A failed call
        // leaves 0 or null in the player info.
        MCallSDKData.getInstance().PlayerInfo.Rememb = SDKCall<int>("GetLoginRemember",MGlobalDefine.BRAVERIX_LOCALFILE);
        MCallSDKData.getInstance().PlayerInfo.LoginName = SDKCall<string>("GetLoginUser", MGlobalDefine.BRAVERIX_LOCALFILE);
        MCallSDKData.getInstance().PlayerInfo.LoginPwd = SDKCall<string>("GetLoginPassword", MGlobalDefine.BRAVERIX_LOCALFILE);
        return true;
    }
    #endregion


    #region [系统参数]
    public override string GetDeviceID()
    {
        return SDKCall<string>("GetDeviceID");
    }
    public override string GetSystemVersion()
    {
        return SDKCall<string>("GetSystemVersion");
    }
    public override string GetSystemModel()
    {
        return SDKCall<string>("GetSystemModel");
    }
    public override string GetDeviceBrand()
    {
        return SDKCall<string>("GetDeviceBrand");
    }
    #endregion

    #region [系统定位]
    public override bool ExecuteStartLocation()
    {
        return SDKCall<bool>("StartLocation");
    }
    #endregion

    #region [系统功能]
    public override bool ExecuteCheckActivity(string packageName)
    {
        // A null or empty package name returns false without calling Java.
        if (string.IsNullOrEmpty(packageName) || packageName.Length == 0)
            return false;
        return SDKCall<bool>("CheckActivity", packageName);
    }
    public override bool CallFuncStatusBarEnable(bool mEnable, int mAlpha)
    {
        SDKCall("SetStatusBarEnable", mEnable, mAlpha);
        return true;
    }
    #endregion

    #region [扫一扫]
    public override bool ExecuteScanQrcode()
    {
        return SDKCall<bool>("ScanQrcode");
    }
    #endregion

    #region [剪贴板]
    public override void CopyToClipboard(string mText)
    {
        SDKCall("CopyTextToClipboard", mText);
    }
    public override string GetClipboardContent()
    {
        return SDKCall<string>("GetTextFromClipboard");
    }
    #endregion

    #region [安全检查]
    public override bool ExecuteCheckIsRoot()
    {
        return SDKCall<bool>("CheckIsRoot");
    }
    public override bool ExecuteCheckIsEmulator()
    {
        return SDKCall<bool>("CheckIsRunningInEmulator");
    }
    public override bool ExecuteCheckIsVirtual()
    {
        return SDKCall<bool>("CheckIsRunningInVirtualApk");
    }
    public override bool ExecuteCheckIsXposedExist()
    {
        return SDKCall<bool>("CheckIsXposedExist");
    }
    public override bool ExecuteCheckXposedExist()
    {
        return SDKCall<bool>("CheckXposedExistAndDisableIt");
    }
    public override bool ExecuteCheckIsBeingTraced()
    {
        return SDKCall<bool>("CheckIsBeingTracedByJava"); 
    }
    public override bool ExecuteCheckLightSensor()
    {
        return SDKCall<bool>("CheckLightSensorManager");
    }
    #endregion

    #region [原生分享]
    public override bool ExecuteNativeShare(int mShareStyle, string mFileName)
    {
        SDKCall("CallNativeShare", mShareStyle, mFileName);
        return true;
    }
    #endregion

    #region [微信SDK]
    public override bool WXSDKLogin()
    {
        // The same Java method name serves all login paths: argument 0 selects WeiXin, 1 selects
        // QQ (QQSDKLogin), and no argument is the general SDK login (ExecuteSDKLogin).
        SDKCall("CallUserLogin", 0);
        return true;
    }
    public override bool WXSDKLogout()
    {
        SDKCall("CallUserLogout", 0);
        return true;
    }
    public override bool WXSDKShare(int mSharePlatform, int mShareType, int mShareStyle, string mShareURL, string mShareTitle, string mShareDesc, string mGameID, string mRoomID, string mFileName)
    {
        // The share URL gets three query parameters appended. For example, base U with line ID 3,
        // game g and room r becomes "U?param1=3&param2=g&param3=r".
        SDKCall("CallShare", mSharePlatform, mShareType, mShareStyle, mShareURL + "?param1=" + MGlobalDefine.getInstance().MGameData.Sys_LineID + "&param2=" + mGameID + "&param3=" + mRoomID, mShareTitle, mShareDesc, mFileName);
        return true;
    }
    public override void WXSDKMiniProgram(string mUserName,string mPath, int mType)
    {
        SDKCall("CallWXMiniProgram", mUserName, mPath, mType);
    }
    #endregion

    #region [QQSDK]
    public override bool QQSDKLogin()
    {
        SDKCall("CallUserLogin", 1);
        return true;
    }
    public override bool QQSDKLogout()
    {
        SDKCall("CallUserLogout", 1);
        return true;
    }
    #endregion

    #region [登录，注销，退出]
    public override bool ExecuteSDKLogin()
    {
        SDKCall("CallUserLogin");
        return true;
    }
    public override bool ExecuteSDKLogout()
    {
        SDKCall("CallUserLogout");
        return true;
    }
    public override bool ExecuteSDKExit()
    {
        SDKCall("CallExitGame");
        return true;
    }
    #endregion

    #region [广告]
    /// <summary>
    /// Load and show return whatever Java reports, or false when the call throws; close always
    /// returns true.
    /// </summary>
    public override bool ExecuteLoadAds(int mAdPlatform, int mAdParam)
    {
        return SDKCall<bool>("CallLoadAds", mAdPlatform, mAdParam);
    }
    public override bool ExecuteShowAds(int mAdPlatform, int mAdParam, int mAdEvent)
    {
        return SDKCall<bool>("CallShowAds", mAdPlatform, mAdParam, mAdEvent);
    }
    public override bool ExecuteCloseAds(int mAdPlatform, int mAdParam)
    {
        SDKCall("CallCloseAds", mAdPlatform, mAdParam);
        return true;
    }
    #endregion

    #region [IOS->AppStore功能]
    public override bool ExecuteShowMarket()
    {
        return SDKCall<bool>("ShowMarket");
    }
    public override bool ExecuteGotoMarket()
    {
        return SDKCall<bool>("GotoMarket");
    }
    #endregion

    #region [SDK测试接口]
    /// <summary>
    /// Always returns 0 without contacting Java.
    /// </summary>
    public override int SDKTestGetNum()
    {
        return 0;
    }
    #endregion
}
