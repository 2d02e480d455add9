/*
 * Drives the game's ad controllers through load, show and close against switchable fakes:
 * MobileAds flags for AdMob, and AndroidPhone flags for the phone-side SDKs. TestWorld first
 * brings the game to the login step. Each case checks the error string a callback receives. Show
 * calls also pass a number, which TestWorld.Answer collects together with the error as a tuple.
 * CheckAdsType is checked on its own against the agency string in the global game data.
 */
using System;
using System.Reflection;
using GameCenterSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Engine collection keeps these tests from running alongside others that share the same
    /// static engine state and singletons.
    /// </summary>
    [Collection("Engine")]
    public class AdsTests
    {
        // The answer of a call that answers at once.
        static string Now(Action<Action<string>> call)
        {
            // The "none" start value tells a callback that never ran apart from one that answered
            // null, which means success here.
            string got = "none";
            call(e => got = e);
            return got;
        }

        [Fact]
        public void AdMobVideoBannerAndInterstitial()
        {
            TestWorld.StartToLogin();
            // The private bannerView field is read by reflection so visibility can be checked; if
            // the field is renamed, GetField returns null and this line throws.
            BannerView banner = (BannerView)typeof(GoogleAdsController).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MSingletonBehaviour<GoogleAdsController>.mInstance);
            // Kind 1 drives the banner: showing it makes it visible, and closing hides it again.
            Assert.Null(Now(cb => GoogleAdsController.LoadGoogleAds(cb, 1)));
            GoogleAdsController.ShowGoogleAds(null, 1);
            Assert.True(banner.IsVisible);
            Assert.Null(Now(cb => GoogleAdsController.CloseGoogleAds(cb, 1)));
            Assert.False(banner.IsVisible);

            Assert.Null(Now(cb => GoogleAdsController.LoadGoogleAds(cb, 2)));
            GoogleAdsController.ShowGoogleAds(null, 2);
            Assert.Equal("error!", Now(cb => GoogleAdsController.LoadGoogleAds(cb, 2)));   // the shown one is used up
            Assert.True(TestWorld.RunUntil(() => Now(cb => GoogleAdsController.LoadGoogleAds(cb, 2)) == null));   // a new one after the close

            // Kind 0 answers its show with a null error and 0, then reloads by itself once closed.
            Assert.Null(Now(cb => GoogleAdsController.LoadGoogleAds(cb, 0)));
            Assert.Equal(Tuple.Create<string, int>(null, 0), TestWorld.Answer<int>(cb => GoogleAdsController.ShowGoogleAds(cb, 0)));
            Assert.True(TestWorld.RunUntil(() => Now(cb => GoogleAdsController.LoadGoogleAds(cb, 0)) == null));
            // With both flags on, closing early gives "error" with 0, and the reload that follows
            // finds no fill; half a second of frames lets that reload finish before the check.
            MobileAds.CloseWithoutReward = true;
            MobileAds.NoFill = true;
            Assert.Equal(Tuple.Create("error", 0), TestWorld.Answer<int>(cb => GoogleAdsController.ShowGoogleAds(cb, 0)));
            FrameRunner.Run(0.5f);
            Assert.Equal("error!", Now(cb => GoogleAdsController.LoadGoogleAds(cb, 0)));   // the reload found no fill
        }

        [Fact]
        public void TouTiaoAnswersFromThePhone()
        {
            TestWorld.StartToLogin();
            // Kind 0 loads and shows go through the fake phone, so AdLoadFills and AdWatched
            // decide the answer; both flags stay off for the rest of the test.
            Assert.Null(TestWorld.Answer(cb => TouTiaoController.LoadTouTiaoAds(cb, 0)));
            AndroidPhone.AdLoadFills = false;
            Assert.Equal("error", TestWorld.Answer(cb => TouTiaoController.LoadTouTiaoAds(cb, 0)));
            Assert.Equal(Tuple.Create<string, int>(null, 1), TestWorld.Answer<int>(cb => TouTiaoController.ShowTouTiaoAds(cb, 0)));
            AndroidPhone.AdWatched = false;
            Assert.Equal(Tuple.Create("error", 1), TestWorld.Answer<int>(cb => TouTiaoController.ShowTouTiaoAds(cb, 0)));
            // Kinds 1 and 2 answer "error" inside the call itself, with 1 for the show, so they
            // are read without running frames.
            foreach (int kind in new[] { 1, 2 })
            {
                Assert.Equal("error", Now(cb => TouTiaoController.LoadTouTiaoAds(cb, kind)));
                Tuple<string, int> shown = null;
                TouTiaoController.ShowTouTiaoAds((e, n) => shown = Tuple.Create(e, n), kind);
                Assert.Equal(Tuple.Create("error", 1), shown);
            }
        }

        [Fact]
        public void ZeusSdkLoadPlayAndClose()
        {
            TestWorld.StartToLogin();
            MCallSDKFunction sdk = MCallSDKFunction.getInstance();
            Assert.Null(Now(cb => sdk.Call_SDKLoadAds(cb, 0)));
            // With AdLoadAccepted off, a kind 0 load answers "error" at once while kind 1 still
            // answers null.
            AndroidPhone.AdLoadAccepted = false;
            Assert.Equal("error", Now(cb => sdk.Call_SDKLoadAds(cb, 0)));
            Assert.Null(Now(cb => sdk.Call_SDKLoadAds(cb, 1)));
            Assert.Equal(Tuple.Create<string, int>(null, 2), TestWorld.Answer<int>(cb => sdk.Call_SDKPlayAds(cb, 0, 3)));
            AndroidPhone.AdWatched = false;
            Assert.Equal(Tuple.Create("error", 2), TestWorld.Answer<int>(cb => sdk.Call_SDKPlayAds(cb, 0, 3)));
            // Closing answers null at once and is recorded as CallCloseAds in the phone's call
            // log.
            Assert.Null(Now(cb => sdk.Call_SDKCloseAds(cb, 0)));
            Assert.Contains("CallCloseAds", AndroidPhone.Calls);
        }

        [Fact]
        public void CheckAdsTypeReadsTheAgency()
        {
            // Reset comes first because CheckAdsType reads Ad_Agency from the shared game data.
            // The joined form counts only in the order "AdMob|TouTiao" (3); the reversed order and
            // the empty string both give 0.
            TestWorld.Reset();
            foreach (Tuple<string, int> c in new[] { Tuple.Create("AdMob", 1), Tuple.Create("TouTiao", 2), Tuple.Create("AdMob|TouTiao", 3), Tuple.Create("TouTiao|AdMob", 0), Tuple.Create("", 0) })
            {
                MGlobalDefine.getInstance().MGameData.Ad_Agency = c.Item1;
                Assert.Equal(c.Item2, MGlobalDefine.CheckAdsType());
            }
        }
    }
}
