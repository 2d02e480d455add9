using UnityEngine;

/// <summary>
/// 平台路径工具类
/// </summary>
public static class MPlatformPathUtils {

	/// <summary>
	/// StreamingAssets 目录的 URL，以 '/' 结尾
	/// </summary>
	public static string GetStreamPath() {
		return "file://" + Application.streamingAssetsPath + "/";
	}
}
