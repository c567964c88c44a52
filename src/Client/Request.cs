/*
 * These are blocking HTTP helpers. Each call waits on the async request through .Result and turns
 * a non-success status, or any exception (including the 3-second timeout), into null.
 */
using System;
using System.Net.Http;
using System.Text;

namespace Client
{
	public static partial class Client
	{
		// 短超时：服务器不可达时尽快返回
		static readonly HttpClient http = new HttpClient() { Timeout = TimeSpan.FromSeconds(3) };

		/// <summary>
		/// GET请求
		/// </summary>
		/// <returns>响应内容，失败返回null</returns>
		public static string GetRequest(string url)
		{
			try {
				// .Result blocks the calling thread until the response arrives or the 3-second
				// timeout ends.
				HttpResponseMessage resp = http.GetAsync(url).Result;
				return resp.IsSuccessStatusCode ? resp.Content.ReadAsStringAsync().Result : null;
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// POST json请求，网络不可达时直接返回null
		/// </summary>
		/// <returns>响应内容，失败返回null</returns>
		public static string PostRequest(string url, string json, bool reachable)
		{
			if (!reachable) return null;
			try {
				HttpResponseMessage resp = http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
				return resp.IsSuccessStatusCode ? resp.Content.ReadAsStringAsync().Result : null;
			} catch (Exception) {
				return null;
			}
		}
	}
}
