/*
 * Tests drive the SDK facade against a simulated phone (AndroidPhone) and local servers, checking
 * that each call reaches the phone and that its answer comes back through the caller's callback.
 * TestWorld.Answer makes a call with a callback and returns what arrived, with a null error string
 * meaning success. FrameRunner advances frames so that deferred answers can arrive. Every test
 * begins with TestWorld.StartToLogin, and the shared "Engine" collection makes xUnit run these
 * tests one at a time, since they share static singletons and phone state.
 */
using System;
using System.IO;
using System.Linq;
using GameCenterSDK;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class SdkTests
    {
        /// <summary>
        /// Looked up through getInstance on every use rather than kept in a field.
        /// </summary>
        static MCallSDKFunction Sdk { get { return MCallSDKFunction.getInstance(); } }

        [Fact]
        public void LoginsGetThePhonesAccountAndEachResultGoesToTheWaitingLogin()
        {
            // StartToLogin also returns the server host; PayValidateHasThreeOutcomes uses it to
            // change what the server answers.
            TestWorld.StartToLogin();
            // The same account expectations hold for all three login entry points, each taking an
            // (error, player info) callback.
            foreach (Action<Action<string, MDataPlayerInfo>> login in new Action<Action<string, MDataPlayerInfo>>[] { Sdk.Call_SDKLogin, Sdk.Call_WeiXinLogin, Sdk.Call_QQLogin })
            {
                // The phone's account fields must map onto MDataPlayerInfo: UnionId to UnionID and
                // HeadImgUrl to HeadimgURL.
                AndroidPhone.SignedInAccount = new AndroidPhone.Account { UnionId = "u1", Nickname = "Nick", Sex = 1, HeadImgUrl = "http://img/1.png" };
                Tuple<string, MDataPlayerInfo> ok = TestWorld.Answer(login);
                Assert.Null(ok.Item1);
                Assert.Equal(new object[] { "u1", "Nick", 1, "http://img/1.png" }, new object[] { ok.Item2.UnionID, ok.Item2.Nickname, ok.Item2.Sex, ok.Item2.HeadimgURL });
                AndroidPhone.SignedInAccount = null;
                // With no signed-in account, the callback gets "error!" and no player.
                Assert.Equal(Tuple.Create<string, MDataPlayerInfo>("error!", null), TestWorld.Answer(login));
            }

            // An SDK login waits (its request is out, no answer yet): a WeChat login's result finishes only the WeChat login,
            // and the next result finishes the SDK login, not the WeChat one again.
            AndroidPhone.SignedInAccount = new AndroidPhone.Account { UnionId = "u2" };
            MHandlerSDK.getInstance().StateSDKLogin.CheckCanRun();
            Tuple<string, MDataPlayerInfo> sdk = null;
            // Only records the result; nothing answers this request yet, so sdk stays null until
            // the injected message below.
            Sdk.Call_SDKLogin((e, p) => sdk = Tuple.Create(e, p));
            int wxCalls = 0;
            // The wrapper counts how often the Call_WeiXinLogin callback fires, while Answer
            // returns its result, which carries u2.
            Assert.Equal("u2", TestWorld.Answer<MDataPlayerInfo>(cb => Sdk.Call_WeiXinLogin((e, p) => { wxCalls++; cb(e, p); })).Item2.UnionID);
            // Half a second of frames shows that the phone's answer to the WeChat login did not
            // also finish the waiting SDK login.
            FrameRunner.Run(0.5f);
            Assert.Null(sdk);
            // A raw result goes straight to MCallbackManager.OnCallBack as the phone would send
            // it: JSON whose msg carries the union id u3 in braces.
            GameObject.Find("MCallbackManager").SendMessage("OnCallBack", "{\"code\":\"12\",\"msg\":\"unionid={u3}\"}");
            Assert.True(TestWorld.RunUntil(() => sdk != null));
            Assert.Equal("u3", sdk.Item2.UnionID);
            // Still 1, so the injected result went only to the SDK login.
            Assert.Equal(1, wxCalls);
        }

        [Fact]
        public void SharesSendARealScreenshot()
        {
            TestWorld.StartToLogin();
            // One second back, so screenshots written during this test pass the time filter at the
            // end even if timestamps are coarse.
            DateTime since = DateTime.Now.AddSeconds(-1);
            Assert.Null(TestWorld.Answer(cb => Sdk.Call_WeiXinShare(0, 1, 1, "http://127.0.0.1/share", "title", "desc", "1", "2", cb)));
            Assert.Null(TestWorld.Answer(cb => Sdk.Call_NativeShare(cb, 1)));
            // AndroidPhone.Calls records the names of phone methods invoked, in order.
            Assert.Contains("CallShare", AndroidPhone.Calls);
            Assert.Contains("CallNativeShare", AndroidPhone.Calls);

            // A missing file: the phone answers with an error.
            string missing = MCaptureHelper.PICTUREPATH + "missing.png";
            // Passing an explicit path to a file that does not exist makes the share fail with
            // "error!".
            Assert.Equal("error!", TestWorld.Answer(cb => MInterfaceCommon.mInstance.Execute_WeChatShare(0, 1, 1, "http://127.0.0.1/share", "title", "desc", "1", "2", missing, cb)));
            MBaseState state = null;
            // Returns true even for a missing file, because it only issues the request; the
            // outcome arrives later through the state it sets by ref.
            Assert.True(MCallSDKAPI.GetInstance().Do_NativeShare(ref state, 1, missing));
            // NetState leaves NONE once the phone's answer has been handled.
            Assert.True(TestWorld.RunUntil(() => state.NetState != ENetState.NONE));
            Assert.False(MGlobalDefine.getInstance().MGameData.WXShareState);

            // Deletes only image*.png files written since this test began, leaving older files in
            // the capture folder.
            foreach (string file in Directory.GetFiles(MCaptureHelper.PICTUREPATH, "image*.png").Where(f => File.GetLastWriteTime(f) >= since))
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LocationGivesThePhonesPlaceOrError()
        {
            TestWorld.StartToLogin();
            AndroidPhone.Longitude = "121.47";
            AndroidPhone.Latitude = "31.23";
            AndroidPhone.City = "Shanghai";
            AndroidPhone.Address = "People's Square";
            // The generic Answer form is used for calls whose callback carries MDataMapInfo; the
            // four strings must pass through unchanged.
            Tuple<string, MDataMapInfo> got = TestWorld.Answer<MDataMapInfo>(Sdk.Call_StartLocation);
            Assert.Null(got.Item1);
            Assert.Equal(new[] { "121.47", "31.23", "Shanghai", "People's Square" }, new[] { got.Item2.Longitude, got.Item2.Latitude, got.Item2.City, got.Item2.Address });
            AndroidPhone.LocationEnabled = false;
            Assert.Equal(Tuple.Create<string, MDataMapInfo>("error!", null), TestWorld.Answer<MDataMapInfo>(Sdk.Call_StartLocation));
        }

        [Fact]
        public void MarketLogoutExitAndDeviceFactsReachThePhone()
        {
            TestWorld.StartToLogin();
            // The phone's award text is stored verbatim in GotoMarketAward.
            AndroidPhone.MarketAward = "award=5";
            Assert.Null(TestWorld.Answer(cb => Sdk.Call_SDKGotoMarket(cb)));
            Assert.Equal("award=5", MGlobalDefine.getInstance().MGameData.GotoMarketAward);
            Sdk.Call_SDKShowMarket();
            Sdk.Call_SDKLogout();
            Sdk.Call_SDKExit();
            // Order matters: the last four recorded phone calls must match these four SDK calls
            // one to one.
            Assert.Equal(new[] { "GotoMarket", "ShowMarket", "CallUserLogout", "CallExitGame" }, AndroidPhone.Calls.Skip(AndroidPhone.Calls.Count - 4));
            // Call_SDKExit also asks the frame runner to quit.
            Assert.True(FrameRunner.QuitRequested);

            MInterfaceDefault phone = MInterfaceDefault.mInstance;
            phone.CopyToClipboard("CP1001");
            Assert.Equal("CP1001", phone.GetClipboardContent());
            phone.CallFuncStatusBarEnable(false, 128);
            Assert.False(AndroidPhone.StatusBarEnabled);
            Assert.Equal(128, AndroidPhone.StatusBarAlpha);
            AndroidPhone.DeviceBrand = "Brand";
            // Device ID, system version and model come from the phone's defaults; only the brand
            // is set just above.
            Assert.Equal(new[] { "0123456789abcdef", "10", "Phone", "Brand" }, new[] { phone.GetDeviceID(), phone.GetSystemVersion(), phone.GetSystemModel(), phone.GetDeviceBrand() });
        }

        [Fact]
        public void PayValidateHasThreeOutcomes()
        {
            Servers.ServerHost server = TestWorld.StartToLogin();
            AndroidPhone.InstalledPackages.Add("com.eg.android.AlipayGphone");
            // With the payment app installed and the server's default answer, validation succeeds.
            Assert.Null(TestWorld.Answer(Sdk.Call_WebPayValidate));
            AndroidPhone.InstalledPackages.Clear();
            Assert.Equal("未检测到支付宝，请先安装支付宝！", TestWorld.Answer(Sdk.Call_WebPayValidate));
            server.PayValidateState = 0;
            // The packages are still cleared here, yet a failing server answer gives the
            // validation-failed text rather than the install message, so the server's verdict is
            // checked before the installed app is.
            Assert.Equal("支付验证失败，请联系客服！", TestWorld.Answer(Sdk.Call_WebPayValidate));
            // An answer that is no validation JSON (here a web page) fails too, and the caller hears of it.
            MGlobalDefine.getInstance().MGameData.Net_PayValidate = MGlobalDefine.getInstance().MGameData.Net_SharingLinks;
            Assert.Equal("支付验证失败，请联系客服！", TestWorld.Answer(Sdk.Call_WebPayValidate));
        }

        [Fact]
        public void WebPagesLoadFromTheServers()
        {
            TestWorld.StartToLogin();
            MGlobalData data = MGlobalDefine.getInstance().MGameData;
            // Empty URLs open nothing: after a frame there is neither a WebViewObject nor a
            // Panel_WebView.
            Sdk.Call_OpenWebLinkURL("");
            Sdk.Call_OpenWebURL(true, "");
            FrameRunner.Step();
            Assert.Null(MSingletonBehaviour<MWebViewOpenURL>.mInstance.GetComponent<WebViewObject>());
            Assert.Null(TestWorld.Find("Panel_WebView"));

            Sdk.Call_WebPayments(1, "P 01", 7, 600, "金币");
            WebViewObject pay = MSingletonBehaviour<MPaymentsURL>.mInstance.GetComponent<WebViewObject>();
            Assert.Equal(data.Net_PayURL + "?gamesid=1&playercode=P+01&goodsid=7&goodsprice=600&payremark=" + WWW.EscapeURL("金币"), pay.Url);
            // The top margin is one twelfth of the screen height, so the page leaves a strip at
            // the top.
            Assert.Equal(new[] { 0, Screen.height / 12, 0, 0 }, pay.Margins);
            Assert.True(TestWorld.RunUntil(() => pay.StatusCode == 200));

            // The share page answers GET only, so posted data there gives 404.
            Sdk.Call_OpenWebLinkURL(data.Net_SharingLinks, "a=1");
            // The singleton's WebViewObject is reused for each link, so the status reflects the
            // latest load.
            WebViewObject link = MSingletonBehaviour<MWebViewOpenURL>.mInstance.GetComponent<WebViewObject>();
            Assert.True(TestWorld.RunUntil(() => link.StatusCode == 404));
            Sdk.Call_OpenWebLinkURL(data.Net_SharingLinks);
            Assert.True(TestWorld.RunUntil(() => link.StatusCode == 200));

            // The last four arguments become the margins in the order given.
            Sdk.Call_OpenWebURL(true, data.Net_SharingLinks, "", 0, 10, 20, 30, 40);
            WebViewObject full = TestWorld.Find("Panel_WebView").GetComponent<WebViewObject>();
            Assert.Equal(new[] { 10, 20, 30, 40 }, full.Margins);
            Assert.True(TestWorld.RunUntil(() => full.StatusCode == 200));
            // Clearing the status makes the next wait see the new load, not the earlier 200.
            full.StatusCode = 0;
            Sdk.Call_OpenWebURL(false, data.Net_PayURL, "goodsid=7");
            // The same Panel_WebView is reused, and the posted data is not appended to Url.
            Assert.Equal(data.Net_PayURL, full.Url);
            Assert.True(TestWorld.RunUntil(() => full.StatusCode == 200));
            Assert.True(full.GetVisibility());
        }
    }
}
