/*
 * Plays songs through a RhythmTool and a RhythmEventProvider on the same GameObject, exposing them
 * through static members that all go through one static instance set in Awake. LoadAudioClip
 * fetches a clip, from a zip or a URL, plus its rhythm data and preloads that data into
 * RhythmTool; only one load runs at a time, and a request made meanwhile is kept and started
 * afterwards in place of the finished load's callback. Init hands a clip to RhythmTool and runs
 * its done action when the SongLoaded event fires. Beats go to OnBeatHandle, and onsets that pass
 * a rank/strength filter go to OnSetHandle.
 */
using System;
using DG.Tweening;
using LuaFramework;
using UnityEngine;

namespace BraveRix.Electric
{
    public class MusicController : MonoBehaviour
    {
        /// <summary>
        /// Raised for every beat from RhythmEventProvider, without filtering.
        /// </summary>
        public static event Action<Beat> OnBeatHandle;
        public static event Action<OnsetType, Onset> OnSetHandle;

        /// <summary>
        /// Seconds that Play waits after RhythmTool's callback before running actionOnLatency; it
        /// is static, so a change applies to later Play calls.
        /// </summary>
        public static float latency = .125f;

        private RhythmTool rhythmTool;
        private RhythmEventProvider rhythmEvent;

        #region Audio Clip Loading

        /// <summary>
        /// One pending load request: a zip name and file for a local clip or an audio URL for a
        /// remote one, plus the rhythm URL and the callback to run once it loads.
        /// </summary>
        class WaitingClipInfo
        {
            public string zipName;
            public string fileName;
            public string urlAudio;
            public string urlRthm;
            public Action<AudioClip> actionOnLoad;

            private Boolean isRemoteClip;

            public WaitingClipInfo(string zipName, string fileName, string urlRthm, Action<AudioClip> actionOnLoad)
            {
                this.zipName = zipName;
                this.fileName = fileName;
                this.urlAudio = null;
                this.urlRthm = urlRthm;
                this.actionOnLoad = actionOnLoad;
                this.isRemoteClip = false;
            }

            public WaitingClipInfo(string urlAudio, string urlRthm, Action<AudioClip> actionOnLoad)
            {
                this.zipName = null;
                this.fileName = null;
                this.urlAudio = urlAudio;
                this.urlRthm = urlRthm;
                this.actionOnLoad = actionOnLoad;
                this.isRemoteClip = true;
            }

            public Boolean IsRemote()
            {
                return this.isRemoteClip;
            }

