// Stand-in for UnityEngine's WWW (the engine is not here): a real HTTP request through
// HttpClient on a background task. With the WWW_BASE variable set (e.g. http://127.0.0.1:8080),
// every request goes there instead of the URL's own scheme, host and port; path and query stay.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<Task> running = new List<Task>();

		volatile bool done;
		byte[] body = new byte[0];
		string errorText;

		public WWW(string url)
		{
			Begin(new HttpRequestMessage(HttpMethod.Get, Target(url)));
		}

		public WWW(string url, WWWForm form)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Target(url));
			ByteArrayContent content = new ByteArrayContent(form.data);
			content.Headers.ContentType = new MediaTypeHeaderValue(form.headers["Content-Type"]);
			request.Content = content;
			Begin(request);
		}

		public bool isDone
		{
			get { return done; }
		}

		// Null on success; a message on failure or a status other than 2xx.
		public string error
		{
			get { return done ? errorText : null; }
		}

		public string text
		{
			get { return done ? Encoding.UTF8.GetString(body) : string.Empty; }
		}

		static string Target(string url)
		{
			string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE");
			Uri uri;
			if (string.IsNullOrEmpty(baseUrl) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
				return url;
			return baseUrl.TrimEnd('/') + uri.PathAndQuery;
		}

		void Begin(HttpRequestMessage request)
		{
			Task task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						body = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					errorText = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				finally
				{
					request.Dispose();
					done = true;
				}
			});
			lock (running)
				running.Add(task);
		}

		// Engine.Step waits here for requests made before the frame, so that a request is done by
		// the next frame however fast frames are run.
		internal static void WaitForRunning()
		{
			Task[] tasks;
			lock (running)
			{
				tasks = running.ToArray();
				running.Clear();
			}
			if (tasks.Length > 0)
				Task.WaitAll(tasks, TimeSpan.FromSeconds(35));
		}
	}
}
