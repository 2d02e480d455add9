using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaFramework
{
	/// <summary>
	/// Music and sounds of one game (LuaHelper makes one per game). A clip is named by zipName + fileName
	/// and read through the game's ResourceManager: from "zipName.zip", entry "fileName.wav" (zip mode), or
	/// from the loose file "zipName/fileName.wav" (default). Forms with a single name use the folder "Audio".
	/// PlayMusic / PlaySound return an id at once; the source starts when its clip has loaded.
	/// There is one music channel: new music stops the old one. Switches and volumes are static, shared by
	/// the managers of all games; a switch off mutes, a volume scales what plays (times its fade factor).
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		public const string DefaultZipName = "Audio";

		static bool mMusicOn = true, mSoundOn = true;
		static float mMusicVolume = 1f, mSoundVolume = 1f;
		static readonly List<AudioManager> mManagers = new List<AudioManager>();

		class AudioItem
		{
			public int id;
			public string name;
			public bool isMusic, paused;
			public AudioSource source;
			public float fade = 1f, fadeFrom, fadeTo, fadeTime, fadeElapsed;
		}

		ResourceManager mResourceManager;
		bool mLoadFromZip;
		int mNextID, mMusicID = -1;
		readonly Dictionary<int, AudioItem> mItems = new Dictionary<int, AudioItem>();
		readonly Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

		#region 开关与音量（所有游戏共用）

		/// <summary>1 turns music on, 0 off.</summary>
		public static void MusicOnOff(int onOff) { SetMusicSwitchState(onOff != 0); }
		public static void SoundOnOff(int onOff) { SetSoundSwitchState(onOff != 0); }
		public static bool GetMusicSwitchState() { return mMusicOn; }
		public static void SetMusicSwitchState(bool on) { mMusicOn = on; ApplyAll(); }
		public static bool GetSoundSwitchState() { return mSoundOn; }
		public static void SetSoundSwitchState(bool on) { mSoundOn = on; ApplyAll(); }
		public static float GetMusicVolume() { return mMusicVolume; }
		public static void SetMusicVolume(float volume) { mMusicVolume = Mathf.Clamp01(volume); ApplyAll(); }
		public static float GetSoundVolume() { return mSoundVolume; }
		public static void SetSoundVolume(float volume) { mSoundVolume = Mathf.Clamp01(volume); ApplyAll(); }

		static void ApplyAll()
		{
			mManagers.RemoveAll(m => m == null);
			foreach (AudioManager m in mManagers)
				foreach (AudioItem item in m.mItems.Values)
					Apply(item);
		}

		static void Apply(AudioItem item)
		{
			item.source.mute = !(item.isMusic ? mMusicOn : mSoundOn);
			item.source.volume = (item.isMusic ? mMusicVolume : mSoundVolume) * item.fade;
		}
		#endregion

		void Awake()
		{
			mManagers.Add(this);
		}

		public void Initialize(ResourceManager resourceManager)
		{
			mResourceManager = resourceManager;
		}

		/// <summary>true: clips from the game's zip archives; false (default): from loose files.</summary>
		public void SetAudioLoadingMode(bool loadFromZip)
		{
			mLoadFromZip = loadFromZip;
		}

		/// <summary>Id of the music playing (or loading); -1 when there is none.</summary>
		public int GetMusicID()
		{
			return mMusicID;
		}

		public int PlayMusic(string fileName) { return Play(true, DefaultZipName, fileName, true, null, 0f, 0f); }
		public int PlayMusic(string zipName, string fileName) { return Play(true, zipName, fileName, true, null, 0f, 0f); }
		public int PlayMusic(string fileName, bool loop) { return Play(true, DefaultZipName, fileName, loop, null, 0f, 0f); }
		public int PlayMusic(string zipName, string fileName, bool loop) { return Play(true, zipName, fileName, loop, null, 0f, 0f); }
		public int PlayMusic(string fileName, Vector3 position, float minDistance, float maxDistance, bool loop) { return Play(true, DefaultZipName, fileName, loop, position, minDistance, maxDistance); }
		public int PlayMusic(string zipName, string fileName, Vector3 position, float minDistance, float maxDistance, bool loop) { return Play(true, zipName, fileName, loop, position, minDistance, maxDistance); }

		public int PlaySound(string zipName, string fileName) { return Play(false, zipName, fileName, false, null, 0f, 0f); }
		public int PlaySound(string zipName, string fileName, Vector3 position) { return Play(false, zipName, fileName, false, position, 1f, 500f); }
		public int PlaySound(string fileName, Vector3 position, float minDistance, float maxDistance, bool loop) { return Play(false, DefaultZipName, fileName, loop, position, minDistance, maxDistance); }
		public int PlaySound(string zipName, string fileName, Vector3 position, float minDistance, float maxDistance, bool loop) { return Play(false, zipName, fileName, loop, position, minDistance, maxDistance); }

		/// <summary>Each play gets its own AudioSource on a child object; a position makes it a 3D source.</summary>
		int Play(bool isMusic, string zipName, string fileName, bool loop, Vector3? position, float minDistance, float maxDistance)
		{
			if (isMusic && mMusicID >= 0)
				Stop(mMusicID);
			GameObject go = new GameObject(fileName);
			go.transform.SetParent(transform, false);
			AudioItem item = new AudioItem { id = ++mNextID, name = fileName, isMusic = isMusic, source = go.AddComponent<AudioSource>() };
			item.source.playOnAwake = false;
			item.source.loop = loop;
			if (position.HasValue)
			{
				go.transform.position = position.Value;
				item.source.spatialBlend = 1f;
				item.source.minDistance = minDistance;
				item.source.maxDistance = maxDistance;
			}
			mItems[item.id] = item;
			if (isMusic)
				mMusicID = item.id;
			Apply(item);
			LoadAudioClipAsync(zipName, fileName, (clip) =>
			{
				if (!mItems.ContainsKey(item.id))		// 加载期间已被停止
					return;
				if (clip == null)
				{
					Stop(item.id);
					return;
				}
				item.source.clip = clip;
				item.source.Play();
				if (item.paused)
					item.source.Pause();
			});
			return item.id;
		}

		/// <summary>Loads (or takes from the cache) clip fileName of zipName; onLoad gets null on failure.</summary>
		public void LoadAudioClipAsync(string zipName, string fileName, Action<AudioClip> onLoad)
		{
			string key = zipName + "/" + fileName;
			AudioClip clip;
			if (mClips.TryGetValue(key, out clip))
			{
				onLoad(clip);
				return;
			}
			string file = Path.HasExtension(fileName) ? fileName : fileName + ".wav";
			Action<AudioClip> done = (c) =>
			{
				if (c != null)
					mClips[key] = c;
				onLoad(c);
			};
			if (mLoadFromZip)
				mResourceManager.LoadZipAudioClip(zipName + ".zip", file, done);
			else
				mResourceManager.LoadAudioClipResource(zipName + "/" + file, done);
		}

		/// <summary>Fades the volume factor of audioID from its current value to targetVol over overTime seconds.</summary>
		public void FadeOut(int audioID, float targetVol, float overTime)
		{
			AudioItem item;
			if (mItems.TryGetValue(audioID, out item))
				FadeIn(audioID, item.fade, targetVol, overTime);
		}

		/// <summary>Fades the volume factor of audioID from srcVol to targetVol over overTime seconds.</summary>
		public void FadeIn(int audioID, float srcVol, float targetVol, float overTime)
		{
			AudioItem item;
			if (!mItems.TryGetValue(audioID, out item))
				return;
			item.fadeFrom = srcVol;
			item.fadeTo = targetVol;
			item.fadeTime = overTime;
			item.fadeElapsed = 0f;
			item.fade = overTime > 0f ? srcVol : targetVol;
			Apply(item);
		}

		public void Pause(int audioID)
		{
			AudioItem item;
			if (mItems.TryGetValue(audioID, out item))
			{
				item.paused = true;
				item.source.Pause();
			}
		}

		public void UnPause(int audioID)
		{
			AudioItem item;
			if (mItems.TryGetValue(audioID, out item))
			{
				item.paused = false;
				item.source.UnPause();
			}
		}

		public void PauseAll()
		{
			foreach (int id in new List<int>(mItems.Keys))
				Pause(id);
		}

		public void UnPauseAll()
		{
			foreach (int id in new List<int>(mItems.Keys))
				UnPause(id);
		}

		public void Stop(int audioID)
		{
			AudioItem item;
			if (!mItems.Remove(audioID, out item))
				return;
			if (audioID == mMusicID)
				mMusicID = -1;
			item.source.Stop();
			Destroy(item.source.gameObject);
		}

		/// <summary>Stops every audio whose file name is name.</summary>
		public void Stop(string name)
		{
			StopWhere((item) => item.name == name);
		}

		public void StopByPrefix(string prefix)
		{
			StopWhere((item) => item.name.StartsWith(prefix, StringComparison.Ordinal));
		}

		public void StopAll()
		{
			StopWhere((item) => true);
		}

		void StopWhere(Predicate<AudioItem> match)
		{
			foreach (AudioItem item in new List<AudioItem>(mItems.Values))
				if (match(item))
					Stop(item.id);
		}

		/// <summary>Runs the fades and drops sounds that have played to their end.</summary>
		void Update()
		{
			foreach (AudioItem item in new List<AudioItem>(mItems.Values))
			{
				if (item.fadeTime > 0f)
				{
					item.fadeElapsed += Time.deltaTime;
					item.fade = Mathf.Lerp(item.fadeFrom, item.fadeTo, item.fadeElapsed / item.fadeTime);
					if (item.fadeElapsed >= item.fadeTime)
						item.fadeTime = 0f;
					Apply(item);
				}
				if (item.source.clip != null && !item.paused && !item.source.isPlaying)
					Stop(item.id);
			}
		}
	}
}