            /// <summary>
            /// Requests match only when both are local or both are remote and their identifying
            /// strings are equal. The callback is not compared, so the same clip requested with a
            /// different callback counts as the same request.
            /// </summary>
            public Boolean IsSame(WaitingClipInfo waiting)
            {
                if (isRemoteClip == waiting.isRemoteClip)
                {
                    if (isRemoteClip)
                    {
                        return this.urlAudio.Equals(waiting.urlAudio) && this.urlRthm.Equals(waiting.urlRthm);
                    }
                    else
                    {
                        return this.zipName.Equals(waiting.zipName) && this.fileName.Equals(waiting.fileName) && this.urlRthm.Equals(waiting.urlRthm);
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True from the start of LoadAudioClip until its rhythm data is preloaded; while it is
        /// set, new requests are queued instead of started.
        /// </summary>
        bool isLoadingClip = false;
        /// <summary>
        /// Holds only the latest queued request; a newer one overwrites it, so an older queued
        /// request is never loaded and its callback never runs.
        /// </summary>
        WaitingClipInfo lastWaitingClipInfo = null;

        /// <summary>
        /// Loads the clip from a zip through AudioManager, then its rhythm text through
        /// ResourceManager, preloads that into RhythmTool under the clip's name and passes the clip
        /// to actionOnLoad. Example: while A loads, B and then C are requested; lastWaitingClipInfo
        /// ends as C, A's callback is skipped when A finishes, C is loaded next and B is dropped.
        /// </summary>
        public static void LoadAudioClip(Action<AudioClip> actionOnLoad, string zipName, string fileName, string urlRthm)
        {
            if (!instance.isLoadingClip)
            {
                instance.isLoadingClip = true;

                // Any playing audio is stopped with a 0.001 s fade and pitch false before the new
                // clip loads.
                if (IsRealPlaying || IsFakePlaying)
                {
                    Stop(null, false, 0.001f);
                }

                audioManager.LoadAudioClipAsync(zipName, fileName, (audioClip) =>
                {
                    // A queued request for this same clip would only load it twice, so it is
                    // dropped here.
                    if (instance.lastWaitingClipInfo != null && instance.lastWaitingClipInfo.IsSame(new WaitingClipInfo(zipName, fileName, urlRthm, null)))
                    {
                        instance.lastWaitingClipInfo = null;
                    }

                    resourceManager.LoadTextAssetResource(urlRthm, (TextAssetBuffer textAssetBuffer) =>
                    {
                        instance.rhythmTool.PreLoadRthm(audioClip.name, textAssetBuffer.bytes);
                        // The flag is cleared before the queued load starts, so the call to
                        // LoadAudioClip made through LoadLastWaitingAudioClip begins a load
                        // instead of queueing itself again.
                        instance.isLoadingClip = false;
                        // A request queued during this load wins, and this clip's actionOnLoad is
                        // not called.
                        if (instance.lastWaitingClipInfo != null)
                        {
                            Debug.Log($"<color=red>skip zip: {zipName}, file: {fileName}</color>");
                            var waitingInfo = instance.lastWaitingClipInfo;
                            instance.lastWaitingClipInfo = null;
                            LoadLastWaitingAudioClip(waitingInfo);
                        }
                        else
                        {
                            actionOnLoad(audioClip);
                        }
                    });
                });
            }
            else
            {
                Debug.Log("<color=red>LoadAudioClip Local ING !!!</color>");
                instance.lastWaitingClipInfo = new WaitingClipInfo(zipName, fileName, urlRthm, actionOnLoad);
            }
        }

        /// <summary>
        /// Follows the same flow as the zip overload but loads the clip from urlAudio through
        /// ResourceManager. Both overloads share one flag and one queue, so a local request can be
        /// replaced by a remote one, and the other way round.
        /// </summary>
        public static void LoadAudioClip(Action<AudioClip> actionOnLoad, string urlAudio, string urlRthm)
        {
            if (!instance.isLoadingClip)
            {
                instance.isLoadingClip = true;

                if (IsRealPlaying || IsFakePlaying)
                {
                    Stop(null, false, 0.001f);
                }

                resourceManager.LoadAudioClipResource(urlAudio, (audioClip) =>
                {
                    if (instance.lastWaitingClipInfo != null && instance.lastWaitingClipInfo.IsSame(new WaitingClipInfo(urlAudio, urlRthm, null)))
                    {
                        instance.lastWaitingClipInfo = null;
                    }

                    resourceManager.LoadTextAssetResource(urlRthm, (TextAssetBuffer textAssetBuffer) =>
                    {
                        instance.rhythmTool.PreLoadRthm(audioClip.name, textAssetBuffer.bytes);
                        instance.isLoadingClip = false;
                        if (instance.lastWaitingClipInfo != null)
                        {
                            Debug.Log($"<color=red>skip url: {urlAudio} </color>");
                            var waitingInfo = instance.lastWaitingClipInfo;
                            instance.lastWaitingClipInfo = null;
                            LoadLastWaitingAudioClip(waitingInfo);
                        }
                        else
                        {
                            actionOnLoad(audioClip);
                        }
                    });
                });
            }
            else
            {
                Debug.Log("<color=red>LoadAudioClip Remote ING !!!</color>");
                instance.lastWaitingClipInfo = new WaitingClipInfo(urlAudio, urlRthm, actionOnLoad);
            }
        }

        static void LoadLastWaitingAudioClip(WaitingClipInfo info)
        {
            if (info.IsRemote())
            {
                Debug.Log($"<color=red>load url: {info.urlAudio} </color>");
                LoadAudioClip(info.actionOnLoad, info.urlAudio, info.urlRthm);
            }
            else
            {
                Debug.Log($"<color=red>load zip: {info.zipName}, file: {info.fileName}</color>");
                LoadAudioClip(info.actionOnLoad, info.zipName, info.fileName, info.urlRthm);
            }
        }
        #endregion

        #region Get Attribute 

        /// <summary>
        /// Looked up on every access; when the LuaHelper lookup throws, a warning is logged and
        /// null is returned.
        /// </summary>
        private static AudioManager audioManager
        {
            get
            {
                try
                {
                    return LuaHelper.GetAudioManager("Electric");
                }
                catch
                {
                    Debug.LogWarning("AudioManager is null!");
                    return null;
                }
            }

        }

        private static ResourceManager resourceManager
        {
            get
            {
                try
                {
                    return LuaHelper.GetResourceManager("Electric");
                }
                catch
                {
                    Debug.LogWarning("ResourceManager is null!");
                    return null;
                }
            }

        }

        /// <summary>
        /// Reads the real AudioSource's isPlaying each time and also stores it in the static
        /// isRealPlaying; returns false when there is no instance or RhythmTool.
        /// </summary>
        public static bool IsRealPlaying
        {
            get
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        isRealPlaying = instance.rhythmTool.audioSourceReal.isPlaying;
                        return isRealPlaying;
                    }
                }
                return false;
            }
        }

