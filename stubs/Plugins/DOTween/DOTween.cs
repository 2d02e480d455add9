// Stand-in for the DOTween plug-in: tween callbacks, delayed calls and virtual float tweens run on frames.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public class Tween
	{
		internal float duration, elapsed;
		internal bool ignoreTimeScale;
		internal TweenCallback<float> onUpdate;   // gets the progress 0..1
		internal TweenCallback onComplete;
		bool active = true;

		public void Kill() { active = false; }

		// Returns false once done.
		internal bool Step()
		{
			if (!active) return false;
			elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			if (onUpdate != null) onUpdate(t);
			if (t < 1f || !active) return active;
			active = false;
			if (onComplete != null) onComplete();
			return false;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return TweenRunner.Add(new Tween { duration = delay, ignoreTimeScale = ignoreTimeScale, onComplete = callback });
		}

		// Linear from `from` to `to` over duration; onVirtualUpdate gets each frame's value.
		public static Tween Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return TweenRunner.Add(new Tween { duration = duration, onUpdate = t => { if (onVirtualUpdate != null) onVirtualUpdate(from + (to - from) * t); } });
		}
	}

	// Hidden runner that steps the tweens in its Update; made on demand, made again after FrameRunner.Reset destroyed it.
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner s_Runner;
		readonly List<Tween> tweens = new List<Tween>();

		internal static Tween Add(Tween tween)
		{
			if (s_Runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_Runner = go.AddComponent<TweenRunner>();
			}
			s_Runner.tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
				if (!tween.Step()) tweens.Remove(tween);
		}
	}
}
