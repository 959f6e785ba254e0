/*
 * Performs one blocking HTTP request through UnityEngine.WWW from a worker thread and keeps the
 * code, text and URL of the last failure for the caller to read. Each WWW step is handed to the UI
 * thread through RunOnUiThread. The calling thread polls every 10 ms with a 60-second limit. Some
 * URLs are answered locally: those containing "regist.php" run a license check through the native
 * plugin instead of going to the network. Connect wraps _connect and, when a failure marked itself
 * retryable, asks the user through a dialog whether to try again.
 */
using System;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.common.cfg;
using bririlin.unity;
namespace bririlin.unity.io
{
	public class HttpObject
	{
		internal bool IsRetryEnable
		{
			get;
			set;
		}
		/// <summary>
		/// The live request. It is set to null by the timeout, by Interrupt or by cleanup, and the
		/// polling loop treats null as finished.
		/// </summary>
		protected UnityEngine.WWW http_ = null;
		protected string errorUrl_ = null;
		protected int errorCode_ = 0;
		protected string errorText_ = null;
		/// <summary>
		/// Holds the raw response body or the unformatted message, separate from errorText_, which
		/// PopErrorText clears.
		/// </summary>
		protected string errorTextOrg_ = null;
		protected System.Exception error_ = null;
		/// <summary>
		/// Set only for timeouts and transport errors, and only when IsRetryEnable is true. It is
		/// reset at the start of each attempt.
		/// </summary>
		protected bool askRetry_ = false;
		protected bool interrupted_ = false;
		
		public HttpObject(bool retryEnable = false):base()
		{
			IsRetryEnable = retryEnable;
		}
		
		public byte[] Connect(string url, byte[] send, bool check)
		{
			return Connect(url, send, check, false)[0];
		}
		
		public byte[][] Connect(string url, byte[] send, bool check, bool split)
		{
			// Loops until a request succeeds or the exception is rethrown. n counts attempts, so
			// the 500 ms pause comes only before the second and later prompts.
			for (int n = 0;; ++n)
			{
				try
				{
					return _connect(url, send, check, split);
				}
				catch (System.Exception ex)
				{
					if (askRetry_)
					{
						string title = Language.Japanese()?"接続確認":"Connection";
						string msg = Language.Japanese()?"ネットワーク接続に失敗しました。\n電波が無いか、通信が許可されていない可能性があります。":"Failure to network connection. \nOr radio waves do not, there is a possibility that the communication is not permitted.";
						string buttons = Language.Japanese()?"再接続,中止":"Retry,Cancel";
						if (n > 0)
						{
							java.lang.JThread.Sleep(500);
						}
						ui.Dialog dlg = new ui.Dialog(3, title);
						dlg.SetText(msg);
						dlg.SetButtons(buttons.Split(new char[]{','}));
						// A dialog result of 4 starts another attempt; any other result falls
						// through and rethrows the original exception.
						if (dlg.Show() == 4)
						{
							continue;
						}
					}
					throw ex;
				}
			}
		}
		
