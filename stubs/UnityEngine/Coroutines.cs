// Stand-in for Unity's engine: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Of Unity's yield instructions, only WaitForSeconds and WaitForEndOfFrame are defined here;
	/// WaitForFixedUpdate, WaitForSecondsRealtime, WaitUntil and WaitWhile are absent.
	/// </summary>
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

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;
	}

	internal static class Scheduler
	{
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		internal static void Reset() { s_Coroutines.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner };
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
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines.ToArray()) if (c.m_Owner == (object)owner) Stop(c);
		}
	}
}
