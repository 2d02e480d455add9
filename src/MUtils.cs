/*
 * Shared string, JSON and network helpers; one Random and one HttpClient serve every call.
 * GetPostResult adds a sign field, posts the form while blocking, and turns any failure into JSON
 * of the same state/msg shape. CallScreenshot runs the capture coroutine on the MCoroutineUtils
 * holder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// 通用工具类
/// </summary>
public static class MUtils {

	private static readonly System.Random mRandom = new System.Random();
	private static readonly HttpClient mHttpClient = new HttpClient();

	/// <summary>
	/// 字符串是否相等
	/// </summary>
	public static bool IfEquals(string mFirst, string mSecond) {
		// Ordinal; two nulls are equal, but null and empty are not.
		return string.Equals(mFirst, mSecond);
	}

	/// <summary>
	/// 文件内容解密：数据文件是明文，原样返回
	/// </summary>
	public static string FileDecrypt(string mText) {
		return mText;
	}

	/// <summary>
	/// 地址附加随机参数，防止缓存
	/// </summary>
	public static string URLAntiCacheRandomizer(string mURL) {
		// Example: a?x=1 becomes a?x=1&t= plus a random number; an existing t is not replaced.
		return mURL + (mURL.Contains("?") ? "&" : "?") + "t=" + mRandom.Next();
	}

	/// <summary>
	/// 是否包含子串（mText 为 null 时返回 false）
	/// </summary>
	public static bool IsContains(string mText, string mPart, bool mIgnoreCase) {
		if (mText == null) {
			return false;
		}
		// An empty mPart matches any non-null text, as IndexOf returns 0.
		return mText.IndexOf(mPart, mIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
	}

	/// <summary>
	/// 扁平 JSON 对象转字典
	/// </summary>
	public static Dictionary<string, string> StringToDictionary(string mJson) {
		Dictionary<string, string> mMaps = new Dictionary<string, string>();
		using (JsonDocument mDoc = JsonDocument.Parse(mJson)) {
			foreach (JsonProperty mItem in mDoc.RootElement.EnumerateObject()) {
				// The root must be an object. Non-string values keep their JSON text (5 stays "5",
				// a nested object its raw JSON), and a repeated key keeps the last value.
				mMaps[mItem.Name] = mItem.Value.ValueKind == JsonValueKind.String ? mItem.Value.GetString() : mItem.Value.GetRawText();
			}
		}
		return mMaps;
	}

	/// <summary>
	/// 同步提交表单，附加签名字段 sign，返回回应文本；失败时返回 {"state":"0","msg":异常信息}
	/// </summary>
	public static string GetPostResult(string mURL, Dictionary<string, string> mData, string mKey) {
		// 签名：字段按键排序 k=v 用 & 连接，再接 &key=秘钥，取 UTF-8 的 MD5 小写十六进制
		string mSignText = string.Join("&", mData.OrderBy(m => m.Key, StringComparer.Ordinal).Select(m => m.Key + "=" + m.Value)) + "&key=" + mKey;
		Dictionary<string, string> mForm = new Dictionary<string, string>(mData);
		mForm["sign"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(mSignText))).ToLowerInvariant();
		try {
			using (HttpResponseMessage mResponse = mHttpClient.PostAsync(mURL, new FormUrlEncodedContent(mForm)).GetAwaiter().GetResult()) {
				// A non-success status throws into the catch, giving state 0 like a network
				// failure.
				mResponse.EnsureSuccessStatusCode();
				return mResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			}
		} catch (Exception ex) {
			// Serialize quotes and escapes the message so the reply stays valid JSON.
			return "{\"state\":\"0\",\"msg\":" + JsonSerializer.Serialize(ex.Message) + "}";
		}
	}

	/// <summary>
	/// 截屏，回调保存图片的完整路径（失败时为空字符串）
	/// </summary>
	public static void CallScreenshot(Action<string> mCallback) {
		MCoroutineUtils.StartCoroutine(MCaptureHelper.GetScreenCapture((mFileName, mError) => {
			mCallback(mError == null ? MCaptureHelper.PICTUREPATH + mFileName : string.Empty);
		}));
	}
}
