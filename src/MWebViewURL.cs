using System;
using UnityEngine;

public class MPaymentsURL : MSingletonBehaviour<MPaymentsURL>
{
	public void SetParam(int gamesid, string playercode, int goodsid, int goodsprice, string payremark, int left, int top, int right, int bottom) { throw new NotImplementedException(); }
}

public class MWebViewOpenURL : MSingletonBehaviour<MWebViewOpenURL>
{
	public void SetParam(string url, string postdata, int left, int top, int right, int bottom) { throw new NotImplementedException(); }
}

public class MOpenWebURL : MonoBehaviour
{
	public static void SetParam(string url, string postdata, int point, int left, int top, int right, int bottom) { throw new NotImplementedException(); }
	public static void Init(string url, string postdata, int point, int left, int top, int right, int bottom) { throw new NotImplementedException(); }
}
