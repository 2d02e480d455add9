/*
 * Tests of the shop screens: logging in through the login panel, remembered login across a
 * restart, and checking, using and scanning coupons before logging out. The helpers find widgets
 * by GameObject name and set NGUI input, label and toggle values directly, then click buttons
 * through TestWorld. Two assumptions run through the tests. Login results show without waiting for
 * frames, while state changes after a restart or logout need Reached.
 */
using GameCenterSDK;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ShopTests
    {
        /// <summary>
        /// keepData=true keeps what the earlier run saved, so a relaunch can pick up a remembered
        /// login.
        /// </summary>
        static void StartApp(bool keepData = false)
        {
            TestWorld.Reset(keepData);
            TestWorld.StartServers();
            TestWorld.BuildScene();
        }

        /// <summary>
        /// Returns false on timeout instead of throwing, so callers wrap it in Assert.True.
        /// </summary>
        static bool Reached(GameStates state)
        {
            return TestWorld.RunUntil(() => MGlobalController.CurrentState == state);
        }

        static void Type(string name, string text)
        {
            // Throws if no object has that name, since the result of Find is used directly.
            TestWorld.Find(name).GetComponent<UIInput>().value = text;
        }

        static string Text(string name)
        {
            return TestWorld.Find(name).GetComponent<UILabel>().text;
        }

        static void Login(string account, string password, bool remember)
        {
            Type("Input_Account", account);
            Type("Input_Password", password);
            TestWorld.Find("Toggle_Remember").GetComponent<UIToggle>().value = remember;
            TestWorld.Click("Button_Login");
        }

        [Fact]
        public void LoginRefusedThenAccepted()
        {
            TestWorld.StartToLogin();
            Login("shop1", "wrong", false);
            Assert.Equal("账号或密码错误", Text("Label_Message"));
            Login("", "", false);
            Assert.Equal("账号不能为空", Text("Label_Message"));
            // Three seconds of frames let the message tip close before the next login.
            FrameRunner.Run(3f);
            Assert.Null(TestWorld.Find("MessageTips"));
            Login("shop1", "123456", false);
            // The main window is reached on the click itself, with no frames run.
            Assert.Equal(GameStates.STATE_MAINWINDOW, MGlobalController.CurrentState);
            Assert.Null(TestWorld.Find("Panel_Login"));
            Assert.Null(TestWorld.Find("MainLogo"));
            Assert.Equal("一号店", Text("Label_ShopName"));
        }

        [Theory]
        [InlineData(true, GameStates.STATE_MAINWINDOW)]
        [InlineData(false, GameStates.STATE_LOGINWINDOW)]
        public void RememberedLoginSkipsTheLoginWindow(bool remember, GameStates second)
        {
            TestWorld.StartToLogin();
            Login("shop1", "123456", remember);
            Assert.Equal(GameStates.STATE_MAINWINDOW, MGlobalController.CurrentState);
            StartApp(true);
            // With remember set the relaunch goes straight to the main window; without it, it
            // stops at the login window.
            Assert.True(Reached(second));
            Assert.NotNull(TestWorld.Find(remember ? "Panel_Main" : "Panel_Login"));
        }

        [Fact]
        public void CheckUseScanAndLogout()
        {
            TestWorld.StartToLogin();
            Login("shop1", "123456", false);
            Type("Input_Coupon", "CP1002");
            TestWorld.Click("Button_Check");
            Assert.Contains("提货券有效", Text("Label_Coupon"));
            Assert.Contains("薯片", Text("Label_Coupon"));
            TestWorld.Click("Button_Use");
            Assert.Equal("提货券使用成功", Text("Label_Message"));
            // A second use of the same coupon is refused as already used.
            TestWorld.Click("Button_Use");
            Assert.Equal("提货券已使用", Text("Label_Message"));
            Type("Input_Coupon", "NOPE");
            TestWorld.Click("Button_Check");
            Assert.Equal("提货券不存在", Text("Label_Coupon"));

            TestWorld.Click("Button_Scan");
            Assert.True(TestWorld.RunUntil(() => TestWorld.Find("Panel_QrcodeScan") == null, 5f));
            // The scan panel must close within five seconds, filling the coupon field with the
            // phone's next scan code.
            Assert.Equal(AndroidPhone.NextScanCode, TestWorld.Find("Input_Coupon").GetComponent<UIInput>().value);

            TestWorld.Click("Button_Logout");
            Assert.True(Reached(GameStates.STATE_LOGINWINDOW));
            Assert.NotNull(TestWorld.Find("Panel_Login"));
            Assert.Null(TestWorld.Find("Panel_Main"));
        }
    }
}
