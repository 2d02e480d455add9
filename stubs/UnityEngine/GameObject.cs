// Stand-in for Unity's engine: GameObject (components, activation, find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Template;   // a Resources/AssetBundle template or a clone under construction: not in the scene
		internal bool m_WasActive;  // activeInHierarchy as last notified to the components
		readonly Transform m_Transform;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which rejects a tag that is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored here, while Unity only accepts layers in the range 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_Template = template;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (!template) { Scene.Register(this); m_WasActive = true; }
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Template || m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		// Sends Awake/OnEnable or OnDisable to components whose activeInHierarchy changed, depth first.
		internal void RefreshActive()
		{
			if (m_Destroyed) return;
			bool now = activeInHierarchy;
			if (now != m_WasActive)
			{
				m_WasActive = now;
				foreach (Component c in m_Components.ToArray())
				{
					if (c.m_Destroyed || c.m_GameObject != this) continue;
					if (activeInHierarchy != now) break;
					if (now) c.OnActivated(); else c.OnDeactivated();
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.RefreshActive();
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_Template) Scene.RegisterComponent(c);
		}

		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		/// <summary>
		/// A RequireComponent attribute on the type is ignored here, while Unity also adds the
		/// components it requires.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform)) return m_Transform;
			Component c;
			try { c = AddComponentRaw(type); }
			catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			if (activeInHierarchy) c.OnActivated();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !m_Template) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.gameObject.m_ActiveSelf) continue;
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> l = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, l);
			return l.ConvertAll(c => (T)(object)c).ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchy && !m_Template) return;
			CollectBelow(type, includeInactive, into);
		}
		void CollectBelow(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !m_ActiveSelf) return;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectBelow(type, includeInactive, into);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only; a name with '/' is matched as a path (leading '/' anchors at the root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Scene.Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.m_Parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}
	}
}
