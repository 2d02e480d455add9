// Stand-in for Unity's engine: the player loop, stepped by the host (example, tests).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class FrameRunner
	{
		public static string ResourcesPath;
		public static string StreamingAssetsPath;
		public static string PersistentDataPath;
		public static float DefaultDeltaTime = 1f / 45f;

		static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
		internal static volatile bool s_QuitRequested;

		public static bool QuitRequested { get { return s_QuitRequested; } }

		internal static string PersistentDataPathOrDefault()
		{
			string p = PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-persistent");
			Directory.CreateDirectory(p);
			return p;
		}
		internal static string ResourcesPathOrDefault() { return ResourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }

		public static void Post(Action action) { if (action != null) s_Posted.Enqueue(action); }

		public static void Step() { Step(DefaultDeltaTime); }

		/// <summary>
		/// Unlike Unity, where frame time follows the real clock, each call advances time by the
		/// given deltaTime. Step() passes DefaultDeltaTime, 1/45 s. One call then runs the posted
		/// actions, Start, Update and LateUpdate, in that order.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Action a;
			int n = s_Posted.Count;
			while (n-- > 0 && s_Posted.TryDequeue(out a))
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			// Awake for components that are active but not awoken yet (normally done at once by AddComponent/SetActive).
			foreach (GameObject go in Scene.Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy != go.m_WasActive) go.RefreshActive();
			List<Component> comps = new List<Component>(Scene.Components);
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Started || !mb.m_Awoken || !Live(mb)) continue;
				mb.m_Started = true;
				object r;
				Messages.Invoke(mb, "Start", null, out r);
				System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
				if (e != null && Live(mb)) mb.StartCoroutine(e);
			}
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) { if (mb.m_Started && Live(mb)) Messages.Send(mb, "Update", null); }
				else if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineUpdate();
			}
			Scheduler.Resume(false);
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Started && Live(mb)) Messages.Send(mb, "LateUpdate", null);
			}
			Scheduler.Resume(true);
			Scene.ProcessDestroyQueue();
			Input.EndFrame();
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.m_GameObject.activeInHierarchy; }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / DefaultDeltaTime);
			if (frames == 0 && seconds > 0f) frames = 1;
			for (int i = 0; i < frames; i++) Step();
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			float start = Time.unscaledTime;
			while (!cond())
			{
				if (Time.unscaledTime - start >= maxSeconds) return cond();
				WWW.WaitForPending(1);
				Step();
			}
			return true;
		}

		public static void Reset()
		{
			Scene.Reset();
			Scheduler.Reset();
			Action a;
			while (s_Posted.TryDequeue(out a)) { }
			s_QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Camera.s_Main = null;
			Resources.ClearCache();
			AssetBundle.UnloadAllAssetBundles(false);
		}

		public static void KeyDown(KeyCode key) { Input.PressKey(key); }
		public static void Touch(int fingerId, Vector2 position, TouchPhase phase) { Input.AddTouch(fingerId, position, phase); }

		public static IEnumerable<GameObject> RootObjects
		{
			get { return Scene.Objects.FindAll(go => !go.m_Destroyed && go.transform.m_Parent == null); }
		}
	}
}
