// The example's calls mode: does the game code's part for the library parts that only game code calls,
// each call once, and prints what came back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraveRix.Electric.MidiCS;
using BraveRix.Electric.MidiCS.Events;
using BraveRix.Fishing3D;
using BraveRix.Fishing3D.View;
using GameCenterSDK;
using UnityEngine;

/// <summary>
/// Every call runs even when an earlier one gets no answer; Run returns 1 only when the login
/// window never shows.
/// </summary>
static class Calls
{
	/// <summary>
	/// args: calls PORT [UNIONID NICKNAME]. Starts the scene as the start mode does, waits for the
	/// login window, then makes the calls in order.
	/// </summary>
	public static int Run(string[] args)
	{
		// Defaults for the optional arguments; args[1], the port, has none, so fewer than two
		// arguments throw below.
		string unionId = args.Length > 2 ? args[2] : "u1001";
		string nickname = args.Length > 3 ? args[3] : "Player";
		Program.StartScene(args[1]);
		// The calls below all expect the login window; if RunUntil gives false within its limit of
		// 20, the run stops with exit code 1.
		if (!Program.RunUntil(() => MGlobalController.CurrentState == GameStates.STATE_LOGINWINDOW, 20))
		{
			Console.WriteLine("the login window did not show");
			return 1;
		}
		// Set before the three login calls, so the unionid, nickname and sex they print can be
		// compared with these values.
		AndroidPhone.SignedInAccount = new AndroidPhone.Account { UnionId = unionId, Nickname = nickname, Sex = 1 };
		MCallSDKFunction sdk = MCallSDKFunction.getInstance();
		MGlobalData data = MGlobalDefine.getInstance().MGameData;
		Func<MDataPlayerInfo, string> player = p => "unionid=" + p.UnionID + " nickname=" + p.Nickname + " sex=" + p.Sex;

		Answer<MDataPlayerInfo>("Call_SDKLogin", sdk.Call_SDKLogin, player);
		Answer<MDataPlayerInfo>("Call_WeiXinLogin", sdk.Call_WeiXinLogin, player);
		Answer<MDataPlayerInfo>("Call_QQLogin", sdk.Call_QQLogin, player);
		Answer<MDataMapInfo>("Call_StartLocation", sdk.Call_StartLocation,
			m => "longitude=" + m.Longitude + " latitude=" + m.Latitude + " city=" + m.City + " address=" + m.Address);
		// Share calls report success through the newest screenshot file rather than data of their
		// own.
		Answer("Call_NativeShare", cb => sdk.Call_NativeShare(cb, 1), Screenshot);
		Answer("Call_WeiXinShare", cb => sdk.Call_WeiXinShare(0, 1, 1, data.Net_SharingLinks, "title", "desc", "1", "2", cb), Screenshot);
		Answer("Call_SDKGotoMarket", cb => sdk.Call_SDKGotoMarket(cb), () => "award: " + data.GotoMarketAward);
		Answer("Call_WebPayValidate", sdk.Call_WebPayValidate, null);

		// No callback here, so the result is read from the WebViewObject that MPaymentsURL opens
		// on its own object.
		sdk.Call_WebPayments(1, unionId, 7, 600, "金币");
		Page("Call_WebPayments", MSingletonBehaviour<MPaymentsURL>.mInstance.GetComponent<WebViewObject>());
		sdk.Call_OpenWebURL(true, data.Net_SharingLinks);
		// The view is found by name; MOpenWebURL.Init names its instance after the prefab,
		// Panel_WebView.
		Page("Call_OpenWebURL", Program.FindActive("Panel_WebView").GetComponent<WebViewObject>());

		// Each ad source is loaded before it is shown or played; the int the show calls hand back
		// is printed as the agency.
		Answer("LoadGoogleAds", cb => GoogleAdsController.LoadGoogleAds(cb, 0), null);
		Answer<int>("ShowGoogleAds", cb => GoogleAdsController.ShowGoogleAds(cb, 0), n => "agency " + n);
		Answer("LoadTouTiaoAds", cb => TouTiaoController.LoadTouTiaoAds(cb, 0), null);
		Answer<int>("ShowTouTiaoAds", cb => TouTiaoController.ShowTouTiaoAds(cb, 0), n => "agency " + n);
		Answer("Call_SDKLoadAds", cb => sdk.Call_SDKLoadAds(cb, 0), null);
		Answer<int>("Call_SDKPlayAds", cb => sdk.Call_SDKPlayAds(cb, 0, 1), n => "agency " + n);
		Answer("Call_SDKCloseAds", cb => sdk.Call_SDKCloseAds(cb, 0), null);

		// Three shapes, two of them with transparent borders; each printed sprite rectangle shows
		// where that texture landed in the packed texture.
		UIAtlas atlas = MCreatAtlas.CreatAtlasFromTex(new List<Texture> { Tex("square", 16, 16, 0), Tex("wide", 32, 8, 2), Tex("tall", 8, 24, 1) });
		Texture packed = atlas.spriteMaterial.mainTexture;
		Console.WriteLine("CreatAtlasFromTex -> " + packed.width + "x" + packed.height + ": " + string.Join(", ",
			atlas.spriteList.Select(s => s.name + " (" + s.x + "," + s.y + " " + s.width + "x" + s.height + ")")));

		ObjectPoolEx pool = new ObjectPoolEx(Resources.Load("Fishing3D/Bubble") as GameObject);
		Bubble bubble = pool.Get<Bubble>();
		FishInfo info = new FishInfo { BubbleText = "Hello, " + nickname + "!", BubbleSound = "greeting" };
		bubble.Init(Vector3.zero, info);
		bubble.PlayVoice(info);
		Transform voices = LuaFramework.LuaHelper.GetAudioManager("Fishing3D").transform;
		// Voice counts as playing once the Fishing3D audio manager has a first child whose
		// AudioSource is playing, with 5 as the wait limit.
		bool playing = Program.RunUntil(() => voices.childCount > 0 && voices.GetChild(0).GetComponent<AudioSource>().isPlaying, 5);
		Fish fish = new Fish { ScreenPos = new Vector3(100, 200, 0) };
		// The fish moves by (40, 20) per frame, to (140,220), (180,240) and (220,260);
		// FrameRunner.Step advances one frame between updates.
		for (int i = 0; i < 3; i++)
		{
			fish.ScreenPos += new Vector3(40, 20, 0);
			bubble.Update(fish, Time.deltaTime);
			Console.WriteLine("Bubble -> \"" + bubble.PoolObject.transform.Find("BubbleLabel").GetComponent<UILabel>().text + "\" at "
				+ bubble.PoolObject.transform.position + " (fish at " + fish.ScreenPos + ")" + (i == 0 ? ", voice " + (playing ? voices.GetChild(0).GetComponent<AudioSource>().clip.name : "not playing") : ""));
			FrameRunner.Step();
		}

		string midi = Path.Combine(Application.persistentDataPath, "example.mid");
		// Format 1 with 96 ticks per quarter note, so each 96-tick note lasts one quarter; only
		// the melody track sets a tempo.
		MidiFile file = new MidiFile(1, 96, new List<MidiTrack> {
			new MidiTrack(new List<IMidiMessage> { new TrackName(0, "Melody"), new TempoEvent(0, 500000), new NoteOnEvent(0, 0, 60, 100), new NoteOffEvent(96, 0, 60, 0), new EndOfTrackEvent(0) }, 96, "Melody"),
			new MidiTrack(new List<IMidiMessage> { new TrackName(0, "Bass"), new NoteOnEvent(0, 1, 36, 90), new NoteOffEvent(96, 1, 36, 0), new EndOfTrackEvent(0) }, 96, "Bass") });
		// Stays null unless WriteSMF calls back, so an empty isDone() in the output means no
		// callback rather than false.
		bool? done = null;
		using (FileStream stream = File.Create(midi)) MidiFileWriter.WriteSMF(file, stream, ok => done = ok);
		Console.WriteLine("WriteSMF -> " + midi + " " + new FileInfo(midi).Length + " bytes, isDone(" + done + ")");
		return 0;
	}

