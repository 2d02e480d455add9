/*
 * Tests of application startup from a fresh world: reaching the login window with server-provided
 * settings, the update prompt for a newer server version, and the root-device security check.
 * Start resets and starts the servers but leaves scene building to each test, so server or phone
 * settings can be changed before startup runs.
 */
using System.IO;
using GameCenterSDK;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class StartTests
    {
        static Servers.ServerHost Start()
        {
            TestWorld.Reset();
            return TestWorld.StartServers();
        }

        [Fact]
        public void FirstStartReachesTheLoginWindow()
        {
            Start();
            GameObject root = TestWorld.BuildScene();
            Assert.True(TestWorld.RunUntil(() => MGlobalController.CurrentState == GameStates.STATE_LOGINWINDOW));
            MGlobalData data = MGlobalDefine.getInstance().MGameData;
            // The address is the local server host plus whatever port it bound.
            Assert.StartsWith("127.0.0.1:", data.Sys_IPAddress);
            Assert.Equal("1", data.Sys_LineID);
            Assert.Equal("1.0.0", data.Net_VersionName);
            Assert.Null(TestWorld.Find("MessageDialog"));
            Assert.NotNull(TestWorld.Find("Panel_Login"));
            Assert.True(MSingletonBehaviour<ZeusSDKController>.mInstance != null);
            // GetComponent is checked for null first, because the textures load after the state
            // change and the component may not exist yet.
            Assert.True(TestWorld.RunUntil(() => root.GetFindChild("MainLogo").GetComponent<UITexture>() != null
                && root.GetFindChild("MainLogo").GetComponent<UITexture>().mainTexture != null
                && root.GetFindChild("MainBackdrop").GetComponent<UITexture>().mainTexture != null));
            Assert.NotNull(TestWorld.Find("MainLogo"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NewerServerVersionAsksToUpdate(bool ok)
        {
            // A server VerCode of 101 makes startup show the update dialog.
            Start().VerCode = 101;
            TestWorld.BuildScene();
            Assert.True(TestWorld.RunUntil(() => TestWorld.Find("MessageDialog") != null));
            Assert.Equal("检测到有新版本，是否确定升级?", TestWorld.Find("Label_Content").GetComponent<UILabel>().text);
            TestWorld.Click(ok ? "Button_Ok" : "Button_Cancel");
            Assert.Null(TestWorld.Find("MessageDialog"));
            if (ok)
            {
                // Accepting downloads the package into Download/app.apk under persistentDataPath
                // and keeps the app running, while cancelling asks to quit.
                Assert.True(TestWorld.RunUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "Download", "app.apk"))));
                Assert.False(FrameRunner.QuitRequested);
            }
            else
            {
                Assert.True(FrameRunner.QuitRequested);
            }
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        public void SecurityCheckHoldsUnlessAppStore(int enableAppStore, bool goesOn)
        {
            Start().EnableAppStore = enableAppStore;
            // A rooted phone holds startup in STATE_INIT for the whole eight seconds unless the
            // server sets EnableAppStore to 1.
            AndroidPhone.IsRoot = true;
            TestWorld.BuildScene();
            bool reached = TestWorld.RunUntil(() => MGlobalController.CurrentState == GameStates.STATE_LOGINWINDOW, 8f);
            Assert.Equal(goesOn, reached);
            if (!goesOn)
            {
                Assert.Equal(GameStates.STATE_INIT, MGlobalController.CurrentState);
            }
        }
    }
}
