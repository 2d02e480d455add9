using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LuaFramework;
using LuaInterface;
using UnityEngine;

namespace BraveRix.Electric
{
    /// <summary>
    /// Static front of the Electric game for Lua (BraveRix_Electric_HelperWrap): configs, stage,
    /// pause, player touch and music. Files go through the "Electric" ResourceManager.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// One music info entry: the stage's audio (WAV) and rhythm text URLs. A relative URL is
        /// taken relative to the music info file itself.
        /// </summary>
        [Serializable]
        public class MusicInfo
        {
            public int stageId;
            public string audioUrl;
            public string rhythmUrl;
        }

        [Serializable]
        public class MusicInfoList
        {
            public MusicInfo[] musics;
        }

        [Serializable]
        public class StageInfo
        {
            public int stageId;
        }

        [Serializable]
        public class StageInfoList
        {
            public StageInfo[] stages;
        }

        public const string MusicInfoFile = "ElectricMusicInfo.json";
        public const string StageInfoFile = "StageInfo.json";
        /// <summary>
        /// The child of the stage prefab whose transform is characterTrans.
        /// </summary>
        public const string CharacterName = "Character";

        static Dictionary<int, MusicInfo> musicInfos = new Dictionary<int, MusicInfo>();
        static Dictionary<int, StageInfo> stageInfos = new Dictionary<int, StageInfo>();
        static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        static Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();
        static Dictionary<uint, Listener> listeners = new Dictionary<uint, Listener>();
        static uint lastListenerId = 0;
        static int loadingStageId = -1;
        static GameObject musicObject;
        static GameObject stage;
        static Transform character;

        static ResourceManager resourceManager
        {
            get { return LuaHelper.GetResourceManager("Electric"); }
        }

        #region Configs and Stage

        /// <summary>
        /// Reads musicInfoRoot/ElectricMusicInfo.json and stageInfoRoot/StageInfo.json (a root is a
        /// folder under the game folder or an http URL), keeps them by stage id, then calls complete.
        /// </summary>
        public static void LoadConfigs(string musicInfoRoot, string stageInfoRoot, LuaFunction complete)
        {
            string musicUrl = musicInfoRoot.TrimEnd('/') + "/" + MusicInfoFile;
            resourceManager.LoadTextAssetResource(musicUrl, (musicText) =>
            {
                musicInfos = new Dictionary<int, MusicInfo>();
                if (musicText != null)
                {
                    Uri baseUri = new Uri(AbsoluteUrl(musicUrl));
                    foreach (MusicInfo info in JsonUtility.FromJson<MusicInfoList>(Text(musicText)).musics)
                    {
                        info.audioUrl = new Uri(baseUri, info.audioUrl).AbsoluteUri;
                        info.rhythmUrl = new Uri(baseUri, info.rhythmUrl).AbsoluteUri;
                        musicInfos[info.stageId] = info;
                    }
                }

                resourceManager.LoadTextAssetResource(stageInfoRoot.TrimEnd('/') + "/" + StageInfoFile, (stageText) =>
                {
                    stageInfos = new Dictionary<int, StageInfo>();
                    if (stageText != null)
                    {
                        foreach (StageInfo info in JsonUtility.FromJson<StageInfoList>(Text(stageText)).stages)
                            stageInfos[info.stageId] = info;
                    }
                    if (complete != null)
                        complete.Call();
                });
            });
        }

        /// <summary>
        /// An http(s) or file URL as it is; a relative one as the file URL of that path under the
        /// game folder.
        /// </summary>
        static string AbsoluteUrl(string url)
        {
            if (url.Contains("://"))
                return url;
            return new Uri(Path.GetFullPath(Path.Combine(resourceManager.GameFolder, url))).AbsoluteUri;
        }

        static string Text(TextAssetBuffer buffer)
        {
            return System.Text.Encoding.UTF8.GetString(buffer.bytes).TrimStart('\uFEFF');
        }

