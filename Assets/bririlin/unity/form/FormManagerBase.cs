using System;
using System.Collections.Generic;
using System.Threading;

using bririlin.unity.ui;

namespace bririlin.unity.form
{
	/// <summary>
	/// フォームのスタックを管理する基底クラスです.<br/>
	/// 一番下のフォームが現在のフォーム、一番上のフォームが動いているフォームです.
	/// 更新中に頼まれたフォームの変更は、そのフォームの更新が終わってから行います.
	/// </summary>
	public abstract class FormManagerBase
	{
		// 現在のフォームマネージャ(最後に生成されたもの)
		internal static FormManagerBase current_;

		// フォームのスタック(0が一番下)
		private readonly List<FormBase> forms_ = new List<FormBase>();

		// 更新中に頼まれたフォームの変更
		private readonly List<Action> changes_ = new List<Action>();

		// 同期用
		private readonly object lock_ = new object();

		// 目標フレームレート
		private int targetFps_ = 30;

		// 更新中かどうか
		private bool updating_;

		// 更新を始めた時刻(ミリ秒)
		private long updateStartTime_;

		// 終えた更新の回数
		private long updateCount_;

		// 更新のロック
		private int lockCount_;
		private long lockTime_;

		// 一時停止中(アプリケーションの中断中)かどうか
		internal volatile bool pause_;

		// 終了確認中かどうか
		private bool terminationAsking_;

		// フレームレート計測
		private long fpsTime_;
		private int fpsCount_;
		private float fps_;

		/// <summary>
		/// フォームマネージャを作り、現在のフォームマネージャにします.
		/// </summary>
		protected FormManagerBase()
		{
			current_ = this;
		}

		private static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		//---------------------------------------
		//
		// フレームレート
		//
		//---------------------------------------

		/// <summary>
		/// 目標フレームレートを設定します. エンジンはこの間隔でフレームを呼び出し、1フレームに1回更新します.
		/// </summary>
		public void SetTargetFps(int fps)
		{
			targetFps_ = fps;
		}

		/// <returns> 目標フレームレートを返します. </returns>
		public int GetTargetFps()
		{
			return targetFps_;
		}

		/// <returns> 計測したフレームレートの表示文字列を返します. </returns>
		public string GetFps()
		{
			return "FPS:" + fps_.ToString("0.0") + "/" + targetFps_;
		}

		//---------------------------------------
		//
		// フォームのスタック
		//
		//---------------------------------------

		/// <summary>
		/// フォームを一番上に積みます. 積んだフォームの Init() が呼ばれます.
		/// </summary>
		public void Push(FormBase form)
		{
			Request(delegate()
			{
				FormBase top = GetTopForm();
				if (top != null)
				{
					top.processMode_ = FormBase.ProcessMode.PAUSE;
				}
				AddForm(form);
			});
		}

		/// <summary>
		/// 指定したフォームをスタックから取り除きます. 取り除いたフォームの Finish() が呼ばれ、
		/// 新しく一番上になったフォームの Resume() が呼ばれます.
		/// </summary>
		public void Pop(FormBase form)
		{
			Request(delegate()
			{
				RemoveForm(form);
			});
		}

		/// <summary>
		/// 現在のフォームを変更します. 積まれている全てのフォームの Finish() を上から呼んで取り除き、
		/// 新しいフォームの Init() を呼びます.
		/// </summary>
		public void ChangeCurrentForm(FormBase form)
		{
			Request(delegate()
			{
				ClearForms();
				AddForm(form);
			});
		}

		/// <summary>
		/// 全てのフォームを取り除きます.
		/// </summary>
		public void RemoveAllForms()
		{
			Request(delegate()
			{
				ClearForms();
			});
		}

		/// <returns> フォームの変更を待っているかどうかを返します. </returns>
		public bool IsFormChanging()
		{
			lock (lock_)
			{
				return changes_.Count > 0;
			}
		}

