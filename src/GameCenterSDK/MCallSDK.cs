/*
 * Coordinates asynchronous platform SDK requests (logins, shares, location, video ads, market) and
 * parses their text replies into shared data objects. Each handler singleton owns one MBaseState
 * per request kind. A Call_ method claims that state through CheckCanRun, blanks the result fields
 * and invokes the native interface. The matching From_ notice releases the state through
 * BaseSwitchHead and stores the reply in MCallSDKData or MGameData, and a 35-second timer releases
 * a state whose notice never arrives. MCallSDKAPI hands callers the state object to poll, while
 * MCallSDKFunction wraps the callback-based interface calls and a few direct native calls.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameCenterSDK {
    /// <summary>
    /// MBaseSingleton单例模式基类
    /// </summary>
    /// <typeparam name="T">类型变量</typeparam>
    public class MBaseSingleton<T> where T : class, new() {
        /// <summary>
        /// T类型静态实例
        /// </summary>
        private static T _instance;
        //互斥锁对象同步
        private static readonly object syslock = new object();

        /// <summary>
        /// 从静态类获取实例getInstance
        /// 双重锁定机制实现单例对象获取
        /// </summary>
        /// <returns>T类型实例对象</returns>
        public static T getInstance() {
            //如果对象为空则创建
            if(_instance == null) {
                // The lock serializes first creation across threads, while the outer null test
                // lets every later call return without locking once the instance exists.
                lock(syslock) {
                    //再次判断对象是否为空，防止创建2次了
                    if(_instance == null) {
                        // T needs a public parameterless constructor, as the new() constraint
                        // demands. There is one instance per closed type, so
                        // MBaseSingleton<MHandlerQQ> and MBaseSingleton<MCallSDKData> hold
                        // separate objects, each shared by all callers.
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// MBaseState单例模式子类基类
    /// </summary>
    public class MBaseState {
        /// <summary>
        /// 网络状态
        /// </summary>
        private int netState = ENetState.NONE;
        /// <summary>
        /// 请求状态
        /// </summary>
        private int runState = 0;
        /// <summary>
        /// 返回信息
        /// </summary>
        private string netMessage = string.Empty;
        /// <summary>
        /// 超时处理
        /// </summary>
        private System.Timers.Timer timeoutCheck = null;

        /// <summary>
        /// 获取和设置请求状态
        /// </summary>
        public int RunState {
            // RunState is 0 when idle and 1 while a request is in flight. CheckCanRun sets 1,
            // while StopAndClearRunState and a timer expiry set 0 again.
            get { return runState; }
            // A direct write takes no lock and does not touch the timer, so it does not cancel a
            // pending timeout.
            set { runState = value; }
        }

        /// <summary>
        /// 查询和操作网络状态
        /// </summary>
        public int NetState {
            // NetState is reset to ENetState.NONE when a request starts or times out, and set to 1
            // by BaseSwitchHead when the reply notice arrives, so a poller can tell completion
            // from timeout.
            get { return this.netState; }
            set { this.netState = value; }
        }

        /// <summary>
        /// 查询和操作返回信息
        /// </summary>
        public string NetMessage {
            // BaseSwitchHead writes "State" here on every notice; the reply text itself goes to
            // the handler's result fields, not here.
            get { return this.netMessage; }
            set { this.netMessage = value; }
        }

        /// <summary>
        /// 查询和操作检测超时
        /// </summary>
        public System.Timers.Timer TimeoutCheck {
            // Holds the current one-shot timer, or null when idle. CheckFun compares its sender
            // against this field to ignore stale timers.
            get { return timeoutCheck; }
            set { timeoutCheck = value; }
        }

        /// <summary>
        /// 停止定时器和请求状态
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StopAndClearRunState() {
            // Cleared first, so the state is free again even when no timer exists, as after a
            // timeout has already closed it.
            runState = 0;
            if(timeoutCheck != null) {
                // Stopped and closed; an Elapsed already queued finds the field changed (see
                // CheckFun), so it does not reset the state of the next request.
                timeoutCheck.Stop();
                timeoutCheck.Close();
            }
            // Dropping the reference makes any Elapsed still raised by this timer fail the sender
            // test in CheckFun.
            timeoutCheck = null;
        }

        /// <summary>
        /// 检测是否可以执行
        /// </summary>
        /// <returns>真假</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool CheckCanRun() {
            // 检查执行状态
            if(runState == 0) {
                // Claiming the state inside the synchronized method means two threads calling at
                // once get one true and one false.
                runState = 1;
                // Clears the completion mark of the previous request so a poller does not mistake
                // an old reply for this one.
                netState = ENetState.NONE;
                // The timer is created while the lock is still held, so timeoutCheck is set before
                // any other synchronized member, including CheckFun, can run.
                CheckTimeOut();
                return true;
            }
            // A request already in flight makes the caller's Call_ method return false without
            // touching any result data.
            return false;
        }

        /// <summary>
        /// 创建35秒超时定时器
        /// </summary>
        public void CheckTimeOut() {
            // 35000 milliseconds is 35 seconds, counted from the moment the request is claimed in
            // CheckCanRun.
            timeoutCheck = new System.Timers.Timer(35000);
            // With AutoReset false, Elapsed fires once; System.Timers.Timer raises it on a
            // thread-pool thread, not Unity's main thread.
            timeoutCheck.AutoReset = false;
            timeoutCheck.Enabled = true;
            // The handler is attached after Enabled is set, but with a 35-second interval it is in
            // place long before the first tick.
            timeoutCheck.Elapsed += CheckFun;
            timeoutCheck.Start();
        }

        /// <summary>
        /// 超时时间到会触发这个方法
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">发送事件</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void CheckFun(object sender, System.Timers.ElapsedEventArgs e) {
            // A timer already stopped or replaced (Elapsed queued before Stop) is stale and leaves
            // the state of the current request alone.
            if(sender != timeoutCheck) {
                return;
            }
            // Releases the expired timer and clears the field, so a later StopAndClearRunState
            // finds nothing to stop.
            timeoutCheck.Close();
            timeoutCheck = null;
            // NetState left at NONE with RunState 0 is how a timeout differs from a completed
            // request, which BaseSwitchHead marks with NetState 1.
            netState = ENetState.NONE;
            runState = 0;
            Debug.Log("runstate:" + runState + " netstate" + netState);
        }
    }
    /// <summary>
    /// MHandlerAdMob处理器
    /// </summary>
    public class MHandlerAdMob {
        /// <summary>
        /// PlayVideoAds回调状态
        /// </summary>
        private MBaseState _statePlayVideoAds = new MBaseState();

        /// <summary>
        /// 获取MHandlerAdMob单例对象
        /// </summary>
        /// <returns>MHandlerAdMob类型实例对象</returns>
        public static MHandlerAdMob getInstance() {
            // Returns the shared handler, so the state object below is the same one seen by every
            // caller and by the From_ notice.
            return MBaseSingleton<MHandlerAdMob>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StatePlayVideoAds {
            // MCallSDKAPI.Do_PlayAdMobVideoAds hands this same instance to callers for polling;
            // replacing it through the setter leaves pollers holding the old object.
            get { return this._statePlayVideoAds; }
            set { this._statePlayVideoAds = value; }
        }

        /// <summary>
        /// 开始调用PlayVideoAds
        /// </summary>
        public bool Call_PlayVideoAds() {
            // Refused while a previous play request is running; the earlier value in
            // PlayVideoAdsVal is then kept.
            if(!this.StatePlayVideoAds.CheckCanRun()) {
                return false;
            }
            // Cleared before the ad is shown, so an empty value means no reply for this request
            // has arrived yet.
            MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = string.Empty;
            // The request goes to GoogleAdsController rather than MInterfaceDefault. A false
            // return here leaves the state claimed, so further calls are refused until a notice or
            // the 35-second timeout frees it.
            return MSingletonBehaviour<GoogleAdsController>.mInstance.ShowRewardBasedVideo();
        }

        /// <summary>
        /// 后台通知PlayVideoAds
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetPlayVideoAdsState(string resultInfo) {
            // BaseSwitchHead returns 1 in every case, so the reply is stored on each notice,
            // including one arriving after the timeout already freed the state.
            if(MCallSDKAPI.BaseSwitchHead(this.StatePlayVideoAds) == 1) {
                // The reply text is stored as received, without parsing.
                MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = resultInfo;
            }
        }
    }
    /// <summary>
    /// MHandlerLocation处理器
    /// </summary>
    public class MHandlerLocation {
        /// <summary>
        /// StartLocation回调状态
        /// </summary>
        private MBaseState _stateStartLocation = new MBaseState();

        /// <summary>
        /// 获取MHandlerLocaion单例对象
        /// </summary>
        /// <returns>MHandlerLocation类型实例对象</returns>
        public static MHandlerLocation getInstance() {
            return MBaseSingleton<MHandlerLocation>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateStartLocation {
            get { return this._stateStartLocation; }
            set { this._stateStartLocation = value; }
        }

        /// <summary>
        /// 开始调用StartLocation
        /// </summary>
        public bool Call_StartLocations() {
            // Reads the backing field directly; it is the same object as StateStartLocation unless
            // the setter has replaced it.
            if(!this._stateStartLocation.CheckCanRun()) {
                return false;
            }
            // The four fields are blanked on the existing MapInfo object, so code holding that
            // object sees empty values until the notice swaps in a new one.
            MCallSDKData.getInstance().MapInfo.Longitude = string.Empty;
            MCallSDKData.getInstance().MapInfo.Latitude = string.Empty;
            MCallSDKData.getInstance().MapInfo.City = string.Empty;
            MCallSDKData.getInstance().MapInfo.Address = string.Empty;

            // The platform call's boolean is returned as is; a false result keeps the state
            // claimed until the timeout.
            return MInterfaceDefault.mInstance.ExecuteStartLocation();
        }

        /// <summary>
        /// 后台通知StartLocation
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetStartLocationState(string resultInfo) {
            // Unlike the login notices, the reply is not checked for an error marker; a null or
            // empty reply yields a MapInfo whose fields are all empty strings.
            if(MCallSDKAPI.BaseSwitchHead(this.StateStartLocation) == 1) {
                // Replaces the object rather than updating it, so a reference taken before this
                // notice keeps the blanked values.
                MCallSDKData.getInstance().MapInfo = new MDataMapInfo(resultInfo);
            }
        }
    }
    /// <summary>
    /// MHandlerQQ处理器
    /// </summary>
    public class MHandlerQQ {
        /// <summary>
        /// QQLogin回调状态
        /// </summary>
        private MBaseState _stateQQLogin = new MBaseState();

        /// <summary>
        /// 获取MHandlerQQ单例对象
        /// </summary>
        /// <returns>MHandlerQQ类型实例对象</returns>
        public static MHandlerQQ getInstance() {
            return MBaseSingleton<MHandlerQQ>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateQQLogin {
            get { return this._stateQQLogin; }
            set { this._stateQQLogin = value; }
        }

        /// <summary>
        /// 开始调用QQLogin
        /// </summary>
        public bool Call_QQLogin() {
            // Refused while a login is pending on this state; the shared PlayerInfo is then left
            // untouched.
            if(!this.StateQQLogin.CheckCanRun()) {
                return false;
            }
            // PlayerInfo is shared with the SDK and WeChat logins, so starting any of the three
            // blanks whatever the others stored.
            MCallSDKData.getInstance().PlayerInfo.UnionID = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.PlayerCode = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.Nickname = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.HeadimgURL = string.Empty;

            // QQSDKLogin's boolean is passed back unchanged to Do_QQLogin.
            return MInterfaceDefault.mInstance.QQSDKLogin();
        }

        /// <summary>
        /// 后台通知QQLogin
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetQQLoginState(string resultInfo) {
            // A reply containing "error" anywhere, compared case-sensitively, is dropped and the
            // blanked PlayerInfo stays in place; the state is released first in either case.
            if(MCallSDKAPI.BaseSwitchHead(this.StateQQLogin) == 1 && !resultInfo.Contains("error")) {
                // MDataPlayerInfo does not parse a player code, so PlayerCode is empty on the new
                // object.
                MCallSDKData.getInstance().PlayerInfo = new MDataPlayerInfo(resultInfo);
            }
        }
    }
    /// <summary>
    /// MHandlerSDK处理器
    /// </summary>
    public class MHandlerSDK {
        /// <summary>
        /// SDKLogin回调状态
        /// </summary>
        private MBaseState _stateSDKLogin = new MBaseState();

        /// <summary>
        /// 获取MHandlerSDK单例对象
        /// </summary>
        /// <returns>MHandlerSDK类型实例对象</returns>
        public static MHandlerSDK getInstance() {
            return MBaseSingleton<MHandlerSDK>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateSDKLogin {
            get { return this._stateSDKLogin; }
            set { this._stateSDKLogin = value; }
        }

        /// <summary>
        /// 开始调用SDKLogin
        /// </summary>
        public bool Call_SDKLogin() {
            // Claims the SDK login state; this state is separate from the QQ and WeChat ones, so
            // all three can be pending at once while sharing PlayerInfo.
            if(!this.StateSDKLogin.CheckCanRun()) {
                return false;
            }
            MCallSDKData.getInstance().PlayerInfo.UnionID = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.PlayerCode = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.Nickname = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.HeadimgURL = string.Empty;

            // ExecuteSDKLogin's boolean is passed back to Do_SDKLogin unchanged.
            return MInterfaceDefault.mInstance.ExecuteSDKLogin();
        }

        /// <summary>
        /// 后台通知SDKLogin
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetSDKLoginState(string resultInfo) {
            // Same error-marker rule as the QQ notice: the state is released whether or not the
            // reply is kept.
            if(MCallSDKAPI.BaseSwitchHead(this.StateSDKLogin) == 1 && !resultInfo.Contains("error")) {
                MCallSDKData.getInstance().PlayerInfo = new MDataPlayerInfo(resultInfo);
            }
        }
    }
    /// <summary>
    /// MHandlerTouTiao处理器
    /// </summary>
    public class MHandlerTouTiao {
        /// <summary>
        /// LoadVideoAds回调状态
        /// </summary>
        private MBaseState _stateLoadVideoAds = new MBaseState();
        /// <summary>
        /// PlayVideoAds回调状态
        /// </summary>
        private MBaseState _statePlayVideoAds = new MBaseState();

        /// <summary>
        /// 获取MHandlerTouTiao单例对象
        /// </summary>
        /// <returns>MHandlerTouTiao类型实例对象</returns>
        public static MHandlerTouTiao getInstance() {
            // Returns the shared handler that owns both the preload and the playback state.
            return MBaseSingleton<MHandlerTouTiao>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateLoadVideoAds {
            // Separate from StatePlayVideoAds, so a preload and a playback can each be in flight
            // at the same time.
            get { return this._stateLoadVideoAds; }
            set { this._stateLoadVideoAds = value; }
        }

        /// <summary>
        /// 开始调用LoadVideoAds
        /// </summary>
        public bool Call_LoadVideoAds() {
            if(!this.StateLoadVideoAds.CheckCanRun()) {
                return false;
            }
            // LoadVideoAdsVal and PlayVideoAdsVal are kept apart, so starting a preload never
            // clears a playback result.
            MGlobalDefine.getInstance().MGameData.LoadVideoAdsVal = string.Empty;
            return MInterfaceDefault.mInstance.ExecuteLoadAds(0, 0);
        }

        /// <summary>
        /// 后台通知LoadVideoAds
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetLoadVideoAdsState(string resultInfo) {
            // Stores whatever reply arrives, since BaseSwitchHead always returns 1.
            if(MCallSDKAPI.BaseSwitchHead(this.StateLoadVideoAds) == 1) {
                MGlobalDefine.getInstance().MGameData.LoadVideoAdsVal = resultInfo;
            }
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StatePlayVideoAds {
            get { return this._statePlayVideoAds; }
            set { this._statePlayVideoAds = value; }
        }

        /// <summary>
        /// 开始调用PlayVideoAds
        /// </summary>
        public bool Call_PlayVideoAds() {
            if(!this.StatePlayVideoAds.CheckCanRun()) {
                return false;
            }
            // PlayVideoAdsVal is also written by the AdMob and ZeusSDK handlers, so the most
            // recent notice from any of them is what a reader sees.
            MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = string.Empty;
            // ExecuteShowAds receives 0 as its first argument here and 1 in the ZeusSDK handler;
            // the flow is otherwise identical.
            return MInterfaceDefault.mInstance.ExecuteShowAds(0, 0, 0);
        }

        /// <summary>
        /// 后台通知PlayVideoAds
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetPlayVideoAdsState(string resultInfo) {
            if(MCallSDKAPI.BaseSwitchHead(this.StatePlayVideoAds) == 1) {
                MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = resultInfo;
            }
        }
    }
    /// <summary>
    /// MHandlerWeiXin处理器
    /// </summary>
    public class MHandlerWeiXin {
        /// <summary>
        /// WeChatLogin回调状态
        /// </summary>
        private MBaseState _stateWeiXinLogin = new MBaseState();
        /// <summary>
        /// WeChatShare回调状态
        /// </summary>
        private MBaseState _stateWeiXinShare = new MBaseState();
        /// <summary>
        /// NativeShare回调状态
        /// </summary>
        private MBaseState _stateNativeShare = new MBaseState();


        /// <summary>
        /// 获取MHandlerWeiXin单例对象
        /// </summary>
        /// <returns>MHandlerWeiXin类型实例对象</returns>
        public static MHandlerWeiXin getInstance() {
            // Returns the shared handler owning the login, WeChat share and native share states.
            return MBaseSingleton<MHandlerWeiXin>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateWeiXinLogin {
            get { return this._stateWeiXinLogin; }
            set { this._stateWeiXinLogin = value; }
        }

        /// <summary>
        /// 开始调用WeChatLogin
        /// </summary>
        public bool Call_WeChatLogin() {
            // Claims the WeChat login state; a false return means a login on this state is still
            // pending.
            if(!this.StateWeiXinLogin.CheckCanRun()) {
                return false;
            }
            // Blanks the shared PlayerInfo in place, affecting anyone holding that object.
            MCallSDKData.getInstance().PlayerInfo.UnionID = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.PlayerCode = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.Nickname = string.Empty;
            MCallSDKData.getInstance().PlayerInfo.HeadimgURL = string.Empty;

            return MInterfaceDefault.mInstance.WXSDKLogin();
        }

        /// <summary>
        /// 后台通知WeChatLogin
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetWeiXinLoginState(string resultInfo) {
            // A reply containing "error" leaves the blanked PlayerInfo in place; otherwise a new
            // parsed object replaces it.
            if(MCallSDKAPI.BaseSwitchHead(this.StateWeiXinLogin) == 1 && !resultInfo.Contains("error")) {
                MCallSDKData.getInstance().PlayerInfo = new MDataPlayerInfo(resultInfo);
            }
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateWeiXinShare {
            get { return this._stateWeiXinShare; }
            set { this._stateWeiXinShare = value; }
        }

        /// <summary>
        /// 开始调用WeChatShare
        /// </summary>
        public bool Call_WeChatShare(int mSharePlatform, int mShareType, int mShareStyle, string mShareURL, string mShareTitle, string mShareDesc, string mGameID, string mRoomID, string mFileName) {
            // Refused while an earlier WeChat share is pending; all parameters are passed through
            // to WXSDKShare unchanged.
            if(!this.StateWeiXinShare.CheckCanRun()) {
                return false;
            }

            // WXShareState is shared with Call_NativeShare, so starting either kind of share
            // resets the flag the other may have set.
            MGlobalDefine.getInstance().MGameData.WXShareState = false;
            return MInterfaceDefault.mInstance.WXSDKShare(mSharePlatform, mShareType, mShareStyle, mShareURL, mShareTitle, mShareDesc, mGameID, mRoomID, mFileName);
        }

        /// <summary>
        /// 后台通知WeChatShare
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetWeiXinShareState(string resultInfo) {
            // The flag turns true only when the reply lacks "error"; a failed or timed-out share
            // leaves it false.
            if(MCallSDKAPI.BaseSwitchHead(this.StateWeiXinShare) == 1 && !resultInfo.Contains("error")) {
                MGlobalDefine.getInstance().MGameData.WXShareState = true;
            }
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateNativeShare {
            get { return this._stateNativeShare; }
            set { this._stateNativeShare = value; }
        }

        /// <summary>
        /// 开始调用NativeShare
        /// </summary>
        public bool Call_NativeShare(int mShareStyle, string mFileName) {
            // Has its own state, so a native share and a WeChat share can both be pending while
            // writing the same flag.
            if(!this.StateNativeShare.CheckCanRun()) {
                return false;
            }

            MGlobalDefine.getInstance().MGameData.WXShareState = false;
            return MInterfaceDefault.mInstance.ExecuteNativeShare(mShareStyle, mFileName);
        }

        /// <summary>
        /// 后台通知NativeShare
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetNativeShareState(string resultInfo) {
            // Sets the same WXShareState flag as the WeChat share notice, under the same
            // error-marker rule.
            if(MCallSDKAPI.BaseSwitchHead(this.StateNativeShare) == 1 && !resultInfo.Contains("error")) {
                MGlobalDefine.getInstance().MGameData.WXShareState = true;
            }
        }
    }
    /// <summary>
    /// MHandlerZeusSDK处理器
    /// </summary>
    public class MHandlerZeusSDK {
        /// <summary>
        /// PlayVideoAds回调状态
        /// </summary>
        private MBaseState _statePlayVideoAds = new MBaseState();
        /// <summary>
        /// GotoMarket回调状态
        /// </summary>
        private MBaseState _stateGotoMarket = new MBaseState();

        /// <summary>
        /// 获取MHandlerZeusSDK单例对象
        /// </summary>
        /// <returns>MHandlerZeusSDK类型实例对象</returns>
        public static MHandlerZeusSDK getInstance() {
            return MBaseSingleton<MHandlerZeusSDK>.getInstance();
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StatePlayVideoAds {
            get { return this._statePlayVideoAds; }
            set { this._statePlayVideoAds = value; }
        }

        /// <summary>
        /// 开始调用PlayVideoAds
        /// </summary>
        public bool Call_PlayVideoAds(int mEvent) {
            // Claims the ZeusSDK playback state, separate from the TouTiao and AdMob playback
            // states.
            if(!this.StatePlayVideoAds.CheckCanRun()) {
                return false;
            }
            MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = string.Empty;
            // mEvent is forwarded as the third argument of ExecuteShowAds.
            return MInterfaceDefault.mInstance.ExecuteShowAds(1, 0, mEvent);
        }

        /// <summary>
        /// 后台通知PlayVideoAds
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetPlayVideoAdsState(string resultInfo) {
            // Writes the shared PlayVideoAdsVal, overwriting any value left by another provider.
            if(MCallSDKAPI.BaseSwitchHead(this.StatePlayVideoAds) == 1) {
                MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal = resultInfo;
            }
        }

        /// <summary>
        /// 查询和操作调用状态
        /// </summary>
        public MBaseState StateGotoMarket {
            get { return this._stateGotoMarket; }
            set { this._stateGotoMarket = value; }
        }

        /// <summary>
        /// 开始调用GotoMarket
        /// </summary>
        public bool Call_GotoMarket() {
            if(!this.StateGotoMarket.CheckCanRun()) {
                return false;
            }
            // GotoMarketAward is cleared here and filled only by From_GetGotoMarketState.
            MGlobalDefine.getInstance().MGameData.GotoMarketAward = string.Empty;
            return MInterfaceDefault.mInstance.ExecuteGotoMarket();
        }

        /// <summary>
        /// 后台通知GotoMarket
        /// </summary>
        /// <param name="resultInfo">返回信息</param>
        public void From_GetGotoMarketState(string resultInfo) {
            // The reply is stored as received, so an empty reply cannot be told apart from the
            // cleared value.
            if(MCallSDKAPI.BaseSwitchHead(this.StateGotoMarket) == 1) {
                MGlobalDefine.getInstance().MGameData.GotoMarketAward = resultInfo;
            }
        }
    }
    /// <summary>
    /// 坐标定位信息
    /// </summary>
    [Serializable]
    public class MDataMapInfo {
        /// <summary>
        /// 经度
        /// </summary>
        private string _longitude = string.Empty;
        /// <summary>
        /// 纬度
        /// </summary>
        private string _latitude = string.Empty;
        /// <summary>
        /// 城市
        /// </summary>
        private string _city = string.Empty;
        /// <summary>
        /// 地址
        /// </summary>
        private string _address = string.Empty;

        /// <summary>
        /// 构造MDataMapInfo
        /// </summary>
        /// <param name="rawResult">参数信息</param>
        public MDataMapInfo(string rawResult) {
            // A null or empty input, as used for MCallSDKData's default object, leaves all four
            // fields as empty strings.
            if(string.IsNullOrEmpty(rawResult) == true) {
                return;
            }
            // Entries are split on ';', so a value that itself contains ';' is cut there and its
            // remainder is treated as a separate entry.
            string[] Args = rawResult.Split(';');
            foreach(string item in Args) {
                // Each entry is matched by a case-insensitive prefix in independent if tests; a
                // repeated key overwrites the earlier value and unknown entries are ignored.
                if(item.StartsWith("longitude", StringComparison.OrdinalIgnoreCase) == true) {
                    // If "={" does not follow the key, gatValue returns null and the field becomes
                    // null rather than empty.
                    this.Longitude = gatValue(item, "longitude");
                }
                if(item.StartsWith("latitude", StringComparison.OrdinalIgnoreCase) == true) {
                    this.Latitude = gatValue(item, "latitude");
                }
                if(item.StartsWith("city", StringComparison.OrdinalIgnoreCase) == true) {
                    this.City = gatValue(item, "city");
                }
                if(item.StartsWith("address", StringComparison.OrdinalIgnoreCase) == true) {
                    this.Address = gatValue(item, "address");
                }
            }
        }

        /// <summary>
        /// 自定义信息格式
        /// </summary>
        public string toString() {
            // Writes the same key={value} form the constructor reads, so passing the result back
            // in restores the fields as long as no value contains ';'.
            return "longitude={" + this.Longitude + "};latitude={" + this.Latitude + "};city={" + this.City + "};address={" + this.Address + "}";
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        private string gatValue(string content, string key) {
            // Example: for content "city={Abc}" and key "city", strStartKey is "city={" (length
            // 6), start is 0 and end is 9, so Substring(6, 3) returns "Abc".
            string strStartKey = key + "={";
            // The opening "key={" is searched anywhere in the entry, ignoring case, and its first
            // occurrence is used.
            int start = content.IndexOf(strStartKey, StringComparison.OrdinalIgnoreCase);
            if(start == -1) {
                return null;
            }
            // The last closing brace ends the value, so braces inside the value are kept; an entry
            // with no '}' yields null.
            int end = content.LastIndexOf("}", StringComparison.OrdinalIgnoreCase);
            if(end == -1) {
                return null;
            }
            // If the only '}' comes before the opening "key={", the computed length is negative
            // and Substring throws ArgumentOutOfRangeException.
            return content.Substring(start + strStartKey.Length, end - start - strStartKey.Length);
        }

        /// <summary>
        /// 查询和修改经度
        /// </summary>
        public string Longitude {
            get { return this._longitude; }
            set { this._longitude = value; }
        }

        /// <summary>
        /// 查询和修改纬度
        /// </summary>
        public string Latitude {
            get { return this._latitude; }
            set { this._latitude = value; }
        }

        /// <summary>
        /// 查询和修改城市
        /// </summary>
        public string City {
            get { return this._city; }
            set { this._city = value; }
        }

        /// <summary>
        /// 查询和修改地址
        /// </summary>
        public string Address {
            get { return this._address; }
            set { this._address = value; }
        }
    }
    /// <summary>
    /// 玩家信息
    /// </summary>
    [Serializable]
    public class MDataPlayerInfo {
        /// <summary>
        /// 应用生成的平台用户唯一标识
        /// </summary>
        [SerializeField]
        private string unionid = string.Empty;
        /// <summary>
        /// 游戏玩家编码
        /// </summary>
        [SerializeField]
        private string playercode = string.Empty;
        /// <summary>
        /// 普通用户昵称
        /// </summary>
        [SerializeField]
        private string nickname = string.Empty;
        /// <summary>
        /// 普通用户性别
        /// </summary>
        [SerializeField]
        private int sex;
        /// <summary>
        /// 用户头像
        /// </summary>
        [SerializeField]
        private string headimgurl = string.Empty;
        /// <summary>
        /// 记住密码
        /// </summary>
        private int _rememb;
        /// <summary>
        /// 登陆账号
        /// </summary>
        private string _loginname = string.Empty;
        /// <summary>
        /// 登陆密码
        /// </summary>
        private string _loginpwd = string.Empty;

        /// <summary>
        /// 构建MDataPlayerInfo
        /// </summary>
        /// <param name="rawResult">参数信息</param>
        public MDataPlayerInfo(string rawResult) {
            // Null or empty input leaves every string field empty and Sex at 0; MCallSDKData
            // starts from such an object.
            if(string.IsNullOrEmpty(rawResult) == true) {
                return;
            }
            // Only unionid, nickname, sex and headimgurl entries are read; PlayerCode, Rememb,
            // LoginName and LoginPwd keep their defaults.
            string[] Args = rawResult.Split(';');
            foreach(string item in Args) {
                if(item.StartsWith("unionid", StringComparison.OrdinalIgnoreCase) == true) {
                    this.UnionID = gatValue(item, "unionid");
                }
                if(item.StartsWith("nickname", StringComparison.OrdinalIgnoreCase) == true) {
                    this.Nickname = gatValue(item, "nickname");
                }
                if(item.StartsWith("sex", StringComparison.OrdinalIgnoreCase) == true) {
                    // Convert.ToInt32 turns a null value, as when "sex={" is missing, into 0, but
                    // throws FormatException for text like "sex={}" or "sex={m}", aborting the
                    // constructor.
                    this.Sex = Convert.ToInt32(gatValue(item, "sex"));
                }
                if(item.StartsWith("headimgurl", StringComparison.OrdinalIgnoreCase) == true) {
                    this.HeadimgURL = gatValue(item, "headimgurl");
                }
            }
        }

        /// <summary>
        /// 自定义信息格式
        /// </summary>
        public string toString() {
            // Covers the four parsed fields only, with Sex as a number, so the result can be fed
            // back to the constructor.
            return "unionid={" + this.UnionID + "};nickname={" + this.Nickname + "};sex={" + this.Sex + "};headimgurl={" + this.HeadimgURL + "}";
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        private string gatValue(string content, string key) {
            // Same extraction as MDataMapInfo.gatValue: the text between the first "key={" and the
            // entry's last '}', or null when either is missing.
            string strStartKey = key + "={";
            int start = content.IndexOf(strStartKey, StringComparison.OrdinalIgnoreCase);
            if(start == -1) {
                return null;
            }
            int end = content.LastIndexOf("}", StringComparison.OrdinalIgnoreCase);
            if(end == -1) {
                return null;
            }
            return content.Substring(start + strStartKey.Length, end - start - strStartKey.Length);
        }

        /// <summary>
        /// 查询和操作UnionID
        /// </summary>
        public string UnionID {
            get { return this.unionid; }
            set { this.unionid = value; }
        }

        /// <summary>
        /// 查询和操作PlayerCode
        /// </summary>
        public string PlayerCode {
            get { return this.playercode; }
            set { this.playercode = value; }
        }

        /// <summary>
        /// 查询和操作Nickname
        /// </summary>
        public string Nickname {
            get { return this.nickname; }
            set { this.nickname = value; }
        }

        /// <summary>
        /// 查询和操作Sex
        /// </summary>
        public int Sex {
            // Set only from a "sex" entry; stays 0 when the reply has none.
            get { return this.sex; }
            set { this.sex = value; }
        }

        /// <summary>
        /// 查询和操作HeadimgURL
        /// </summary>
        public string HeadimgURL {
            get { return this.headimgurl; }
            set { this.headimgurl = value; }
        }

        /// <summary>
        /// 查询和操作Rememb
        /// </summary>
        public int Rememb {
            // Rememb, LoginName and LoginPwd are backed by fields without [SerializeField], so
            // Unity's serializer skips them while the marked fields are written.
            get { return this._rememb; }
            set { this._rememb = value; }
        }

        /// <summary>
        /// 查询和操作LoginName
        /// </summary>
        public string LoginName {
            get { return this._loginname; }
            set { this._loginname = value; }
        }
        /// <summary>
        /// 查询和操作LoginPwd
        /// </summary>
        public string LoginPwd {
            get { return this._loginpwd; }
            set { this._loginpwd = value; }
        }

    }
    /// <summary>
    /// SDK接口调用Logic
    /// </summary>
    public class MCallSDKAPI {

        /// <summary>
        /// 构建MCallSDKAPI
        /// </summary>
        public MCallSDKAPI() {

        }

        /// <summary>
        /// 获取MCallSDKAPI单例对象
        /// </summary>
        /// <returns>MCallSDKAPI实例对象</returns>
        public static MCallSDKAPI GetInstance() {
            // The Do_ methods are instance methods, so callers reach them through this shared
            // instance.
            return MBaseSingleton<MCallSDKAPI>.getInstance();
        }

        /// <summary>
        /// 基础同步处理
        /// </summary>
        /// <param name="baseState">处理器</param>
        /// <returns>号</returns>
        public static int BaseSwitchHead(MBaseState baseState) {
            // The value is fixed at 1, so the method returns 1 on every call and each handler's ==
            // 1 test passes.
            int netState = 1;
            // Written before the run state is released, marking the request as completed, as
            // opposed to the NONE a timeout leaves.
            baseState.NetState = netState;
            // Stops the pending timeout so it cannot later reset NetState back to NONE.
            baseState.StopAndClearRunState();
            baseState.NetMessage = "State";
            return netState;
        }

        /// <summary>
        /// 发起原生分享API，分享完成之后，你需要主动查询NativeShare的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <param name="mShareStyle">分享类型</param>
        /// <returns>真假</returns>
        public bool Do_NativeShare(ref MBaseState state, int mShareStyle, string mFileName) {
            // The ref parameter receives the handler's state object before the call, even when the
            // call is refused, so the caller always has an object to poll.
            state = MHandlerWeiXin.getInstance().StateNativeShare;
            return MHandlerWeiXin.getInstance().Call_NativeShare(mShareStyle, mFileName);
        }

        /// <summary>
        /// 发起微信登陆API，登陆完成之后，你需要主动查询WeChatLogin的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_WeChatLogin(ref MBaseState state) {
            // After completion, the parsed player is in MCallSDKData.PlayerInfo unless the reply
            // contained "error".
            state = MHandlerWeiXin.getInstance().StateWeiXinLogin;
            return MHandlerWeiXin.getInstance().Call_WeChatLogin();
        }

        /// <summary>
        /// 发起微信分享API，分享完成之后，你需要主动查询WeChatShare的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <param name="mSharePlatform">直接该值 WEIXIN</param>
        /// <param name="mShareType">分享类型，1表示图片分享，2表示文本分享，3表示网页分享</param>
        /// <param name="mShareStyle">分享样式，1表示分享给好友，2表示分享到朋友圈</param>
        /// <param name="mShareURL">分享的URL（必须填上http://...）</param>
        /// <param name="mShareTitle">分享的标题</param>
        /// <param name="mShareDesc">分享的内容</param>
        /// <param name="mGameID">游戏ID</param>
        /// <param name="mRoomID">房间ID</param>
        /// <returns>真假</returns>
        public bool Do_WeChatShare(ref MBaseState state, int mSharePlatform, int mShareType, int mShareStyle, string mShareURL, string mShareTitle, string mShareDesc, string mGameID, string mRoomID, string mFileName) {
            // Returns false without sharing while an earlier WeChat share is still pending.
            state = MHandlerWeiXin.getInstance().StateWeiXinShare;
            return MHandlerWeiXin.getInstance().Call_WeChatShare(mSharePlatform, mShareType, mShareStyle, mShareURL,
                 mShareTitle, mShareDesc, mGameID, mRoomID, mFileName);
        }

        /// <summary>
        /// 发起企鹅登录，登录完成之后，你需要主动查询QQLogin的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_QQLogin(ref MBaseState state) {
            state = MHandlerQQ.getInstance().StateQQLogin;
            return MHandlerQQ.getInstance().Call_QQLogin();
        }

        /// <summary>
        /// 21.2.3 发起定位API
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_StartLocation(ref MBaseState state) {
            // Poll state.NetState: 1 after the notice, NONE after the 35-second timeout; the
            // parsed location is then in MCallSDKData.MapInfo.
            state = MHandlerLocation.getInstance().StateStartLocation;
            return MHandlerLocation.getInstance().Call_StartLocations();
        }

        /// <summary>
        /// 1.2 发起SDK登录
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_SDKLogin(ref MBaseState state) {
            // Shares PlayerInfo with the QQ and WeChat logins, so only one login's data survives
            // when several run.
            state = MHandlerSDK.getInstance().StateSDKLogin;
            return MHandlerSDK.getInstance().Call_SDKLogin();
        }

        /// <summary>
        /// 22.1.2 发起TT视频预加载API，加载状态你需要主动查询LoadVideoAds的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_LoadTTVideoAds(ref MBaseState state) {
            // Preload and playback use separate states, so their pollers are independent.
            state = MHandlerTouTiao.getInstance().StateLoadVideoAds;
            return MHandlerTouTiao.getInstance().Call_LoadVideoAds();
        }

        /// <summary>
        /// 22.1.3 发起TT视频观看API，观看状态你需要主动查询PlayVideoAds的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_PlayTTVideoAds(ref MBaseState state) {
            state = MHandlerTouTiao.getInstance().StatePlayVideoAds;
            return MHandlerTouTiao.getInstance().Call_PlayVideoAds();
        }

        /// <summary>
        /// 22.2.3 发起AdMob视频观看API，观看状态你需要主动查询PlayVideoAds的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_PlayAdMobVideoAds(ref MBaseState state) {
            // The result is read from MGameData.PlayVideoAdsVal, which the other ad providers also
            // write.
            state = MHandlerAdMob.getInstance().StatePlayVideoAds;
            return MHandlerAdMob.getInstance().Call_PlayVideoAds();
        }

        /// <summary>
        /// 22.3.3 发起ZeusSDK视频观看API，观看状态你需要主动查询PlayVideoAds的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_ZeusSDKPlayVideoAds(ref MBaseState state, int mEvent) {
            // mEvent reaches ExecuteShowAds unchanged through Call_PlayVideoAds.
            state = MHandlerZeusSDK.getInstance().StatePlayVideoAds;
            return MHandlerZeusSDK.getInstance().Call_PlayVideoAds(mEvent);
        }

        /// <summary>
        /// 23.2.3 发起前往应用商店评分API，前往状态你需要主动查询GotoMarket的状态
        /// </summary>
        /// <param name="state">调用状态</param>
        /// <returns>真假</returns>
        public bool Do_ZeusSDKGotoMarket(ref MBaseState state) {
            // After completion the reply is in MGameData.GotoMarketAward.
            state = MHandlerZeusSDK.getInstance().StateGotoMarket;
            return MHandlerZeusSDK.getInstance().Call_GotoMarket();
        }
    }
    /// <summary>
    /// SDK数据存储
    /// </summary>
    public class MCallSDKData {

        /// <summary>
        /// 玩家信息
        /// </summary>
        private MDataPlayerInfo _playerInfo = new MDataPlayerInfo(null);
        /// <summary>
        /// 登录信息
        /// </summary>
        private MLoginResults _loginInfo = new MLoginResults();
        /// <summary>
        /// 检验提货券信息
        /// </summary>
        private MCouponResults _checkcouponinfo = new MCouponResults();

        /// <summary>
        /// 坐标定位信息
        /// </summary>
        private MDataMapInfo _mapInfo = new MDataMapInfo(null);

        /// <summary>
        /// 构造MCallSDKData
        /// </summary>
        public MCallSDKData() {

        }

        /// <summary>
        /// 获取MCallSDKData单例对象
        /// </summary>
        /// <returns>MCallSDKData类型实例对象</returns>
        public static MCallSDKData getInstance() {
            // One shared store: handlers blank and replace PlayerInfo and MapInfo here, so readers
            // should fetch the property again after a notice instead of keeping an old reference.
            return MBaseSingleton<MCallSDKData>.getInstance();
        }
        
        /// <summary>
        /// 查询和操作PlayerInfo
        /// </summary>
        public MDataPlayerInfo PlayerInfo {
            get { return this._playerInfo; }
            set { this._playerInfo = value; }
        }

        /// <summary>
        /// 查询和操作LoginInfo
        /// </summary>
        public MLoginResults LoginInfo {
            // LoginInfo and CheckCouponInfo start as default-constructed objects; none of the
            // handlers above writes them.
            get { return this._loginInfo; }
            set { this._loginInfo = value; }
        }

        /// <summary>
        /// 查询和操作CheckCouponInfo
        /// </summary>
        public MCouponResults CheckCouponInfo {
            get { return this._checkcouponinfo; }
            set { this._checkcouponinfo = value; }
        }

        /// <summary>
        /// 查询和操作MapInfo
        /// </summary>
        public MDataMapInfo MapInfo {
            // Starts as an empty MDataMapInfo and is replaced wholesale by
            // From_GetStartLocationState.
            get { return this._mapInfo; }
            set { this._mapInfo = value; }
        }
    }
    /// <summary>
    /// 一般处理函数Logic
    /// </summary>
    public class MCallSDKFunction {

        /// <summary>
        /// 构造MSDKFunction
        /// </summary>
        public MCallSDKFunction() {

        }

        /// <summary>
        /// 获取MSDKFunction单例对象
        /// </summary>
        /// <returns>MSDKFunction类型实例对象</returns>
        public static MCallSDKFunction getInstance() {
            // Returns the shared instance through which the callback-based wrappers are reached.
            return MBaseSingleton<MCallSDKFunction>.getInstance();
        }

        /// <summary>
        /// 调用登陆
        /// </summary>
        /// <param name="mCallback">返回事件(错误，结构)</param>
        public void Call_WeiXinLogin(Action<string, MDataPlayerInfo> mCallback) {
            // mCallback must not be null: the lambda invokes it without a check when the interface
            // reports back.
            MInterfaceCommon.mInstance.Execute_WeChatLogin(
                (string mError, MDataPlayerInfo mData) => {
                    mCallback(mError, mData);
                }
            );
        }

        /// <summary>
        /// 调用分享
        /// </summary>
        /// <param name="mSharePlatform">直接填入WEIXIN</param>
        /// <param name="mShareType">分享类型，1表示图片分享，2表示文本分享，3表示网页分享</param>
        /// <param name="mShareStyle">分享样式，1表示分享给好友，2表示分享到朋友圈</param>
        /// <param name="mShareURL">需要分享的URL（类型是3）</param>
        /// <param name="mShareTitle">需要分享的标题</param>
        /// <param name="mShareDesc">需要分享的内容</param>
        /// <param name="mGameID">游戏ID</param>
        /// <param name="mRoomID">房间ID</param>
        /// <param name="mCallback">返回事件(错误, 图片路径)</param>
        public void Call_WeiXinShare(int mSharePlatform, int mShareType, int mShareStyle, string mShareURL, string mShareTitle,
            string mShareDesc, string mGameID, string mRoomID, Action<string> mCallback) {
            // A screenshot is taken first and its path becomes the share file; an empty or null
            // path skips the share and reports the failure message instead.
            MUtils.CallScreenshot((screenshot) => {
                if(!string.IsNullOrEmpty(screenshot)) {
                    MInterfaceCommon.mInstance.Execute_WeChatShare(mSharePlatform, mShareType, mShareStyle, mShareURL,
                        mShareTitle, mShareDesc, mGameID, mRoomID, screenshot, mCallback);
                } else {
                    // Unlike the login wrappers, this path tolerates a null callback.
                    if(mCallback != null) {
                        mCallback("分享失败!");
                    }
                }
            });
        }

        /// <summary>
        /// 调用企鹅登录
        /// </summary>
        /// <param name="mCallback">返回事件(错误，结构)</param>
        public void Call_QQLogin(Action<string, MDataPlayerInfo> mCallback) {
            MInterfaceCommon.mInstance.Execute_QQLogin(
                (string mError, MDataPlayerInfo mData) => {
                    mCallback(mError, mData);
                }
            );
        }

        /// <summary>
        /// 执行升级判断
        /// </summary>
        /// <param name="mCallback">返回事件(需要更新时为提示信息，否则为空)</param>
        public void Call_CheckUpdate(System.Action<string> mCallback) {
            // 本地版本小于服务器端给的版本，需要更新APP
            if(MGlobalDefine.getInstance().MGameData.Local_VersionCode < MGlobalDefine.getInstance().MGameData.Net_VersionCode) {
                // Example: Local_VersionCode 3 and Net_VersionCode 5 give "Run Update"; an equal
                // or higher local version gives null.
                if(mCallback != null) {
                    mCallback("Run Update");
                }
            }
            // 如果没有更新，那么就直接回调
            else {
                if(mCallback != null) {
                    mCallback(null);
                }
            }
        }

        /// <summary>
        /// 执行升级
        /// </summary>
        public bool Call_ExecuteUpdate() {
            // Passes the stored URL and file name to the native updater as they are, without
            // checking for empty values.
            string downloadURL = MGlobalDefine.getInstance().MGameData.Net_DownloadURL;
            string downloadName = MGlobalDefine.getInstance().MGameData.Net_DownloadName;
            return MInterfaceDefault.mInstance.ExecuteUpdateApp(downloadURL, downloadName);
        }

        /// <summary>
        /// 调用定位
        /// </summary>
        /// <param name="mCallback">返回事件(错误，结构)</param>
        public void Call_StartLocation(Action<string, MDataMapInfo> mCallback) {
            MInterfaceCommon.mInstance.Execute_StartLocation(
                (string mError, MDataMapInfo mData) => {
                    mCallback(mError, mData);
                }
            );
        }

        /// <summary>
        /// 探测支付宝(主要是提示探测信息,如果未安装给出提示)
        /// </summary>
        /// <param name="mCallback">返回探测结果(未安装支付宝)</param>
        public void Call_WebPayValidate(System.Action<string> mCallback) {
            // Step 1 得到支付宝包名
            MInterfaceCommon.mInstance.ValidatePayURL((int ValidateResult) => {
                // Only a validation result of 1 goes on to the installed-app check; any other
                // value reports the failure message.
                if(ValidateResult == 1) {
                    string mPackageName = "com.eg.android.AlipayGphone";
                    // Asks the native interface whether the package in mPackageName is present;
                    // the answer decides between the install prompt and a null callback meaning
                    // success.
                    bool mInstalled = MInterfaceDefault.mInstance.ExecuteCheckActivity(mPackageName);
                    if(mInstalled == false) {
                        if(mCallback != null) {
                            mCallback("未检测到支付宝，请先安装支付宝！");
                        }
                    } else {
                        if(mCallback != null) {
                            mCallback(null);
                        }

                    }
                } else {
                    if(mCallback != null) {
                        mCallback("支付验证失败，请联系客服！");
                    }

                }
            });
        }

        /// <summary>
        /// 执行支付url
        /// </summary>
        public void Call_WebPayments(int gamesid, string playercode, int goodsid, int goodsprice, string payremark) {
            int point = 0;
            // The top margin is one twelfth of the screen height, e.g. 160 pixels on a
            // 1920-pixel-high screen, with integer division dropping any remainder; left, right
            // and bottom stay 0.
            int top = Screen.height / 12;
            MSingletonBehaviour<MPaymentsURL>.mInstance.SetParam(gamesid, playercode, goodsid, goodsprice, payremark, point, top, point, point);
        }

        /// <summary>
        /// 执行web浏览url
        /// </summary>
        public void Call_OpenWebLinkURL(string weburl, string postdata = "") {
            // An empty URL returns without opening anything or notifying anyone.
            if(string.IsNullOrEmpty(weburl)) {
                return;
            }
            int point = 0;
            int top = Screen.height / 12;
            MSingletonBehaviour<MWebViewOpenURL>.mInstance.SetParam(weburl, postdata, point, top, point, point);
        }

        /// <summary>
        /// 执行全屏的web浏览url
        /// </summary>
        public void Call_OpenWebURL(bool isLoadPrefab, string webUrl, string postData = "", int point = 0,
            int left = 0, int top = 0, int right = 0, int bottom = 0) {
            if(string.IsNullOrEmpty(webUrl)) {
                return;
            }
            // isLoadPrefab selects MOpenWebURL.Init over SetParam; both receive the same
            // arguments.
            if(!isLoadPrefab) {
                MOpenWebURL.SetParam(webUrl, postData, point, left, top, right, bottom);
            } else {
                MOpenWebURL.Init(webUrl, postData, point, left, top, right, bottom);
            }

        }

        /// <summary>
        /// 调用Android.SDK.Login登录
        /// </summary>
        /// <param name="mCallback">返回信息</param>
        public void Call_SDKLogin(System.Action<string, MDataPlayerInfo> mCallback) {
            MInterfaceCommon.mInstance.Execute_SDKLogin(
                (string mError, MDataPlayerInfo mData) => {
                    // As with the other login wrappers, mCallback is invoked without a null check.
                    mCallback(mError, mData);
                }
            );
        }

        /// <summary>
        /// 调用Android.SDK.Login注销
        /// </summary>
        public bool Call_SDKLogout() {
            // Returns the native call's result directly; no MBaseState guards logout, exit or
            // ShowMarket, so repeated calls are not refused.
            return MInterfaceDefault.mInstance.ExecuteSDKLogout();
        }

        /// <summary>
        /// 调用Android.SDK.Login退出
        /// </summary>
        public bool Call_SDKExit() {
            return MInterfaceDefault.mInstance.ExecuteSDKExit();
        }

        /// <summary>
        /// 调用ShowMarket执行评论
        /// </summary>
        public bool Call_SDKShowMarket() {
            return MInterfaceDefault.mInstance.ExecuteShowMarket();
        }

        /// <summary>
        /// 调用GotoMarket执行评论
        /// </summary>
        public bool Call_SDKGotoMarket(Action<string> mCallback) {
            Action<string> tempCallback = (mError) => {
                // Logs only whether an error string was present, not its text, then forwards it.
                Debug.LogFormat("Call_SDKGotoMarket Error:{0}", string.IsNullOrEmpty(mError) ? "Error is Null" : "Error is not Null");
                mCallback(mError);
            };
            // Unlike the load and play wrappers, this one returns the interface's boolean to the
            // caller.
            return MInterfaceCommon.mInstance.Execute_SDKGotoMarket(tempCallback);
        }

        /// <summary>
        /// 调用PreloadAds预加载视频广告
        /// </summary>
        public void Call_SDKLoadAds(Action<string> mCallback, int mParams) {
            Action<string> tempCallback = (mError) => {
                Debug.LogFormat("Call_SDKLoadAds Error:{0}", string.IsNullOrEmpty(mError) ? "Error is Null" : "Error is not Null");
                mCallback(mError);
            };
            MInterfaceCommon.mInstance.Execute_SDKLoadAds(tempCallback, mParams);
        }

        /// <summary>
        /// 调用PlayAds播放视频广告
        /// </summary>
        /// <param name="mParams">1穿山甲，2AdMob，3ZeusSDK</param>
        public void Call_SDKPlayAds(Action<string, int> mCallback, int mParams, int mEvent) {
            // The agency value reported by the interface is logged and passed through together
            // with the error.
            Action<string, int> tempCallback = (mError, mAgency) => {
                Debug.LogFormat("Call_PlayAds {0} Error:{1}", mAgency, string.IsNullOrEmpty(mError) ? "Error is Null" : "Error is not Null");
                mCallback(mError, mAgency);
            };
            MInterfaceCommon.mInstance.Execute_SDKPlayAds(tempCallback, mParams, mEvent);
        }

        /// <summary>
        /// 关闭视频Video广告视图
        /// </summary>
        public void Call_SDKCloseAds(Action<string> mCallback, int mParams) {
            // Forwards the error without logging, unlike the neighbouring wrappers.
            Action<string> tempCallback = (mError) => {
                mCallback(mError);
            };
            MInterfaceCommon.mInstance.Execute_SDKCloseAds(tempCallback, mParams);
        }

        /// <summary>
        /// 调用NewShare执行原生分享
        /// </summary>
        public void Call_NativeShare(Action<string> mCallback, int mShareStyle) {
            Action<string> tempCallback = (mError) => {
                Debug.LogFormat("Call_NativeShare Error:{0}", string.IsNullOrEmpty(mError) ? "Error is Null" : "Error is not Null");
                mCallback(mError);
            };
            // mShareStyle is forwarded unchanged; the wrapped callback logs before calling
            // mCallback.
            MInterfaceCommon.mInstance.Execute_NativeShare(tempCallback, mShareStyle);
        }

    }
}