		private byte[][] _connect(string url, byte[] send, bool check, bool split)
		{
			// Cleared first so that failures before the network step, such as license failures,
			// never offer a retry.
			askRetry_ = false;
			// URLs containing "get_score.php" get a fixed reply without any request.
			if (url.IndexOf("get_score.php") != - 1)
			{
				return new byte[][]{java.lang.StringEx.GetBytes("OK\n0,0")};
			}
			interrupted_ = false;
			errorCode_ = 0;
			errorText_ = null;
			errorTextOrg_ = null;
			errorUrl_ = null;
			error_ = null;
			byte[][] recv = null;
			int totalSize = 0;
			int recvSize = 0;
			// Registration URLs never reach the network: they either return a fixed reply or set
			// the error fields and throw.
			if (url.IndexOf("regist.php") != - 1)
			{
				if (!Config.REGIST_ENABLE)
				{
					return new byte[][]{java.lang.StringEx.GetBytes("1\n100")};
				}
				// For build type 3, the plugin result chooses the path. 1 returns the fixed reply;
				// 2 records code -1 and any other value code -98, both with the plugin's message.
				// 3 removes all forms and terminates the app, then throws.
				if (Config.BUILD_TYPE == 3)
				{
					int result = BririlinPlugin.LicenseCheck();
					Log.Info("★result" + result);
					if (result == 1)
					{
						return new byte[][]{java.lang.StringEx.GetBytes("1\n100")};
					}
					if (result == 2)
					{
						errorCode_ = - 1;
						errorText_ = BririlinPlugin.GetErrMsg();
					}
					else if (result == 3)
					{
						// 申込みされていないアカウント
						IApplication app = IApplication.GetCurrentApp();
						app.GetFormManager().RemoveAllForms();
						app.Terminate();
					}
					else
					{
						errorCode_ = - 98;
						errorText_ = BririlinPlugin.GetErrMsg();
					}
					errorTextOrg_ = errorText_;
					throw new System.IO.IOException();
				}
				// For other builds, result 0 succeeds. Codes 4, 5 and 257 and all remaining codes
				// each set their own error code and translated message.
				int licenseResult = BririlinPlugin.LicenseCheck();
				if (licenseResult == 0)
				{
					return new byte[][]{java.lang.StringEx.GetBytes("1\n100")};
				}
				else
				{
					switch (licenseResult)
					{
						
						case 4:
							errorCode_ = - 98;
							errorText_ = Language.TranslateText("サーバーエラーが発生しました。", true);
							errorText_ += "\n";
							errorText_ += Language.TranslateText("認証に失敗しました。購入時のアカウントを設定し、電波状態を確認してください。", true) ;
							break;
						
						case 5:
						case 257:
							errorCode_ = - 99;
							errorText_ = Language.TranslateText("通信を許可し電波状態を確認して下さい。", true);
							errorText_ += "\n";
							errorText_ += Language.TranslateText("認証に失敗しました。購入時のアカウントを設定し、電波状態を確認してください。", true);
							break;
						
						default: 
							// 認証失敗
							errorCode_ = - 1;
							errorText_ = Language.TranslateText("認証に失敗しました。", true);
							errorText_ += "\n";
							errorText_ += Language.TranslateText("購入時のアカウントを設定し、電波状態を確認してください。", true);
							break;
						
					}
					// Except in build type 2, a tab and a help link chosen by language are
					// appended to the message.
					if (errorText_ != null && Config.BUILD_TYPE != 2)
					{
						if (Language.Japanese())
						{
							errorText_ += "\thttp://support.example/android/faq.html#licence";
						}
						else
						{
							errorText_ += "\thttp://support.example/android/en/faq.html#licence";
						}
					}
					errorTextOrg_ = errorText_;
					throw new System.IO.IOException();
				}
			}
			// Removes every occurrence of the marker text from the URL.
			while (url.IndexOf("NULLGWDOCOMO") != - 1)
			{
				url = url.Remove(url.IndexOf("NULLGWDOCOMO"), "NULLGWDOCOMO".Length);
			}
			// Appends the timestamp with the matching separator: a URL with a query gets
			// "&_ts=...", and one without gets "?_ts=...".
			if (url.Contains("?"))
			{
				url = url + "&" + GetTimeStampParam();
			}
			else
			{
				url = url + "?" + GetTimeStampParam();
			}
			if (Config.TRACE_URL && Config.PRINT)
			{
				Log.Info("[URL] " + url);
			}
			// With POST_MARK, the body is rewritten through StreamUtil and followed by a fixed
			// int.
			if (send != null && Config.POST_MARK)
			{
				java.io.ByteArrayOutputStream bos = new java.io.ByteArrayOutputStream();
				bririlin.unity.util.StreamUtil.Write(bos, send);
				bririlin.unity.util.StreamUtil.WriteInt(bos, 1234567890);
				send = bos.ToByteArray();
			}
			java.io.ByteArrayInputStream bais = null;
			try
			{
				int timeout = 60000;
				long begin = java.lang.JSystem.CurrentTimeMillis();
				// The final URL is captured in a local for the UI-thread delegate.
				string cUrl = url;
				http_ = (UnityEngine.WWW)IApplication.GetCurrentApp().RunOnUiThread(new IApplication.UIMethod(delegate
				{
					if (send != null)
						return new UnityEngine.WWW(cUrl, send);
					else
						return new UnityEngine.WWW(cUrl);
				}), true);
				while (true)
				{
					// Each poll checks, on the UI thread, whether the request is done or cleared.
					// Once 60000 ms have passed since begin, it disposes and nulls the request, so
					// the next step reports a timeout.
					bool req = (bool)IApplication.GetCurrentApp().RunOnUiThread(new IApplication.UIMethod(delegate
					{
						if (http_ == null)
						{
							return true;
						}
						if (http_.isDone)
						{
							return true;
						}
						if (java.lang.JSystem.CurrentTimeMillis() - begin >= timeout)
						{
							http_.Dispose();
							http_ = null;
							return true;
						}
						return false;
					}), true);
					
					if (req) {
						break;
					}
					java.lang.JThread.Sleep(10);
				}
				IApplication.GetCurrentApp().RunOnUiThread(new System.Threading.ThreadStart(delegate
				{
					// Failures are checked in order: interruption, timeout (http_ null), then a
					// WWW error. Only the last two may allow a retry prompt.
					if (interrupted_)
					{
						error_ = new System.Threading.ThreadInterruptedException("interrupted");
						askRetry_ = false;
						return;
					}
					if (http_ == null)
					{
						error_ = new System.IO.IOException("timeout");
						askRetry_ = IsRetryEnable;
						return;
					}
					if (!string.IsNullOrEmpty(http_.error))
					{
						error_ = new System.IO.IOException(http_.error);
						askRetry_ = IsRetryEnable;
						return;
					}
					byte[] buf = http_.bytes;
					totalSize = buf.Length;
					bais = new java.io.ByteArrayInputStream(buf);
					// In check mode the body must start with "OK", and a third byte, when present,
					// is skipped as well. Otherwise the rest is parsed as code, newline, text. For
					// example, "NG\n3\nTry|later" yields errorCode_ 3 and text "Try" and "later"
					// on two lines.
					if (check)
					{
						if (2 <= totalSize)
						{
							sbyte ch1 = bririlin.unity.util.StreamUtil.ReadByte(bais);
							sbyte ch2 = bririlin.unity.util.StreamUtil.ReadByte(bais);
							recvSize += 2;
							if (3 <= totalSize)
							{
								bririlin.unity.util.StreamUtil.ReadByte(bais);
								++recvSize;
							}
							if (ch1 != 'O' || ch2 != 'K')
							{
								try
								{
									errorTextOrg_ = System.Text.Encoding.UTF8.GetString(buf);
								}
								catch (System.Exception e)
								{
								}
								byte[] btmp = bririlin.unity.util.StreamUtil.Read(bais, totalSize - recvSize);
								string etxt = System.Text.Encoding.UTF8.GetString(btmp);
								string[] earr = bririlin.unity.util.StringUtil.Split(etxt, "\n");
								try
								{
									if (earr.Length != 0)
									{
										errorCode_ = java.lang.JInteger.ParseInt(earr[0]);
									}
									if (1 < earr.Length)
									{
										errorText_ = earr[1].Replace('|', '\n');
									}
								}
								catch (System.Exception e)
								{
									// If the code does not parse, the error is -98 and the whole
									// text is kept, with angle brackets turned into parentheses
									// and newlines into spaces.
									errorCode_ = - 98;
									errorText_ = etxt;
									errorText_ = bririlin.unity.util.StringUtil.Replace(errorText_, "<", "(");
									errorText_ = bririlin.unity.util.StringUtil.Replace(errorText_, ">", ")");
									errorText_ = bririlin.unity.util.StringUtil.Replace(errorText_, "\n", " ");
								}
								if (bririlin.common.cfg.Config.PRINT)
								{
									Log.Info("Http\t\t[error]" + errorCode_ + ":" + errorText_);
								}
								error_ = new System.IO.IOException();
							}
						}
						else
						{
							// In check mode, a body shorter than two bytes is itself a failure.
							error_ = new System.IO.IOException("response " + totalSize + " bytes");
						}
					}
					if (error_ != null)
					{
						return;
					}
					java.util.Vector vtmp = new java.util.Vector();
					// Without split, the rest of the body becomes one part. With split, each part
					// is an int read by StreamUtil.ReadInt followed by that many bytes.
					while (recvSize < totalSize)
					{
						int len = totalSize - recvSize;
						if (split)
						{
							len = bririlin.unity.util.StreamUtil.ReadInt(bais);
							recvSize += 4;
						}
						byte[] tmp = bririlin.unity.util.StreamUtil.Read(bais, len);
						vtmp.AddElement(tmp);
						recvSize += tmp.Length;
					}
					// An empty remainder gives no parts when split and one empty part otherwise,
					// so the single-result Connect can still index [0].
					if (vtmp.Size() == 0)
					{
						if (split)
						{
							recv = java.util.JTool.MakeArray<byte[][]>(new int[]{0, 0});
						}
						else
						{
							recv = java.util.JTool.MakeArray<byte[][]>(new int[]{1, 0});
						}
					}
					else
					{
						recv = new byte[vtmp.Size()][];
					}
					for (int i = 0; i < vtmp.Size(); ++i)
					{
						byte[] tmp = (byte[]) vtmp.ElementAt(i);
						recv[i] = tmp;
					}
				}), true);
				if (error_ != null)
				{
					throw error_;
				}
			}
			catch (System.Exception e)
			{
				// Any failure records the URL and uses code -98 if nothing more specific was set.
				errorUrl_ = url;
				if (errorCode_ == 0)
				{
					errorCode_ = - 98;
				}
				throw e;
			}
			finally
			{
				// Always closes the stream and disposes the request on the UI thread, ignoring
				// errors from either.
				if (bais != null)
				{
					try
					{
						bais.Close();
					}
					catch (System.Exception e)
					{
					}
				}
				bais = null;
				if (http_ != null)
				{
					IApplication.GetCurrentApp().RunOnUiThread(new System.Threading.ThreadStart(delegate
					{
						try
						{
							http_.Dispose();
						}
						catch (System.Exception e)
						{
						}
					}), true);
				}
				http_ = null;
			}
			
			return recv;
		}
		
