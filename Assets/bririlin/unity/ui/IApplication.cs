using System;
using System.Collections.Generic;
using System.Threading;

using bririlin.unity.form;

namespace bririlin.unity.ui
{
	/// <summary>
	/// アプリケーションの基底クラスです.<br/>
	/// サブクラスを1つ生成すると、それが現在のアプリケーションになります.
	/// エンジンはフレームワークのMonoBehaviour(ApplicationBehaviour)から毎フレーム Frame() と Paint() を呼び出し、
	/// 呼び出したスレッドがUIスレッド(エンジンのスレッド)になります.
	/// </summary>
	public abstract class IApplication
	{
		/// <summary>
		/// UIスレッドで実行する処理です. 戻り値は RunOnUiThread の戻り値になります.
		/// </summary>
		public delegate object UIMethod();

		/// <summary>
		/// UIスレッドで実行を待っている処理です.
		/// </summary>
		private class UITask
		{
			public UIMethod method;
			public object result;
			public Exception error;
			public bool done;
		}

		// 現在のアプリケーション
		private static IApplication current_;

		// UIスレッド
		private Thread uiThread_;

		// UIスレッドで次のフレームに実行する処理
		private readonly List<UITask> uiTasks_ = new List<UITask>();
		private readonly object uiTasksLock_ = new object();

		// エンジンから届いたイベント
		private readonly List<AppEvent> events_ = new List<AppEvent>();

		// 起動済みかどうか
		private bool started_;

		// フレームの処理中かどうかと、最後のフレームを終えた時刻
		private volatile bool inFrame_;
		private long lastFrameTime_ = long.MinValue / 2;

		// 終了要求されたかどうか
		private volatile bool termination_;

		// フォーカスを持っているかどうか
		private volatile bool focus_ = true;

		// 描画中かどうか
		private bool rendering_;

		// 最後に描画したフレーム
		private int paintedFrame_ = -1;

		// 総フレーム数
		private int totalFrames_;

		// リソース
		private ResourceManager resource_;

		/// <summary>
		/// パッケージ名です. サブクラスのコンストラクタで設定します.
		/// </summary>
		protected string packageName_ = string.Empty;

		/// <summary>
		/// アプリケーションの取得元URLです. サブクラスのコンストラクタで設定します.
		/// </summary>
		protected string sourceURL_ = string.Empty;

		/// <summary>
		/// ゲーム画面の基準サイズ(幅, 高さ)です. サブクラスのコンストラクタで設定します.
		/// </summary>
		protected int[] viewport_ = new int[] { 240, 240 };

		/// <summary>
		/// 横画面のアプリケーションかどうかです. サブクラスのコンストラクタで設定します.
		/// </summary>
		protected bool side_ = false;

		/// <summary>
		/// 生成したアプリケーションを現在のアプリケーションにします.
		/// 生成したスレッドをUIスレッドとします.
		/// </summary>
		protected IApplication()
		{
			uiThread_ = Thread.CurrentThread;
			current_ = this;
		}

		/// <returns> 現在のアプリケーションを返します. </returns>
		public static IApplication GetCurrentApp()
		{
			return current_;
		}

		/// <summary>
		/// アプリケーションの起動時に、最初のフレームの前にUIスレッドで1度だけ呼び出されます.
		/// サブクラスでデータ、サーフェース、最初のフォームを用意します.
		/// </summary>
		public abstract void Start();

		//---------------------------------------
		//
		// フレーム
		//
		//---------------------------------------

		/// <summary>
		/// 1フレーム分の処理(UIスレッドの処理、入力、フォームの更新)を行います. エンジンから毎フレーム呼び出されます.
		/// </summary>
		public void Frame()
		{
			uiThread_ = Thread.CurrentThread;
			inFrame_ = true;
			try
			{
				if (!started_)
				{
					started_ = true;
					Start();
				}
				totalFrames_++;

				RunUiTasks();
				DoAppEvents();

				if (termination_)
				{
					return;
				}

				Canvas.GetInstance().DoEvents();

				FormManagerBase formManager = GetFormManager();
				if (formManager != null)
				{
					formManager.Update();
				}

				// 初期化した通信サービスの状態(改ざんの記録、バックアップの予約)
				bririlin.unity.system.BririlinBase service = bririlin.unity.system.BririlinBase.GetInstance();
				if (service.IsInit())
				{
					service.Update();
				}
			}
			finally
			{
				inFrame_ = false;
				lastFrameTime_ = Environment.TickCount64;
			}
		}

