/*
 * Runs the app's startup sequence and wraps platform SDK features behind callback methods.
 * InitParameter runs four stages in a fixed order: profile, line ID plus version, local config,
 * then SDK init. Each stage fires a request once and then polls a predicate every frame. The
 * predicates read fields of MGlobalDefine's MGameData, which the request callbacks write, so the
 * stages talk only through that shared game data. Login, share and location calls pass an
 * MBaseState by ref to MCallSDKAPI, wait until its NetState leaves NONE, read the result from
 * MCallSDKData and reset NetState to NONE. The shop methods post synchronously and branch on the
 * response text.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCenterSDK;

/// <summary>
/// Lazily created singleton; the constructor is private, so mInstance is the only way to get an
/// instance.
/// </summary>
public sealed class MInterfaceCommon
{
    private static readonly object _lockObject = new object();
    /// <summary>
    /// Marked volatile so a thread reading it outside the lock in mInstance never sees a half-built
    /// object.
    /// </summary>
    private static volatile MInterfaceCommon _instance = null;
    public static MInterfaceCommon mInstance
    {
        get
        {
            // The outer check skips the lock once the instance exists. The inner check stops two
            // threads that both saw null from creating two instances.
            if (_instance == null)
            {
                lock (_lockObject)
                {
					if (_instance == null)
					{
						_instance = new MInterfaceCommon();
					}
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// webserver.json 的地址（宿主与测试可改为本地服务器）
    /// </summary>
    public static string ProfileURL = "http://cdn.example/fishhall/lightgame/n1/webserver.json";

    /// <summary>
    /// Both counters count polling frames since the last request, not failed responses. They go
    /// back to 0 on success or after a re-request.
    /// </summary>
    private int countErrorOfGetProfile = 0; //尝试读取profile失败计数
    private int countErrorOfGetVersion = 0; //读取version失败计数

    private MInterfaceCommon() { }
    #region 初始化参数相关

    /// <summary>
    /// The callback only ever receives true, and only after all four stage predicates have returned
    /// true. No path reports false or times out, so a stage that never completes means the callback
    /// is never called.
    /// </summary>
    public void InitParameter(Action<bool> mCallback)
    {
        MCoroutineUtils.StartCoroutine(GetParameterCoroutine((bool isInitDone) =>
        {
            mCallback(isInitDone);
        }));
    }

    private IEnumerator GetParameterCoroutine(Action<bool> mAction)
    {
        yield return new WaitForSeconds(0.05f);
        // The order is required. The version URL in the line-ID stage is built from Sys_IPAddress,
        // which the profile stage sets. IsInitSDKDone reads Enable_AppStore, which the version
        // response sets.
        yield return MCoroutineUtils.StartCoroutine(RoundGetProfile());
        yield return MCoroutineUtils.StartCoroutine(RoundGetLineID());
        yield return MCoroutineUtils.StartCoroutine(RoundGetLocalConfig());
        yield return MCoroutineUtils.StartCoroutine(RoundInitSDK());

        if (null != mAction)
        {
            mAction(true);
        }
    }

    private IEnumerator RoundGetProfile()
    {
        // The request is sent once here; any later re-request comes from IsGetProfileDone.
        GetProfileInformation();
        while (!IsGetProfileDone())
        {
            yield return null;
        }
    }

    private bool IsGetProfileDone()
    {
        bool mReturn = false;

        // Sys_IPAddress is written only when the profile body decrypts and parses, so an empty
        // value covers in-flight, failed and undecodable requests alike. After 301 empty polls the
        // counter exceeds 300, a new request is sent and the count restarts; at 60 frames per
        // second that is about five seconds. An earlier request may still answer later, and both
        // write the same field.
        if (string.IsNullOrEmpty(MGlobalDefine.getInstance().MGameData.Sys_IPAddress))
        {
            countErrorOfGetProfile++;

            if (countErrorOfGetProfile > 300)
            {
                GetProfileInformation();
                countErrorOfGetProfile = 0;
            }

            mReturn = false;
        }
        else
        {
            countErrorOfGetProfile = 0;

            mReturn = true;
        }
        return mReturn;
    }

    private IEnumerator RoundGetLineID()
    {
        GetLineIDInformation();
        while (!IsGetLineIDDone())
        {
            yield return null;
        }
    }

    private bool IsGetLineIDDone()
    {
        bool mReturn = false;

        // Needs both Sys_LineID, from the lineid callback, and Net_VersionName, from the chained
        // version callback. A re-request restarts the whole chain from lineid.json.
        if (!string.IsNullOrEmpty(MGlobalDefine.getInstance().MGameData.Sys_LineID) &&
            !string.IsNullOrEmpty(MGlobalDefine.getInstance().MGameData.Net_VersionName))
        {
            countErrorOfGetVersion = 0;
            mReturn = true;
        }
        else
        {
            countErrorOfGetVersion++;
            if (countErrorOfGetVersion > 300)
            {
                GetLineIDInformation();
                countErrorOfGetVersion = 0;
            }
            mReturn = false;
        }
        return mReturn;
    }

    private IEnumerator RoundGetLocalConfig()
    {
        MInterfaceDefault.mInstance.GetConfigureInfo();
        while (!IsGetConfigDone())
        {
            yield return null;
        }
    }

    private bool IsGetConfigDone()
    {
		// GetConfigureInfo, on the platform implementation, must fill in a non-empty
		// Local_VersionName and a Local_VersionCode above 0. There is no retry counter here, so
		// polling continues until both appear.
		return !string.IsNullOrEmpty (MGlobalDefine.getInstance ().MGameData.Local_VersionName) && MGlobalDefine.getInstance ().MGameData.Local_VersionCode > 0;
    }

    private IEnumerator RoundInitSDK()
    {
        MInterfaceDefault.mInstance.ExecuteInitSDK();
        while (!IsInitSDKDone())
        {
            yield return null;
        }
    }

    private bool IsInitSDKDone()
    {
        // When Enable_AppStore is 0, any of these six checks returning true keeps the predicate
        // false. RoundInitSDK then keeps polling, re-running every check each frame, and
        // InitParameter's callback waits. Any other value skips the checks, and the stage
        // completes on its first poll.
        if (MGlobalDefine.getInstance().MGameData.Enable_AppStore == 0)
        {
            if (MInterfaceDefault.mInstance.ExecuteCheckIsEmulator())
                return false;
            if (MInterfaceDefault.mInstance.ExecuteCheckIsXposedExist())
                return false;
            if (MInterfaceDefault.mInstance.ExecuteCheckXposedExist())
                return false;
            if (MInterfaceDefault.mInstance.ExecuteCheckIsBeingTraced())
                return false;
            if (MInterfaceDefault.mInstance.ExecuteCheckLightSensor())
                return false;
            if (MInterfaceDefault.mInstance.ExecuteCheckIsRoot())
                return false;
        }

        return true;
    }

    public void GetProfileInformation()
    {
        // Each call replaces the stored handler. On success the body is passed through
        // MUtils.FileDecrypt before JSON parsing. A decrypt or parse exception is only logged and
        // leaves Sys_IPAddress empty, so IsGetProfileDone's counter eventually triggers another
        // request.
        getProfile_Action = new Action<WWW, string>((w3, error) =>
        {
            if (null == error)
            {
                try
                {
                    getProfile_Result = MUtils.FileDecrypt(w3.text);
                    VarProfile mProfile = JsonUtility.FromJson<VarProfile>(getProfile_Result);
                    MGlobalDefine.getInstance().MGameData.Sys_IPAddress = mProfile.ipaddress;
                }
                catch (Exception decodeException)
                {
                    Debug.LogError("Decode Error: " + decodeException.Message);
                }
            }
            else
            {
                getProfile_Result = w3.error;
                Debug.LogError("JSON错误，webserver.json不存在! URL=" + w3.url + ", ERROR:" + w3.error);
            }
        });

        string mURL = ProfileURL;
        mURL = MUtils.URLAntiCacheRandomizer(mURL);
        MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(mURL, getProfile_Action));
    }

    public void GetLineIDInformation()
    {
        getLineID_Action = new Action<WWW, string>((w3, error) =>
        {
            if (null == error)
            {
                try
                {
                    // The line-ID file, like the profile, is decrypted before parsing; the version
                    // response further down is parsed as plain text.
                    getLineID_Result = MUtils.FileDecrypt(w3.text);
                    VarLineID mLineID = JsonUtility.FromJson<VarLineID>(getLineID_Result);
                    MGlobalDefine.getInstance().MGameData.Sys_LineID = mLineID.lineID;
                    Debug.Log("LineID : " + MGlobalDefine.getInstance().MGameData.Sys_LineID);

                    // The version request is chained here because its URL embeds the line ID just
                    // parsed; it never starts if parsing throws.
                    GetNetVersionInfo(mLineID.lineID);
                }
                catch (Exception decodeException)
                {
                    Debug.LogError("Decode Error: " + decodeException.Message);
                }
            }
            else
            {
                getLineID_Result = w3.error;
                Debug.LogError("JSON错误，LineID.json不存在! URL=" + w3.url + ", ERROR:" + w3.error);
            }
        });

        // Read from the local streaming path rather than the profile server, so only this file
        // name varies between builds.
        string mURL = MPlatformPathUtils.GetStreamPath() + "lineid.json";
        MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(mURL, getLineID_Action));
    }

    public void GetNetVersionInfo(string mLineID)
    {
        // Each call takes a new number, and the closure keeps its own copy. Example: request 1
        // times out and request 2 is sent, making versionRequestID 2. When request 1's error then
        // arrives, 1 != 2, so it starts no second retry chain.
        int mRequestID = ++versionRequestID;
        getVersion_Action = new Action<WWW, string>((w3, error) =>
        {
            if (null == error)
            {
                try
                {
                    // The raw version JSON is kept in Json_Version as received, with no
                    // FileDecrypt step, and _Version is parsed from it.
                    MGlobalDefine.getInstance().MGameData.Json_Version = w3.text;
                    _Version = JsonUtility.FromJson<VersionInfo>(MGlobalDefine.getInstance().MGameData.Json_Version);
                   
					MGlobalDefine.getInstance().MGameData.Net_VersionCode = _Version.VerCode;
                    // Net_VersionName becomes non-empty here, which releases IsGetLineIDDone.
                    // Enable_AppStore, set a few lines below, then decides whether IsInitSDKDone
                    // runs the device checks.
                    MGlobalDefine.getInstance().MGameData.Net_VersionName = _Version.VerName;
					MGlobalDefine.getInstance().MGameData.Sys_Maintenance = _Version.SysMaintenance;
					MGlobalDefine.getInstance().MGameData.Net_DownloadURL = _Version.DownloadURL;
					MGlobalDefine.getInstance().MGameData.Net_DownloadName = _Version.DownloadName;
					MGlobalDefine.getInstance().MGameData.Net_SharingLinks = _Version.SharingLinks;
					MGlobalDefine.getInstance().MGameData.Net_PayValidate = _Version.PayValidate;
					MGlobalDefine.getInstance().MGameData.Net_PayURL = _Version.PayURL;
					MGlobalDefine.getInstance().MGameData.Enable_Shop = _Version.EnableShop;
					MGlobalDefine.getInstance().MGameData.Enable_Point = _Version.EnablePoint;
					MGlobalDefine.getInstance().MGameData.Enable_Ads = _Version.EnableAds;
					MGlobalDefine.getInstance().MGameData.Enable_Share = _Version.EnableShare;
					MGlobalDefine.getInstance().MGameData.Share_Type = _Version.ShareType;
					MGlobalDefine.getInstance().MGameData.Enable_News = _Version.EnableNews;
					MGlobalDefine.getInstance().MGameData.Enable_Lobby = _Version.EnableLobby;
					MGlobalDefine.getInstance().MGameData.Enable_AppStore = _Version.EnableAppStore;
					MGlobalDefine.getInstance().MGameData.SDK_Identifier = _Version.SDKIdentifier;
					MGlobalDefine.getInstance().MGameData.Ad_Agency = _Version.AdAgency;
					MGlobalDefine.getInstance().MGameData.Ad_Type = _Version.AdType;
					MGlobalDefine.getInstance().MGameData.Net_GameAssets = _Version.GameAssets;
					MGlobalDefine.getInstance().MGameData.Net_GameID = _Version.GameID;
					MGlobalDefine.getInstance().MGameData.Net_GameName = _Version.GameName;
					MGlobalDefine.getInstance().MGameData.Net_EnableLog = _Version.EnableLog;
                    MGlobalDefine.getInstance().MGameData.Net_ShopServerURL = _Version.ShopServerURL;

                    // Cleared before refilling so a repeated version response does not duplicate
                    // ad options. A null AdOptions array leaves the list empty.
                    MGlobalDefine.getInstance().MGameData.AdOptionsItems.Clear();
                    if (_Version.AdOptions != null)
                    {
                        for (int m = 0; m < _Version.AdOptions.Length; m++)
                        {
                            VarAdImageOptions mAdOptions = _Version.AdOptions[m];
                            MGlobalDefine.getInstance().MGameData.AdOptionsItems.Add(mAdOptions);
                        }
                    }
                }
                catch (Exception decodeException)
                {
                    Debug.LogError("Decode Error: " + decodeException.Message);
                }
            }
            else
            {
                Debug.LogError("Version JSON错误，URL=" + w3.url + ", ERROR:" + w3.error);
                // 只有最新的请求重试，超时后才失败的旧请求不再另起一条请求链
                if (mRequestID == versionRequestID)
                    GetLineIDInformation();
            }
        });

        string mURL = "http://" + MGlobalDefine.getInstance().MGameData.Sys_IPAddress + "/lightgame/app/config/version" + mLineID + ".json";
        mURL = MUtils.URLAntiCacheRandomizer(mURL);
        MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(mURL, getVersion_Action));
    }

    /// <summary>
    /// _Version holds the latest parsed version. The result strings keep the last decrypted body or
    /// error text, and each action field holds the newest callback.
    /// </summary>
    private VersionInfo _Version = new VersionInfo();
    private Action<WWW, string> getProfile_Action = null;
    private string getProfile_Result = "";
    private Action<WWW, string> getLineID_Action = null;
    private string getLineID_Result = "";
    private Action<WWW, string> getVersion_Action = null;
    private int versionRequestID = 0; //最新版本请求编号

    #endregion

    #region 微信SDK相关

    private MBaseState mGetWXLoginStates = null;

    /// <summary>
    /// Success is judged only by a non-empty UnionID in MCallSDKData.PlayerInfo, not by which
    /// non-NONE value NetState took. The callback gets (null, info) on success and ("error!", null)
    /// otherwise.
    /// </summary>
    private IEnumerator WaitFor_WeiXinLoginResult(Action<string, MDataPlayerInfo> mAction)
    {
        while (mGetWXLoginStates.NetState == ENetState.NONE)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        if (!string.IsNullOrEmpty(MCallSDKData.getInstance().PlayerInfo.UnionID))
        {
            if (null != mAction)
            {
                mAction(null, MCallSDKData.getInstance().PlayerInfo);
            }
            else
            {
                Debug.LogError("Action is null");
            }
        }
        else if (null != mAction)
        {
            mAction("error!", null);
        }

        // The reset makes the next login's wait loop block again. The state object is shared, so
        // two overlapping logins would both be released by a single result.
        mGetWXLoginStates.NetState = ENetState.NONE;
    }

    public bool Execute_WeChatLogin(Action<string, MDataPlayerInfo> mCallback)
    {
        // Passed by ref so MCallSDKAPI can assign the state object. The wait loop dereferences
        // mGetWXLoginStates, so it must be non-null once this call returns.
        MCallSDKAPI.GetInstance().Do_WeChatLogin(ref mGetWXLoginStates);
        MCoroutineUtils.StartCoroutine(WaitFor_WeiXinLoginResult(mCallback));
        return true;
    }

    private MBaseState mWeChatShareStates = null;

    private IEnumerator WaitFor_WeChatShareResult(Action<string> mAction)
    {
        while (mWeChatShareStates.NetState == ENetState.NONE)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        // Share success comes from the global WXShareState flag, not from the state object. The
        // callback gets null on success and "error!" otherwise.
        if (MGlobalDefine.getInstance().MGameData.WXShareState)
        {
            if (null != mAction)
            {
                mAction(null);
            }
            else
            {
                Debug.LogError("Action is null");
            }
        }
        else if (null != mAction)
        {
            mAction("error!");
        }

        mWeChatShareStates.NetState = ENetState.NONE;
    }

    public void Execute_WeChatShare(int sharePlatform, int shareType, int shareStyle, string shareURL,
        string shareTitle, string shareDesc, string gameID, string roomID, string fileName, Action<string> callBack)
    {
        MCallSDKAPI.GetInstance().Do_WeChatShare(ref mWeChatShareStates, sharePlatform, shareType, shareStyle, shareURL, shareTitle, shareDesc, gameID, roomID, fileName);
        MCoroutineUtils.StartCoroutine(WaitFor_WeChatShareResult(callBack));
    }

    #endregion

    #region 百度地图相关
    private MBaseState mStartLocationStates = null;

    private IEnumerator WaitFor_StartLocationResult(Action<string, MDataMapInfo> mAction)
    {
        while (mStartLocationStates.NetState == ENetState.NONE)
        {
            yield return null;
        }

		yield return new WaitForEndOfFrame();
		// Success needs both longitude and latitude to be non-empty; either one missing gives
		// ("error!", null).
		if (!string.IsNullOrEmpty(MCallSDKData.getInstance().MapInfo.Longitude) &&
			!string.IsNullOrEmpty(MCallSDKData.getInstance().MapInfo.Latitude))
		{
			if (null != mAction)
			{
				mAction(null, MCallSDKData.getInstance().MapInfo);
			}
			else
			{
				Debug.LogError("Action is null");
			}
		}
		else if (null != mAction)
		{
			mAction("error!", null);
		}

		mStartLocationStates.NetState = ENetState.NONE;
	}

	public bool Execute_StartLocation(Action<string, MDataMapInfo> mCallback)
	{
		MCallSDKAPI.GetInstance().Do_StartLocation(ref mStartLocationStates);
		MCoroutineUtils.StartCoroutine(WaitFor_StartLocationResult(mCallback));
		return true;
	}
	#endregion

	#region 网页支付验证相关
	/// <summary>
	/// The callback is optional. It gets the server's state field on success, or -1 on a transport
	/// error or a JSON parse failure.
	/// </summary>
	public void ValidatePayURL(Action<int> callback = null)
	{
		validate_Action = new Action<WWW, string>((w3, error) =>
		{
			if (null == error)
			{
				try
				{
					getValidateURL_result = w3.text;
					_ValidateResult = JsonUtility.FromJson<ValidateState>(getValidateURL_result);
                    int mState = _ValidateResult.state;
                    Debug.Log("Validate Pay URL State : " + mState);

                    if (null != callback)
                        callback(mState);
                }
				catch (Exception decodeException)
				{
					Debug.LogError("Decode Error: " + decodeException.Message);
                    if (null != callback)
                        callback(-1);

				}
			}
			else
			{
				getValidateURL_result = w3.error;
				Debug.LogError("WWW错误，URL=" + w3.url + ", ERROR:" + w3.error);
                if (null != callback)
                    callback(-1);
            }
		});

		// Net_PayValidate comes from the version response, so it stays empty until the startup
		// chain has finished that stage.
		string mURL = MGlobalDefine.getInstance().MGameData.Net_PayValidate;
        Debug.LogFormat("Web Payments Validate URL:{0}", mURL);
        MCoroutineUtils.StartCoroutine(MWWWUtils.WWWGetRequest(mURL, validate_Action));
    }


	private string getValidateURL_result = "";
	private Action<WWW, string> validate_Action = null;
	private ValidateState _ValidateResult = new ValidateState();
	#endregion

	#region 商店接口相关
	/// <summary>
	/// MUtils.GetPostResult returns the response string directly, so the callback runs before this
	/// method returns.
	/// </summary>
	public void Execute_LoginHandler(string loginName, string loginPwd, Action<string> mCallback)
	{
		//指定Post地址
		string mURL = MGlobalDefine.getInstance().MGameData.Net_ShopServerURL + "/manage/shop.php";


		//设置Post数据
		Dictionary<string, string> mPostData = new Dictionary<string, string> {
			{ "action", "login" },
			{ "loginname", loginName },
			{ "passwd", loginPwd }
		};


		//设置Post秘钥
		string mSetKey = "SHOP_SECRET_KEY_PLACEHOLDER";

		//提交Post
		string mResponseString = MUtils.GetPostResult(mURL, mPostData, mSetKey);
		// The response is URL-unescaped as UTF-8 before the "state":"1" text match and the JSON
		// parsing that follow.
		mResponseString = WWW.UnEscapeURL(mResponseString, System.Text.Encoding.GetEncoding("utf-8"));

		//解析Post数据
		if (MUtils.IsContains(mResponseString, "\"state\":\"1\"", true)) //判断状态，如果是正确那么就输出JSON串，否则就输出错误信息
		{
			//解析Json数据
			MCallSDKData.getInstance().LoginInfo = MJsonHelper.Deserialize<MLoginResults>(mResponseString);
			// On success the player is marked online, the login is saved through the platform
			// interface, the logo is hidden, and the callback gets null.
			MGlobalDefine.getInstance().MGameData.LogoutStates = 0;
			MGlobalDefine.getInstance().MGameData.IsOnlineStatus = true;
            MInterfaceDefault.mInstance.ExecuteSaveLoginInfo();
			MStartManager.SetLogoDisplay(false);

			if (null != mCallback)
			{
				mCallback(null);
			}
		}
		else
		{
			Debug.Log("登陆失败");
			// Any response without "state":"1" is parsed as MLoginError, and its msg goes to the
			// callback.
			var mData = MJsonHelper.Deserialize<MLoginError>(mResponseString);
			if (null != mCallback)
			{
				mCallback(mData.msg);
			}
		}
	}

	/// <summary>
	/// Reads usercode, token and childcode from MCallSDKData.LoginInfo, so a successful
	/// Execute_LoginHandler must come first.
	/// </summary>
	public void Execute_CheckCouponHandler(string mCodeInfo, Action<string, MCouponResults> mCallback)
	{
		//指定Post地址
		string mURL = MGlobalDefine.getInstance().MGameData.Net_ShopServerURL + "/manage/shop.php";


		//设置Post数据
		Dictionary<string, string> mPostData = new Dictionary<string, string> {
			{ "action", "checkcoupon" },
			{ "usercode", MCallSDKData.getInstance().LoginInfo.playerinfo.usercode },
			{ "token", MCallSDKData.getInstance().LoginInfo.playerinfo.token },
			{ "childcode", MCallSDKData.getInstance().LoginInfo.shopchild.childcode },
			{ "couponcode", mCodeInfo }
		};


		//设置Post秘钥
		string mSetKey = "SHOP_SECRET_KEY_PLACEHOLDER";

		//提交Post
		string mResponseString = MUtils.GetPostResult(mURL, mPostData, mSetKey);
		mResponseString = WWW.UnEscapeURL(mResponseString, System.Text.Encoding.GetEncoding("utf-8"));

		//解析Post数据
		if (MUtils.IsContains(mResponseString, "\"state\":\"1\"", true)) //判断状态，如果是正确那么就输出JSON串，否则就输出错误信息
		{
			//解析Json数据
			MCallSDKData.getInstance().CheckCouponInfo = MJsonHelper.Deserialize<MCouponResults>(mResponseString);

			// On success the result is also cached in MCallSDKData.CheckCouponInfo, and the
			// callback gets (null, result); otherwise it gets (server msg, null).
			if (null != mCallback)
			{
				mCallback(null, MCallSDKData.getInstance().CheckCouponInfo);
			}
		}
		else
		{
			var mData = MJsonHelper.Deserialize<MCouponError>(mResponseString);

			if (null != mCallback)
			{
				mCallback(mData.msg, null);
			}
		}
	}

	/// <summary>
	/// Needs the same prior login as Execute_CheckCouponHandler.
	/// </summary>
	public void Execute_UseCouponHandler(string mCodeInfo, Action<string> mCallback)
	{
		//指定Post地址
		string mURL = MGlobalDefine.getInstance().MGameData.Net_ShopServerURL + "/manage/shop.php";


		//设置Post数据
		Dictionary<string, string> mPostData = new Dictionary<string, string> {
			{ "action", "usecoupon" },
			{ "usercode", MCallSDKData.getInstance().LoginInfo.playerinfo.usercode },
			{ "token", MCallSDKData.getInstance().LoginInfo.playerinfo.token },
			{ "childcode", MCallSDKData.getInstance().LoginInfo.shopchild.childcode },
			{ "couponcode", mCodeInfo }
		};


		//设置Post秘钥
		string mSetKey = "SHOP_SECRET_KEY_PLACEHOLDER";

		//提交Post
		string mResponseString = MUtils.GetPostResult(mURL, mPostData, mSetKey);
		mResponseString = WWW.UnEscapeURL(mResponseString, System.Text.Encoding.GetEncoding("utf-8"));


		// There is no state check here: every response is parsed as MCouponSucceed, and its msg
		// goes to the callback whether the coupon was used or not.
		var mData = MJsonHelper.Deserialize<MCouponSucceed>(mResponseString);

		if (null != mCallback)
		{
			mCallback(mData.msg);
		}
	}
	#endregion

	#region SDK登录相关

	private MBaseState mSDKLoginStates = null;

    /// <summary>
    /// Same wait, success test and reset as the WeChat login flow, but on mSDKLoginStates.
    /// </summary>
    private IEnumerator WaitFor_SDKLoginResult(Action<string, MDataPlayerInfo> mAction)
    {

        while (mSDKLoginStates.NetState == ENetState.NONE)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();
        if (!string.IsNullOrEmpty(MCallSDKData.getInstance().PlayerInfo.UnionID))
		{
            if (null != mAction)
            {
                mAction(null, MCallSDKData.getInstance().PlayerInfo);
            }
            else
            {
                Debug.LogError("Action is null");
            }
        }
        else if (null != mAction)
        {
            mAction("error!", null);
        }

        mSDKLoginStates.NetState = ENetState.NONE;
    }

    public bool Execute_SDKLogin(Action<string, MDataPlayerInfo> mCallback)
    {
        MCallSDKAPI.GetInstance().Do_SDKLogin(ref mSDKLoginStates);
        MCoroutineUtils.StartCoroutine(WaitFor_SDKLoginResult(mCallback));
        return true;
    }
	#endregion

	#region 广告模块相关
	/// <summary>
	/// Agencies 0 and 1 load through GoogleAdsController; any other value goes straight to
	/// TouTiaoController.
	/// </summary>
	private void Execute_LoadAds(int mAgency, Action<string> mCallback, int mParams)
	{
		if (mAgency == 0 || mAgency == 1)
		{
			Action<string> mAction = new Action<string>(mError =>
			{
				// Fallback example: when CheckAdsType() is 3 and the first load reports a
				// non-empty error, LoadAdsIndex becomes 3 and TouTiaoController loads with the
				// caller's callback. In every other case the caller's callback gets the first
				// loader's error as is.
				if (MGlobalDefine.CheckAdsType() == 3 && !string.IsNullOrEmpty(mError))
				{
					MGlobalDefine.getInstance().MGameData.LoadAdsIndex = 3;
					TouTiaoController.LoadTouTiaoAds(mCallback, mParams);
				}
				else
				{
					mCallback(mError);
				}
			});
			GoogleAdsController.LoadGoogleAds(mAction, mParams);
		}
		else
		{
			TouTiaoController.LoadTouTiaoAds(mCallback, mParams);
		}
	}

	private void Execute_ShowAds(int mAgency, Action<string, int> mCallback, int mParams)
	{
		if (mAgency == 0 || mAgency == 1)
		{
			GoogleAdsController.ShowGoogleAds(mCallback, mParams);
		}
		else
		{
			TouTiaoController.ShowTouTiaoAds(mCallback, mParams);
		}
	}


	/// <summary>
	/// For agencies other than 0 and 1 nothing is called, and the callback is never invoked.
	/// </summary>
	private void Execute_CloseAds(int mAgency, Action<string> mCallback, int mParams)
	{
		if (mAgency == 0 || mAgency == 1)
		{
			GoogleAdsController.CloseGoogleAds(mCallback, mParams);
		}
		else
		{
		}
	}

    /// <summary>
    /// The public ad methods bypass the agency routing above and all go through ZeusSDKController.
    /// They always return true.
    /// </summary>
    public bool Execute_SDKLoadAds(Action<string> mCallback, int mParams)
    {
        ZeusSDKController.GetInstance().ZeusSDKLoadAds(mCallback, mParams);
        return true;
    }

    public bool Execute_SDKPlayAds(Action<string, int> mCallback, int mParams, int mEvent)
    {
        ZeusSDKController.GetInstance().ZeusSDKShowAds(mCallback, mParams, mEvent);
        return true;
    }

    public bool Execute_SDKCloseAds(Action<string> mCallback, int mParams)
    {
        ZeusSDKController.GetInstance().ZeusSDKCloseAds(mCallback, mParams);
        return true;
    }
    #endregion

    #region QQSDK相关

    private MBaseState mGetQQLoginStates = null;

    private IEnumerator WaitFor_QQLoginResult(Action<string, MDataPlayerInfo> mAction)
    {
        while (mGetQQLoginStates.NetState == ENetState.NONE)
        {
            yield return null;
        }
        // Same success test as the other logins: a non-empty UnionID, read after NetState leaves
        // NONE.
        yield return new WaitForEndOfFrame();
		if (!string.IsNullOrEmpty(MCallSDKData.getInstance().PlayerInfo.UnionID))
		{
            if (null != mAction)
            {
                mAction(null, MCallSDKData.getInstance().PlayerInfo);
            }
            else
            {
                Debug.LogError("Action is null");
            }
        }
        else if (null != mAction)
        {
            mAction("error!", null);
        }

        // The reset lets the next QQ login wait again.
        mGetQQLoginStates.NetState = ENetState.NONE;
    }

    public bool Execute_QQLogin(Action<string, MDataPlayerInfo> mCallback)
    {
        MCallSDKAPI.GetInstance().Do_QQLogin(ref mGetQQLoginStates);
        MCoroutineUtils.StartCoroutine(WaitFor_QQLoginResult(mCallback));
        return true;
    }
    #endregion

    #region 市场SDK相关
    public bool Execute_SDKGotoMarket(Action<string> mCallback)
    {
        ZeusSDKController.GetInstance().ZeusSDKGotoMarket(mCallback);
        return true;
    }
    #endregion

    #region 友盟SDK相关
    private MBaseState mNativeShareStates = null;

    private IEnumerator WaitFor_NativeShareResult(Action<string> mAction)
    {
        while (mNativeShareStates.NetState == ENetState.NONE)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        // Native share also reads WXShareState for success, the same flag as the WeChat share.
        if (MGlobalDefine.getInstance().MGameData.WXShareState)
        {
            if (null != mAction)
            {
                mAction(null);
            }
            else
            {
                Debug.LogError("Action is null");
            }
        }
        else if (null != mAction)
        {
            mAction("error!");
        }

        mNativeShareStates.NetState = ENetState.NONE;
    }

    public bool Execute_NativeShare(Action<string> mCallback, int shareStyle)
    {
        // A screenshot is taken first. With a non-empty result it is shared and the wait starts.
        // Otherwise the callback gets a failure message and no wait coroutine is started.
        MUtils.CallScreenshot(screenshot =>
        {
            if (!string.IsNullOrEmpty(screenshot))
            {
                MCallSDKAPI.GetInstance().Do_NativeShare(ref mNativeShareStates, shareStyle, screenshot);
                MCoroutineUtils.StartCoroutine(WaitFor_NativeShareResult(mCallback));
            }
            else if (null != mCallback)
                mCallback("分享失败!");
        });

        // Returns true whatever the screenshot or share outcome; the real result arrives only
        // through the callback.
        return true;
    }

    #endregion
}
