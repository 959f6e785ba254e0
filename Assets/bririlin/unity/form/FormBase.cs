using bririlin.unity.surface;
using bririlin.unity.ui;

namespace bririlin.unity.form
{
	/// <summary>
	/// フォーム(画面)の基底クラスです.<br/>
	/// フォームマネージャのスタックに積まれ、一番上のフォームだけが毎フレーム Update() されます.
	/// </summary>
	public abstract class FormBase : TouchValueAccessor
	{
		/// <summary>
		/// フォームの処理状態です.
		/// </summary>
		public enum ProcessMode
		{
			/// <summary>
			/// スタックに積まれていません.
			/// </summary>
			NONE,

			/// <summary>
			/// 一番上で動いています.
			/// </summary>
			RUN,

			/// <summary>
			/// 他のフォームの下で止まっています.
			/// </summary>
			PAUSE,
		}

		// フォームID
		private int id_;

		// 処理状態
		internal ProcessMode processMode_ = ProcessMode.NONE;

		// 積まれているフォームマネージャ
		internal FormManagerBase manager_;

		// ソフトラベル
		private string[] softLabels_ = new string[4];

		/// <summary>
		/// フォームを作ります.
		/// </summary>
		/// <param name="id"> フォームID </param>
		protected FormBase(int id)
		{
			id_ = id;
		}

		/// <returns> フォームIDを返します. </returns>
		public int GetId()
		{
			return id_;
		}

		/// <returns> 処理状態を返します. </returns>
		public ProcessMode GetProcessMode()
		{
			return processMode_;
		}

		/// <summary>
		/// スタックに積まれた時に呼び出されます.
		/// </summary>
		public virtual bool Init()
		{
			return true;
		}

		/// <summary>
		/// 一番上にいる時に毎フレーム呼び出されます.
		/// </summary>
		public virtual bool Update()
		{
			return true;
		}

		/// <summary>
		/// 描画時に呼び出されます.
		/// </summary>
		public virtual void Draw(Graphics g)
		{
		}

		/// <summary>
		/// 上のフォームが取り除かれて再び一番上になった時、アプリケーションが再開した時に呼び出されます.
		/// </summary>
		public virtual bool Resume()
		{
			return true;
		}

		/// <summary>
		/// スタックから取り除かれる時に呼び出されます.
		/// </summary>
		public virtual bool Finish()
		{
			return true;
		}

		/// <returns> ゲームのメイン画面かどうか(システム画面はfalse)を返します. </returns>
		public virtual bool CheckMainWindow()
		{
			return true;
		}

		/// <summary>
		/// フォームをこのフォームのマネージャに積みます.
		/// </summary>
		public void Push(FormBase form)
		{
			GetManager().Push(form);
		}

		/// <summary>
		/// このフォームをスタックから取り除きます.
		/// </summary>
		/// <returns> 積まれていて取り除いたかどうか </returns>
		public bool Pop()
		{
			FormManagerBase manager = GetManager();
			if (manager == null || !manager.Contains(this))
			{
				return false;
			}
			manager.Pop(this);
			return true;
		}

		private FormManagerBase GetManager()
		{
			if (manager_ != null)
			{
				return manager_;
			}
			return FormManagerBase.current_;
		}

		//---------------------------------------
		//
		// ソフトラベル
		//
		//---------------------------------------

		/// <summary>
		/// ソフトラベルを設定します. 一番上のフォームのラベルが画面に出ます.
		/// </summary>
		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, null, null);
		}

		/// <summary>
		/// ソフトラベルを設定します. 一番上のフォームのラベルが画面に出ます.
		/// </summary>
		public void SetSoftLabel(string left, string right, string soft3, string soft4)
		{
			softLabels_[0] = left;
			softLabels_[1] = right;
			softLabels_[2] = soft3;
			softLabels_[3] = soft4;
			ShowSoftLabel();
		}

		/// <param name="index"> ラベルの番号(0:左 1:右 2,3:追加) </param>
		/// <returns> このフォームのソフトラベルを返します. </returns>
		public string GetLabel(int index)
		{
			if (index < 0 || index >= softLabels_.Length)
			{
				return null;
			}
			return softLabels_[index];
		}

		/// <summary>
		/// 一番上のフォームならソフトラベルをキャンバスに出します.
		/// </summary>
		internal void ShowSoftLabel()
		{
			FormManagerBase manager = GetManager();
			if (manager != null && manager.GetTopForm() == this)
			{
				Canvas.GetInstance().SetSoftLabel(softLabels_[0], softLabels_[1], softLabels_[2], softLabels_[3]);
			}
		}

		//---------------------------------------
		//
		// タッチの値
		//
		//---------------------------------------

		/// <returns> タッチで操作する値を返します. </returns>
		public virtual int GetTouchValue(int type, int index)
		{
			return 0;
		}

		/// <summary>
		/// タッチで決まった値を設定します.
		/// </summary>
		public virtual void SetTouchValue(int type, int value)
		{
		}
	}
}
