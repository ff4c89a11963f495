// Stand-in for the Unity engine (not Unity): WWW, a transfer that starts in its constructor. It
// reads http(s) through HttpClient, and file:// addresses and plain paths from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public readonly string url;
		private volatile bool done;
		private volatile float received;
		private byte[] data = new byte[0];
		/// <summary>
		/// Starts empty, so error reads empty both while the transfer runs and after a success;
		/// Unity's WWW gives null when there is no error.
		/// </summary>
		private string failure = string.Empty;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Transfer());
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : received; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		// Empty on success, the reason otherwise.
		public string error { get { return failure; } }

		private async Task Transfer()
		{
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
					{
						if (!response.IsSuccessStatusCode)
						{
							failure = (int) response.StatusCode + " " + response.ReasonPhrase;
							return;
						}
						long total = response.Content.Headers.ContentLength ?? 0;
						MemoryStream buffer = new MemoryStream();
						using (Stream stream = await response.Content.ReadAsStreamAsync())
						{
							byte[] chunk = new byte[8192];
							int read;
							while ((read = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
							{
								buffer.Write(chunk, 0, read);
								if (total > 0)
									received = (float) buffer.Length / total;
							}
						}
						data = buffer.ToArray();
					}
				}
				else
				{
					data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
				}
			}
			catch (Exception ex)
			{
				failure = ex.Message;
			}
			finally
			{
				done = true;
			}
		}
	}
}
