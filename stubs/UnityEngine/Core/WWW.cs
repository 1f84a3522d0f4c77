// Stand-in for UnityEngine.WWW (engine): real HTTP GET/POST through System.Net.Http and file: URLs read from disk;
// a coroutine waiting on it resumes when the request has completed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		readonly string m_url;
		readonly Task m_task;
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		byte[] m_bytes;
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		AssetBundle m_bundle;
		bool m_bundleRead;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url ?? "";
			m_task = Task.Run(() => Fetch(postData, headers));
		}

		/// <summary>
		/// There is no cache here: version and crc are ignored, and every call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri;
				if (Uri.TryCreate(m_url, UriKind.Absolute, out uri) && uri.IsFile || !m_url.Contains("://"))
				{
					string path = uri != null && uri.IsFile ? uri.LocalPath : m_url;
					if (!File.Exists(path)) path = AssetBundle.BundleFile(path) ?? path;
					if (!File.Exists(path)) { m_error = "Couldn't open file " + path; return; }
					m_bytes = File.ReadAllBytes(path);
					m_headers["STATUS"] = "HTTP/1.1 200 OK";
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, m_url);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using (HttpResponseMessage resp = await s_http.SendAsync(req, m_cancel.Token))
				{
					Dictionary<string, string> hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_bytes = await resp.Content.ReadAsByteArrayAsync();
					m_headers = hs;
					if ((int)resp.StatusCode >= 400) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = (e.InnerException ?? e).Message; }
		}

		public override bool keepWaiting { get { return !isDone; } }
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 here; Unity reports fractional progress while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string url { get { return m_url; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? (m_bytes ?? new byte[0]) : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || m_error != null) return null;
				if (!m_bundleRead) { m_bundleRead = true; m_bundle = AssetBundle.LoadFromMemory(bytes); }
				return m_bundle;
			}
		}
		public void Dispose() { m_cancel.Cancel(); }
	}
}
