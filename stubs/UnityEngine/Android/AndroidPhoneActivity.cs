// Stand-in for the Android phone: the Unity activity bridge (the methods MInterfaceAndroid calls).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class AndroidPhoneActivity : AndroidJavaObject
    {
        private static readonly HttpClient mHttp = new HttpClient();

        protected override object Invoke(string methodName, bool isStatic, object[] a)
        {
            StringBuilder sb = new StringBuilder(methodName).Append('(');
            for (int i = 0; i < a.Length; i++)
                sb.Append(i > 0 ? "," : "").Append(a[i] is bool ? "bool" : a[i] is int ? "int" : a[i] == null || a[i] is string ? "string" : a[i].GetType().Name);
            string sig = sb.Append(')').ToString();
            // Every static call on the activity throws here, whatever its name, while Unity's
            // CallStatic calls a static method of the object's Java class.
            if (isStatic)
                throw new MissingMethodException("java.lang.NoSuchMethodError: no static method " + sig);
            object result = Dispatch(sig, a);
            AndroidPhone.Calls.Add(methodName);
            return result;
        }

        private static object Dispatch(string sig, object[] a)
        {
            switch (sig)
            {
                case "GetSysVersionCode()": return AndroidPhone.VersionCode;
                case "GetSysVersionName()": return AndroidPhone.VersionName;
                case "CheckIsRoot()": return AndroidPhone.IsRoot;
                case "CheckIsRunningInEmulator()": return AndroidPhone.IsRunningInEmulator;
                case "CheckIsRunningInVirtualApk()": return AndroidPhone.IsRunningInVirtualApk;
                case "CheckIsXposedExist()": return AndroidPhone.IsXposedExist;
                case "CheckXposedExistAndDisableIt()": return AndroidPhone.XposedExistAndDisableIt;
                case "CheckIsBeingTracedByJava()": return AndroidPhone.IsBeingTracedByJava;
                case "CheckLightSensorManager()": return AndroidPhone.LightSensorManager;
                case "CheckFirstRunApk(bool,string)":
                {
                    string dir = Path.Combine(Application.persistentDataPath, (string)a[1]);
                    bool exists = Directory.Exists(dir);
                    if ((bool)a[0])
                        Directory.CreateDirectory(dir);
                    return exists;
                }
                case "RunCheckUpdate(string,string,string,int)":
                    Download((string)a[1], (string)a[2]);
                    return null;
                case "CallExitGame()":
                    Application.Quit();
                    return null;
                case "SaveLoginInfo(string,int,string,string)":
                    Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, (string)a[0]));
                    File.WriteAllLines(LoginFile((string)a[0]), new string[] { a[1].ToString(), (string)a[2] ?? "", (string)a[3] ?? "" });
                    return null;
                case "GetLoginRemember(string)": return Convert.ToInt32(LoginLine((string)a[0], 0, "0"));
                case "GetLoginUser(string)": return LoginLine((string)a[0], 1, "");
                case "GetLoginPassword(string)": return LoginLine((string)a[0], 2, "");
                case "GetDeviceID()": return AndroidPhone.DeviceID;
                case "GetSystemVersion()": return AndroidPhone.SystemVersion;
                case "GetSystemModel()": return AndroidPhone.SystemModel;
                case "GetDeviceBrand()": return AndroidPhone.DeviceBrand;
                case "CopyTextToClipboard(string)":
                    AndroidPhone.Clipboard = (string)a[0];
                    return null;
                case "GetTextFromClipboard()": return AndroidPhone.Clipboard;
                case "SetStatusBarEnable(bool,int)":
                    AndroidPhone.StatusBarEnabled = (bool)a[0];
                    AndroidPhone.StatusBarAlpha = (int)a[1];
                    return null;
                case "CheckActivity(string)": return AndroidPhone.InstalledPackages.Contains((string)a[0]);
                case "StartLocation()":
                    if (AndroidPhone.LocationEnabled)
                        SendCallBack(47, "longitude={" + AndroidPhone.Longitude + "};latitude={" + AndroidPhone.Latitude + "};city={" + AndroidPhone.City + "};address={" + AndroidPhone.Address + "}");
                    else
                        SendCallBack(48, "error");
                    return AndroidPhone.LocationEnabled;
                case "CallUserLogin()":
                case "CallUserLogin(int)":
                {
                    AndroidPhone.Account u = AndroidPhone.SignedInAccount;
                    if (u != null)
                        SendCallBack(12, "unionid={" + u.UnionId + "};nickname={" + u.Nickname + "};sex={" + u.Sex + "};headimgurl={" + u.HeadImgUrl + "}");
                    else
                        SendCallBack(13, "error");
                    return null;
                }
                case "CallUserLogout()":
                case "CallUserLogout(int)":
                case "CallWXMiniProgram(string,string,int)":
                case "CallCloseAds(int,int)":
                    return null;
                case "CallShare(int,int,int,string,string,string,string)":
                case "CallNativeShare(int,string)":
                {
                    bool ok = File.Exists((string)a[a.Length - 1]);
                    SendCallBack(ok ? 45 : 46, ok ? "success" : "error");
                    return null;
                }
                case "ShowMarket()": return true;
                case "GotoMarket()":
                    SendCallBack(27, AndroidPhone.MarketAward);
                    return true;
                case "ScanQrcode()":
                    Send("OnScanQrcode", AndroidPhone.NextScanCode);
                    return true;
                case "CallLoadAds(int,int)":
                    SendCallBack(AndroidPhone.AdLoadFills ? 49 : 50, AndroidPhone.AdLoadFills ? "loaded" : "error");
                    return AndroidPhone.AdLoadAccepted;
                case "CallShowAds(int,int,int)":
                    SendCallBack(AndroidPhone.AdWatched ? 51 : 52, AndroidPhone.AdWatched ? "watched" : "error");
                    return AndroidPhone.AdShowAccepted;
                default:
                    throw new MissingMethodException("java.lang.NoSuchMethodError: no non-static method " + sig);
            }
        }

        private static string LoginFile(string folder) { return Path.Combine(Application.persistentDataPath, folder, "login.txt"); }
        private static string LoginLine(string folder, int line, string none)
        {
            string file = LoginFile(folder);
            string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            return line < lines.Length ? lines[line] : none;
        }

        // Downloads on a background task into the download folder; a failure reports code 4.
        private static void Download(string url, string name)
        {
            string folder = AndroidPhone.DownloadFolder ?? Path.Combine(Application.persistentDataPath, "Download");
            string file = Path.Combine(folder, name);
            Task.Run(async () =>
            {
                try
                {
                    byte[] data = await mHttp.GetByteArrayAsync(url);
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(file, data);
                    FrameRunner.Post(() => Debug.Log("AndroidPhone: downloaded " + url + " (" + data.Length + " bytes) to " + file));
                }
                catch (Exception ex)
                {
                    FrameRunner.Post(() => Debug.Log("AndroidPhone: download of " + url + " failed: " + ex.Message));
                    SendCallBack(4, ex.Message);
                }
            });
        }

        private static void SendCallBack(int code, string msg)
        {
            StringBuilder sb = new StringBuilder("{\"code\":\"").Append(code).Append("\",\"msg\":\"");
            foreach (char c in msg ?? "")
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            Send("OnCallBack", sb.Append("\"}").ToString());
        }

        // Delivers a message to MCallbackManager at the start of the next frame (thread-safe).
        private static void Send(string message, string text)
        {
            FrameRunner.Post(() =>
            {
                GameObject go = GameObject.Find("MCallbackManager");
                if (go != null)
                    go.SendMessage(message, text);
            });
        }
    }
}