	/// <summary>
	/// Prints the answer of a call with an error callback: the error text, else what ok says.
	/// </summary>
	static void Answer(string name, Action<Action<string>> call, Func<string> ok)
	{
		// "none" marks no answer yet; null means success, so any change ends the wait.
		string got = "none";
		call(e => got = e);
		bool came = Program.RunUntil(() => got != "none", 10);
		Console.WriteLine(name + " -> " + (!came ? "no answer" : got != null ? "error: " + got : ok == null ? "ok" : "ok, " + ok()));
	}

	/// <summary>
	/// Error and data arrive together and both are printed, e.g. "error: x, no data"; for int data
	/// is never null, so show always runs.
	/// </summary>
	static void Answer<T>(string name, Action<Action<string, T>> call, Func<T, string> show)
	{
		Tuple<string, T> got = null;
		call((e, d) => got = Tuple.Create(e, d));
		bool came = Program.RunUntil(() => got != null, 10);
		Console.WriteLine(name + " -> " + (!came ? "no answer" : (got.Item1 != null ? "error: " + got.Item1 + ", " : "ok, ") + (got.Item2 == null ? "no data" : show(got.Item2))));
	}

	static string Screenshot()
	{
		// Newest by write time among image*.png, so a call that saved no new screenshot still
		// reports an older one.
		FileInfo newest = new DirectoryInfo(MCaptureHelper.PICTUREPATH).GetFiles("image*.png").OrderBy(f => f.LastWriteTimeUtc).LastOrDefault();
		return newest == null ? "no screenshot" : "screenshot " + newest.FullName + " (" + newest.Length + " bytes)";
	}

	static void Page(string name, WebViewObject view)
	{
		bool loaded = Program.RunUntil(() => view.StatusCode != 0, 10);
		Console.WriteLine(name + " -> " + view.Url + (loaded ? " answered " + view.StatusCode : " no answer"));
	}

	/// <summary>
	/// An opaque w x h texture inside a transparent border of the given width.
	/// </summary>
	static Texture2D Tex(string name, int w, int h, int border)
	{
		// Example: Tex("wide", 32, 8, 2) gives a 36x12 texture with the opaque 32x8 block starting
		// at (2,2).
		Texture2D tex = new Texture2D(w + 2 * border, h + 2 * border);
		tex.name = name;
		// The new array is all zero, so every pixel outside the block stays transparent.
		Color32[] pixels = new Color32[tex.width * tex.height];
		for (int y = border; y < border + h; y++)
			for (int x = border; x < border + w; x++) pixels[y * tex.width + x] = new Color32(200, 120, 40, 255);
		tex.SetPixels32(pixels);
		return tex;
	}
}
