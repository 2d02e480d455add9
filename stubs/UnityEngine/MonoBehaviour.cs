// Stand-in for Unity's engine: MonoBehaviour (script messages, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Started;

		internal override void OnActivated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Messages.Send(this, "Awake", null);
				if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
			}
			if (enabled) OnEnabledChanged(true);
		}
		internal override void OnDeactivated()
		{
			base.OnDeactivated();
			StopAllCoroutines();
		}
		internal override void OnEnabledChanged(bool on) { Messages.Send(this, on ? "OnEnable" : "OnDisable", null); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Scheduler.Start(this, routine);
		}
		/// <summary>
		/// Unity's StopCoroutine and string-named StartCoroutine are absent; only
		/// StartCoroutine(IEnumerator) and StopAllCoroutines exist here.
		/// </summary>
		public void StopAllCoroutines() { Scheduler.StopAll(this); }

		public static void print(object message) { Debug.Log(message); }
	}
}
