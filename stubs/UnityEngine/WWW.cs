// Stands in for the Unity engine: WWW, a GET (or a POST with a body) run to completion in the
// background; a coroutine that yields it waits until isDone. file:// reads the local file.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		public readonly string url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			// Fetched at once, as the Scut client's requests are, so the loop stays deterministic.
			Task.Run(() => Fetch(postData)).Wait();
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				// A relative address (the game's server address files are not shipped) goes to the
				// server that the setting GAME_SERVER names.
				Uri uri;
				if (url.StartsWith("/") || !Uri.TryCreate(url, UriKind.Absolute, out uri))
					uri = new Uri(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER")), url);
				if (uri.IsFile)
					m_bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage r = postData == null ? await s_http.GetAsync(uri) : await s_http.PostAsync(uri, new ByteArrayContent(postData)))
					{
						m_bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode)
							m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_done = true;
		}

		public override bool keepWaiting { get { return !m_done; } }
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true).ReadToEnd() : ""; } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
