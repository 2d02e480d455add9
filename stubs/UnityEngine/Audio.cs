// Stand-in for Unity's engine: AudioClip (WAV header parsing), AudioSource (simulated playback clock).
using System;
using System.Text;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public sealed class AudioClip : Object
	{
		int m_Samples, m_Frequency = 44100;
		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (channels <= 0 || frequency <= 0 || lengthSamples < 0) throw new ArgumentException("AudioClip.Create: invalid parameters");
			AudioClip c = new AudioClip { m_Samples = lengthSamples, m_Frequency = frequency };
			c.name = name;
			return c;
		}

		// Builds a clip from RIFF/WAVE bytes (PCM 8/16/24/32-bit or float): null when the header is not WAV.
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") return null;
			int channels = 0, rate = 0, bits = 0, pos = 12;
			while (pos + 8 <= wav.Length)
			{
				string id = Encoding.ASCII.GetString(wav, pos, 4);
				int size = BitConverter.ToInt32(wav, pos + 4);
				int start = pos + 8;
				if (id == "fmt " && start + 16 <= wav.Length)
				{
					channels = BitConverter.ToInt16(wav, start + 2);
					rate = BitConverter.ToInt32(wav, start + 4);
					bits = BitConverter.ToInt16(wav, start + 14);
				}
				else if (id == "data" && channels > 0 && bits > 0)
				{
					int len = Math.Min(size < 0 ? int.MaxValue : size, wav.Length - start);
					int bytesPer = bits / 8;
					int frames = len / (bytesPer * channels);
					return Create(name, frames, channels, rate, false);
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
		[NonSerialized] float m_Time;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Delay;

		public float time
		{
			get { return m_Time; }
			set { m_Time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
		}
		public bool isPlaying { get { return !m_Paused && m_Playing; } }

		public void Play()
		{
			if (m_Paused && m_Playing) { m_Paused = false; return; }
			if (clip == null) return;
			if (m_Playing) m_Time = 0f;
			m_Paused = false;
			m_Delay = 0f;
			m_Playing = true;
		}
		public void PlayDelayed(float delay) { Play(); m_Delay = Math.Max(0f, delay); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_Delay = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { m_Paused = false; }

		internal override void OnEnabledChanged(bool on)
		{
			if (on) { if (playOnAwake && clip != null) Play(); }
			else Stop();
		}

		/// <summary>
		/// Playback here only advances a time counter and never produces sound, unlike Unity's
		/// AudioSource, which plays the clip through the audio system.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (m_Paused || !enabled) return;
			float dt = Time.deltaTime;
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
}
