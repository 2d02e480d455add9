/*
 * Holds the program's runtime settings in one mutable object: server address and line, local and
 * network version data, maintenance and download details, integer feature switches, advertising
 * options, game identity, social-platform app ids and session flags. It has no logic of its own,
 * and every property reads or writes its backing field directly with no checks. The shared
 * instance is the one reached through MGlobalDefine.getInstance().MGameData. MGlobalController
 * reads IsOnlineStatus and LogoutStates to choose its next state, and MGlobalDefine.CheckAdsType
 * parses Ad_Agency. String fields start as string.Empty and numbers as 0, apart from the two
 * version codes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameCenterSDK
{
    public class MGlobalData
    {
        #region 私有变量

        /// <summary>
        /// IP地址
        /// </summary>
        private string sys_ipaddress = string.Empty;
        /// <summary>
        /// 线路ID
        /// </summary>
        private string sys_lineid = string.Empty;
        // 本地版本
        private int local_versioncode = -1;
        private string local_versionname = string.Empty;
        private string json_version = string.Empty;
        /// <summary>
        /// Like the local code above, this starts at -1 rather than 0, so a code that was never
        /// assigned can be told apart from a real version 0.
        /// </summary>
        private int net_versioncode = -1;
        private string net_versionname = string.Empty;
        private string sys_maintenance = string.Empty;
        private string net_downloadurl = string.Empty;
        private string net_downloadname = string.Empty;
        private string net_sharinglinks = string.Empty;
        private string net_payvalidate = string.Empty;
        private string net_payurl = string.Empty;
        /// <summary>
        /// Feature switches are plain ints that start at 0; the setters accept any value, so
        /// nothing here confines them to 0 or 1.
        /// </summary>
        private int enable_shop;
        private int enable_point;
        private int enable_ads;
        private int enable_share;
        private int share_type;
        private int enable_news;
        private int enable_lobby;
        private int enable_appstore;
        private int sdk_identifier;

        /// <summary>
        /// This is text, not a code. MGlobalDefine.CheckAdsType turns it into a number, and it
        /// gives 0 when the text is empty.
        /// </summary>
        private string ad_agency = string.Empty;
        private int ad_type;

        private int net_gameid;
        private string net_gameassets = string.Empty;
        private string net_gamename = string.Empty;
        private int net_enablelog;

        /// <summary>
        /// The list starts empty rather than null, so callers can add to it or loop over it before
        /// anything is assigned; the AdOptionsItems setter can still replace it with null.
        /// </summary>
        private List<VarAdImageOptions> adoptionsitem = new List<VarAdImageOptions>();

        /// <summary>
        /// The ad index, video-ad values, share state and market-award text start at 0, false or
        /// empty; this class only stores them.
        /// </summary>
        private int _loadAdsIndex = 0;
        private bool _wxShareState = false;
        private string _loadVideoAdsVal = string.Empty;
        private string _playVideoAdsVal = string.Empty;
        private string _gotoMarketAward = string.Empty;
        private string net_shopserverurl = string.Empty;

        //是否在线
        private bool _isOnlineStatus = false;
        /// <summary>
        /// A value of 0 means no logout is pending. MGlobalController.UpdateMainWindow checks this
        /// on every poll. StepOnLineStatus handles the value 1 by going to the login window, and
        /// then it resets any nonzero value to 0, so other nonzero values are cleared with no
        /// change of state.
        /// </summary>
        private int _logoutStates = 0;

        private string _scan_code = string.Empty;

        private string _healthgame = string.Empty;
        private string _copyrights = string.Empty;

        /// <summary>
        /// The app ids and the app secret for the WeiXin, QQ and TouTiao platforms start empty;
        /// they correspond in name to the text fields of VarConfigure (WXAppID, QQAppID, TTAppID
        /// and so on).
        /// </summary>
        private string _weixin_appid = string.Empty;
        private string _weixin_appsecret = string.Empty;

        private string _qq_appid = string.Empty;

        private string _toutiao_appid = string.Empty;
        private string _toutiao_appname = string.Empty;
        private string _toutiao_appcode = string.Empty;

        #endregion

        /// <summary>
        /// The constructor body is empty: every default comes from the field initializers above,
        /// which run before this body.
        /// </summary>
        public MGlobalData()
        {

        }

        /// <summary>
        /// IP地址
        /// </summary>
        public string Sys_IPAddress
        {
            // Setters throughout this class store whatever they receive, null included, so the
            // string.Empty defaults hold only until the first assignment.
            get { return sys_ipaddress; }
            set { sys_ipaddress = value; }
        }
        /// <summary>
        /// 线路ID
        /// </summary>
        public string Sys_LineID
        {
            get { return sys_lineid; }
            set { sys_lineid = value; }
        }

        // 本地版本
        public int Local_VersionCode
        {
            get { return local_versioncode; }
            set { local_versioncode = value; }
        }
        public string Local_VersionName
        {
            get { return local_versionname; }
            set { local_versionname = value; }
        }
        public string Json_Version
        {
            get { return json_version; }
            set { json_version = value; }
        }
        public int Net_VersionCode
        {
            get { return net_versioncode; }
            set { net_versioncode = value; }
        }
        public string Net_VersionName
        {
            get { return net_versionname; }
            set { net_versionname = value; }
        }
        public string Sys_Maintenance
        {
            get { return sys_maintenance; }
            set { sys_maintenance = value; }
        }
        public string Net_DownloadURL
        {
            get { return net_downloadurl; }
            set { net_downloadurl = value; }
        }
        public string Net_DownloadName
        {
            get { return net_downloadname; }
            set { net_downloadname = value; }
        }
        public string Net_SharingLinks
        {
            get { return net_sharinglinks; }
            set { net_sharinglinks = value; }
        }
        public string Net_PayValidate
        {
            get { return net_payvalidate; }
            set { net_payvalidate = value; }
        }
        public string Net_PayURL
        {
            get { return net_payurl; }
            set { net_payurl = value; }
        }
        public int Enable_Shop
        {
            get { return enable_shop; }
            set { enable_shop = value;}
        }
        public int Enable_Point
        {
            get { return enable_point; }
            set { enable_point = value;}
        }
        public int Enable_Ads
        {
            get { return enable_ads; }
            set { enable_ads = value; }
        }
        public int Enable_Share
        {
            get { return enable_share; }
            set { enable_share = value; }
        }
        public int Share_Type
        {
            get { return share_type; }
            set { share_type = value; }
        }
        public int Enable_News
        {
            get { return enable_news; }
            set { enable_news = value; }
        }
        public int Enable_Lobby
        {
            get { return enable_lobby; }
            set { enable_lobby = value; }
        }
        public int Enable_AppStore
        {
            get { return enable_appstore; }
            set { enable_appstore = value; }
        }
        //SDK身份标识
        public int SDK_Identifier
        {
            get { return sdk_identifier; }
            set { sdk_identifier = value; }
        }
        //广告平台
        public string Ad_Agency
        {
            get { return ad_agency; }
            set { ad_agency = value; }
        }
        //广告类型
        public int Ad_Type
        {
            get { return ad_type; }
            set { ad_type = value; }
        }

        public string Net_GameAssets
        {
            get { return net_gameassets; }
            set { net_gameassets = value; }
        }
        public int Net_GameID
        {
            get { return net_gameid; }
            set { net_gameid = value; }
        }
        public string Net_GameName
        {
            get { return net_gamename; }
            set { net_gamename = value; }
        }
        public int Net_EnableLog
        {
            get { return net_enablelog; }
            set { net_enablelog = value; }
        }

        public List<VarAdImageOptions> AdOptionsItems
        {
            // Returns the live list, not a copy, so a caller that adds or removes items changes
            // the shared data that every other reader of this object sees.
            get { return adoptionsitem; }
            // Replaces the whole list reference; anyone still holding the old list keeps seeing
            // its old contents.
            set { adoptionsitem = value; }
        }
        public string LoadVideoAdsVal
        {
            get { return _loadVideoAdsVal; }
            set { _loadVideoAdsVal = value; }
        }

        public string PlayVideoAdsVal
        {
            get { return _playVideoAdsVal; }
            set { _playVideoAdsVal = value; }
        }
        public int LoadAdsIndex
        {
            get { return _loadAdsIndex; }
            set { _loadAdsIndex = value; }
        }
        public bool WXShareState
        {
            get { return _wxShareState; }
            set { _wxShareState = value; }
        }
        public string GotoMarketAward
        {
            get { return _gotoMarketAward; }
            set { _gotoMarketAward = value; }
        }
        public string Net_ShopServerURL
        {
            get { return net_shopserverurl; }
            set { net_shopserverurl = value; }
        }

        //在线状态
        public bool IsOnlineStatus
        {
            // Read by MGlobalController.StepOnLineStatus: true sends the flow straight to the main
            // window, while false leads to the logout and saved-login checks. UpdateMainWindow
            // sets it back to false when a logout is pending.
            get { return _isOnlineStatus; }
            set { _isOnlineStatus = value; }
        }

        //退出状态
        public int LogoutStates
        {
            get { return _logoutStates; }
            set { _logoutStates = value; }
        }

        public string Scan_Code
        {
            get { return _scan_code; }
            set { _scan_code = value; }
        }

        //防沉迷启用
        public string HealthGame
        {
            // Stored as text like the other configuration values rather than as an int switch;
            // this class does not interpret it.
            get { return _healthgame; }
            set { _healthgame = value; }
        }
        //版权属于
        public string Copyrights
        {
            get { return _copyrights; }
            set { _copyrights = value; }
        }

        //微信appID
        public string WeiXin_AppID
        {
            get { return _weixin_appid; }
            set { _weixin_appid = value; }
        }
        //微信appsecret
        public string WeiXin_AppSecret
        {
            get { return _weixin_appsecret; }
            set { _weixin_appsecret = value; }
        }

        //QQappID
        public string QQ_AppID
        {
            get { return _qq_appid; }
            set { _qq_appid = value; }
        }

        //头条appID
        public string TouTiao_AppID
        {
            get { return _toutiao_appid; }
            set { _toutiao_appid = value; }
        }
        //头条appName
        public string TouTiao_AppName
        {
            get { return _toutiao_appname; }
            set { _toutiao_appname = value; }
        }
        //头条appCode
        public string TouTiao_AppCode
        {
            get { return _toutiao_appcode; }
            set { _toutiao_appcode = value; }
        }
    }
}
