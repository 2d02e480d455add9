// Stand-in for Unity's engine: the scene's object registry, script message dispatch and deferred Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> Components = new List<Component>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_Timed = new List<KeyValuePair<float, Object>>();

		internal static void Register(GameObject go) { Objects.Add(go); }
		internal static void RegisterComponent(Component c) { Components.Add(c); }

		internal static List<Object> FindAll(Type type)
		{
			List<Object> result = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in Objects) if (!go.m_Destroyed && go.activeInHierarchy) result.Add(go);
				return result;
			}
			foreach (Component c in Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) result.Add(c);
			return result;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) s_Timed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		internal static void ProcessDestroyQueue()
		{
			for (int i = s_Timed.Count - 1; i >= 0; i--)
				if (Time.time >= s_Timed[i].Key) { ScheduleDestroy(s_Timed[i].Value, 0f); s_Timed.RemoveAt(i); }
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (!o.m_Destroyed) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.m_Destroyed) return;
				if (go.m_ActiveSelf && go.activeInHierarchy) { go.m_ActiveSelf = false; go.RefreshActive(); }
				foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				go.transform.DetachFromParent();
				go.transform.m_Destroyed = true;
				go.m_Components.Clear();
				go.m_Destroyed = true;
				Objects.Remove(go);
				Components.Remove(go.transform);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (comp.m_GameObject != null && comp.m_GameObject.activeInHierarchy)
				{
					Behaviour b = comp as Behaviour;
					if (b != null && b.enabled && b.m_Awoken) b.OnEnabledChanged(false);
				}
				DestroyComponent(comp);
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			try { c.OnDestroying(); } catch (Exception e) { Debug.LogException(e); }
			if (mb != null)
			{
				mb.StopAllCoroutines();
				if (mb.m_Awoken) Messages.Send(mb, "OnDestroy", null);
			}
			c.m_Destroyed = true;
			Components.Remove(c);
		}

		internal static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null)
				{
					try { DestroyNow(go); } catch (Exception e) { Debug.LogException(e); }
				}
			foreach (GameObject go in Objects) go.m_Destroyed = true;
			foreach (Component c in Components) c.m_Destroyed = true;
			Objects.Clear();
			Components.Clear();
			s_DestroyQueue.Clear();
			s_Timed.Clear();
		}
	}

	// Script messages are looked up by name on the most derived type (private included), walking base types.
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out found)) return found;
				found = new MethodInfo[0];
				for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				{
					List<MethodInfo> list = new List<MethodInfo>();
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
					if (list.Count > 0) { found = list.ToArray(); break; }
				}
				s_Cache[key] = found;
			}
			return found;
		}

		static MethodInfo Choose(MethodInfo[] methods, object arg)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; }
				else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			return arg != null ? (one ?? zero) : (zero ?? one);
		}

		internal static bool Invoke(Component target, string name, object arg, out object result)
		{
			result = null;
			if (!(target is MonoBehaviour) || target.m_Destroyed) return false;
			MethodInfo m = Choose(Find(target.GetType(), name), arg);
			if (m == null) return false;
			try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		internal static bool Send(Component target, string name, object arg)
		{
			object r;
			return Invoke(target, name, arg, out r);
		}

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray()) received |= Send(c, name, arg);
			return received;
		}

		internal static void Broadcast(string name)
		{
			foreach (Component c in Scene.Components.ToArray()) Send(c, name, null);
		}
	}
}
