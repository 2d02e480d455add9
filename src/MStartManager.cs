/*
 * Boots the app: the first MStartManager persists across scenes, caps the frame rate, registers
 * the UI panel managers under MainWindow and creates the ad, payment and web-view controller
 * singletons. Start then shows the background and logo images from the streaming path. It keeps
 * its own _instance beside the base-class mInstance, and clears the panel registrations on
 * destroy.
 */
using UnityEngine;
using System;
using System.Collections;
using GameCenterSDK;

public class MStartManager : MSingletonBehaviour<MStartManager> {

	/// <summary>
	/// Kept in step with the base class mInstance by Awake: getInstance uses this field, while
	/// SetLogoDisplay goes through mInstance.
	/// </summary>
	private static MStartManager _instance = null;
	private static UnityEngine.Object _lock = new UnityEngine.Object ();

	private GameObject UIMainWindow { get { return gameObject.GetFindChild("MainWindow"); } }
	private GameObject UIBackground { get { return gameObject.GetFindChild("MainBackdrop"); } }
	private GameObject UITextureLogo { get { return gameObject.GetFindChild("MainLogo"); } }

	/// <summary>
	/// 获取自己的实例
	/// </summary>
	public static MStartManager getInstance{
		get{
			// Lazily finds the scene object on first use; the property still returns null if none
			// exists.
			lock (_lock) {
				if (_instance == null) {
					_instance = FindObjectOfType (typeof(MStartManager)) as MStartManager;
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake() {
		if (_instance == null) {
			_instance = this;
			mInstance = this;
			UnityEngine.Object.DontDestroyOnLoad (gameObject);
		} else {
			if (this != _instance) {
				UnityEngine.Object.Destroy (gameObject);
			}
		}

		// vSyncCount must be 0, or Unity ignores targetFrameRate.
		Application.targetFrameRate = 45;
		QualitySettings.vSyncCount = 0;
		InitPrefabs ();

		// Creating these here puts the ad controllers in place before any caller uses their static
		// entry points.
		MSingletonBehaviour<MGlobalController>.CreateInstance ();
		MSingletonBehaviour<GoogleAdsController>.CreateInstance ();
		MSingletonBehaviour<TouTiaoController>.CreateInstance ();
		MSingletonBehaviour<MPaymentsURL>.CreateInstance ();
		MSingletonBehaviour<MWebViewOpenURL>.CreateInstance ();
	}

	private IEnumerator Start() {
		// load background & logo.
		if(null != UIBackground) {
			NGUITools.SetActive(UIBackground.gameObject, true);
			MWebImage.SetImage(UIBackground.gameObject, MPlatformPathUtils.GetStreamPath() + "Textures/", "Background.png", string.Empty, false, false);
		}

		if(null != UITextureLogo) {
			NGUITools.SetActive(UITextureLogo.gameObject, true);
			MWebImage.SetImage(UITextureLogo.gameObject, MPlatformPathUtils.GetStreamPath() + "Textures/", "Logo_Icon.png", string.Empty, false, false);
		}
		yield return null;
	}

	private void OnDestroy() {
		// Only the registered instance clears the shared panel managers; a destroyed duplicate
		// leaves them intact.
		if (_instance == this) {
			MessageTips.parent = null;
			MessageDialogWindow.parent = null;
			MessageWaiting.parent = null;
			MLoginManager.parent = null;
			MMainManager.parent = null;
			MQrcodeManager.parent = null;
		}
	}

	private void InitPrefabs() {
		// Each manager is created only when absent, so a later Awake keeps the ones already
		// registered.
		if (MessageTips.parent == null) {
			MessageTips.parent = new MTokenManager<MessageTips>(UIMainWindow, null, "Message/MessageTips", 0, true);
		}
		if (MessageDialogWindow.parent == null) {
			MessageDialogWindow.parent = new MTokenManager<MessageDialogWindow>(UIMainWindow, null, "Message/MessageDialog", 1, true);
		}
		if (MessageWaiting.parent == null) {
			MessageWaiting.parent = new MTokenManager<MessageWaiting>(UIMainWindow, null, "Message/MessageWaiting", 0, true);
		}
		if (MLoginManager.parent == null) {
			MLoginManager.parent = new MTokenManager<MLoginManager>(UIMainWindow, null, "Login/Panel_Login", 1, true);
		}
		if (MMainManager.parent == null) {
			MMainManager.parent = new MTokenManager<MMainManager>(UIMainWindow, null, "Main/Panel_Main", 1, true);
		}
		if (MQrcodeManager.parent == null) {
			MQrcodeManager.parent = new MTokenManager<MQrcodeManager>(UIMainWindow, null, "Qrcode/Panel_QrcodeScan", 1, true);
		}
	}

	protected virtual void SetLogoActive(bool nVisible) {
		if(null != UITextureLogo) {
			NGUITools.SetActive(UITextureLogo, nVisible);
		}
	}

	/// <summary>
	/// Does nothing before Awake has set mInstance.
	/// </summary>
	public static void SetLogoDisplay(bool mVisible) {
		if (mInstance != null) {
			mInstance.SetLogoActive (mVisible);
		}
	}
}
