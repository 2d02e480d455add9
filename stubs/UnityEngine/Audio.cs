// Stand-in for Unity's engine: AudioClip (WAV header parsing), AudioSource (simulated playback clock), AudioListener.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		int m_Samples, m_Channels = 1, m_Frequency = 44100;
		float[] m_Data;
		public int samples { get { return m_Samples; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }
		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (channels <= 0 || frequency <= 0 || lengthSamples < 0) throw new ArgumentException("AudioClip.Create: invalid parameters");
			AudioClip c = new AudioClip { m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
			c.name = name;
			c.m_Data = new float[lengthSamples * channels];
			return c;
		}
		public bool GetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) return false;
			Array.Copy(m_Data, Math.Min(m_Data.Length, offsetSamples * m_Channels), data, 0, Math.Min(data.Length, Math.Max(0, m_Data.Length - offsetSamples * m_Channels)));
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) return false;
			Array.Copy(data, 0, m_Data, offsetSamples * m_Channels, Math.Min(data.Length, Math.Max(0, m_Data.Length - offsetSamples * m_Channels)));
			return true;
		}

		// Builds a clip from RIFF/WAVE bytes (PCM 8/16/24/32-bit or float): null when the header is not WAV.
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") return null;
			int channels = 0, rate = 0, bits = 0, format = 0, pos = 12;
			while (pos + 8 <= wav.Length)
			{
				string id = Encoding.ASCII.GetString(wav, pos, 4);
				int size = BitConverter.ToInt32(wav, pos + 4);
				int start = pos + 8;
				if (id == "fmt " && start + 16 <= wav.Length)
				{
					format = BitConverter.ToInt16(wav, start);
					channels = BitConverter.ToInt16(wav, start + 2);
					rate = BitConverter.ToInt32(wav, start + 4);
					bits = BitConverter.ToInt16(wav, start + 14);
				}
				else if (id == "data" && channels > 0 && bits > 0)
				{
					int len = Math.Min(size < 0 ? int.MaxValue : size, wav.Length - start);
					int bytesPer = bits / 8;
					int frames = len / (bytesPer * channels);
					AudioClip c = Create(name, frames, channels, rate, false);
					for (int i = 0; i < frames * channels; i++)
					{
						int o = start + i * bytesPer;
						float v;
						if (bits == 8) v = (wav[o] - 128) / 128f;
						else if (bits == 16) v = BitConverter.ToInt16(wav, o) / 32768f;
						else if (bits == 24) v = ((wav[o] | (wav[o + 1] << 8) | (wav[o + 2] << 16)) << 8 >> 8) / 8388608f;
						else if (format == 3) v = BitConverter.ToSingle(wav, o);
						else v = BitConverter.ToInt32(wav, o) / 2147483648f;
						c.m_Data[i] = v;
					}
					return c;
				}
				pos = start + size + (size & 1);
			}
			return null;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		[NonSerialized] float m_Time;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Delay;
		[NonSerialized] List<float> m_OneShots = new List<float>();

		public float time
		{
			get { return m_Time; }
			set { m_Time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
		}
		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(m_Time * clip.frequency); }
			set { time = clip == null ? 0f : (float)value / clip.frequency; }
		}
		public bool isPlaying { get { return !m_Paused && (m_Playing || m_OneShots.Count > 0); } }

		public void Play()
		{
			if (m_Paused && m_Playing) { m_Paused = false; return; }
			if (clip == null) return;
			if (m_Playing) m_Time = 0f;
			m_Paused = false;
			m_Delay = 0f;
			m_Playing = true;
		}
		public void Play(ulong delay) { PlayDelayed(clip == null ? 0f : (float)delay / 44100f); }
		public void PlayDelayed(float delay) { Play(); m_Delay = Math.Max(0f, delay); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_OneShots.Add(c.length); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_Delay = 0f; m_OneShots.Clear(); }
		public void Pause() { if (m_Playing || m_OneShots.Count > 0) m_Paused = true; }
		public void UnPause() { m_Paused = false; }

		internal override void OnEnabledChanged(bool on)
		{
			if (on) { if (playOnAwake && clip != null) Play(); }
			else Stop();
		}

		internal override void EngineUpdate()
		{
			if (m_Paused || !enabled || AudioListener.pause) return;
			float dt = Time.deltaTime;
			for (int i = m_OneShots.Count - 1; i >= 0; i--) { m_OneShots[i] -= dt; if (m_OneShots[i] <= 0f) m_OneShots.RemoveAt(i); }
			if (!m_Playing) return;
			if (m_Delay > 0f) { m_Delay -= dt; if (m_Delay > 0f) return; dt = -m_Delay; m_Delay = 0f; }
			float len = clip == null ? 0f : clip.length;
			m_Time += dt * pitch;
			if (m_Time >= len)
			{
				if (loop && len > 0f) m_Time %= len;
				else { m_Playing = false; m_Time = 0f; }
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
