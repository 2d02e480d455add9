// Stand-in for the RhythmTool analysis plug-in: plays a clip on two sources and raises preloaded beats and onsets as it plays.
// Rhythm text (PreLoadRthm, UTF-8), one entry a line, numbers with '.' decimals, '#' starts a comment, blank lines skipped:
//   beat <time> <bpm>                        e.g.  beat 0.5 120
//   onset <time> <type> <rank> <strength>    e.g.  onset 0.75 Low 4 6.5     (type: an OnsetType name)
// Times are seconds from the clip's start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;

public enum OnsetType { All, Low, Mid, High }

public class Beat
{
	public float time, bpm;
	public int index;   // place among the song's beats, from 0
}

public class Onset
{
	public float time, strength;
	public int rank;
}

public class RhythmEventProvider : MonoBehaviour
{
	public event Action SongLoaded, SongEnded;
	public event Action<Beat> OnBeat;
	public event Action<OnsetType, Onset> OnSet;

	internal void RaiseSongLoaded() { if (SongLoaded != null) SongLoaded(); }
	internal void RaiseSongEnded() { if (SongEnded != null) SongEnded(); }
	internal void RaiseBeat(Beat beat) { if (OnBeat != null) OnBeat(beat); }
	internal void RaiseOnset(OnsetType type, Onset onset) { if (OnSet != null) OnSet(type, onset); }
}

public class RhythmTool : MonoBehaviour
{
	class Entry { public float time; public Beat beat; public OnsetType type; public Onset onset; }

	public AudioSource audioSourceReal, audioSourceFake;
	public bool songLoaded;

	readonly Dictionary<string, List<Entry>> songs = new Dictionary<string, List<Entry>>();
	List<Entry> entries = new List<Entry>();
	int next, loadId;            // next entry to raise; which Init is current
	float lastTime;
	bool playing, paused;
	Tween fadeTween, pitchTween;

	void Awake()
	{
		if (audioSourceReal == null) audioSourceReal = NewSource();
		if (audioSourceFake == null) audioSourceFake = NewSource();
	}

	AudioSource NewSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}

	public void PreLoadRthm(string name, byte[] bytes)
	{
		List<Entry> list = new List<Entry>();
		foreach (string raw in Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n'))
		{
			int hash = raw.IndexOf('#');
			string[] f = (hash >= 0 ? raw.Substring(0, hash) : raw).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 0) continue;
			float time = Num(f[1]);
			if (f[0] == "beat") list.Add(new Entry { time = time, beat = new Beat { time = time, bpm = Num(f[2]) } });
			else if (f[0] == "onset")
				list.Add(new Entry { time = time, type = (OnsetType)Enum.Parse(typeof(OnsetType), f[2], true), onset = new Onset { time = time, rank = int.Parse(f[3], CultureInfo.InvariantCulture), strength = Num(f[4]) } });
			else throw new FormatException("Rhythm line not understood: " + raw);
		}
		list = list.OrderBy(e => e.time).ToList();
		int index = 0;
		foreach (Entry e in list) if (e.beat != null) e.beat.index = index++;
		songs[name] = list;
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Stops what plays, takes the clip and its preloaded rhythm (none when not preloaded), reports SongLoaded on the next frame.
	// fadeTime and the three flags have no effect in the stand-in.
	public void Init(AudioClip clip, float fadeTime, bool flag, bool preAnalyze, bool cacheAnalysis)
	{
		KillTweens();
		Sources(s => { s.Stop(); s.clip = clip; });
		playing = false;
		songLoaded = false;
		if (!songs.TryGetValue(clip.name, out entries)) entries = new List<Entry>();
		int id = ++loadId;
		FrameRunner.Post(() =>
		{
			if (this == null || id != loadId) return;
			songLoaded = true;
			RhythmEventProvider provider = GetComponent<RhythmEventProvider>();
			if (provider != null) provider.RaiseSongLoaded();
		});
	}

	// Plays both sources from `time`, fading in over fadeTime; the real one is muted when musicOn is 0 and starts
	// delayRealAudio seconds later. callback gets `time`.
	public void Play(Action<float> callback, bool loop, float time, int musicOn, float fadeTime, float delayRealAudio)
	{
		KillTweens();
		Sources(s => { s.Stop(); s.loop = loop; s.time = time; });
		audioSourceReal.mute = musicOn == 0;
		audioSourceFake.Play();
		if (delayRealAudio > 0f) audioSourceReal.PlayDelayed(delayRealAudio); else audioSourceReal.Play();
		SetVolume(0f);
		fadeTween = DOVirtual.Float(0f, 1f, fadeTime, SetVolume);
		next = entries.FindIndex(e => e.time >= time);
		if (next < 0) next = entries.Count;
		lastTime = time;
		playing = true;
		paused = false;
		if (callback != null) callback(time);
	}

	// Fades out over fadeTime (ramping the pitch down too when `pitch`), then stops both and calls onDone.
	public void Stop(Action onDone, bool pitch, float fadeTime)
	{
		KillTweens();
		float volume = audioSourceReal.volume, startPitch = audioSourceReal.pitch;
		fadeTween = DOVirtual.Float(1f, 0f, fadeTime, k => { SetVolume(volume * k); if (pitch) SetPitchNow(startPitch * k); });
		fadeTween.onComplete = () =>
		{
			Sources(s => s.Stop());
			playing = false;
			SetVolume(volume);
			SetPitchNow(startPitch);
			if (onDone != null) onDone();
		};
	}

	public void Pause() { paused = true; Sources(s => s.Pause()); }
	public void UnPause() { paused = false; Sources(s => s.UnPause()); }

	// Sets the pitch of both sources, at once or over `time` seconds; onUpdate gets each pitch set.
	public void SetPitch(float pitch, float time, TweenCallback<float> onUpdate)
	{
		if (pitchTween != null) pitchTween.Kill();
		TweenCallback<float> set = p => { SetPitchNow(p); if (onUpdate != null) onUpdate(p); };
		if (time > 0f) pitchTween = DOVirtual.Float(audioSourceReal.pitch, pitch, time, set);
		else set(pitch);
	}

	// After the sources have moved this frame: raises the entries the real source's time has passed, SongEnded at the end.
	void LateUpdate()
	{
		if (!playing || paused) return;
		bool ended = !audioSourceReal.isPlaying;
		float now = ended ? float.MaxValue : audioSourceReal.time;
		if (now < lastTime) { RaiseUpTo(float.MaxValue); next = 0; }   // looped back to the start
		RaiseUpTo(now);
		lastTime = now;
		if (!ended) return;
		playing = false;
		RhythmEventProvider provider = GetComponent<RhythmEventProvider>();
		if (provider != null) provider.RaiseSongEnded();
	}

	void RaiseUpTo(float time)
	{
		RhythmEventProvider provider = GetComponent<RhythmEventProvider>();
		for (; next < entries.Count && entries[next].time <= time; next++)
		{
			if (provider == null) continue;
			Entry e = entries[next];
			if (e.beat != null) provider.RaiseBeat(e.beat); else provider.RaiseOnset(e.type, e.onset);
		}
	}

	void Sources(Action<AudioSource> action) { action(audioSourceReal); action(audioSourceFake); }
	void SetVolume(float v) { Sources(s => s.volume = v); }
	void SetPitchNow(float p) { Sources(s => s.pitch = p); }
	void KillTweens() { if (fadeTween != null) fadeTween.Kill(); if (pitchTween != null) pitchTween.Kill(); }
}
