using System;

using bririlin.unity.panel;
using bririlin.unity.surface;

namespace bririlin.unity.ui
{
	/// <summary>
	/// 画面のキャンバスです(シングルトン).<br/>
	/// エンジンからのキーとタッチの状態を持ち、毎フレーム サーフェースマネージャにイベントを渡して、
	/// サーフェースの描画を行います. ソフトラベルとステータスバーの情報も持ちます.
	/// </summary>
	public class Canvas
	{
		//---------------------------------------
		//
		// キー(ビット)
		//
		//---------------------------------------
		public const int KEY_LEFT = 1 << 16;
		public const int KEY_UP = 1 << 17;
		public const int KEY_RIGHT = 1 << 18;
		public const int KEY_DOWN = 1 << 19;
		public const int KEY_ENTER = 1 << 20;
		public const int KEY_SOFT1 = 1 << 21;
		public const int KEY_SOFT2 = 1 << 22;

		/// <summary>
		/// 用途別のキーです.
		/// </summary>
		public static class KEY
		{
			public const int UP = KEY_UP;
			public const int DOWN = KEY_DOWN;
			public const int LEFT = KEY_LEFT;
			public const int RIGHT = KEY_RIGHT;

			/// <summary>
			/// メニューを抜ける(戻る)キーです.
			/// </summary>
			public const int L_MENU = KEY_SOFT2;

			/// <summary>
			/// メニューを使う(決定)キーです.
			/// </summary>
			public const int U_MENU = KEY_ENTER;
		}

		/// <summary>
		/// ステータスバーが画面の上にあることを表します.
		/// </summary>
		public const int STATUS_BAR_TOP = 0;

		// キーリピートが始まるまでのフレーム数と間隔
		private const int REPEAT_DELAY = 8;
		private const int REPEAT_INTERVAL = 2;

		private static Canvas instance_;

		// サーフェースマネージャ
		private SurfaceManagerBase surfaceManager_;

		// 画面のGraphics
		private Graphics screen_;

		// キーの状態
		private readonly object keyLock_ = new object();
		private int keyState_;
		private int keyDowned_;
		private int keyClick_;
		private int touchKeys_;
		private int repeatDisable_;
		private int keyPrev_;
		private int keyCurrent_;
		private int keyPulse_;
		private int keyRepeat_;
		private readonly int[] keyHoldFrames_ = new int[32];

		// タッチの状態
		private bool touching_;
		private bool mouseDown_;
		private float mouseX_;
		private float mouseY_;
		private long mouseTime_;
		private bool backDown_;

		// ソフトラベル
		private readonly string[] softLabels_ = new string[4];
		private readonly string[] shownSoftLabels_ = new string[4];

		// 画面の状態
		private bool fullscreen_;
		private bool getStatusBarHeight_;
		private bool getStatusBarPosition_;

		private Canvas()
		{
		}

		/// <returns> キャンバスを返します. </returns>
		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}

		/// <summary>
		/// 画面のサーフェースを管理するサーフェースマネージャを設定します.
		/// </summary>
		public void SetSurfaceManager(SurfaceManagerBase manager)
		{
			surfaceManager_ = manager;
		}

		//---------------------------------------
		//
		// フレーム
		//
		//---------------------------------------

		/// <summary>
		/// エンジンの入力を読み、開いている文字入力パネルの終了を確かめ、サーフェースにイベントを処理させ、このフレームのキーの状態を決めます.
		/// </summary>
		internal void DoEvents()
		{
			ReadEngineInput();
			FepPanel fep = FepPanel.Current;
			if (fep != null)
			{
				fep.Update();
			}
			if (surfaceManager_ != null)
			{
				surfaceManager_.DoEvents();
			}
			DecideFrameKeys();
		}

		/// <summary>
		/// サーフェースを画面に描画します. 描画中にサーフェースはタッチコンポーネントを登録し直します.
		/// </summary>
		internal void Paint()
		{
			UpdateSoftLabel();
			if (surfaceManager_ == null)
			{
				return;
			}
			surfaceManager_.AdjustSurfaceLayout();
			if (screen_ == null)
			{
				screen_ = new Graphics();
			}
			Graphics g = BeginPaint(screen_, -1);
			try
			{
				surfaceManager_.ClearTouchComponent();
				surfaceManager_.BeginTouchRegist(g);
				surfaceManager_.Draw(g);
				surfaceManager_.EndTouchRegist(g);
				surfaceManager_.DrawComponents(g);
			}
			finally
			{
				EndPaint(g, -1);
			}
		}

		/// <summary>
		/// Graphicsへの描画を始めます.
		/// </summary>
		/// <param name="g"> 描画先 </param>
		/// <param name="id"> 静的描画の番号(-1は通常の描画) </param>
		/// <returns> 描画に使うGraphics </returns>
		public Graphics BeginPaint(Graphics g, int id)
		{
			g.BeginFrame(id);
			return g;
		}

		/// <summary>
		/// Graphicsへの描画を終えます. 画面なら描いた内容をエンジンに渡します.
		/// </summary>
		public void EndPaint(Graphics g, int id)
		{
			g.EndFrame();
		}