		/// <summary>
		/// 1フレーム分の描画を行います. エンジンの描画時に呼び出され、1フレームに1回だけ描画します.
		/// </summary>
		public void Paint()
		{
			uiThread_ = Thread.CurrentThread;
			if (!started_ || termination_ || paintedFrame_ == totalFrames_)
			{
				return;
			}
			paintedFrame_ = totalFrames_;
			rendering_ = true;
			inFrame_ = true;
			try
			{
				Canvas.GetInstance().Paint();
			}
			finally
			{
				rendering_ = false;
				inFrame_ = false;
				lastFrameTime_ = Environment.TickCount64;
			}
		}

		/// <summary>
		/// エンジンからのイベントを登録します. 次のフレームで処理されます.
		/// </summary>
		internal void PostEvent(AppEvent evt)
		{
			lock (events_)
			{
				events_.Add(evt);
			}
		}

		private void DoAppEvents()
		{
			AppEvent[] list;
			lock (events_)
			{
				list = events_.ToArray();
				events_.Clear();
			}
			foreach (AppEvent evt in list)
			{
				FormManagerBase formManager = GetFormManager();
				switch (evt.Type)
				{
					case AppEventType.Suspend:
						focus_ = false;
						if (formManager != null)
						{
							formManager.pause_ = true;
						}
						break;
					case AppEventType.Resume:
						focus_ = true;
						if (formManager != null)
						{
							formManager.pause_ = false;
							formManager.Resume();
						}
						break;
					case AppEventType.Back:
						if (formManager != null)
						{
							formManager.RequestTermination();
						}
						break;
				}
			}
		}

		//---------------------------------------
		//
		// UIスレッド
		//
		//---------------------------------------

		/// <returns> UIスレッドから呼ばれているかどうかを返します. </returns>
		public bool CheckUiThread()
		{
			return Thread.CurrentThread == uiThread_;
		}

		/// <summary>
		/// 処理をUIスレッドで実行します. UIスレッドから呼ばれた時はその場で実行します.
		/// 他のスレッドから呼ばれた時は次のフレームで実行し、waitがtrueなら終わるまで待ちます.
		/// エンジンがフレームを呼んでいない時(起動前、停止後)は、待っている処理を呼び出したスレッドで実行します.
		/// </summary>
		/// <returns> 処理の戻り値(待たない時はnull) </returns>
		public object RunOnUiThread(UIMethod method, bool wait)
		{
			if (CheckUiThread())
			{
				return method();
			}
			UITask task = new UITask();
			task.method = method;
			lock (uiTasksLock_)
			{
				uiTasks_.Add(task);
				if (!wait)
				{
					return null;
				}
				while (!task.done)
				{
					Monitor.Wait(uiTasksLock_, 100);
					if (!task.done && !IsFrameRunning() && uiTasks_.Remove(task))
					{
						// エンジンがフレームを呼ばなくなった(止まった)時は、呼び出したスレッドで実行する
						Monitor.Exit(uiTasksLock_);
						try
						{
							RunUiTask(task);
						}
						finally
						{
							Monitor.Enter(uiTasksLock_);
						}
					}
				}
			}
			if (task.error != null)
			{
				throw new Exception(task.error.Message, task.error);
			}
			return task.result;
		}

		/// <summary>
		/// 戻り値の無い処理をUIスレッドで実行します.
		/// </summary>
		public void RunOnUiThread(ThreadStart method, bool wait)
		{
			RunOnUiThread(delegate()
			{
				method();
				return null;
			}, wait);
		}

		/// <summary>
		/// 他のスレッドから頼まれた処理を実行します.
		/// </summary>
		private void RunUiTasks()
		{
			UITask[] tasks;
			lock (uiTasksLock_)
			{
				if (uiTasks_.Count == 0)
				{
					return;
				}
				tasks = uiTasks_.ToArray();
				uiTasks_.Clear();
			}
			foreach (UITask task in tasks)
			{
				RunUiTask(task);
			}
		}

		private void RunUiTask(UITask task)
		{
			try
			{
				task.result = task.method();
			}
			catch (Exception e)
			{
				task.error = e;
			}
			lock (uiTasksLock_)
			{
				task.done = true;
				Monitor.PulseAll(uiTasksLock_);
			}
		}

		/// <returns> エンジンがフレームを呼んでいる(フレームの処理中か、最後のフレームから3秒以内)かどうかを返します. </returns>
		private bool IsFrameRunning()
		{
			return inFrame_ || Environment.TickCount64 - lastFrameTime_ < 3000;
		}

