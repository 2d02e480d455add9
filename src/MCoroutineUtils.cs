/*
 * Runs coroutines for static code on one CoroutineHolder object, created on first use and kept
 * across scene loads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 协程工具类：协程都跑在一个隐藏、常驻的 CoroutineHolder 上
/// </summary>
public static class MCoroutineUtils {

	private static CoroutineHolder mHolder = null;

	public static Coroutine StartCoroutine(IEnumerator mRoutine) {
		// 持有者被销毁后（== null）重新创建
		if (mHolder == null) {
			GameObject go = new GameObject("CoroutineHolder");
			// Hidden from the hierarchy and never saved with a scene.
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			mHolder = go.AddComponent<CoroutineHolder>();
		}
		return mHolder.StartCoroutine(mRoutine);
	}
}