		/// <returns> 一番上のフォームを返します. </returns>
		public FormBase GetTopForm()
		{
			lock (lock_)
			{
				return forms_.Count == 0 ? null : forms_[forms_.Count - 1];
			}
		}

		/// <returns> 現在のフォーム(一番下のフォーム)を返します. </returns>
		public FormBase GetCurrentForm()
		{
			lock (lock_)
			{
				return forms_.Count == 0 ? null : forms_[0];
			}
		}

		/// <returns> 下から index 番目のフォームを返します. </returns>
		public FormBase GetForm(int index)
		{
			lock (lock_)
			{
				return forms_[index];
			}
		}

		/// <returns> 積まれているフォームの数を返します. </returns>
		public int GetFormsNum()
		{
			lock (lock_)
			{
				return forms_.Count;
			}
		}

		/// <returns> フォームが積まれているかどうかを返します. </returns>
		internal bool Contains(FormBase form)
		{
			lock (lock_)
			{
				return forms_.Contains(form);
			}
		}

		/// <summary>
		/// フォームの変更を行います. 更新中、またはUIスレッド以外からの時は、フォームの更新の後に行います.
		/// </summary>
		private void Request(Action change)
		{
			IApplication app = IApplication.GetCurrentApp();
			lock (lock_)
			{
				if (updating_ || changes_.Count > 0 || (app != null && !app.CheckUiThread()))
				{
					changes_.Add(change);
					return;
				}
			}
			change();
		}

		/// <summary>
		/// 待っているフォームの変更を順に行います.
		/// </summary>
		private void DoChanges()
		{
			while (true)
			{
				Action change;
				lock (lock_)
				{
					if (changes_.Count == 0)
					{
						return;
					}
					change = changes_[0];
				}
				try
				{
					change();
				}
				finally
				{
					lock (lock_)
					{
						changes_.RemoveAt(0);
					}
				}
			}
		}

		private void AddForm(FormBase form)
		{
			lock (lock_)
			{
				forms_.Add(form);
			}
			form.manager_ = this;
			form.processMode_ = FormBase.ProcessMode.RUN;
			form.Init();
		}

		private void RemoveForm(FormBase form)
		{
			bool top;
			lock (lock_)
			{
				int index = forms_.IndexOf(form);
				if (index == -1)
				{
					return;
				}
				top = index == forms_.Count - 1;
				forms_.RemoveAt(index);
			}
			form.processMode_ = FormBase.ProcessMode.NONE;
			form.Finish();
			FormBase next = GetTopForm();
			if (top && next != null)
			{
				next.processMode_ = FormBase.ProcessMode.RUN;
				next.Resume();
				next.ShowSoftLabel();
			}
		}

		private void ClearForms()
		{
			for (FormBase top = GetTopForm(); top != null; top = GetTopForm())
			{
				lock (lock_)
				{
					forms_.RemoveAt(forms_.Count - 1);
				}
				top.processMode_ = FormBase.ProcessMode.NONE;
				top.Finish();
			}
		}

		//---------------------------------------
		//
		// 更新
		//
		//---------------------------------------

		/// <summary>
		/// 1フレーム分の更新を行います. 一番上のフォームだけを更新し、その後で頼まれたフォームの変更を行います.
		/// </summary>
		public void Update()
		{
			DoChanges();
			lock (lock_)
			{
				if (pause_ || lockCount_ > 0 || forms_.Count == 0)
				{
					return;
				}
				updating_ = true;
				updateStartTime_ = Now();
			}
			try
			{
				PreUpdate();
				FormBase top = GetTopForm();
				if (top != null)
				{
					top.Update();
				}
			}
			finally
			{
				lock (lock_)
				{
					updating_ = false;
				}
			}
			DoChanges();
			Updated();
			lock (lock_)
			{
				updateCount_++;
				Monitor.PulseAll(lock_);
			}
			CountFps();
		}

		private void CountFps()
		{
			long now = Now();
			if (fpsTime_ == 0)
			{
				fpsTime_ = now;
			}
			fpsCount_++;
			if (now - fpsTime_ >= 1000)
			{
				fps_ = fpsCount_ * 1000f / (now - fpsTime_);
				fpsTime_ = now;
				fpsCount_ = 0;
			}
		}