		/// <summary>
		/// 描画済みの静的描画に描き足すことを始めます.
		/// </summary>
		public Graphics BeginAlterStaticRender(Graphics g, int id)
		{
			g.ResetRender();
			g.GetMeshManager().AlterStaticMesh = true;
			return g;
		}

		/// <summary>
		/// 静的描画への描き足しを終えます.
		/// </summary>
		public void EndAlterStaticRender(Graphics g, int id)
		{
			g.GetMeshManager().EndAlterRender();
		}

		//---------------------------------------
		//
		// 入力
		//
		//---------------------------------------

		/// <summary>
		/// エンジンのマウス(タッチ)と戻るキーを読みます. 戻るキーはサーフェースに伝え、アプリケーションに終了確認を頼みます.
		/// </summary>
		private void ReadEngineInput()
		{
			bool down = UnityEngine.Input.GetMouseButton(0);
			UnityEngine.Vector3 pos = UnityEngine.Input.mousePosition;
			float x = pos.x;
			float y = UnityEngine.Screen.height - pos.y;
			long now = Environment.TickCount64;
			if (down || mouseDown_)
			{
				int action;
				if (!mouseDown_)
				{
					action = MotionEvent.ACTION_DOWN;
				}
				else if (!down)
				{
					action = MotionEvent.ACTION_UP;
				}
				else
				{
					action = (x != mouseX_ || y != mouseY_) ? MotionEvent.ACTION_MOVE : -1;
				}
				if (action != -1)
				{
					float[] delta = mouseDown_ ? new float[] { x - mouseX_, y - mouseY_, (now - mouseTime_) / 1000f } : null;
					OnTouchEvent(new MotionEvent(action, new int[] { 0 }, new float[] { x, y }, delta, true));
				}
			}
			mouseDown_ = down;
			mouseX_ = x;
			mouseY_ = y;
			mouseTime_ = now;

			bool back = UnityEngine.Input.GetKey(KeyEvent.KEYCODE_BACK);
			if (back != backDown_)
			{
				KeyEvent evt = new KeyEvent(back ? KeyEvent.ACTION_DOWN : KeyEvent.ACTION_UP, KeyEvent.KEYCODE_BACK);
				if (surfaceManager_ != null)
				{
					if (back)
					{
						surfaceManager_.OnKeyDown((int)KeyEvent.KEYCODE_BACK, evt);
					}
					else
					{
						surfaceManager_.OnKeyUp((int)KeyEvent.KEYCODE_BACK, evt);
					}
				}
				if (back)
				{
					IApplication.GetCurrentApp().PostEvent(new AppEvent(AppEventType.Back));
				}
			}
			backDown_ = back;
		}

		/// <summary>
		/// タッチイベントを全てのサーフェースに渡します. 座標は画面の左上を原点とするピクセルです.
		/// </summary>
		public void OnTouchEvent(MotionEvent evt)
		{
			int action = evt.GetAction();
			touching_ = action == MotionEvent.ACTION_DOWN || action == MotionEvent.ACTION_MOVE;
			if (surfaceManager_ == null)
			{
				return;
			}
			foreach (SurfaceBase surface in surfaceManager_.GetSurfaceList())
			{
				surface.OnReceiveTouchEvent(evt);
			}
		}

		//---------------------------------------
		//
		// キーの状態
		//
		//---------------------------------------

		/// <summary>
		/// キーを押します. タッチで押したキーはタッチが終わると離されます.
		/// </summary>
		/// <param name="key"> キー(ビット) </param>
		/// <param name="repeat"> 押し続けた時にリピートするかどうか </param>
		public void KeyDown(int key, bool repeat)
		{
			lock (keyLock_)
			{
				keyState_ |= key;
				keyDowned_ |= key;
				touchKeys_ |= key;
				if (repeat)
				{
					repeatDisable_ &= ~key;
				}
				else
				{
					repeatDisable_ |= key;
				}
			}
		}

		/// <summary>
		/// キーを離します.
		/// </summary>
		public void KeyUp(int key)
		{
			lock (keyLock_)
			{
				keyState_ &= ~key;
				touchKeys_ &= ~key;
			}
		}

		/// <summary>
		/// キーを1回押して離します. 次に決まるキーの状態で押されたことになります.
		/// </summary>
		public void KeyClick(int key)
		{
			lock (keyLock_)
			{
				keyClick_ |= key;
			}
		}

