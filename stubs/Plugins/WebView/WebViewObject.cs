// Stand-in for the in-app web view plug-in: loads a page over HTTP and reports the result on a later frame.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false });

	Action<string> onLoaded, onError;
	bool visible;
	public string Url;                   // last URL asked for
	public int StatusCode;               // HTTP status of the last finished load, 0 when none came
	public int[] Margins = new int[4];   // left, top, right, bottom

	public void Init(Action<string> ld, Action<string> err) { onLoaded = ld; onError = err; }

	// POSTs postData as form data when it is not empty, else GETs. ld(url) on 2xx, else err(status code or error message).
	public void LoadURL(string url, string postData)
	{
		Url = url;
		Task.Run(async () =>
		{
			int code = 0;
			string error = null;
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(string.IsNullOrEmpty(postData) ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (!string.IsNullOrEmpty(postData)) request.Content = new StringContent(postData, Encoding.UTF8, "application/x-www-form-urlencoded");
					using (HttpResponseMessage response = await s_Http.SendAsync(request)) code = (int)response.StatusCode;
				}
			}
			catch (Exception e) { error = e.Message; }
			FrameRunner.Post(() =>
			{
				if (this == null) return;
				StatusCode = code;
				if (code >= 200 && code < 300) { if (onLoaded != null) onLoaded(url); }
				else if (onError != null) onError(error ?? code.ToString());
			});
		});
	}

	public void SetMargins(int left, int top, int right, int bottom) { Margins = new int[] { left, top, right, bottom }; }
	public void SetVisibility(bool v) { visible = v; }
	public bool GetVisibility() { return visible; }
}
