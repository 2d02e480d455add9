// Stand-in for Unity's engine: WWW (http:// via HttpClient, file:// and plain paths from disk, on background tasks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		static int s_Pending;
		static readonly object s_Signal = new object();

		readonly string m_Url;
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Texture2D m_Texture;
		AudioClip m_Clip;

		public WWW(string url)
		{
			m_Url = url;
			Interlocked.Increment(ref s_Pending);
			Task.Run(() => Fetch(url));
		}

		async Task Fetch(string url)
		{
			try
			{
				if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
					using (HttpResponseMessage resp = await s_Http.SendAsync(req).ConfigureAwait(false))
					{
						m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if ((int)resp.StatusCode >= 400) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				else
				{
					string path = url;
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					{
						path = Uri.UnescapeDataString(url.Substring(7));
						if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
					}
					else if (!Path.IsPathRooted(url)) throw new IOException("<url> malformed");
					m_Bytes = File.ReadAllBytes(path);
				}
			}
			catch (TaskCanceledException) { m_Error = "Request timeout"; }
			catch (HttpRequestException e) { m_Error = e.InnerException != null ? "Cannot connect to destination host" : e.Message; }
			catch (FileNotFoundException) { m_Error = "Couldn't open file " + url; }
			catch (DirectoryNotFoundException) { m_Error = "Couldn't open file " + url; }
			catch (Exception e) { m_Error = e.Message; }
			finally
			{
				m_Done = true;
				Interlocked.Decrement(ref s_Pending);
				lock (s_Signal) Monitor.PulseAll(s_Signal);
			}
		}

		// Used by FrameRunner.RunUntil: sleeps ms; while requests are in flight, waits up to 50 ms more for one to finish.
		internal static void WaitForPending(int ms)
		{
			Thread.Sleep(ms);
			if (Volatile.Read(ref s_Pending) > 0) lock (s_Signal) if (s_Pending > 0) Monitor.Wait(s_Signal, 50);
		}

		public override bool keepWaiting { get { return !m_Done; } }
		public string url { get { return m_Url; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? DecodeText(m_Bytes) : ""; } }
		public Texture2D texture
		{
			get
			{
				if (!m_Done) return null;
				// Data that is not PNG leaves the 2x2 grey texture; Unity also decodes JPEG and
				// gives a question-mark image for invalid data.
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}
		public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (!m_Done || m_Error != null) return null;
			if (m_Clip == null)
			{
				string n = m_Url;
				int q = n.IndexOfAny(new char[] { '?', '#' });
				if (q >= 0) n = n.Substring(0, q);
				// Only WAV data is decoded, and threeD, stream and audioType are ignored; Unity
				// also decodes formats such as Ogg Vorbis and MP3.
				m_Clip = AudioClip.FromWav(Path.GetFileNameWithoutExtension(UnEscapeURL(n)), m_Bytes);
				if (m_Clip == null) Debug.LogError("Unable to determine the audio type from the URL (" + m_Url + "). Please specify the type.");
			}
			return m_Clip;
		}
		/// <summary>
		/// Does nothing here, so the background fetch keeps running; Unity's Dispose aborts a
		/// download in progress.
		/// </summary>
		public void Dispose() { }

		internal static string DecodeText(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}

		// Unity escapes all but letters, digits and -_.* (space becomes '+'; other bytes %xx, lowercase hex).
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s == "") return "";
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				int hi, lo;
				if (c == '+') bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length && (hi = Hex(s[i + 1])) >= 0 && (lo = Hex(s[i + 2])) >= 0) { bytes.Add((byte)(hi * 16 + lo)); i += 2; }
				else bytes.AddRange(e.GetBytes(c.ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
		static int Hex(char c) { return c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : -1; }
	}
}