		/// <summary>
		/// このフレームのキーの状態(押されている、押された瞬間、リピート)を決めます.
		/// </summary>
		private void DecideFrameKeys()
		{
			lock (keyLock_)
			{
				int pressed = keyDowned_ | keyClick_;
				keyCurrent_ = keyState_ | pressed;
				keyPulse_ = (keyCurrent_ & ~keyPrev_) | pressed;
				keyRepeat_ = keyPulse_;
				for (int i = 0; i < keyHoldFrames_.Length; i++)
				{
					int bit = 1 << i;
					if ((keyState_ & keyPrev_ & bit) != 0 && (repeatDisable_ & bit) == 0)
					{
						int n = ++keyHoldFrames_[i];
						if (n >= REPEAT_DELAY && (n - REPEAT_DELAY) % REPEAT_INTERVAL == 0)
						{
							keyRepeat_ |= bit;
						}
					}
					else
					{
						keyHoldFrames_[i] = 0;
					}
				}
				keyDowned_ = 0;
				keyClick_ = 0;
				if (!touching_)
				{
					keyState_ &= ~touchKeys_;
					touchKeys_ = 0;
				}
				keyPrev_ = keyState_;
			}
		}

		/// <summary>
		/// 今のキーの状態を確定し、押された瞬間とリピートを消します. フォームの開始時に呼ばれ、前のフォームのキー入力を持ち越さないようにします.
		/// </summary>
		public void DecideKeyState()
		{
			lock (keyLock_)
			{
				keyDowned_ = 0;
				keyClick_ = 0;
				keyPulse_ = 0;
				keyRepeat_ = 0;
				keyPrev_ = keyState_;
				keyCurrent_ = keyState_;
			}
		}

		/// <returns> このフレームでキーが押されているかどうかを返します. </returns>
		public bool CheckKeyState(int key)
		{
			return (keyCurrent_ & key) != 0;
		}

		/// <returns> このフレームでキーが押された瞬間かどうかを返します. </returns>
		public bool CheckKeyPulse(int key)
		{
			return (keyPulse_ & key) != 0;
		}

		/// <returns> このフレームでキーが押された瞬間か、押し続けてリピートしたかを返します. </returns>
		public bool CheckKeyRepeat(int key)
		{
			return (keyRepeat_ & key) != 0;
		}

		/// <returns> 今押されているキー(ビット)を返します. </returns>
		public int GetKeypadState()
		{
			lock (keyLock_)
			{
				return keyState_;
			}
		}

		//---------------------------------------
		//
		// ソフトラベル
		//
		//---------------------------------------

		/// <summary>
		/// ソフトラベルを設定します. 次の描画で画面に出ます.
		/// </summary>
		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, null, null);
		}

		/// <summary>
		/// ソフトラベルを設定します. 次の描画で画面に出ます.
		/// </summary>
		public void SetSoftLabel(string left, string right, string soft3, string soft4)
		{
			lock (softLabels_)
			{
				softLabels_[0] = left;
				softLabels_[1] = right;
				softLabels_[2] = soft3;
				softLabels_[3] = soft4;
			}
		}

		/// <param name="index"> ラベルの番号(0:左 1:右 2,3:追加) </param>
		/// <returns> 画面に出ているソフトラベルを返します. </returns>
		public string GetSoftLabel(int index)
		{
			lock (softLabels_)
			{
				return shownSoftLabels_[index];
			}
		}

		/// <summary>
		/// 設定したソフトラベルをすぐに画面に出します.
		/// </summary>
		public void UpdateSoftLabel()
		{
			lock (softLabels_)
			{
				Array.Copy(softLabels_, shownSoftLabels_, softLabels_.Length);
			}
		}

		//---------------------------------------
		//
		// 画面とステータスバー
		//
		//---------------------------------------

		/// <summary>
		/// フルスクリーン(ステータスバー無し)にするかどうかを設定します.
		/// </summary>
		public void Fullscreen(bool fullscreen)
		{
			fullscreen_ = fullscreen;
		}

		/// <returns> フルスクリーンかどうかを返します. </returns>
		public bool IsFullscreen()
		{
			return fullscreen_;
		}

		/// <returns> ステータスバーの高さを返します. エンジンにはステータスバーが無いので0です. </returns>
		public int GetStatusBarHeight()
		{
			getStatusBarHeight_ = true;
			return 0;
		}

		/// <returns> ステータスバーの位置を返します. </returns>
		public int GetStatusBarPosition()
		{
			getStatusBarPosition_ = true;
			return STATUS_BAR_TOP;
		}

		/// <returns> ステータスバーの高さを取得済みかどうかを返します. </returns>
		public bool IsGetStatusBarHeight()
		{
			return getStatusBarHeight_;
		}

		/// <returns> ステータスバーの位置を取得済みかどうかを返します. </returns>
		public bool IsGetStatusBarPosition()
		{
			return getStatusBarPosition_;
		}

		/// <returns> キャンバスの幅(画面の幅)を返します. </returns>
		public int GetWidth2()
		{
			return UnityEngine.Screen.width;
		}

		/// <returns> キャンバスの高さ(画面の高さからステータスバーを除いたもの)を返します. </returns>
		public int GetHeight2()
		{
			return UnityEngine.Screen.height - (fullscreen_ ? 0 : GetStatusBarHeight());
		}

		/// <summary>
		/// ブラウザでURLを開きます(端末のネイティブプラグインに渡します).
		/// </summary>
		public static void OpenBrowser(string url)
		{
			bririlin.unity.native.BririlinPlugin.OpenBrowser(url);
		}
	}
}
