using UnityEngine;

/// <summary>
/// 界面令牌管理：从 Resources 加载预制体，显示时在父节点下实例化一次并复用
/// </summary>
public class MTokenManager<T> where T : Component {

	private GameObject mParent;
	private GameObject mPrefab;
	private string mPrefabPath;
	private bool mKeep;
	private T mInstance;

	/// <param name="mParent">实例化的父节点</param>
	/// <param name="mPrefab">预制体；为 null 时从 Resources 的 mPrefabPath 加载</param>
	/// <param name="mPrefabPath">Resources 下的预制体路径</param>
	/// <param name="mDepth">界面层级（NGUI depth；此处不使用）</param>
	/// <param name="mKeep">为真时隐藏后保留实例复用，否则隐藏即销毁</param>
	public MTokenManager(GameObject mParent, GameObject mPrefab, string mPrefabPath, int mDepth, bool mKeep) {
		this.mParent = mParent;
		this.mPrefab = mPrefab;
		this.mPrefabPath = mPrefabPath;
		this.mKeep = mKeep;
	}

	/// <summary>
	/// 当前实例（未显示过时为 null）
	/// </summary>
	public T Instance {
		get { return mInstance; }
	}

	/// <summary>
	/// 显示界面
	/// </summary>
	public T Show() {
		if (mInstance == null) {
			if (mPrefab == null) {
				mPrefab = Resources.Load(mPrefabPath) as GameObject;
			}
			GameObject go = Object.Instantiate(mPrefab, mParent != null ? mParent.transform : null);
			go.name = mPrefab.name;
			mInstance = go.GetComponent<T>();
		}
		NGUITools.SetActive(mInstance.gameObject, true);
		return mInstance;
	}

	/// <summary>
	/// 隐藏界面
	/// </summary>
	public void Hide() {
		if (mInstance == null) {
			return;
		}
		if (mKeep) {
			NGUITools.SetActive(mInstance.gameObject, false);
		} else {
			Object.Destroy(mInstance.gameObject);
			mInstance = null;
		}
	}
}
