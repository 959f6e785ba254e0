/*
 * Routes HTTP requests through one HttpObject per calling thread, so each thread can read back the
 * error state of its own last request. Connect finds or creates the entry for the current thread,
 * marks it busy, runs the request on it and clears the mark afterwards. Interrupt stops every busy
 * entry, and the error getters find their entry through GetHttp. Access to the shared entry list
 * goes through lock_, and the list is kept in most-recently-used order, front first.
 */
using System;
using System.Collections.Generic;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.common.cfg;
namespace bririlin.unity.io
{
	public class Http
	{
		/// <summary>
		/// Read only when an entry is prepared, so a change affects later Connect calls, not
		/// running ones.
		/// </summary>
		internal static bool IsRetryEnable
		{
			get;
			set;
		}
		public const int HTTP_OK = 0;
		public const int HTTP_NOMYMENU = - 1;
		public const int HTTP_NG = - 98;
		public const int HTTP_PERMISSION = - 99;
		private class HttpThread
		{
			public java.lang.JThread thread_;
			public HttpObject http_;
			/// <summary>
			/// True while a Connect call runs on this entry. Interrupt acts only on such entries,
			/// and trimming never removes them.
			/// </summary>
			public bool connect_;
		}
		private static HttpObject http_ = new HttpObject(false);
		private static object lock_ = new object();
		private static System.Collections.Generic.List < HttpThread > httpThreads_ = new System.Collections.Generic.List<HttpThread>();
		
		protected Http():base()
		{
		}
		
		public static byte[] Connect(string url, byte[] send, bool check)
		{
			// Requests without splitting and returns the single part.
			return Connect(url, send, check, false)[0];
		}
		
		public static byte[][] Connect(string url, byte[] send, bool check, bool split)
		{
			HttpThread httpThread = MakeHttp();
			try
			{
				// In debug builds, a toast warns when the request runs on the UI thread.
				if (Config.DEBUG)
				{
					if (bririlin.unity.ui.IApplication.GetCurrentApp().CheckUiThread())
					{
						BririlinPlugin.ShowToast("UIスレッドで通信が行われました。\niOS版ではフリーズします。\n" + url, 0);
					}
				}
				return httpThread.http_.Connect(url, send, check, split);
			}
			finally
			{
				// Runs even if the request threw, moving the entry back to the front so the error
				// getters find it quickly.
				lock (lock_)
				{
					httpThreads_.Remove(httpThread);
					httpThreads_.Insert(0, httpThread);
				}
				httpThread.connect_ = false;
			}
		}
		
		public static void  Interrupt()
		{
			lock (lock_)
			{
				foreach (HttpThread httpThread in httpThreads_)
				{
					try
					{
						// An exception from one entry is swallowed so the remaining entries are
						// still interrupted.
						if (httpThread.connect_)
						{
							httpThread.http_.Interrupt();
						}
					}
					catch (System.Exception ex)
					{
					}
				}
			}
		}
		
		public static int GetErrorCode()
		{
			// When the thread has no entry, GetHttp falls back to another one, so the value may
			// belong to a different thread.
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return 0;
			}
			return httpThread.http_.GetErrorCode();
		}
		
		public static string GetErrorText()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return "";
			}
			return httpThread.http_.GetErrorText();
		}
		
		public static string GetErrorText2()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return "";
			}
			return httpThread.http_.GetErrorText2();
		}
		
		public static string GetErrorUrl()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return "";
			}
			return httpThread.http_.GetErrorUrl();
		}
		
		public static int PopErrorCode()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return 0;
			}
			// The Pop variants return the value and clear it inside the HttpObject.
			return httpThread.http_.PopErrorCode();
		}
		
		public static string PopErrorText()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return "";
			}
			return httpThread.http_.PopErrorText();
		}
		
		public static string PopErrorUrl()
		{
			HttpThread httpThread = GetHttp();
			if (httpThread == null)
			{
				return "";
			}
			return httpThread.http_.PopErrorUrl();
		}
		
		private static HttpThread MakeHttp()
		{
			java.lang.JThread thread = java.lang.JThread.CurrentThread();
			lock (lock_)
			{
				HttpThread result = null;
				// An existing entry for this thread is moved to the front.
				for (int i = 0; i < httpThreads_.Count; ++i)
				{
					HttpThread http = httpThreads_[i];
					if (http.thread_ == thread)
					{
						if (i != 0)
						{
							httpThreads_.RemoveAt(i);
							httpThreads_.Insert(0, http);
						}
						result = http;
						break;
					}
				}
				if (result == null)
				{
					result = new HttpThread();
					result.http_ = new HttpObject(IsRetryEnable);
					result.http_.IsRetryEnable = IsRetryEnable;
					result.thread_ = thread;
					httpThreads_.Insert(0, result);
					// With more than 20 entries, the oldest idle one is dropped, scanning from the
					// back. If every entry is busy, nothing is removed.
					if (httpThreads_.Count > 20)
					{
						for (int i = httpThreads_.Count - 1; i >= 0; --i)
						{
							HttpThread http = httpThreads_[i];
							if (!http.connect_)
							{
								httpThreads_.RemoveAt(i);
								break;
							}
						}
					}
				}
				// Every call installs a fresh HttpObject, so error state from the thread's
				// previous request is discarded here.
				result.http_ = new HttpObject(IsRetryEnable);
				result.connect_ = true;
				return result;
			}
		}
		
		private static HttpThread GetHttp()
		{
			if (httpThreads_.Count <= 0)
			{
				return null;
			}
			java.lang.JThread thread = java.lang.JThread.CurrentThread();
			lock (lock_)
			{
				// Lookup order: this thread's entry, then the first idle entry, then the front
				// entry.
				for (int i = 0; i < httpThreads_.Count; ++i)
				{
					HttpThread http = httpThreads_[i];
					if (http.thread_ == thread)
					{
						return http;
					}
				}
				for (int i = 0; i < httpThreads_.Count; ++i)
				{
					HttpThread http = httpThreads_[i];
					if (!http.connect_)
					{
						return http;
					}
				}
				return httpThreads_[0];
			}
		}
	}
}