		/// <summary>
		/// 条件が満たされるまで待ちます. UIスレッドで待つ間は、他のスレッドから頼まれた処理を実行します.
		/// </summary>
		/// <param name="condition"> 条件 </param>
		/// <param name="interval"> 確認する間隔(ミリ秒) </param>
		/// <param name="timeout"> 最大待ち時間(ミリ秒、0で無制限) </param>
		/// <returns> 条件が満たされたかどうか </returns>
		public bool Wait(Func<bool> condition, int interval, int timeout)
		{
			long start = Environment.TickCount64;
			while (!condition())
			{
				if (timeout > 0 && Environment.TickCount64 - start >= timeout)
				{
					return false;
				}
				if (CheckUiThread())
				{
					RunUiTasks();
				}
				Thread.Sleep(interval);
			}
			return true;
		}

		/// <summary>
		/// 現在のスレッドを指定ミリ秒休止します.
		/// </summary>
		public static void Sleep(int millis)
		{
			Thread.Sleep(millis);
		}

		//---------------------------------------
		//
		// 状態
		//
		//---------------------------------------

		/// <summary>
		/// アプリケーションを終了します. 全てのフォームを終了し、以後のフレームでは何も処理しません.
		/// </summary>
		public void Terminate()
		{
			if (termination_)
			{
				return;
			}
			termination_ = true;
			RunOnUiThread(delegate()
			{
				FormManagerBase formManager = GetFormManager();
				if (formManager != null)
				{
					formManager.RemoveAllForms();
				}
			}, false);
		}

		/// <returns> 終了要求されたかどうかを返します. </returns>
		public bool IsTermination()
		{
			return termination_;
		}

		/// <returns> アプリケーションがフォーカスを持っている(中断していない)かどうかを返します. </returns>
		public bool Focus()
		{
			return focus_;
		}

		/// <returns> 描画中かどうかを返します. </returns>
		public bool IsRendering()
		{
			return rendering_;
		}

		/// <returns> 起動してからのフレーム数を返します. </returns>
		public int GetTotalFrames()
		{
			return totalFrames_;
		}

		/// <returns> フォームマネージャを返します. </returns>
		public virtual FormManagerBase GetFormManager()
		{
			return FormManagerBase.current_;
		}

		/// <returns> プログラムのリソース(Resources)を扱うリソースマネージャを返します. </returns>
		public ResourceManager GetResource()
		{
			if (resource_ == null)
			{
				resource_ = new ResourceManager();
			}
			return resource_;
		}

		/// <returns> パッケージ名を返します. </returns>
		public string GetPackageName()
		{
			return packageName_;
		}

		/// <returns> アプリケーションの取得元URLを返します. </returns>
		public string GetSourceURL()
		{
			return sourceURL_;
		}

		/// <summary>
		/// 保存したデータの送信など、通信サービスに溜まっている非同期通信を別スレッドで開始します.
		/// </summary>
		public void StartAsyncConnectThread()
		{
			Thread thread = new Thread(bririlin.unity.system.BririlinBase.ExecuteAsyncConnects);
			thread.IsBackground = true;
			thread.Start();
		}

		//---------------------------------------
		//
		// 画面サイズ
		//
		//---------------------------------------

		/// <returns> 横画面のアプリケーションかどうかを返します. </returns>
		public bool IsSide()
		{
			return side_;
		}

		/// <returns> 画面の幅を返します. </returns>
		public int GetWidth()
		{
			return UnityEngine.Screen.width;
		}

		/// <returns> 画面の高さを返します. </returns>
		public int GetHeight()
		{
			return UnityEngine.Screen.height;
		}

		/// <returns> ゲーム画面の基準サイズ(幅, 高さ)を返します. </returns>
		public int[] GetViewport()
		{
			return viewport_;
		}

		/// <returns> 基準サイズを画面に合わせる倍率(100で等倍、ドットが崩れない整数倍)を返します. </returns>
		public float GetScaleRatio()
		{
			return GetScaleRatio(false);
		}

		/// <summary>
		/// 基準サイズを画面に合わせる倍率を返します.
		/// </summary>
		/// <param name="fit"> true:画面にぴったり合わせる倍率 false:ドットが崩れない整数倍(100以上)の倍率 </param>
		/// <returns> 倍率(100で等倍) </returns>
		public float GetScaleRatio(bool fit)
		{
			int width = GetWidth();
			int height = GetHeight();
			if ((width > height) != side_)
			{
				int tmp = width;
				width = height;
				height = tmp;
			}
			float ratio = Math.Min((float)width / viewport_[0], (float)height / viewport_[1]);
			if (ratio <= 0)
			{
				return 100;
			}
			if (!fit && ratio >= 1)
			{
				ratio = (float)Math.Floor(ratio);
			}
			return ratio * 100;
		}

		/// <returns> 描画解像度の画面解像度に対する倍率(100で等倍)を返します. </returns>
		public float GetResolutionScaleRatio()
		{
			return 100;
		}
	}
}
