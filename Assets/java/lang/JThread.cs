using System;
using System.Threading;

namespace java.lang
{
	/// <summary>
	/// スレッド
	/// </summary>
	public class JThread
	{
		[ThreadStatic]
		private static JThread current_;

		private Action body_;
		private Thread thread_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">スレッドで実行する処理</param>
		public JThread(JRunnable target)
		{
			if (target != null)
			{
				body_ = target.Run;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="body">スレッドで実行する処理</param>
		public JThread(Action body)
		{
			body_ = body;
		}

		private JThread()
		{
		}

		/// <summary>
		/// スレッドを開始する
		/// </summary>
		public void Start()
		{
			lock (this)
			{
				if (thread_ != null)
				{
					throw new InvalidOperationException("thread already started");
				}
				thread_ = new Thread(_run);
				thread_.IsBackground = true;
				thread_.Start();
			}
		}

		private void _run()
		{
			current_ = this;
			try
			{
				if (body_ != null)
				{
					body_();
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		/// <summary>
		/// 現在のスレッドを指定ミリ秒停止する
		/// </summary>
		public static void Sleep(long millis)
		{
			Thread.Sleep(TimeSpan.FromMilliseconds(millis));
		}

		/// <summary>
		/// 現在のスレッドを返す (同じスレッドでは常に同じオブジェクト)
		/// </summary>
		public static JThread CurrentThread()
		{
			if (current_ == null)
			{
				current_ = new JThread();
			}
			return current_;
		}
	}
}