        /// <summary>
        /// Opens bundlesFolder/bundleName (relative to the game folder unless rooted; kept open until
        /// Unload), instantiates its prefab prefabName as the stage in place of any earlier one, then
        /// calls complete. Without the bundle or prefab there is no stage.
        /// </summary>
        public static void LoadStage(string bundlesFolder, int stageId, string prefabName, string bundleName, LuaFunction complete)
        {
            DestroyStage();
            string path = Path.Combine(resourceManager.GameFolder, bundlesFolder, bundleName);
            AssetBundle bundle;
            if (!bundles.TryGetValue(path, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(path);
                if (bundle != null)
                    bundles[path] = bundle;
            }

            GameObject prefab = bundle != null ? bundle.LoadAsset<GameObject>(prefabName) : null;
            if (prefab != null)
            {
                stage = UnityEngine.Object.Instantiate(prefab);
                stage.name = prefabName + "_" + stageId;
                character = stage.transform.Find(CharacterName);
            }
            else
            {
                Debug.LogError($"[Electric] no stage prefab {prefabName} in {path}");
            }
            if (complete != null)
                complete.Call();
        }

        public static void DestroyStage()
        {
            if (stage != null)
                UnityEngine.Object.Destroy(stage);
            stage = null;
            character = null;
        }

        /// <summary>
        /// The stage's Character child; null without a stage.
        /// </summary>
        public static Transform characterTrans
        {
            get { return stage != null ? character : null; }
        }

        /// <summary>
        /// Stops the music at once and drops the stage, configs, bundles, loaded clips and listeners.
        /// </summary>
        public static void Unload()
        {
            if (musicObject != null && (MusicController.IsRealPlaying || MusicController.IsFakePlaying))
                MusicController.Stop(null, false, 0.001f);
            foreach (uint id in new List<uint>(listeners.Keys))
                MusicRemoveListener(id);
            DestroyStage();
            foreach (AssetBundle bundle in bundles.Values)
                bundle.Unload(true);
            bundles.Clear();
            musicInfos.Clear();
            stageInfos.Clear();
            clips.Clear();
        }
        #endregion

        #region Pause and Touch

        public static void GamePause()
        {
            Time.timeScale = 0f;
            if (musicObject != null)
                MusicController.Pause(true);
        }

        public static void GameResume()
        {
            Time.timeScale = 1f;
            if (musicObject != null)
                MusicController.Pause(false);
        }

        static bool easyTouchEnabled = true;
        static bool playerTouchEnabled = false;
        static bool playerTouchIsEasyTouch = true;
        static LuaTable player;
        static GameObject touchObject;

        /// <summary>
        /// Reads Input's touches every frame and hands them to the attached Lua table.
        /// </summary>
        class TouchForwarder : MonoBehaviour
        {
            void Update()
            {
                if (player == null || !playerTouchEnabled || playerTouchIsEasyTouch && !easyTouchEnabled)
                    return;
                foreach (Touch touch in Input.touches)
                    player.Call("OnTouch", touch.phase.ToString(), touch.position.x, touch.position.y, touch.fingerId);
            }
        }

        public static void EnableEasyTouch(bool value)
        {
            easyTouchEnabled = value;
        }

        /// <summary>
        /// Turns player touch on or off. An EasyTouch player touch also needs EasyTouch enabled.
        /// </summary>
        public static void EnablePlayerTouch(bool value, bool isEasyTouch)
        {
            playerTouchEnabled = value;
            playerTouchIsEasyTouch = isEasyTouch;
        }

        /// <summary>
        /// While player touch is on, each touch of a frame calls
        /// listener:OnTouch(phase, x, y, fingerId), phase being a TouchPhase name ("Began", ...).
        /// </summary>
        public static void PlayerAttachLua(LuaTable listener)
        {
            player = listener;
            if (touchObject == null)
            {
                touchObject = new GameObject("ElectricTouch");
                UnityEngine.Object.DontDestroyOnLoad(touchObject);
                touchObject.AddComponent<TouchForwarder>();
            }
        }

        public static void PlayerDeattachLua()
        {
            player = null;
        }
        #endregion

        #region Music

        /// <summary>
        /// Makes the GameObject with RhythmTool, RhythmEventProvider and MusicController once (again
        /// after it was destroyed). MusicController's Awake needs the other two.
        /// </summary>
        static void EnsureMusic()
        {
            if (musicObject != null)
                return;
            musicObject = new GameObject("ElectricMusic");
            UnityEngine.Object.DontDestroyOnLoad(musicObject);
            musicObject.AddComponent<RhythmTool>();
            musicObject.AddComponent<RhythmEventProvider>();
            musicObject.AddComponent<MusicController>();
        }

        class Listener
        {
            public Action<OnsetType, Onset> onset;
            public Action<Beat> beat;
        }

        /// <summary>
        /// onsetHandler(type, time, rank, strength) gets the onsets passing the onset filter,
        /// electricEventHandler(index, time, bpm) gets the beats. Returns the id for
        /// MusicRemoveListener.
        /// </summary>
        public static uint MusicAddListener(LuaFunction onsetHandler, LuaFunction electricEventHandler)
        {
            Listener listener = new Listener();
            listener.onset = (type, onset) => onsetHandler.Call(type.ToString(), onset.time, onset.rank, onset.strength);
            listener.beat = (beat) => electricEventHandler.Call(beat.index, beat.time, beat.bpm);
            MusicController.OnSetHandle += listener.onset;
            MusicController.OnBeatHandle += listener.beat;
            listeners[++lastListenerId] = listener;
            return lastListenerId;
        }

        public static void MusicRemoveListener(uint id)
        {
            Listener listener;
            if (listeners.TryGetValue(id, out listener))
            {
                MusicController.OnSetHandle -= listener.onset;
                MusicController.OnBeatHandle -= listener.beat;
                listeners.Remove(id);
            }
        }

        public static void MusicSetOnsetConfig(float rank, float minStrength, float maxStrength)
        {
            EnsureMusic();
            MusicController.RankChanged(rank);
            MusicController.MinStrengthChanged(minStrength);
            MusicController.MaxStrengthChanged(maxStrength);
        }

        /// <summary>
        /// Whether the stage's audio is already in the ResourceManager's cache.
        /// </summary>
        public static bool MusicHasLocalCache(int stageId)
        {
            MusicInfo info;
            return musicInfos.TryGetValue(stageId, out info) && resourceManager.HasCache(info.audioUrl);
        }

        /// <summary>
        /// True while a load runs and the latest MusicLoad asked for this stage.
        /// </summary>
        public static bool MusicIsLoading(int stageId)
        {
            return musicObject != null && MusicController.IsLoadingAudioClip() && loadingStageId == stageId;
        }

        /// <summary>
        /// Loads the stage's clip and rhythm through MusicController's queue: process gets 0 at
        /// once and 1 when loaded, then onComplete runs. False for a stage without music info.
        /// </summary>
        public static bool MusicLoad(int stageId, LuaFunction process, LuaFunction onComplete)
        {
            return Load(stageId, process, () =>
            {
                if (onComplete != null)
                    onComplete.Call();
            });
        }

        static bool Load(int stageId, LuaFunction process, Action onLoaded)
        {
            MusicInfo info;
            if (!musicInfos.TryGetValue(stageId, out info))
            {
                Debug.LogError($"[Electric] no music info for stage {stageId}");
                return false;
            }
            EnsureMusic();
            loadingStageId = stageId;
            if (process != null)
                process.Call(0f);
            MusicController.LoadAudioClip((clip) =>
            {
                clips[stageId] = clip;
                if (process != null)
                    process.Call(1f);
                onLoaded();
            }, info.audioUrl, info.rhythmUrl);
            return true;
        }

        /// <summary>
        /// Plays the loaded clip of the stage: MusicController.Init without auto play, then
        /// MusicController.Play(offsetTime, immediately, seekTime, factorSpeed, completeFrame).
        /// </summary>
        public static void MusicPlay(int stageId, float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame)
        {
            AudioClip clip;
            if (!clips.TryGetValue(stageId, out clip))
            {
                Debug.LogError($"[Electric] music of stage {stageId} is not loaded");
                return;
            }
            EnsureMusic();
            MusicController.Init(() => MusicPlayDefault(offsetTime, immediately, seekTime, factorSpeed, completeFrame), clip, false);
        }

        /// <summary>
        /// MusicLoad(stageId, process, onComplete), then MusicPlay with the other arguments.
        /// </summary>
        public static void MusicPlay(LuaFunction process, LuaFunction onComplete, int stageId, float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame)
        {
            Load(stageId, process, () =>
            {
                if (onComplete != null)
                    onComplete.Call();
                MusicPlay(stageId, offsetTime, immediately, seekTime, factorSpeed, completeFrame);
            });
        }

        /// <summary>
        /// Plays the current clip again: MusicController.Play with these arguments in order.
        /// </summary>
        public static void MusicPlayDefault(float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame)
        {
            EnsureMusic();
            MusicController.Play(offsetTime, immediately, seekTime, factorSpeed, completeFrame == null ? null : (TweenCallback)(() => completeFrame.Call()));
        }

        public static void MusicStop(LuaFunction onComplete, bool immediately, float fadeTime)
        {
            EnsureMusic();
            MusicController.Stop(onComplete == null ? null : (Action)(() => onComplete.Call()), immediately, fadeTime);
        }

        public static void MusicPause(bool pause)
        {
            EnsureMusic();
            MusicController.Pause(pause);
        }

        /// <summary>
        /// onComplete gets each pitch set (MusicController.SetPitch's onUpdate).
        /// </summary>
        public static void MusicSetPitch(float pitch, float duration, LuaFunction onComplete)
        {
            EnsureMusic();
            MusicController.SetPitch(pitch, duration, onComplete == null ? null : (TweenCallback<float>)((value) => onComplete.Call(value)));
        }
        #endregion
    }
}