		/// <summary>
		/// Meant to be called from another thread. It sets the flag and drops the request, so the
		/// polling loop ends and the result step reports an interruption.
		/// </summary>
		public void  Interrupt()
		{
			try
			{
				interrupted_ = true;
				http_.Dispose();
			}
			catch (System.Exception ex)
			{
			}
			finally
			{
				http_ = null;
				errorCode_ = - 98;
				errorUrl_ = null;
			}
		}
		
		public bool IsConnect()
		{
			return http_ != null;
		}
		
		public int GetErrorCode()
		{
			return errorCode_;
		}
		
		public string GetErrorText()
		{
			// With no message stored, a default hint in the current language is returned instead.
			if (errorText_ == null)
			{
				if (Language.Japanese())
				{
					return Language.TranslateText("通信を許可し電波状況<br>を確認して下さい", true);
				}
				else
				{
					return "Make sure to allow connection to network and<br>check your signal quality.";
				}
			}
			return errorText_;
		}
		
		public string GetErrorText2()
		{
			return errorTextOrg_;
		}
		
		public string GetErrorUrl()
		{
			return errorUrl_;
		}
		
		public int PopErrorCode()
		{
			// Pop methods return the value and then clear it; none of them clears errorTextOrg_.
			int result = GetErrorCode();
			errorCode_ = 0;
			return result;
		}
		
