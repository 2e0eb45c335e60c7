// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET run in the background. A coroutine
// yielding it waits until isDone; without a network it ends with error set, as a phone offline.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public readonly string url;
		volatile bool done;
		string errorText;
		byte[] data;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.GetAsync(url))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode)
							errorText = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					errorText = e.Message;
				}
				done = true;
			});
		}

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return done ? errorText : null; }
		}

		public byte[] bytes
		{
			get { return done && data != null ? data : new byte[0]; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		public void Dispose()
		{
		}
	}
}