		/// <returns> 最後の更新を始めた時刻(ミリ秒)を返します. </returns>
		public long GetUpdateStartTime()
		{
			lock (lock_)
			{
				return updateStartTime_;
			}
		}

		/// <summary>
		/// 次の更新が終わるまで待ちます. 待った後は次の更新までの間、データが変わりません.
		/// </summary>
		/// <returns> 更新が終わったかどうか(アプリケーションの終了時はfalse) </returns>
		public bool WaitLateUpdate()
		{
			IApplication app = IApplication.GetCurrentApp();
			lock (lock_)
			{
				long count = updateCount_;
				while (count == updateCount_)
				{
					if (app == null || app.IsTermination() || forms_.Count == 0 || app.CheckUiThread())
					{
						return false;
					}
					Monitor.Wait(lock_, 100);
				}
				return true;
			}
		}

		/// <summary>
		/// フォームの更新を止めます. 止めている間のフレームでは更新しません.
		/// </summary>
		public void LockUpdate()
		{
			lock (lock_)
			{
				while (updating_)
				{
					Monitor.Wait(lock_, 10);
				}
				if (lockCount_++ == 0)
				{
					lockTime_ = Now();
				}
			}
		}

		/// <summary>
		/// フォームの更新の停止を解除します.
		/// </summary>
		/// <returns> 止めていた時間(ミリ秒) </returns>
		public long UnlockUpdate()
		{
			lock (lock_)
			{
				if (lockCount_ > 0 && --lockCount_ == 0)
				{
					return Now() - lockTime_;
				}
				return 0;
			}
		}

		/// <returns> アプリケーションの中断で一時停止中かどうかを返します. </returns>
		public bool IsPause()
		{
			return pause_;
		}

		//---------------------------------------
		//
		// 描画
		//
		//---------------------------------------

		/// <summary>
		/// 積まれているフォームを下から順に描画します.
		/// </summary>
		public void Draw(Graphics g)
		{
			PreDraw();
			FormBase[] forms;
			lock (lock_)
			{
				forms = forms_.ToArray();
			}
			foreach (FormBase form in forms)
			{
				form.Draw(g);
			}
			Drawn();
		}

		//---------------------------------------
		//
		// アプリケーションの状態
		//
		//---------------------------------------

		/// <summary>
		/// アプリケーションが再開した時に呼ばれます. 一番上のフォームの Resume() を呼びます.
		/// </summary>
		public virtual void Resume()
		{
			FormBase top = GetTopForm();
			if (top != null)
			{
				top.Resume();
			}
		}

		/// <summary>
		/// 戻るキーで終了を頼まれた時に呼ばれます. 別スレッドで終了確認ダイアログを出し、OKなら終了します.
		/// </summary>
		internal void RequestTermination()
		{
			lock (lock_)
			{
				if (terminationAsking_)
				{
					return;
				}
				terminationAsking_ = true;
			}
			Thread thread = new Thread(delegate()
			{
				try
				{
					if (DoTerminationDialog())
					{
						IApplication.GetCurrentApp().Terminate();
					}
				}
				finally
				{
					terminationAsking_ = false;
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// 更新の直前に呼ばれます.
		/// </summary>
		protected virtual void PreUpdate()
		{
		}

		/// <summary>
		/// 更新の直後に呼ばれます.
		/// </summary>
		protected virtual void Updated()
		{
		}

		/// <summary>
		/// 描画の直前に呼ばれます.
		/// </summary>
		protected virtual void PreDraw()
		{
		}

		/// <summary>
		/// 描画の直後に呼ばれます.
		/// </summary>
		protected virtual void Drawn()
		{
		}

		/// <summary>
		/// 終了確認ダイアログを出します.
		/// </summary>
		/// <returns> 終了するかどうか </returns>
		protected virtual bool DoTerminationDialog()
		{
			return true;
		}
	}
}
