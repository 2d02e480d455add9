/*
 * Plain [Serializable] classes with public fields, the form Unity serialization fills. They hold
 * the profile address, the line id, client configuration, version information, ad image options
 * and a validation state, and each constructor sets its defaults explicitly.
 */
using System;

[Serializable]
public class VarProfile
{
    public string ipaddress;
    public VarProfile() { ipaddress = null; }
}

[Serializable]
public class VarLineID
{
    public string lineID;
    public VarLineID() { lineID = null; }
}

[Serializable]
public class VarConfigure
{
    /// <summary>
    /// The version code is kept as text here, while MGlobalData holds Local_VersionCode as an int,
    /// so the two do not share a type.
    /// </summary>
    public string versionCode;
    public string versionName;
    public string HealthGame;
    public string Copyrights;
    public string WXAppID;
    public string WXAppSecret;
    public string QQAppID;
    public string TTAppID;
    public string TTAppName;
    public string TTAppCode;
    public VarConfigure()
    {
        versionCode = null;
        versionName = null;
        HealthGame = null;
        Copyrights = null;
        WXAppID = null;
        WXAppSecret = null;
        QQAppID = null;
        TTAppID = null;
        TTAppName = null;
        TTAppCode = null;
    }
}

[Serializable]
public class VersionInfo
{
    public int VerCode;
    public string VerName;
    /// <summary>
    /// 0 未开启 1 开启
    /// </summary>
    public string SysMaintenance;

    public string DownloadURL;
    public string DownloadName;
    public string SharingLinks;
    public string PayValidate;
    public string PayURL;
    /// <summary> 0 关闭 1启用
    /// 电商系统
    /// </summary>
    public int EnableShop;
    /// <summary>
    /// 会员积分系统
    /// </summary>
    public int EnablePoint;
    /// <summary>
    /// google admob广告平台
    /// </summary>
    public int EnableAds;
    public int EnableShare;
    /// <summary>
    /// 0 微信 1 新浪
    /// </summary>
    public int ShareType;

    public int EnableNews;

    public int EnableLobby;

    public int EnableAppStore;
    /// <summary>
    /// SDK身份标识
    /// </summary>
    public int SDKIdentifier;
    /// <summary>
    /// 广告平台
    /// </summary>
    public string AdAgency;
    /// <summary> 0 google admob 1 facebook 2 verveonswelp 3 chartboost
    /// </summary>
    public int AdType;
    public string GameAssets;
    public int GameID;
    public string GameName;
    /// <summary> 0关闭 1启用
    /// 日志上传
    /// </summary>
    public int EnableLog;
    /// <summary>
    /// The constructor leaves AdOptions unset, so it is null until filled, unlike MGlobalData's ad
    /// list, which starts empty.
    /// </summary>
    public VarAdImageOptions[] AdOptions;

    public string ShopServerURL;
    public VersionInfo()
    {
        // VerCode starts at 0, while the version codes in MGlobalData start at -1.
        VerCode = 0;
        VerName = null;
        SysMaintenance = null;
        DownloadURL = null;
        DownloadName = null;
        SharingLinks = null;
        PayValidate = null;
        PayURL = null;
        EnableShop = 0;
        EnablePoint = 0;
        EnableAds = 0;
        EnableShare = 0;
        ShareType = 0;
        EnableNews = 0;
        EnableLobby = 0;
        EnableAppStore = 0;
        SDKIdentifier = 0;
        // AdAgency and ShopServerURL start empty rather than null, unlike the other strings; an
        // empty AdAgency gives ad type 0 in MGlobalDefine.CheckAdsType.
        AdAgency = string.Empty;
        AdType = 0;
        GameAssets = null;
        GameID = 0;
        GameName = null;
        EnableLog = 0;
        ShopServerURL = string.Empty;
    }
}

[Serializable]
public class VarAdImageOptions
{
    public int AdIndex;
    public string AdPicture;
    public string AdLinks;
    public VarAdImageOptions()
    {
        // AdIndex defaults to 0, and the picture and link to null; nothing here ties AdIndex to a
        // list position.
        AdIndex = 0;
        AdPicture = null;
        AdLinks = null;
    }
}

[Serializable]
public class ValidateState
{
    public int state;
    public ValidateState() { state = 0; }
}
