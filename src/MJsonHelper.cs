using UnityEngine;

/// <summary>
/// JSON 工具类（JsonUtility 规则）
/// </summary>
public static class MJsonHelper {

	public static T Deserialize<T>(string mJson) {
		return JsonUtility.FromJson<T>(mJson);
	}
}
