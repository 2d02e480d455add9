// Stand-in for Unity's engine: AssetBundle (a zip file whose entries are prefab JSON, text, PNG or WAV assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
		readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			AssetBundle b = new AssetBundle();
			try
			{
				// The bundle is read as a zip archive here, whereas Unity's own asset bundle
				// format cannot be opened by this stub.
				using (ZipArchive zip = new ZipArchive(new MemoryStream(File.ReadAllBytes(path)), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						MemoryStream ms = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(ms);
						b.m_Entries[e.FullName.Replace('\\', '/')] = ms.ToArray();
					}
			}
			catch (InvalidDataException) { Debug.LogError("Failed to decompress data for the AssetBundle '" + path + "'."); return null; }
			b.name = Path.GetFileName(path);
			s_Loaded.Add(b);
			return b;
		}
		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects);
		}

		// Asset names match by full entry path or by file name, with or without extension.
		string Resolve(string assetName, string ext)
		{
			foreach (string k in m_Entries.Keys)
			{
				if (ext != null && !k.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) continue;
				string noExt = k.Substring(0, k.Length - Path.GetExtension(k).Length);
				if (string.Equals(k, assetName, StringComparison.OrdinalIgnoreCase) || string.Equals(noExt, assetName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileName(k), assetName, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(k), assetName, StringComparison.OrdinalIgnoreCase))
					return k;
			}
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			bool any = type == typeof(Object);
			string key = null;
			if (any || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) key = Resolve(name, ".prefab");
			if (key == null && (any || typeof(Texture).IsAssignableFrom(type))) key = Resolve(name, ".png");
			if (key == null && (any || type == typeof(AudioClip))) key = Resolve(name, ".wav");
			if (key == null && (any || type == typeof(TextAsset))) key = Resolve(name, null);
			if (key == null) return null;
			Object o;
			if (!m_Cache.TryGetValue(key, out o) || o == null)
			{
				byte[] data = m_Entries[key];
				string ext = Path.GetExtension(key).ToLowerInvariant(), assetName = Path.GetFileNameWithoutExtension(key);
				if (ext == ".prefab") o = Assets.PrefabFromJson(WWW.DecodeText(data));
				else if (ext == ".png") { Texture2D t = new Texture2D(2, 2); t.LoadImage(data); o = t; }
				else if (ext == ".wav") o = AudioClip.FromWav(assetName, data);
				else o = new TextAsset(data);
				if (o != null) { o.name = assetName; m_Cache[key] = o; }
			}
			return o is GameObject ? Assets.Want((GameObject)o, type) : o;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			// Unloaded GameObjects are not destroyed here, while Unity's Unload(true) destroys
			// every object loaded from the bundle, prefabs included.
			if (unloadAllLoadedObjects) foreach (Object o in m_Cache.Values) if (!(o is GameObject)) o.m_Destroyed = true;
			m_Cache.Clear();
			m_Entries.Clear();
			s_Loaded.Remove(this);
		}
	}
}
