// Stand-in for the Google Mobile Ads plug-in: banner, interstitial and reward video ads that load and play over frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	// Settings for the host and tests (public static), put back to their defaults by Reset().
	public static class MobileAds
	{
		public static bool NoFill;               // loads fail with "No fill"
		public static bool CloseWithoutReward;   // a shown reward video closes without OnAdRewarded
		public static string RewardType = "coins";
		public static double RewardAmount = 10;

		public static void Initialize(string appId) { }
		public static void SetiOSAppPauseOnBackground(bool pause) { }

		public static void Reset()
		{
			NoFill = CloseWithoutReward = false;
			RewardType = "coins";
			RewardAmount = 10;
			RewardBasedVideoAd.s_Instance = null;
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return request; }
		}
	}

	public class AdSize { public static readonly AdSize Banner = new AdSize(); }

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	// The events and load/show plumbing the three ad kinds share. Every event comes on a later frame.
	public abstract class AdBase
	{
#pragma warning disable 67   // OnAdLeavingApplication: no ad is ever clicked here
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
#pragma warning restore 67
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		internal bool loaded, destroyed;

		internal void Load()
		{
			Later(() =>
			{
				if (MobileAds.NoFill) { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs()); }
				else { loaded = true; Raise(OnAdLoaded); }
			});
		}

		internal void RaiseOpening() { Raise(OnAdOpening); }
		internal void RaiseClosed() { Raise(OnAdClosed); }
		internal void Raise(EventHandler<EventArgs> handler) { if (handler != null) handler(this, EventArgs.Empty); }

		// Runs the steps one a frame, from the next frame on; a destroyed ad stops.
		internal void Later(params Action[] steps) { Chain(steps, 0); }
		void Chain(Action[] steps, int i)
		{
			if (i < steps.Length) FrameRunner.Post(() => { if (destroyed) return; steps[i](); Chain(steps, i + 1); });
		}
	}

	public class BannerView : AdBase
	{
		public bool IsVisible;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { Load(); }
		public void Show() { IsVisible = true; }
		public void Hide() { IsVisible = false; }
		public void Destroy() { IsVisible = false; destroyed = true; }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { Load(); }
		public bool IsLoaded() { return loaded; }
		// Opening, then closed on the next frame; the shown ad is used up.
		public void Show()
		{
			if (!loaded || destroyed) return;
			loaded = false;
			Later(RaiseOpening, RaiseClosed);
		}
		public void Destroy() { loaded = false; destroyed = true; }
	}

	public class RewardBasedVideoAd : AdBase
	{
		internal static RewardBasedVideoAd s_Instance;
		static GameObject s_Anchor;   // destroyed by FrameRunner.Reset: then a fresh instance with no handlers is made

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (s_Instance == null || s_Anchor == null)
				{
					s_Anchor = new GameObject("[RewardBasedVideoAd]");
					s_Anchor.hideFlags = HideFlags.HideAndDontSave;
					s_Instance = new RewardBasedVideoAd();
				}
				return s_Instance;
			}
		}

		public void LoadAd(AdRequest request, string adUnitId) { Load(); }
		public bool IsLoaded() { return loaded; }

		// Opening, started, rewarded (unless MobileAds.CloseWithoutReward), closed: one a frame.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			List<Action> steps = new List<Action> { RaiseOpening, () => Raise(OnAdStarted) };
			if (!MobileAds.CloseWithoutReward)
				steps.Add(() => { if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = MobileAds.RewardType, Amount = MobileAds.RewardAmount }); });
			steps.Add(RaiseClosed);
			Later(steps.ToArray());
		}
	}
}
