// Stand-in for Unity's engine: Component and Behaviour.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only a few of Unity's Component members exist here; CompareTag, GetComponents and
	/// TryGetComponent are absent.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

		// Engine hooks: the GameObject became active/inactive in the hierarchy, per-frame work, destruction.
		internal virtual void OnActivated() { }
		internal virtual void OnDeactivated() { }
		internal virtual void EngineUpdate() { }
		internal virtual void OnDestroying() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		[NonSerialized] internal bool m_Awoken;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject == null || !m_Awoken || !m_GameObject.activeInHierarchy) return;
				OnEnabledChanged(value);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

		internal virtual void OnEnabledChanged(bool on) { }
		internal override void OnActivated() { m_Awoken = true; if (m_Enabled) OnEnabledChanged(true); }
		internal override void OnDeactivated() { if (m_Enabled && m_Awoken) OnEnabledChanged(false); }
	}
}
