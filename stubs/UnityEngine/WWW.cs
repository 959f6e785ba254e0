// Stand-in for the Unity engine (UnityEngine.WWW): the engine can't run here; a real HTTP request, made in the
// background from the constructor (GET, or POST of a byte body as a form), polled through isDone as in Unity.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client_ = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		private readonly CancellationTokenSource cancel_ = new CancellationTokenSource();
		private volatile bool done_;
		private string error_;
		private byte[] bytes_ = new byte[0];

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			}
			catch (Exception e)
			{
				error_ = e.Message;
				done_ = true;
				return;
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			Task.Run(() => Send(request));
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client_.SendAsync(request, cancel_.Token))
				{
					bytes_ = await response.Content.ReadAsByteArrayAsync(cancel_.Token);
					int status = (int)response.StatusCode;
					if (status >= 400)
					{
						error_ = status + " " + response.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException)
			{
				error_ = "aborted";
			}
			catch (Exception e)
			{
				error_ = e.GetBaseException().Message;
				if (string.IsNullOrEmpty(error_))
				{
					error_ = "connection failed";
				}
			}
			finally
			{
				request.Dispose();
				done_ = true;
			}
		}

		public bool isDone
		{
			get { return done_; }
		}

		public string error
		{
			get { return done_ ? error_ : null; }
		}

		public byte[] bytes
		{
			get { return done_ ? bytes_ : new byte[0]; }
		}

		public void Dispose()
		{
			if (!done_)
			{
				cancel_.Cancel();
			}
		}
	}
}
