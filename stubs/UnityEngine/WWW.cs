// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET run in the background. A coroutine
// yielding it waits until isDone; without a network it ends with error set, as a phone offline.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		volatile bool done;
		string errorText;
		byte[] data;

		public WWW(string url)
		{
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

		public string text
		{
			get { return done && data != null ? System.Text.Encoding.UTF8.GetString(data) : ""; }
		}
	}
}
