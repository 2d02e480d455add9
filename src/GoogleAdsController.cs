/*
 * Wraps Google AdMob banner, interstitial and rewarded-video ads in one persistent singleton that
 * other code reaches through the static LoadGoogleAds, ShowGoogleAds and CloseGoogleAds, where
 * mParameters 0, 1 and 2 select video, banner and interstitial. Start initializes the SDK,
 * subscribes to rewarded-video events and requests all three ad kinds. The video event handlers
 * drive a small state machine. When the video closes, the close handler reports the collected
 * reward to MHandlerAdMob and sets the closed state. Update then waits for the SDK state object to
 * leave NONE and hands the result to the stored DoneDelegate.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using GameCenterSDK;

/// <summary>
/// Google AdMob
/// </summary>
public class GoogleAdsController : MSingletonBehaviour<GoogleAdsController> {
#region  field & property

	/// <summary>
	/// Stages of one rewarded-video showing. Each is set through HandleReward, but only STATE_START
	/// runs extra work; Update acts on STATE_CLOSED.
	/// </summary>
	private enum RewardVideoStates
	{
		STATE_NONE,
		STATE_START,
		STATE_LOADED,
		STATE_FAILED,
		STATE_OPENING,
		STATE_STARTED,
		STATE_REWARDED,
		STATE_CLOSED,
		STATE_LEAVING,
		STATE_END,
	}

	/// <summary>
	/// Static, so the state is shared by every instance of the component, including a duplicate
	/// before Awake destroys it.
	/// </summary>
	private static RewardVideoStates _CurrentState = RewardVideoStates.STATE_NONE;
	private RewardVideoStates CurrentState
	{
		get { return _CurrentState; }
		set { _CurrentState = value; }
	}

	private BannerView bannerView;
	private InterstitialAd interstitial; 
	private RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Passed by ref to Do_PlayAdMobVideoAds; Update treats a NetState other than NONE as the
	/// signal that the play result is ready.
	/// </summary>
	private MBaseState mPlayVideoAdsStates;

	private double _rewardAmount = 0; 
	private string _rewardType = string.Empty;
	#region for RewardBasedVideo
	/// <summary>
	/// 播放视频奖励类型
	/// </summary>
	private string RewardType {
		get { return _rewardType; }
		set { _rewardType = value; }
	}
	/// <summary>
	/// 播放视频奖励数量
	/// </summary>
	private double RewardAmount {
		get { return _rewardAmount; }
		set { _rewardAmount = value; }
	}
	#endregion
	
	/// <summary>
	/// Passed to MobileAds.Initialize in Start; the three unit ids below choose the slot each
	/// banner, interstitial or video request loads.
	/// </summary>
	private readonly string APP_ID = "ca-app-pub-XXXXXXXXXXXXXXXX~APP_ID";

	private readonly string BANNER_UNITID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
	private readonly string INTERSTITIAL_UNITID = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
	private readonly string REWARDED_UNITID = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";

	/// <summary>
	/// Set by Execute_PlayVideoAds and invoked once from Update with null on success or "error" on
	/// failure; its second argument is 0 here, while TouTiao passes 1.
	/// </summary>
	private Action<string, int> doneDelegate;
	public Action<string, int> DoneDelegate 
	{
		get { return doneDelegate; }
		set { doneDelegate = value; }
	}
	#endregion


	#region method
	
	void Awake()
	{
		// Only the registered singleton survives scene loads; any other copy removes just this
		// component, not its GameObject.
		if(this != mInstance) {
			UnityEngine.Object.Destroy(this);
		} else {
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// On iOS this pauses the app while a full-screen ad is showing.
		MobileAds.SetiOSAppPauseOnBackground(true);
		MobileAds.Initialize(APP_ID);

		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Called when an ad request has successfully loaded.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

		// Loads every ad kind up front so the readiness checks in LoadGoogleAds can succeed later.
		RequestBanner();
		RequestInterstitial();
		RequestRewardBasedVideo();
	}

	void Update() {
		// Polls each frame after the close handler runs, until the SDK state changes. For example,
		// if PlayVideoAdsVal contains "error", the callback gets ("error", 0); otherwise it gets
		// (null, 0).
		if(CurrentState == RewardVideoStates.STATE_CLOSED) {
			if(mPlayVideoAdsStates.NetState != ENetState.NONE) {
				if(!MUtils.IsContains(MGlobalDefine.getInstance().MGameData.PlayVideoAdsVal, "error", true)) {
					if(DoneDelegate != null) {
						DoneDelegate(null, 0);
					} else {
						Debug.LogError("Action is null");
					}
				} else {
					if(DoneDelegate != null) {
						DoneDelegate("error", 0);
					} else {
						Debug.LogError("Action is null");
					}
				}
				// Resetting NetState and moving to STATE_END ensures the callback fires once per
				// closed video.
				mPlayVideoAdsStates.NetState = ENetState.NONE;

				HandleReward(RewardVideoStates.STATE_END);
			}
		}
	}

	/// <summary>
	/// Records the new state first; STATE_START also clears the reward from the previous showing,
	/// and any value outside the enum throws.
	/// </summary>
	private void HandleReward(RewardVideoStates state) {
		CurrentState = state;
		switch (CurrentState) {
		case RewardVideoStates.STATE_NONE:
			break;
		case RewardVideoStates.STATE_START:
			StepStart();
			break;
		case RewardVideoStates.STATE_LOADED:
			break;
		case RewardVideoStates.STATE_FAILED:
			break;
		case RewardVideoStates.STATE_OPENING:
			break;
		case RewardVideoStates.STATE_STARTED:
			break;
		case RewardVideoStates.STATE_REWARDED:
			break;
		case RewardVideoStates.STATE_CLOSED:
			break;
		case RewardVideoStates.STATE_LEAVING:
			break;
		case RewardVideoStates.STATE_END:
			break;
		default:
			throw new ArgumentOutOfRangeException(CurrentState.ToString());
		}
	}

	private void StepStart() {
		Debug.Log("Step : StepStart");
		RewardType = string.Empty;
		RewardAmount = 0;
	}
	/// <summary>
	/// Every request registers the same two test device ids.
	/// </summary>
	private AdRequest CreateAdRequest() {
		return new AdRequest.Builder ().AddTestDevice ("SIMULATOR")
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.Build ();
	}

	private void RequestBanner() {
		if(bannerView != null) {
			bannerView.Destroy ();
		}
		Debug.Log (">>>>>>>>RequestBanner:" + BANNER_UNITID);
		bannerView = new BannerView (BANNER_UNITID, AdSize.Banner, AdPosition.Bottom);
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		bannerView.OnAdOpening += this.HandleAdOpened;
		bannerView.OnAdClosed += this.HandleAdClosed;
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
		bannerView.LoadAd (CreateAdRequest ());
		// Loaded hidden, so the banner appears only after BannerShow (ShowGoogleAds with 1).
		bannerView.Hide ();
	}

	public void BannerHide() {
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	public void BannerShow() {
		if (bannerView != null) {
			bannerView.Show ();
		}
	}

	private void RequestInterstitial() {
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (INTERSTITIAL_UNITID);
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		interstitial.LoadAd (CreateAdRequest ());
	}

	public void ShowInterstitial() {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			print ("Interstitial is not ready yet");
		}
	}

	public void RequestRewardBasedVideo()
	{
		rewardBasedVideo.LoadAd(CreateAdRequest(), REWARDED_UNITID);
	}

	public bool ShowRewardBasedVideo()
	{
		// Returns true whether or not a video was ready to show.
		if(rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		} else {
			print ("Reward based video ad is not ready yet");
		}
		return true;
	}

	/// <summary>
	/// 马迭逊观战视频是否缓存
	/// </summary>
	public bool MadiationIsLoaded() {
		return rewardBasedVideo.IsLoaded();
	}

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
	}

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// Reloads after each close so a new interstitial is ready for the next ShowInterstitial.
		RequestInterstitial ();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
	}

	#endregion
	#region RewardBasedVideo callback handlers

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		HandleReward(RewardVideoStates.STATE_LOADED);
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		HandleReward(RewardVideoStates.STATE_FAILED);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		HandleReward(RewardVideoStates.STATE_OPENING);
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		HandleReward(RewardVideoStates.STATE_STARTED);
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		RewardType = args.Type;
		RewardAmount = args.Amount;
		Debug.LogFormat("RewardType:" + RewardType + "  RewardAmount:" + RewardAmount);
		HandleReward(RewardVideoStates.STATE_REWARDED);
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Starts loading the next video at once, before the result of this one is reported.
		RequestRewardBasedVideo();
		// 统计获取的收益
		string state = string.Empty;
		// Any reward received during this showing produces, for instance, "rewardType=coins;
		// rewardAmount=10"; no reward produces "error".
		if(!string.IsNullOrEmpty(RewardType) || RewardAmount != 0) {
			state = string.Format ("rewardType={0}; rewardAmount={1}", RewardType, RewardAmount);
		} else {
			state = "error";
		}
		MHandlerAdMob.getInstance().From_GetPlayVideoAdsState(state);
		HandleReward(RewardVideoStates.STATE_CLOSED);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		HandleReward(RewardVideoStates.STATE_LEAVING);
	}
	#endregion

	/// <summary>
	/// Stores the callback, asks the SDK layer to play the video, then enters STATE_START, which
	/// clears any earlier reward.
	/// </summary>
	private bool Execute_PlayVideoAds(Action<string, int> mCallback) {

		DoneDelegate = mCallback;
		MCallSDKAPI.GetInstance ().Do_PlayAdMobVideoAds(ref mPlayVideoAdsStates);
		HandleReward(RewardVideoStates.STATE_START);
		return true;
	}

	/// <summary>
	/// Loads the google ads.
	/// </summary>
	/// <param name="mCallback">M callback.</param>
	/// <param name="mParameters">M parameters.</param>
	public static void LoadGoogleAds(Action<string> mCallback, int mParameters) {
		Debug.LogFormat ("Google AdMob Load => {0}", mParameters);
		// Reports readiness only: null when the chosen ad can show, "error!" when it cannot.
		// Values other than 0, 1 and 2 never invoke the callback.
		if (mParameters == 0) 
		{
			if(MSingletonBehaviour<GoogleAdsController>.mInstance.MadiationIsLoaded()) {
				if (mCallback != null) {
					mCallback (null);
				}
			} else {
				if (mCallback != null) {
					mCallback ("error!");
				}
			}
		} else if (mParameters == 1) 
		{
			if(MSingletonBehaviour<GoogleAdsController>.mInstance.bannerView != null) {
				if (mCallback != null) {
					mCallback (null);
				}
			} else {
				if (mCallback != null) {
					mCallback ("error!");
				}
			}
		} else if (mParameters == 2) 
		{
			if(MSingletonBehaviour<GoogleAdsController>.mInstance.interstitial.IsLoaded()) {
				if (mCallback != null) {
					mCallback (null);
				}
			} else {
				if (mCallback != null) {
					mCallback ("error!");
				}
			}
		}
	}

	/// <summary>
	/// Shows the google ads.
	/// </summary>
	/// <param name="mCallback">M callback.</param>
	/// <param name="mParameters">M parameters.</param>
	public static void ShowGoogleAds(Action<string, int> mCallback, int mParameters) {
		Debug.LogFormat ("Google AdMob Show => {0}", mParameters);
		// Only the video path (0) keeps the callback; banner and interstitial show without
		// invoking it.
		if (mParameters == 0)
		{
			MSingletonBehaviour<GoogleAdsController>.mInstance.Execute_PlayVideoAds(mCallback);
		} else if (mParameters == 1) 
		{
			MSingletonBehaviour<GoogleAdsController>.mInstance.BannerShow();
		} else if (mParameters == 2) 
		{
			MSingletonBehaviour<GoogleAdsController>.mInstance.ShowInterstitial();
		}
	}

	/// <summary>
	/// Closes the google ads.
	/// </summary>
	/// <param name="mCallback">M callback.</param>
	/// <param name="mParameters">M parameters.</param>
	public static void CloseGoogleAds(Action<string> mCallback, int mParameters)
	{
		// Only the banner (1) can be closed; any other value does nothing and never calls back.
		if (mParameters == 1) 
		{
			MSingletonBehaviour<GoogleAdsController>.mInstance.BannerHide();
			if (mCallback != null) {
				mCallback (null);
			}
		}
	}
	#endregion
}
