using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace LuaFramework
{
	/// <summary>The bytes of a loaded text resource.</summary>
	public class TextAssetBuffer
	{
		public byte[] bytes;

		public TextAssetBuffer(byte[] bytes)
		{
			this.bytes = bytes;
		}
	}

	/// <summary>
	/// Files of one game (LuaHelper makes one per game). A relative url is a file under the game folder
	/// streamingAssetsPath/&lt;game&gt;; any url with "://" (http(s) or file) is copied once into the cache
	/// folder persistentDataPath/cache/&lt;game&gt; (under its host and path) and read from there afterwards.
	/// Loading is asynchronous (WWW on a coroutine); the callback gets null on failure (logged).
	/// </summary>
	public class ResourceManager : MonoBehaviour
	{
		string mGame;

		public void Initialize(string game)
		{
			mGame = game;
		}

		public string GameFolder { get { return Path.Combine(Application.streamingAssetsPath, mGame); } }
		public string CacheFolder { get { return Path.Combine(Application.persistentDataPath, "cache", mGame); } }

		public void LoadTextAssetResource(string url, Action<TextAssetBuffer> onLoad)
		{
			StartCoroutine(Load(url, (www) => onLoad(www == null ? null : new TextAssetBuffer(www.bytes))));
		}

		/// <summary>A WAV file; the clip is named after the file (without extension).</summary>
		public void LoadAudioClipResource(string url, Action<AudioClip> onLoad)
		{
			StartCoroutine(Load(url, (www) => onLoad(www == null ? null : www.GetAudioClip())));
		}

		/// <summary>Entry entryName of the archive zipName in the game folder: copied to the cache folder, then loaded.</summary>
		public void LoadZipAudioClip(string zipName, string entryName, Action<AudioClip> onLoad)
		{
			string zipPath = Path.Combine(GameFolder, zipName);
			string local = Path.Combine(CacheFolder, Path.GetFileNameWithoutExtension(zipName), entryName);
			ZipArchiveEntry entry = null;
			using (ZipArchive zip = File.Exists(zipPath) ? ZipFile.OpenRead(zipPath) : null)
			{
				if (zip != null && (entry = zip.GetEntry(entryName)) != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(local));
					entry.ExtractToFile(local, true);
				}
			}
			if (entry == null)
			{
				Debug.LogError("ResourceManager: no " + entryName + " in " + zipPath);
				onLoad(null);
				return;
			}
			LoadAudioClipResource(local, onLoad);		// 绝对路径：Path.Combine 保留它
		}

		/// <summary>Whether the remote url has already been downloaded into the cache folder.</summary>
		public bool HasCache(string url)
		{
			return File.Exists(CachePath(url));
		}

		string CachePath(string url)
		{
			Uri uri = new Uri(url);
			return Path.Combine(CacheFolder, uri.Host, uri.AbsolutePath.TrimStart('/'));
		}

		IEnumerator Load(string url, Action<WWW> onDone)
		{
			bool remote = url.Contains("://");
			string local = remote ? CachePath(url) : Path.Combine(GameFolder, url);
			bool download = remote && !File.Exists(local);
			WWW www = new WWW(download ? url : "file://" + local);
			yield return www;
			if (www.error != null)
			{
				Debug.LogError("ResourceManager: " + url + ": " + www.error);
				onDone(null);
				yield break;
			}
			if (download)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(local));
				File.WriteAllBytes(local, www.bytes);
			}
			onDone(www);
		}
	}
}
