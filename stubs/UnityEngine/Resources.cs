// Stand-in for Unity's engine: Resources (prefab JSON trees, text, PNG and WAV assets from the Resources folder), TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return WWW.DecodeText(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();

		internal static void ClearCache() { lock (s_Cache) s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			lock (s_Cache)
			{
				List<Object> loaded;
				if (!s_Cache.TryGetValue(path, out loaded)) s_Cache[path] = loaded = new List<Object>();
				foreach (Object c in loaded)
				{
					Object w = c is GameObject ? Assets.Want((GameObject)c, systemTypeInstance) : c;
					if (w != null && systemTypeInstance.IsInstanceOfType(w)) return w;
				}
				string basePath = Path.Combine(FrameRunner.ResourcesPathOrDefault(), path);
				Object o = Assets.LoadFile(basePath, Path.GetFileName(path), systemTypeInstance);
				if (o != null) loaded.Add(o is Component ? ((Component)o).gameObject : o);
				return o;
			}
		}
	}

	// Shared by Resources and AssetBundle: turns asset files into engine objects.
	internal static class Assets
	{
		/// <summary>
		/// Unity also imports .html, .htm, .yaml and .fnt files as TextAsset and does not treat
		/// .lua as text, so this list differs from Unity's in both directions.
		/// </summary>
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".lua" };

		// basePath has no extension; the asset type picks which file is read.
		internal static Object LoadFile(string basePath, string name, Type type)
		{
			bool any = type == typeof(Object);
			if ((any || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) && File.Exists(basePath + ".prefab"))
				return Want(PrefabFromJson(File.ReadAllText(basePath + ".prefab")), type);
			if ((any || type == typeof(TextAsset)))
				foreach (string ext in TextExtensions)
					if (File.Exists(basePath + ext)) { TextAsset t = new TextAsset(File.ReadAllBytes(basePath + ext)); t.name = name; return t; }
			// Only .png files become textures here; Unity also imports JPEG, PSD and other image
			// formats.
			if ((any || typeof(Texture).IsAssignableFrom(type)) && File.Exists(basePath + ".png"))
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(basePath + ".png"));
				tex.name = name;
				return tex;
			}
			// Only .wav files become clips here; Unity also imports audio such as Ogg Vorbis and
			// MP3.
			if ((any || type == typeof(AudioClip)) && File.Exists(basePath + ".wav"))
				return AudioClip.FromWav(name, File.ReadAllBytes(basePath + ".wav"));
			return null;
		}

		internal static Object Want(GameObject go, Type type)
		{
			if (go == null || !typeof(Component).IsAssignableFrom(type)) return go;
			return go.GetComponent(type);
		}

		internal static GameObject PrefabFromJson(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				return BuildNode(doc.RootElement, null);
		}

		static GameObject BuildNode(JsonElement e, Transform parent)
		{
			JsonElement v;
			string name = e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "GameObject";
			GameObject go = new GameObject(name, true);
			if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			if (e.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
			if (e.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = FindType(c.GetString());
					if (t == null) { Debug.LogError("Prefab '" + name + "': unknown component type " + c.GetString()); continue; }
					go.AddComponent(t);
				}
			if (e.TryGetProperty("text", out v) && v.ValueKind == JsonValueKind.String) SetText(go, v.GetString());
			if (e.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
				foreach (JsonElement c in v.EnumerateArray()) BuildNode(c, go.transform);
			return go;
		}

		static void SetText(GameObject go, string text)
		{
			const BindingFlags F = BindingFlags.Instance | BindingFlags.Public;
			foreach (Component c in go.m_Components)
			{
				PropertyInfo p = c.GetType().GetProperty("text", F);
				if (p != null && p.CanWrite && p.PropertyType == typeof(string)) { p.SetValue(c, text); return; }
				FieldInfo f = c.GetType().GetField("text", F);
				if (f != null && f.FieldType == typeof(string)) { f.SetValue(c, text); return; }
			}
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (s_Types)
			{
				Type found;
				if (s_Types.TryGetValue(name, out found)) return found;
				Assembly entry = Assembly.GetEntryAssembly();
				if (entry != null)
					foreach (AssemblyName an in entry.GetReferencedAssemblies())
						try { Assembly.Load(an); } catch (Exception) { }
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
					foreach (Type t in types)
						if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
					if (found != null) break;
				}
				if (found != null) s_Types[name] = found;
				return found;
			}
		}
	}
}
