/*
 * Depth-first name search over descendants: each child is checked, then its subtree, before the
 * next sibling, so with duplicate names the first in that order wins; the parent itself is never
 * compared.
 */
using UnityEngine;

/// <summary>
/// 扩展方法
/// </summary>
public static class MExtensions {

	/// <summary>
	/// 按名称查找子孙节点，找不到返回 null
	/// </summary>
	public static GameObject GetFindChild(this GameObject mParent, string mName) {
		if (mParent == null) {
			return null;
		}
		Transform mTrans = mParent.transform;
		for (int i = 0; i < mTrans.childCount; i++) {
			GameObject mChild = mTrans.GetChild(i).gameObject;
			if (mChild.name == mName) {
				return mChild;
			}
			mChild = mChild.GetFindChild(mName);
			if (mChild != null) {
				return mChild;
			}
		}
		return null;
	}
}