		public string PopErrorText()
		{
			string result = GetErrorText();
			errorText_ = null;
			return result;
		}
		
		public string PopErrorUrl()
		{
			string result = GetErrorUrl();
			errorUrl_ = null;
			return result;
		}
		
		/// <summary>
		/// Builds "_ts=" followed by year, month, day, hour, minute and second from
		/// ClockTime.GetTime(), each after the year padded to two digits. The +1 turns the
		/// calendar's zero-based month into 1 to 12.
		/// </summary>
		private string GetTimeStampParam()
		{
			java.util.JCalendar cal = java.util.JCalendar.GetInstance();
			cal.SetTimeInMillis(bririlin.unity.util.ClockTime.GetTime());
			string year = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.YEAR));
			string month = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.MONTH) + 1);
			string day = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.DAY_OF_MONTH));
			string hour = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.HOUR_OF_DAY));
			string minuite = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.MINUTE));
			string second = java.lang.StringEx.ValueOf(cal.Get(java.util.JCalendar.SECOND));
			if (month.Length == 1)
			{
				month = new System.Text.StringBuilder("0").Append(month).ToString();
			}
			if (day.Length == 1)
			{
				day = new System.Text.StringBuilder("0").Append(day).ToString();
			}
			if (hour.Length == 1)
			{
				hour = new System.Text.StringBuilder("0").Append(hour).ToString();
			}
			if (minuite.Length == 1)
			{
				minuite = new System.Text.StringBuilder("0").Append(minuite).ToString();
			}
			if (second.Length == 1)
			{
				second = new System.Text.StringBuilder("0").Append(second).ToString();
			}
			return new System.Text.StringBuilder("_ts=").Append(year).Append(month).Append(day).Append(hour).Append(minuite).Append(second).ToString();
		}
	}
}