        public static bool IsFakePlaying
        {
            get
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        isFakePlaying = instance.rhythmTool.audioSourceFake.isPlaying;
                        return isFakePlaying;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Returns -1 when no instance or RhythmTool is available, while TimeReal returns 0 in the
        /// same case.
        /// </summary>
        public float TimeFake
        {
            get
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        return instance.rhythmTool.audioSourceFake.time;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// The setter does nothing when no RhythmTool is available.
        /// </summary>
        public bool SongIsLoaded
        {
            get
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        return instance.rhythmTool.songLoaded;
                    }
                }
                return false;
            }
            set
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        instance.rhythmTool.songLoaded = value;
                    }
                }
            }
        }

        public static float TimeReal
        {
            get
            {
                if (instance != null)
                {
                    if (instance.rhythmTool != null)
                    {
                        return instance.rhythmTool.audioSourceReal.time;
                    }
                }
                return 0f;
            }
        }
        #endregion


        #region CallBack Action

        /// <summary>
        /// Set by the most recent Awake. The static methods below dereference it, so they need a
        /// MusicController that has already awakened.
        /// </summary>
        private static MusicController instance { get; set; }

        /// <summary>
        /// Components not assigned in the Inspector are fetched from this GameObject before the
        /// handlers are subscribed to RhythmEventProvider.
        /// </summary>
        private void Awake()
        {
            instance = this;
            if (rhythmTool == null)
            {
                rhythmTool = GetComponent<RhythmTool>();
            }
            if (rhythmEvent == null)
            {
                rhythmEvent = GetComponent<RhythmEventProvider>();
            }

            rhythmEvent.SongLoaded += SongLoaded;
            rhythmEvent.SongEnded += SongEnded;
            rhythmEvent.OnBeat += OnBeat;
            rhythmEvent.OnSet += OnSet;
        }


        [Header("OnSet Config")]
        [SerializeField, Range(1f, 5f)] private float onSetMinRank = 3f;
        [SerializeField, Range(0f, 10f)] private float onSetMinStrength = 5f;
        [SerializeField, Range(5f, 20f)] private float onSetMaxStrength = 20f;
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so an onset passes when its rank is at least
        /// onSetMinRank or its strength lies between onSetMinStrength and onSetMaxStrength. With
        /// the defaults 3, 5 and 20: rank 2 with strength 8 passes on strength, rank 4 with
        /// strength 30 passes on rank, and rank 2 with strength 30 is dropped.
        /// </summary>
        private void OnSet(OnsetType type, Onset onset)
        {
            if (onset.rank >= onSetMinRank || onset.strength <= onSetMaxStrength && onset.strength >= onSetMinStrength)
            {
                if (OnSetHandle != null)
                    OnSetHandle(type, onset);
            }
        }

        private void OnBeat(Beat beat)
        {
            if (OnBeatHandle != null)
                OnBeatHandle(beat);
        }

        /// <summary>
        /// These change the live thresholds directly; Range attributes limit only Inspector edits,
        /// so out-of-range values are accepted here.
        /// </summary>
        public static void RankChanged(float value) { instance.onSetMinRank = value; }

        public static void MinStrengthChanged(float value) { instance.onSetMinStrength = value; }

        public static void MaxStrengthChanged(float value) { instance.onSetMaxStrength = value; }
        #endregion


        public AudioSource AudioSourceReal
        {
            get
            {
                return instance.rhythmTool.audioSourceReal;
            }
        }
        public AudioSource AudioSourceFake
        {
            get
            {
                return instance.rhythmTool.audioSourceFake;
            }
        }


        /// <summary>
        /// Wraps actionOnDone so that when the song finishes loading, autoPlay first starts
        /// playback from 0 with a 0.5 s fade and the given loop flag, and then actionOnDone runs.
        /// The private Init gets a 0.25 s fade.
        /// </summary>
        public static void Init(Action actionOnDone, AudioClip clip,
                                bool autoPlay = true, bool loop = true, bool preAnalyze = true, bool cacheAnalysis = true)
        {
            instance.Init(() =>
            {
                if (autoPlay)
                    Play(0, loop, 0.5f);
                if (actionOnDone != null)
                    actionOnDone();
            }, clip, 0.25f, preAnalyze, cacheAnalysis);
        }

        /// <summary>
        /// An empty clip name is only logged, and loading continues. SongIsLoaded is cleared and
        /// the done action stored before RhythmTool.Init, and SongLoaded runs it later; a second
        /// Init before then replaces the stored action.
        /// </summary>
        private void Init(Action actionOnDone, AudioClip clip,
                         float fadeTime = 0.25f, bool preAnalyze = true, bool cacheAnalysis = true)
        {
            if (string.IsNullOrEmpty(clip.name))
            {
                Debug.LogError("[ERROR] Audio clip name is null or empty!!!");
            }

            audioClip = clip;
            SongIsLoaded = false;
            onSongLoaded = actionOnDone;
            rhythmTool.Init(audioClip, fadeTime, true, preAnalyze, cacheAnalysis);
        }


        AudioClip audioClip;
        System.Action onSongLoaded;
        /// <summary>
        /// Assigned by callers; SongEnded invokes it when RhythmEventProvider reports that the song
        /// has ended.
        /// </summary>
        public System.Action onSongEnd;
        void SongLoaded()
        {
            if (onSongLoaded != null)
                onSongLoaded();
        }

        void SongEnded()
        {
            if (onSongEnd != null)
                onSongEnd();
        }


        static bool isRealPlaying = false;
        static bool isFakePlaying = false;


        /// <summary>
        /// When RhythmTool invokes its callback, DOVirtual.DelayedCall waits latency seconds before
        /// actionOnLatency runs. The argument after time is 1 when
        /// AudioManager.GetMusicSwitchState() is true and 0 otherwise.
        /// </summary>
        public static void Play(float time = 0, bool loop = false, float fadeTime = .5f, float delayRealAudio = 0f, TweenCallback actionOnLatency = null)
        {
            instance.rhythmTool.Play((a) =>
            {
                DOVirtual.DelayedCall(latency, () =>
                {
                    if (actionOnLatency != null)
                        actionOnLatency();
                });
            }, loop, time, AudioManager.GetMusicSwitchState() ? 1 : 0, fadeTime, delayRealAudio);
        }

        /// <summary>
        /// LoadAudioClip calls this with pitch false and a 0.001 s fade instead of these defaults.
        /// </summary>
        public static void Stop(Action actionOnDone, bool pitch = true, float fadeTime = 1.5f)
        {
            instance.rhythmTool.Stop(actionOnDone, pitch, fadeTime);
        }

        public static void Pause(bool pause)
        {
            if (pause)
                instance.rhythmTool.Pause();
            else
                instance.rhythmTool.UnPause();
        }



        public static void SetPitch(float pitch, float timeAnim = 0, TweenCallback<float> onUpdate = null)
        {
            instance.rhythmTool.SetPitch(pitch, timeAnim, onUpdate);
        }

        public static bool IsLoadingAudioClip()
        {
            return instance.isLoadingClip;
        }
    }
}
