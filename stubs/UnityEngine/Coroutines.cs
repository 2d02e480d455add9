// Stand-in for Unity's engine: coroutines, yield instructions and the Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < m_WaitUntil) return true;
				m_WaitUntil = -1f;
				return false;
			}
		}
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;
	}

	internal static class Scheduler
	{
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		class Invocation { public MonoBehaviour owner; public string method; public float time; }
		static readonly List<Invocation> s_Invokes = new List<Invocation>();

		internal static void Reset() { s_Coroutines.Clear(); s_Invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine until its next yield; a yielded IEnumerator runs at once as a nested routine.
		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_Done = true; break; }
				if (c.m_Done) break;
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) c.m_Done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.m_Stack.Push((IEnumerator)y); continue; }
				c.m_Wait = y;
				c.m_WaitFrame = Time.frameCount;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) c.m_WaitUntil = Time.time + ws.m_Seconds;
				return;
			}
			s_Coroutines.Remove(c);
			// Like Unity, a coroutine waiting for this one continues in the same frame.
			foreach (Coroutine w in s_Coroutines.ToArray())
				if (w.m_Wait == c && !w.m_Done && !w.m_Owner.m_Destroyed && Time.frameCount > w.m_WaitFrame) Advance(w);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.m_Wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.m_WaitFrame) return false;
			object w = c.m_Wait;
			if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is CustomYieldInstruction)
			{
				try { return !((CustomYieldInstruction)w).keepWaiting; }
				catch (Exception e) { Debug.LogException(e); return true; }
			}
			return true;
		}

		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		internal static void Stop(Coroutine c) { if (c != null) { c.m_Done = true; s_Coroutines.Remove(c); } }
		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == (object)owner && c.m_Routine == routine) Stop(c);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == (object)owner) Stop(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + Math.Max(0f, time) });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
				if (Time.time < i.time || !s_Invokes.Contains(i)) continue;
				s_Invokes.Remove(i);
				object r;
				Messages.Invoke(i.owner, i.method, null, out r);
			}
		}
	}
}
