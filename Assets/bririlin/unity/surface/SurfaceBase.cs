/*
 * Collects rectangular touch targets registered while a surface draws and turns the pointer events
 * it receives into per-target TouchEvent objects delivered through OnTouchEvent. Incoming events
 * are copied into MotionEventRecord snapshots (start_ for the first, last_ for the latest, last2_
 * for the previous cycle), and while lock_ is set they are queued in delay_ and replayed when
 * DoEnd unlocks. DoBegin creates and clears taskBuffer_, DoEvent fills it for one component, and
 * DoEnd drains it, so processing needs DoBegin, then DoEvent per component, then DoEnd. DoEnd also
 * adds OUT, FLICK and WAIT events, stamps positions and speeds, and dispatches in order. Touch
 * points, components and events come from pools and are recycled, and screen positions become
 * local ones by subtracting the surface origin and dividing by scaleRatio_/100.
 */
using System.Collections.Generic;
using System.Linq;

using java.lang;
using java.util;

namespace bririlin.unity.surface
{
	using BitUtil = bririlin.unity.util.BitUtil;

	using Canvas = bririlin.unity.ui.Canvas;
	using Graphics = bririlin.unity.ui.Graphics;
	using IApplication = bririlin.unity.ui.IApplication;
	using KeyEvent = bririlin.unity.ui.KeyEvent;

	/// <summary>
	/// 描画サーフェースの基底クラスです.<br/>
	/// </summary>
	public abstract class SurfaceBase
	{
		/// <summary>
		/// タッチポイントクラスです.
		/// </summary>
		public class TouchPoint
		{
			/// <summary>
			/// 各座標に関わるキーコードです
			/// </summary>
			public long key;

			/// <summary>
			/// 座標の区分IDです
			/// </summary>
			public int id;

			/// <summary>
			/// 座標の値です
			/// </summary>
			public int value;

			/// <summary>
			/// タッチ位置（X座標）です
			/// </summary>
			public float x;

			/// <summary>
			/// タッチ位置（Y座標）です
			/// </summary>
			public float y;

			/// <summary>
			/// ドラッグの基準位置（X座標）です
			/// </summary>
			public float dragBaseX;

			/// <summary>
			/// ドラッグの基準位置（Y座標）です
			/// </summary>
			public float dragBaseY;

			/// <summary>
			/// タッチ判定のコンポーネントです
			/// </summary>
			public TouchComponent component;

			/// <summary>
			/// タッチ判定に関わる値を設定します.
			/// </summary>
			public void Init(long key, float x, float y, TouchComponent component)
			{
				// BitUtil.Split turns the key into at least two ints; index 0 becomes id and index
				// 1 becomes value, which DoEnd later passes to GetComponent(id, value) to find the
				// component this point belongs to.
				int[] split = BitUtil.Split(key);
				this.key = key;
				this.x = x;
				this.y = y;
				this.id = split[0];
				this.value = split[1];
				// The drag base starts at the touch position; DoEvent moves it forward by whole
				// grid steps on DRAGGRID, so movement smaller than one grid cell carries over into
				// the next move.
				this.dragBaseX = x;
				this.dragBaseY = y;
				this.component = component;
			}
		}

		/// <summary>
		/// Snapshot of one motion event, per-pointer arrays included, so the surface can keep the
		/// start, latest and previous-cycle events side by side. Clear only sets action to -1, and
		/// every other field keeps its old value until the next Copy.
		/// </summary>
		public class MotionEventRecord
		{
			/// <summary>
			/// 各マルチタッチの最新の情報です.
			/// </summary>
			private static MultiTouch multiTouch_;

			/// <summary>
			/// アクションです.
			/// </summary>
			public int action;

			/// <summary>
			/// イベントのX座標位置です.
			/// </summary>
			public float x;

			/// <summary>
			/// イベントのY座標位置です.
			/// </summary>
			public float y;

			/// <summary>
			/// 前回のイベントからのX移動量です.
			/// </summary>
			public float deltaX;

			/// <summary>
			/// 前回のイベントからのY移動量です.
			/// </summary>
			public float deltaY;

			/// <summary>
			/// 前回のイベントからの秒数です.
			/// </summary>
			public float deltaTime;

			/// <summary>
			/// マルチタッチ数です.
			/// </summary>
			public int pointerCount;

			/// <summary>
			/// 各マルチタッチのIDです.
			/// </summary>
			public int[] pointerIds;

			/// <summary>
			/// 各マルチタッチのX,Y座標位置です.
			/// </summary>
			public float[] pointerPos;

			/// <summary>
			/// 各マルチタッチの前回のイベントからのX,Y移動量,経過時間です.
			/// </summary>
			public float[] pointerDelta;

			/// <summary>
			/// マウスエミュレートによる入力かどうかです.
			/// </summary>
			public bool isMousePointer;

			/// <summary>
			/// マルチタッチに関するデータを保持するクラスです.
			/// </summary>
			private class MultiTouch
			{
				/// <summary>
				/// マルチタッチの情報を保持しているイベントクラスです.
				/// </summary>
				private MotionEvent event_;

				/// <summary>
				/// イベントを設定します.
				/// </summary>
				public void Set(MotionEvent evt)
				{
					// Only the reference is kept and the getters read from the event itself. The
					// MultiTouch instance is static, so every Copy from a MotionEvent repoints it,
					// whichever record is being filled.
					event_ = evt;
				}

				/// <returns> タッチ数を返します. </returns>
				public int GetPointerCount()
				{
					return event_.GetPointerCount();
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> IDを返します. </returns>
				public int GetPointerId(int index)
				{
					return event_.GetPointerId(index);
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> 座標(X)を返します. </returns>
				public float GetX(int index)
				{
					// An index the event cannot resolve makes this getter return 0 instead of
					// throwing. The Y, delta and time getters below do the same, but
					// GetPointerCount and GetPointerId do not.
					try
					{
						return event_.GetX(index);
					}
					catch (System.Exception)
					{
						return 0;
					}
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> 座標(Y)を返します. </returns>
				public float GetY(int index)
				{
					try
					{
						return event_.GetY(index);
					}
					catch (System.Exception)
					{
						return 0;
					}
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> 移動量(X)を返します. </returns>
				public float GetDeltaX(int index)
				{
					try
					{
						return event_.GetDeltaX(index);
					}
					catch (System.Exception)
					{
						return 0;
					}
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> 移動量(Y)を返します. </returns>
				public float GetDeltaY(int index)
				{
					try
					{
						return event_.GetDeltaY(index);
					}
					catch (System.Exception)
					{
						return 0;
					}
				}

				/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
				/// <returns> 秒数を返します. </returns>
				public float GetDeltaTime(int index)
				{
					try
					{
						return event_.GetDeltaTime(index);
					}
					catch (System.Exception)
					{
						return 0;
					}
				}
			}

			/// <summary>
			/// 保持する情報をクリアして初期化します.
			/// </summary>
			public MotionEventRecord()
			{
				// A new record is empty (action -1), so IsEmpty stays true until its first Copy.
				Clear();
			}

			public bool IsEmpty()
			{
				// -1 is the sentinel written by Clear; any other action value counts as a stored
				// event.
				return action == -1;
			}

			/// <summary>
			/// 保持する情報をクリアします.
			/// </summary>
			public void Clear()
			{
				action = -1;
			}

			/// <summary>
			/// 引数として渡されたイベント情報をコピーします.
			/// </summary>
			public void Copy(SurfaceBase surface, MotionEvent evt)
			{
				action = evt.GetAction();
				x = evt.GetX();
				// Touch input gets GetTouchOffset added to Y and mouse input does not. Only this
				// single Y is adjusted; the per-pointer Y values stored in pointerPos below stay
				// as the event returns them.
				y = evt.GetY() + (evt.IsMousePointer() ? 0 : surface.GetTouchOffset());
				deltaX = evt.GetDeltaX();
				deltaY = evt.GetDeltaY();
				deltaTime = evt.GetDeltaTime();

				// The shared helper is created on first use and then reused by every record.
				if (multiTouch_ == null)
				{
					multiTouch_ = new MultiTouch();
				}
				multiTouch_.Set(evt);

				pointerCount = multiTouch_.GetPointerCount();
				// The three arrays are sized together from the pointer count: pointerPos holds x,y
				// pairs and pointerDelta holds dx,dy,time triples, so pointer i sits at i*2 and
				// i*3. They are reallocated only when the count changes; going from 1 to 2
				// pointers gives lengths 2, 4 and 6.
				if (pointerIds == null || pointerIds.Length != pointerCount)
				{
					pointerIds = new int[pointerCount];
					pointerPos = new float[pointerCount * 2];
					pointerDelta = new float[pointerCount * 3];
				}
				for (int i = 0; i < pointerCount; ++i)
				{
					pointerIds[i] = multiTouch_.GetPointerId(i);
					pointerPos[i * 2] = multiTouch_.GetX(i);
					pointerPos[i * 2 + 1] = multiTouch_.GetY(i);
					pointerDelta[i * 3] = multiTouch_.GetDeltaX(i);
					pointerDelta[i * 3 + 1] = multiTouch_.GetDeltaY(i);
					pointerDelta[i * 3 + 2] = multiTouch_.GetDeltaTime(i);
				}
				isMousePointer = evt.IsMousePointer();
			}

			/// <summary>
			/// 引数として渡されたイベント情報をコピーします.
			/// </summary>
			public void Copy(SurfaceBase surface, MotionEventRecord evt)
			{
				action = evt.action;
				x = evt.x;
				y = evt.y;
				deltaX = evt.deltaX;
				deltaY = evt.deltaY;
				deltaTime = evt.deltaTime;
				isMousePointer = evt.isMousePointer;
				pointerCount = evt.pointerCount;
				// Each array is copied only when the source has one. When the source array is
				// null, the destination keeps whatever it held before, while pointerCount is still
				// overwritten.
				if (evt.pointerIds != null)
				{
					// The destination is resized to the source length before Arraycopy, so both
					// arrays end up the same length.
					if (pointerIds == null || pointerIds.Length != evt.pointerIds.Length)
					{
						pointerIds = new int[evt.pointerIds.Length];
					}
					JSystem.Arraycopy(evt.pointerIds, 0, pointerIds, 0, pointerIds.Length);
				}
				if (evt.pointerPos != null)
				{
					if (pointerPos == null || pointerPos.Length != evt.pointerPos.Length)
					{
						pointerPos = new float[evt.pointerPos.Length];
					}
					JSystem.Arraycopy(evt.pointerPos, 0, pointerPos, 0, pointerPos.Length);
				}
				if (evt.pointerDelta != null)
				{
					if (pointerDelta == null || pointerDelta.Length != evt.pointerDelta.Length)
					{
						pointerDelta = new float[evt.pointerDelta.Length];
					}
					JSystem.Arraycopy(evt.pointerDelta, 0, pointerDelta, 0, pointerDelta.Length);
				}
			}

			/// <returns> アクションを返します. </returns>
			/// <seealso cref= MotionEvent#ACTION_UP </seealso>
			/// <seealso cref= MotionEvent#ACTION_DOWN </seealso>
			/// <seealso cref= MotionEvent#ACTION_MOVE </seealso>
			/// <seealso cref= MotionEvent#ACTION_CANCEL </seealso>
			public int GetAction()
			{
				return action;
			}

			/// <returns> タッチ位置のX座標を返します. </returns>
			public float GetX()
			{
				return x;
			}

			/// <returns> タッチ位置のY座標を返します. </returns>
			public float GetY()
			{
				return y;
			}

			/// <returns> 前回のタッチイベントからのX座標の変化量を返します. </returns>
			public float GetDeltaX()
			{
				return this.deltaX;
			}

			/// <returns> 前回のタッチイベントからのY座標の変化量を返します. </returns>
			public float GetDeltaY()
			{
				return this.deltaY;
			}

			/// <returns> 前回のタッチイベントからの秒数を返します. </returns>
			public float GetDeltaTime()
			{
				return deltaTime;
			}

			/// <summary>
			/// デバイスがマウスエミュレートによる入力かを返します.
			/// </summary>
			/// <returns> true:マウスエミュレートによる入力 false:通常の入力 </returns>
			public bool IsMousePointer()
			{
				return isMousePointer;
			}

			/// <returns> 各マルチタッチ数を返します. </returns>
			public int GetPointerCount()
			{
				return pointerCount;
			}

			/// <param name="pointerIndex"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチのIDを返します. </returns>
			public int GetPointerId(int pointerIndex)
			{
				// Valid indexes run from 0 to pointerCount-1; an index past the array throws.
				return pointerIds[pointerIndex];
			}

			/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチの座標(X)を返します. </returns>
			public float GetX(int index)
			{
				// pointerPos interleaves coordinates, so pointer 1's X is at index 2 and its Y is
				// at index 3.
				return pointerPos[index * 2];
			}

			/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチの座標(Y)を返します. </returns>
			public float GetY(int index)
			{
				return pointerPos[index * 2 + 1];
			}

			/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチの前回のイベントからの座標の変化量(X)を返します. </returns>
			public float GetDeltaX(int index)
			{
				// pointerDelta holds three values per pointer, so pointer 1's deltas sit at
				// indexes 3, 4 and 5.
				return pointerDelta[index * 3];
			}

			/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチの前回のイベントからの座標の変化量(Y)を返します. </returns>
			public float GetDeltaY(int index)
			{
				return pointerDelta[index * 3 + 1];
			}

			/// <param name="index"> タッチの番号(0 - タッチ数-１) </param>
			/// <returns> 各マルチタッチの前回のイベントからの秒数を返します. </returns>
			public float GetDeltaTime(int index)
			{
				return pointerDelta[index * 3 + 2];
			}
		}

		/// <summary>
		/// タッチイベントコンポーネントのリスト
		/// </summary>
		private Vector<TouchComponent> componentBuffer_ = new Vector<TouchComponent>();

		/// <summary>
		/// タッチイベントバッファのリスト
		/// </summary>
		private Vector<TouchComponent> components_ = new Vector<TouchComponent>();

		/// <summary>
		/// TouchDown状態のコンポーネントのリスト
		/// </summary>
		protected Vector<TouchPoint> startTouchList_ = new Vector<TouchPoint>();

		/// <summary>
		/// TouchUp状態のコンポーネントのリスト
		/// </summary>
		protected Vector<TouchPoint> lastTouchList_ = new Vector<TouchPoint>();

		/// <summary>
		/// タッチポイントのバッファです
		/// </summary>
		protected Vector<TouchPoint> touchListBuffer_ = new Vector<TouchPoint>();

		/// <summary>
		/// 最初にTouchDownされているコンポーネントのID
		/// </summary>
		private int touchDownComponentId_ = -1;

		/// <summary>
		/// ディレイしているときにTouchDownComponentIDを消すかどうか
		/// </summary>
		private bool delayEraseTouchDownComponentId_ = false;

		/// <summary>
		/// タッチイベント生起中かどうかのフラグ<br/>
		/// </summary>
		private bool touch_;

		/// <summary>
		/// タッチイベントを格納するVector<br/>
		/// </summary>
		private Vector<TouchEvent> touchEvents_ = new Vector<TouchEvent>();

		/// <summary>
		/// タッチイベントのディスパッチ用バッファ
		/// </summary>
		private Vector<TouchEvent> taskBuffer_;

		/// <summary>
		/// タッチイベントのバッファ
		/// </summary>
		private Vector<TouchEvent>[] touchEventBuffer_ = new Vector<TouchEvent>[]
		{
			new Vector<TouchEvent>(),
			new Vector<TouchEvent>()
		};

		/// <summary>
		/// バッファの管理カウンター
		/// </summary>
		private int[] touchEventBufferNum_ = new int[2];

		/// <summary>
		/// タッチイベント開始時のMotionEventを保持<br/>
		/// </summary>
		private MotionEventRecord start_ = new MotionEventRecord();

		/// <summary>
		/// 現在のタッチイベントを格納するMotionEvent
		/// </summary>
		private MotionEventRecord last_ = new MotionEventRecord();

		/// <summary>
		/// 直前（２つ前）のタッチイベントの情報を格納するMotionEvent
		/// </summary>
		private MotionEventRecord last2_ = new MotionEventRecord();

		/// <summary>
		/// タッチイベントの遅延保持用イベント登録
		/// </summary>
		private MotionEventRecord[] delay_ = new MotionEventRecord[0];

		/// <summary>
		/// タッチイベントの遅延保持用イベント登録数
		/// </summary>
		private int delayNum_ = 0;

		/// <summary>
		/// ロック中かどうかのフラグ
		/// </summary>
		private bool lock_ = false;

		/// <summary>
		/// マルチタッチ機能が有効かどうか
		/// </summary>
		private bool multiTouchEnable_;

		/// <summary>
		/// 前回ピンチポインターバッファ
		/// </summary>
		private int[][] pinchPointer_;

		/// <summary>
		/// ピンチの距離
		/// </summary>
		private int pinchDistance_;

		/// <summary>
		/// ピンチ開始地点
		/// </summary>
		private int[][] pinchStartPoint_;

		/// <summary>
		/// ピンチが初期化されたかどうか
		/// </summary>
		private bool pinchStart_ = false;

		/// <summary>
		/// ローカル座標系のX座標を表現<br/>
		/// </summary>
		private int x_;

		/// <summary>
		/// ローカル座標系のY座標を表現<br/>
		/// </summary>
		private int y_;

		/// <summary>
		/// ローカル座標系のWidthを表現<br/>
		/// </summary>
		private int width_;

		/// <summary>
		/// ローカル座標系のHeightを表現<br/>
		/// </summary>
		private int height_;

		/// <summary>
		/// スケーリング情報<br/>
		/// </summary>
		protected float scaleRatio_ = 100f;

		/// <summary>
		/// 現描画用のグラフィックを保持します.
		/// </summary>
		protected Graphics graphics_;

		/// <summary>
		/// Windowモード開始前の倍率を保存します
		/// </summary>
		protected List<float> windowsScaleBackup_ = new List<float>();

		/// <summary>
		/// Windowモードで倍率を変更したGraphicsを保存します
		/// </summary>
		protected List<Graphics> windowsScaleGraphics_ = new List<Graphics>();

		/// <summary>
		/// タッチ位置調整オフセット
		/// </summary>
		private int touchOffset_ = -18;

		/// <summary>
		/// lock1 serializes the conversion of a MotionEvent into the static onReceiveTouchEvent_tmp
		/// record. lock2 guards the record-level handler that writes start_, last_, delay_ and the
		/// pinch state.
		/// </summary>
		private readonly object OnReceiveTouchEvent_lock1 = new object();
		private readonly object OnReceiveTouchEvent_lock2 = new object();
		private readonly object OnReceiveTrackballEvent_lock = new object();

		/// <summary>
		/// イベント復唱用のインスタンス
		/// </summary>
		private static MotionEventRecord onReceiveTouchEvent_tmp = new MotionEventRecord();

		/// <summary>
		/// 最後に押された最後のX位置です.
		/// </summary>
		public int lastTouchX;

		/// <summary>
		/// 最後に押された最後のY位置です.
		/// </summary>
		public int lastTouchY;

		/// <summary>
		/// screenTouchToLocal用
		/// </summary>
		private static int[] screenTouchToLocal_result = new int[2];

		/// <summary>
		/// localTouchToScreen用
		/// </summary>
		private static int[] localTouchToScreen_result = new int[2];

		/// <summary>
		/// 描画時にタッチイベントを登録できるかのフラグ
		/// </summary>
		private bool registTouch_;

		/// <summary>
		/// タッチイベントを受け取ります<br/>
		/// </summary>
		/// <param name="evt"> タッチイベント </param>
		protected abstract void OnTouchEvent(TouchEvent evt);

		/// <summary>
		/// サブクラスに描画の実装をさせます.<br/>
		/// </summary>
		/// <param name="g"> 描画先のグラフィック </param>
		public abstract void Draw(Graphics g);

		/// <returns> ゲーム画面の描画かどうか </returns>
		public abstract bool IsGameSurface();

		/// <summary>
		/// 回転時に呼び出されるメソッド
		/// </summary>
		public abstract void RotateClear();

		/// <summary>
		/// 描画時にタッチイベントを登録できるかのフラグ
		/// </summary>
		/// <returns> 描画時にタッチイベントを登録できるかのフラグ </returns>
		public bool registTouch
		{
			// Registration is open when the setter has enabled it. It is also open whenever a
			// current Graphics exists and is not a GUI one, so drawing through a non-GUI Graphics
			// still allows registration after EndTouchRegist.
			get
			{
				if (registTouch_)
				{
					return true;
				}
				if (Graphics.current_ != null && !Graphics.current_.IsGUI())
				{
					return true;
				}
				return false;
			}
			set
			{
				// The setter only changes the explicit flag; the getter can still return true
				// through the Graphics check.
				registTouch_ = value;
			}
		}


		/// <summary>
		/// 画面サーフェースの初期化を行います.
		/// </summary>
		protected SurfaceBase()
		{
			// These replace the instances built by the field initializers, so every surface starts
			// with empty records.
			start_ = new MotionEventRecord();
			last_ = new MotionEventRecord();
			last2_ = new MotionEventRecord();
			// The Unity setting is read once at construction; later changes to it have no effect
			// on this surface.
			multiTouchEnable_ = UnityEngine.Input.multiTouchEnabled;
			// Each pinch slot is {x, y, pointer id}, and id -1 marks a slot as unused. Both slots
			// start unused, so the first event with two pointers counts as a pinch start.
			pinchPointer_ = new int[][]
			{
				new int[]
				{
					0,
					0,
					-1
				},
				new int[]
				{
					0,
					0,
					-1
				}
			};
			pinchStartPoint_ = JTool.MakeArray<int[][]>(new int[] { 2, 2 });
			touchDownComponentId_ = -1;
		}

		/// <summary>
		/// サーフェースにタッチイベントコンポーネントを設定します.<br/>
		/// オプションで領域をドラッグやフリックに対応させることもできます<br/>
		/// </summary>
		/// <param name="id"> コンポーネントID </param>
		/// <param name="x"> 座標X </param>
		/// <param name="y"> 座標Y </param>
		/// <param name="width"> 横サイズ </param>
		/// <param name="height"> 縦サイズ </param>
		/// <param name="value"> ボタンの値 </param>
		/// <param name="option"> オプション </param>
		public TouchComponent AddTouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			// The current Graphics is fetched first so that, after the registration check, it can
			// decide whether the component goes straight into components_ or is deferred to an
			// offscreen image.
			Graphics g = Graphics.GetCurrent();

			if (registTouch == false)
			{
				return null;
			}

			TouchComponent tc = null;
			// Reuses the first pooled component whose isLock is clear. BeginTouchRegist clears
			// isLock only for entries with hasCount <= 0, then locks again those that are
			// registered or referenced by a touch point, so components still in use are skipped.
			for (int i = 0; i < componentBuffer_.Size(); i++)
			{
				if (!componentBuffer_.ElementAt(i).isLock)
				{
					tc = componentBuffer_.ElementAt(i);
					tc.Init();
					break;
				}
			}
			if (tc == null)
			{
				// When every pooled component is locked, the pool grows by one.
				componentBuffer_.Add(tc = new TouchComponent());
			}
			tc.surface_ = this;
			tc.id = id;
			tc.x = x;
			tc.y = y;
			tc.width = width;
			tc.height = height;
			tc.value = value;
			tc.option = option;
			// Locking the component keeps later calls during the same draw from handing it out
			// again.
			tc.isLock = true;
			// In the offscreen case the caller gets whatever AddTouchTask returns, and the
			// component is not added to components_ here.
			if (g != null && g.offscreen_ != null)
			{
				/* オフスクリーンへの描画中はイメージに積み、イメージが画面に描かれたときに登録する */
				return g.AddTouchTask(this, tc);
			}
			// Direct registration goes through the overload, which checks registTouch again and
			// also CanRegistComponent.
			AddTouchComponent(tc);
			return tc;
		}

		/// <summary>
		/// サーフェースにタッチイベントコンポーネントを設定します.<br/>
		/// </summary>
		/// <param name="component"> コンポーネント </param>
		public TouchComponent AddTouchComponent(TouchComponent component)
		{
			if (registTouch == false)
			{
				return null;
			}

			// A subclass can refuse registration by overriding CanRegistComponent. The component
			// is still returned in that case, even though components_ does not receive it.
			if (CanRegistComponent())
			{
				components_.Add(component);
			}

			return component;
		}

		/// <summary>
		/// <para>
		/// サーフェースにタッチイベントコンポーネントを設定されているか
		/// </para>
		/// </summary>
		/// <param name="component"> コンポーネント </param>
		public bool ExistTouchComponent(TouchComponent component)
		{
			foreach (object o in components_)
			{
				// Components are compared by key, not by reference, so another instance with an
				// equal key also counts as present.
				if(((TouchComponent) o).GetKey() == component.GetKey())
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// <para>
		/// サーフェースに設定されているタッチコンポーネントを消去します
		/// </para>
		/// </summary>
		public void ClearTouchComponent()
		{
			// Only the registered list is emptied; the touch lists and pools stay as they are. The
			// next DoBegin therefore turns points whose component is gone into LOST events.
			components_.RemoveAllElements();
		}

		/// <summary>
		/// <para>
		/// タッチポイントを生成します(使いまわしのため)
		/// </para>
		/// </summary>
		internal TouchPoint CreateTouchPoint(long key, float x, float y, TouchComponent component)
		{
			TouchPoint tp = null;
			// A pooled point is free when neither touch list holds it. The search is linear over
			// the pool and both lists, and a new point is added only when every pooled point is
			// referenced.
			for (int i = 0; i < touchListBuffer_.Size(); i++)
			{
				TouchPoint tp2 = touchListBuffer_.ElementAt(i);
				if (!startTouchList_.Contains(tp2) && !lastTouchList_.Contains(tp2))
				{
					tp = tp2;
					break;
				}
			}
			if (tp == null)
			{
				touchListBuffer_.Add(tp = new TouchPoint());
			}
			tp.Init(key, x, y, component);
			return tp;
		}


		/// <summary>
		/// コンポーネントの情報の準備を行います<br/>
		/// </summary>
		internal virtual void DoBegin()
		{
			// While lock_ is set, OnReceiveTouchEvent queues incoming records in delay_ instead of
			// changing start_ and last_, so every DoEvent in this cycle sees the same event until
			// DoEnd.
			lock_ = true;
			double ratio = this.scaleRatio_ / 100f;

			// Resetting the counters recycles every TouchEvent from the previous cycle, so events
			// passed to OnTouchEvent must not be kept past it.
			touchEvents_.RemoveAllElements();
			for (int i = 0; i < touchEventBufferNum_.Length; i++)
			{
				touchEventBufferNum_[i] = 0;
			}

			/* コンポーネントが無くなったタッチポイントをLOSTにする */
			for (int i = 0; i < 2; i++)
			{
				// Both lists are walked backwards so that RemoveElementAt does not shift entries
				// still to be checked. A point whose key matches no registered component gets a
				// LOST event queued ahead of this cycle's events and is removed.
				Vector<TouchPoint> touchList = i == 0 ? startTouchList_ : lastTouchList_;
				for (int j = touchList.Size() - 1; j >= 0; j--)
				{
					bool isAllLost = true;
					for (int k = 0; k < components_.Size(); k++)
					{
						if (touchList.ElementAt(j).key == components_.ElementAt(k).GetKey())
						{
							isAllLost = false;
							break;
						}
					}
					if (isAllLost)
					{
						touchEvents_.Add(CreateTouchEvent(TouchEvent.LOST, touchList.ElementAt(j).component));
						touchList.RemoveElementAt(j);
					}
				}
			}

			// Bubble sort by GetPriority, so lower values end up first; equal values keep their
			// order because only strictly greater ones swap. Priorities [3,1,2]: pass one swaps 3
			// and 1 to give [1,3,2], and pass two swaps 3 and 2 to give [1,2,3].
			for (int i = 0; i < components_.Size() - 1; i++)
			{
				for (int j = components_.Size() - 1; j > i; j--)
				{
					TouchComponent t1 = components_.ElementAt(j - 1);
					TouchComponent t2 = components_.ElementAt(j);
					if (t1.GetPriority() > t2.GetPriority())
					{
						components_.SetElementAt(t1, j);
						components_.SetElementAt(t2, j - 1);
					}
				}
			}

			// lastTouchX/Y are refreshed only when an event arrived. With scaleRatio_ 200 and x_
			// 100, a raw X of 300 becomes (300-100)/2 = 100.
			if (!last_.IsEmpty())
			{
				lastTouchX = (int)((last_.x - x_) / ratio);
				lastTouchY = (int)((last_.y - y_) / ratio);
			}

			// Created on the first cycle, then only emptied, so DoEvent always finds a list to
			// append to.
			if (taskBuffer_ == null)
			{
				taskBuffer_ = new Vector<TouchEvent>();
			}
			taskBuffer_.RemoveAllElements();
		}

		/// <summary>
		/// 保持しているイベントを処理します.
		/// </summary>
		public virtual void DoEnd()
		{
			double ratio = this.scaleRatio_ / 100f;
			// defaultSize counts the LOST events queued by DoBegin, so the WAIT search below scans
			// only events appended in this method.
			int defaultSize = touchEvents_.Size();

			// Without a new event, this whole block is skipped and both touch lists carry over
			// unchanged into the next cycle.
			if (!last_.IsEmpty())
			{
				/* 座標の変換 */
				int x = (int) ((last_.x - x_)/ ratio);
				int y = (int) ((last_.y - y_)/ ratio);

				/* タッチが外れたコンポーネントのイベントを補う */
				for (int i = lastTouchList_.Size() - 1; i >= 0; i--)
				{
					TouchPoint p = lastTouchList_.ElementAt(i);

					/* 同じコンポーネントの最後のイベントの後ろに挿入する */
					int index = taskBuffer_.Size();
					// For each point held in the last cycle, its last event in taskBuffer_ decides
					// the result. A positive event means it is still touched and nothing is added
					// (index -1). A non-positive event places the added events right after it, and
					// no events at all places them at the end.
					for (int j = 0; j < taskBuffer_.Size(); j++)
					{
						TouchEvent evt = taskBuffer_.ElementAt(j);
						if (evt.component.GetKey() == p.key)
						{
							if (evt.IsPositive())
							{
								index = -1;
							}
							else
							{
								index = j + 1;
							}
						}
					}
					if (index != -1)
					{
						// The component is looked up again by id and value among the currently
						// registered ones (or the offscreen tasks while drawing offscreen); if it
						// is gone, no OUT is added. FLICK follows OUT only when the touch also
						// started on this component.
						TouchComponent com = GetComponent(p.id, p.value);
						if (com != null)
						{
							taskBuffer_.InsertElementAt(CreateTouchEvent(TouchEvent.OUT, com), index);
							if (CheckTouchKey(startTouchList_, com.GetKey()))
							{
								taskBuffer_.InsertElementAt(CreateTouchEvent(TouchEvent.FLICK, com), index + 1);
							}
						}
					}
				}

				/* 現在、コンポーネントがTouchされている状態を評価し、それによってlastTouchListを再生成 */
				lastTouchList_.RemoveAllElements();
				// A component counts as touched when any of its events in this cycle is positive,
				// matched by reference to the component. Each touched component gets a fresh point
				// at the current local position.
				for (int i = 0; i < components_.Size(); i++)
				{
					TouchComponent c = components_.ElementAt(i);
					bool isTouch = false;
					for (int j = taskBuffer_.Size() - 1; j >= 0; j--)
					{
						TouchEvent evt = taskBuffer_.ElementAt(j);
						if (evt.component == c && evt.IsPositive())
						{
							isTouch = true;
							break;
						}
					}
					if (isTouch)
					{
						lastTouchList_.Add(CreateTouchPoint(c.GetKey(), x, y, c));
					}
				}

				/* startTouchListに残っているが、lastTouchListに無いものを掃除する */
				for (int i = startTouchList_.Size() - 1; i >= 0; i--)
				{
					// Start points whose key is missing from the rebuilt lastTouchList_ are
					// dropped, so a start point lasts only while its component stays touched.
					TouchPoint p = startTouchList_.ElementAt(i);
					bool isExist = true;
					for (int j = 0; j < lastTouchList_.Size(); j++)
					{
						TouchPoint tp = lastTouchList_.ElementAt(j);
						if (p.key == tp.key)
						{
							isExist = false;
							break;
						}
					}
					if (isExist)
					{
						startTouchList_.RemoveElementAt(i);
					}
				}

				// Lowered after every DoEvent has used it, so PINCHSTART comes only in the cycle
				// where the pointer pair formed.
				pinchStart_ = false;
				for (int i = 0; i < taskBuffer_.Size(); i++)
				{
					touchEvents_.Add(taskBuffer_.ElementAt(i));
				}

				// Any action other than down or move ends the touch, and both lists are emptied so
				// the next press starts fresh.
				touch_ = last_.action == MotionEvent.ACTION_DOWN || last_.action == MotionEvent.ACTION_MOVE;
				if (!touch_)
				{
					lastTouchList_.RemoveAllElements();
					startTouchList_.RemoveAllElements();
				}
			}

			/* 残っているTouchPointをWAITに変換 */
			for (int i = 0; i < lastTouchList_.Size(); i++)
			{
				// Every component still held gets a WAIT event, including cycles with no new
				// input, where lastTouchList_ was left as it was. The WAIT goes right after the
				// first positive event appended in this method, or at the end if there is none.
				TouchPoint p = lastTouchList_.ElementAt(i);
				int index = -1;
				for (int j = defaultSize; j < touchEvents_.Size(); j++)
				{
					if (touchEvents_.ElementAt(j).IsPositive())
					{
						index = j + 1;
						break;
					}
				}
				if (index == -1)
				{
					index = touchEvents_.Size();
				}
				touchEvents_.InsertElementAt(CreateTouchEvent(TouchEvent.WAIT, p.component), index);
			}

			// A cycle without input falls back to the previous cycle's event kept in last2_, so
			// events such as WAIT still get a position.
			MotionEventRecord evt_ = !last_.IsEmpty() ? last_ : last2_;
			if (!evt_.IsEmpty())
			{
				int x = (int) ((evt_.x - x_) / ratio);
				int y = (int) ((evt_.y - y_) / ratio);
				float speedX = 0;
				float speedY = 0;
				// Speed is the raw delta per deltaTime; deltaX 6 over 0.02 gives 300. Deltas are
				// not divided by the scale ratio, unlike x and y. A non-positive deltaTime leaves
				// both speeds at 0.
				if (evt_.deltaTime > 0)
				{
					speedX = evt_.deltaX / evt_.deltaTime;
					speedY = evt_.deltaY / evt_.deltaTime;
				}
				for (int i = 0; i < touchEvents_.Size(); i++)
				{
					TouchEvent evt = touchEvents_.ElementAt(i);
					// LOST events are skipped and keep the values Init gave them.
					if (evt.type != TouchEvent.LOST)
					{
						evt.x = x;
						evt.y = y;
						evt.speedX = speedX;
						evt.speedY = speedY;
					}
				}
			}

			// Each event is removed before OnTouchEvent runs, so GetTouchEvent* helpers called
			// from the handler see only the events not yet dispatched.
			while (touchEvents_.Size() > 0)
			{
				TouchEvent te = touchEvents_.FirstElement();
				touchEvents_.RemoveElementAt(0);
				OnTouchEvent(te);
			}

			// Keeps this cycle's event for the fallback above in the next cycle.
			if (!last_.IsEmpty())
			{
				last2_.Copy(this, last_);
			}

			// Clearing start_ lets the next incoming event become the new start of a sequence.
			start_.Clear();
			last_.Clear();

			// lock_ is lowered before the replay, so each queued record takes the normal path: the
			// first one becomes start_ and each one overwrites last_. After three queued moves,
			// only the third is seen by the next cycle, while pinch distance adds up across all
			// three.
			lock_ = false;
			for (int i = 0; i < delayNum_; i++)
			{
				OnReceiveTouchEvent(delay_[i]);
			}
			delayNum_ = 0;
			// The touch-down owner is cleared one cycle after input is seen to end. The check
			// below only raises the flag, and this branch clears the id on the following DoEnd,
			// after delayed events have been replayed.
			if (delayEraseTouchDownComponentId_)
			{
				touchDownComponentId_ = -1;
				delayEraseTouchDownComponentId_ = false;
			}

			/*
			 * タッチイベント検出の処理が終了した際にタッチされていなければ
			 * 次回にTouchDownComponentIDを消すように設定する
			 */
			if (touchDownComponentId_ != -1 && UnityEngine.Input.touchCount == 0 && !UnityEngine.Input.GetMouseButton(0))
			{
				// Unity is polled directly for active touches and the left mouse button.
				delayEraseTouchDownComponentId_ = true;
			}
		}

		/// <summary>
		/// 各コンポーネントで生成されているイベントを処理します<br/>
		/// </summary>
		/// <param name="c"> </param>
		/// <returns> </returns>
		internal virtual bool DoEvent(TouchComponent c)
		{
			// Without an event in this cycle, no component gets events.
			if (last_.IsEmpty())
			{
				return false;
			}

			double ratio = this.scaleRatio_ / 100f;

			/* タッチ座標をローカル座標に変換しておく */
			int lastTouchX = (int)((last_.x - x_)/ ratio);
			int lastTouchY = (int)((last_.y - y_)/ ratio);
			// start_ holds the first event since the last DoEnd, so these give where this input
			// began. They are used to recognize a press that started inside the component but
			// reaches this point from outside.
			int startTouchX = (int)((start_.x - x_)/ ratio);
			int startTouchY = (int)((start_.y - y_)/ ratio);
			int action = last_.action;
			TouchOption opt = c.option;

			/* ヒットテストに通らない時は処理しない */
			if (!CheckHitPointRect(lastTouchX, lastTouchY, c.x, c.y, c.width, c.height))
			{
				return false;
			}

			/* ヒットテストで開始地点が範囲内かどうかの判定 */
			bool isStartInRec = CheckHitPointRect(startTouchX, startTouchY, c.x, c.y, c.width, c.height);

			/* 直前にこのイベントはあったかどうか */
			bool wasPressed = CheckTouchKey(lastTouchList_, c.GetKey());

			/* イベントの開始時にタッチしていた場所にいるかどうか */
			int startindex = SearchTouchKey(startTouchList_, c.GetKey());

			/* 現在の押しているか */
			SearchTouchKey(lastTouchList_, c.GetKey());

			/* objListの格納しているキューの現在位置 */
			int queueEventStartIndex = taskBuffer_.Size();

			// addDragEvent holds the UP of a released drag, so it can be appended after the drag
			// event that the jump into the MOVE case produces.
			TouchEvent addDragEvent = null;

			/* ドラッグ有効のコンポーネントは、他のコンポーネントをタッチダウン中なら処理しない */
			if (c.Check(TouchOption.FLAG_DRAG) && action != MotionEvent.ACTION_DOWN && touchDownComponentId_ != -1 && touchDownComponentId_ != c.id)
			{
				// A drag-enabled component yields to a different component id that took the
				// touch-down, except when a new press arrives; DoEnd clears the id later.
				return false;
			}

			/*
			 * アクションコードによる処理分岐
			 */
			switch (action)
			{
				case MotionEvent.ACTION_DOWN:
				{
					// A press on a component already held adds nothing, so repeated down actions
					// do not repeat IN.
					if (wasPressed == false)
					{
						taskBuffer_.Add(CreateTouchEvent(TouchEvent.IN, c));

						// DOWN and a start point are created only when this component has no start
						// point yet, so a press that re-enters keeps its original start.
						if (startindex == -1)
						{
							touchDownComponentId_ = c.id;
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.DOWN, c));
							startTouchList_.Add(CreateTouchPoint(c.GetKey(), lastTouchX, lastTouchY, c));
							startindex = startTouchList_.Size() - 1;
						}
					}
					break;
				}

				case MotionEvent.ACTION_UP:
				{
					if (wasPressed)
					{
						if (startindex != -1)
						{
							TouchPoint tmp = startTouchList_.ElementAt(startindex);
							float dx = tmp.x - lastTouchX;
							float dy = tmp.y - lastTouchY;
							// The release counts as a click when it lands within 15 local units of
							// the start (225 is 15 squared). From (10,10) to (20,20), 100+100 =
							// 200 gives CLICK; to (30,10), 400 goes on to the drag path.
							if (dx * dx + dy * dy < 225f)
							{
								taskBuffer_.Add(CreateTouchEvent(TouchEvent.CLICK, c));
							}
							else
							{
								addDragEvent = CreateTouchEvent(TouchEvent.UP, c);
								// Runs the MOVE case with wasPressed true and a start point, so a
								// final drag event is added, then the held UP follows after the
								// switch.
								goto case MotionEvent.ACTION_MOVE;
							}
						}
						// Reached for a click, or when the component was held without a start
						// point.
						taskBuffer_.Add(CreateTouchEvent(TouchEvent.UP, c));
					}
					else
					{
						// The press started inside this component with a down action, but the
						// component was not held when released. The full DOWN, CLICK, UP, OUT,
						// FLICK sequence is produced at once.
						if (isStartInRec && start_.action == MotionEvent.ACTION_DOWN)
						{
							/* Outからつながってきた場合 */
							touchDownComponentId_ = c.id;
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.DOWN, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.CLICK, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.UP, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.OUT, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.FLICK, c));
						}
						else
						{
							// A release with no press from inside still gets IN, UP and OUT, so
							// handlers see a matched enter and leave.
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.IN, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.UP, c));
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.OUT, c));
						}
					}

					break;
				}

				case MotionEvent.ACTION_MOVE:
				{
					if (wasPressed)
					{
						if (startindex != -1)
						{
							TouchPoint s = startTouchList_.ElementAt(startindex);
							int dragValX = 0;
							int dragValY = 0;
							if (opt != null)
							{
								// Grid steps count from the drag base and truncate toward zero.
								// With dragGridW 20 and base 100, a touch at 145 gives cx 45 and 2
								// steps; a touch at 95 from base 140 gives -2.
								if (opt.dragGridW > 0 || opt.dragGridH > 0)
								{
									float cx = lastTouchX - s.dragBaseX;
									float cy = lastTouchY - s.dragBaseY;
									if (opt.dragGridW > 0)
									{
										dragValX = (int)(cx / opt.dragGridW);
									}
									if (opt.dragGridH > 0)
									{
										dragValY = (int)(cy / opt.dragGridH);
									}
								}
							}
							if (dragValX != 0 || dragValY != 0)
							{
								TouchEvent d = CreateTouchEvent(TouchEvent.DRAGGRID, c);
								d.dx = dragValX;
								d.dy = dragValY;
								taskBuffer_.Add(d);
								// The base moves only by whole steps, so with base 100 and 2 steps
								// of 20 it becomes 140, and the 5 left over counts toward the next
								// step.
								s.dragBaseX += dragValX * opt.dragGridW;
								s.dragBaseY += dragValY * opt.dragGridH;
							}
							else if (opt != null && opt.dragCell != null)
							{
								// dragCell is read as origin x,y at 0-1, span width,height at 2-3
								// and cell counts at 4-5. The cell index is the offset divided by
								// span/count: origin 0, width 300 and count 3 give cells 100 wide,
								// so X 250 maps to 2. An axis with a count of 1 or less is not
								// computed here.
								TouchEvent d = CreateTouchEvent(TouchEvent.DRAGCELL, c);
								if (opt.dragCell[4] > 1)
								{
									d.dx = (int)(((float)lastTouchX - opt.dragCell[0]) / ((float)opt.dragCell[2] / opt.dragCell[4]));
								}
								if (opt.dragCell[5] > 1)
								{
									d.dy = (int)(((float)lastTouchY - opt.dragCell[1]) / ((float)opt.dragCell[3] / opt.dragCell[5]));
								}
								if (7 < opt.dragCell.Length)
								{
									// Indexes 6 and 7 merge a run of cells on both axes. Indexes
									// strictly inside the run collapse to its start, and indexes
									// at or past its end shift down by length-1. With start 2 and
									// length 2, raw 3 becomes 2, raw 4 becomes 3, and raw 2 stays
									// 2.
									int cellStartIndex = opt.dragCell[6];
									int cellLength = opt.dragCell[7];
									/* ダブルセルに対応 */
									if (cellStartIndex < d.dx && d.dx < cellStartIndex + cellLength)
									{
										d.dx = cellStartIndex;
									}
									else if (cellStartIndex + cellLength <= d.dx)
									{
										d.dx -= cellLength - 1;
									}
									if (cellStartIndex < d.dy && d.dy < cellStartIndex + cellLength)
									{
										d.dy = cellStartIndex;
									}
									else if (cellStartIndex + cellLength <= d.dy)
									{
										d.dy -= cellLength - 1;
									}
								}
								// Both indexes are then clamped to 0 through count-1.
								if (d.dx >= opt.dragCell[4])
								{
									d.dx = opt.dragCell[4] - 1;
								}
								if (d.dx < 0)
								{
									d.dx = 0;
								}
								if (d.dy >= opt.dragCell[5])
								{
									d.dy = opt.dragCell[5] - 1;
								}
								if (d.dy < 0)
								{
									d.dy = 0;
								}
								taskBuffer_.Add(d);
							}
							else
							{
								// DRAG reports the offset from the start point, not from the last
								// move, so dx grows over the gesture. Grid options with movement
								// under one step also end up here or in DRAGCELL.
								TouchEvent d = CreateTouchEvent(TouchEvent.DRAG, c);
								d.dx = (int)(lastTouchX - s.x);
								d.dy = (int)(lastTouchY - s.y);
								taskBuffer_.Add(d);
							}
						}
						else
						{
							// Held without a start point, the component only gets MOVE.
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.MOVE, c));
						}
					}
					else
					{
						// Moving into a component that was not held always produces IN first.
						taskBuffer_.Add(CreateTouchEvent(TouchEvent.IN, c));

						/* OutからMoveでIn→In以後の処理 */
						if (isStartInRec && start_.action == MotionEvent.ACTION_DOWN)
						{
							touchDownComponentId_ = c.id;
							taskBuffer_.Add(CreateTouchEvent(TouchEvent.DOWN, c));
							TouchEvent d = CreateTouchEvent(TouchEvent.DRAG, c);
							// Measured from where the input began, not from the previous move.
							d.dx = lastTouchX - startTouchX;
							d.dy = lastTouchY - startTouchY;
							taskBuffer_.Add(d);

							/* 元のポイント情報がある場合は、現在のポイント位置の情報で置き換える */
							if (startindex != -1)
							{
								// The start point is moved to the current position, so later DRAG
								// offsets are measured from where the touch entered.
								startTouchList_.RemoveElementAt(startindex);
							}
							startTouchList_.Add(CreateTouchPoint(c.GetKey(), lastTouchX, lastTouchY, c));
							startindex = startTouchList_.Size() - 1;
						}
					}
					break;
				}
				// Cancel produces no events for the component, but the hit test above has already
				// run.
				case MotionEvent.ACTION_CANCEL:
					break;
			}

			if (addDragEvent != null)
			{
				taskBuffer_.Add(addDragEvent);
			}

			/* マルチタッチによるピンチ処理 */
			if (multiTouchEnable_)
			{
				// pinchDistance_ holds the change in finger distance summed since it was last
				// used; zero means there is no pinch to report.
				if (pinchDistance_ / ratio != 0)
				{
				/* ピンチ開始地点の２点がコンポーネント内にあるかどうか */
					int[][] p = pinchStartPoint_;
					// Both pinch start points are converted to local coordinates and must both
					// fall inside the component.
					int sl = (int)((p[0][0] - x_)/ ratio);
					int st = (int)((p[0][1] - y_)/ ratio);
					int sr = (int)((p[1][0] - x_)/ ratio);
					int sb = (int)((p[1][1] - y_)/ ratio);

					if (CheckHitPointRect(sl, st, c.x, c.y, c.width, c.height) && CheckHitPointRect(sr, sb, c.x, c.y, c.width, c.height))
					{
						/* 挿入位置を探す */
						int s = queueEventStartIndex;
						// Pinch events go right after the run of positive events this call added,
						// so they come before any non-positive ones.
						for (; s < taskBuffer_.Size(); s++)
						{
							if (!taskBuffer_.ElementAt(s).IsPositive())
							{
								break;
							}
						}

						// PINCHSTART reports a distance of 0 and is followed by PINCH in the same
						// call.
						if (pinchStart_)
						{
							/* ピンチ開始時 */
							TouchEvent d = CreateTouchEvent(TouchEvent.PINCHSTART, c);
							d.pinch = 0;
							JSystem.Arraycopy(pinchStartPoint_[0], 0, d.pinchPointBegin_[0], 0, 2);
							JSystem.Arraycopy(pinchStartPoint_[1], 0, d.pinchPointBegin_[1], 0, 2);
							JSystem.Arraycopy(pinchPointer_[0], 0, d.pinchPointNow_[0], 0, 2);
							JSystem.Arraycopy(pinchPointer_[1], 0, d.pinchPointNow_[1], 0, 2);
							taskBuffer_.InsertElementAt(d, s++);
						}

						TouchEvent _d = CreateTouchEvent(TouchEvent.PINCH, c);
						_d.pinch = (int)(pinchDistance_ / ratio);
						JSystem.Arraycopy(pinchStartPoint_[0], 0, _d.pinchPointBegin_[0], 0, 2);
						JSystem.Arraycopy(pinchStartPoint_[1], 0, _d.pinchPointBegin_[1], 0, 2);
						JSystem.Arraycopy(pinchPointer_[0], 0, _d.pinchPointNow_[0], 0, 2);
						JSystem.Arraycopy(pinchPointer_[1], 0, _d.pinchPointNow_[1], 0, 2);
						taskBuffer_.InsertElementAt(_d, s++);

						// Zeroing the sum means only the first component handled after an update,
						// among those whose rectangle holds both start points, receives the pinch.
						pinchDistance_ = 0;
					}
				}
			}

			// FLAG_GLOBAL components always report false; other components report true once they
			// pass the checks above.
			return c.Check(TouchOption.FLAG_GLOBAL) ? false : true;
		}

		/// <summary>
		/// タッチが始まります
		/// </summary>
		public virtual void BeginTouchRegist(Graphics g)
		{
			/* componentBufferを回収して使いまわす */
			for (int i = 0; i < componentBuffer_.Size(); i++)
			{
				// Pooled components with no remaining count are unlocked so AddTouchComponent can
				// reuse them.
				TouchComponent tmp = componentBuffer_.ElementAt(i);
				if (tmp.hasCount <= 0)
				{
					tmp.isLock = false;
				}
			}
			/* 設定しているコンポーネントは捕獲中として表示させる */
			for (int i = 0; i < components_.Size(); i++)
			{
				TouchComponent tmp = components_.ElementAt(i);
				// Registered components are locked again, along with their options, so the pool
				// will not reuse them during this draw.
				tmp.isLock = true;
				if (tmp.option != null)
				{
					tmp.option.Lock = true;
				}
			}
			for (int i = 0; i < startTouchList_.Size(); i++)
			{
				// Components still referenced by a start or held touch point stay locked, because
				// DoEnd and BeginTouchRegist still read them through the points.
				TouchComponent tmp = startTouchList_.ElementAt(i).component;
				if (tmp != null)
				{
					tmp.isLock = true;
					if (tmp.option != null)
					{
						tmp.option.Lock = true;
					}
				}
			}
			for (int i = 0; i < lastTouchList_.Size(); i++)
			{
				TouchComponent tmp = lastTouchList_.ElementAt(i).component;
				if (tmp != null)
				{
					tmp.isLock = true;
					if (tmp.option != null)
					{
						tmp.option.Lock = true;
					}
				}
			}

			/* 登録を許可する */
			registTouch = true;
		}

		/// <summary>
		/// タッチ登録を終了する
		/// </summary>
		public virtual void EndTouchRegist(Graphics g)
		{
			/* 登録を不許可にする */
			registTouch = false;
		}

		/// <summary>
		/// タッチ登録の可能状態を変更する
		/// </summary>
		/// <param name="enable"> true:可能 false:不可能 </param>
		public virtual void SetTouchRegistEnable(bool enable)
		{
			registTouch = enable;
		}

		/// <summary>
		/// 描画を行います
		/// </summary>
		internal void OnDraw(Graphics g)
		{
			// graphics_ is visible to GetGameWidth/GetGameHeight only while Draw runs.
			graphics_ = g;
			windowsScaleBackup_.Clear();
			windowsScaleGraphics_.Clear();
			try
			{
				Draw(g);
			}
			finally
			{
				// The finally block keeps graphics_ null and the Window lists empty even when Draw
				// throws. Clearing the lists does not change any Graphics scale.
				graphics_ = null;
				/* 最後まで使用しなかった倍率を戻しておく */
				windowsScaleBackup_.Clear();
				windowsScaleGraphics_.Clear();
			}
		}

		/// <returns> タッチ状態かどうか </returns>
		public bool IsTouch()
		{
			// touch_ changes only in DoEnd cycles that had an event, so it reports the state after
			// the last processed event.
			return touch_;
		}

		/// <summary>
		/// マルチタッチ機能が有効かどうか
		/// </summary>
		/// <returns> マルチタッチ機能が有効かどうか </returns>
		public bool IsMultiTouchEnable()
		{
			return multiTouchEnable_;
		}

		/// <returns> 当サーフェースが持っているTouchComponentの数 </returns>
		public int GetComponentLength()
		{
			// While drawing to an offscreen image, components are counted from that image's touch
			// tasks instead of components_.
			Graphics g = Graphics.GetCurrent();
			/* オフスクリーンへの描画中はそのイメージに積んだもの */
			return g != null && g.offscreen_ != null ? g.render_.touchTasks_.Count : components_.Size();
		}

		/// <returns> 当サーフェースが持っている指定値TouchComponent </returns>
		public TouchComponent GetComponent(int index)
		{
			Graphics g = Graphics.GetCurrent();
			return g != null && g.offscreen_ != null ? g.render_.touchTasks_[index].Component : components_.ElementAt(index);
		}

		/// <returns> 当サーフェースが持っている指定値TouchComponent </returns>
		public TouchComponent GetComponent(int id, int value)
		{
			// Linear search that returns the first match in registration order, or in priority
			// order after DoBegin has sorted.
			int len = GetComponentLength();
			for (int i = 0; i < len; i++)
			{
				TouchComponent tc = GetComponent(i);
				if (tc.id == id && tc.value == value)
				{
					return tc;
				}
			}
			return null;
		}

		/// <returns> 当サーフェースが持っている指定値TouchComponent (IDのみ) </returns>
		public TouchComponent GetComponentId(int id)
		{
			int len = GetComponentLength();
			for (int i = 0; i < len; i++)
			{
				TouchComponent tc = GetComponent(i);
				if (tc.id == id)
				{
					return tc;
				}
			}
			return null;
		}

		/// <returns> コンポーネント内がタッチされているかどうか </returns>
		public bool CheckTouch(int id, int value)
		{
			// lastTouchList_ holds the components with a positive event at the last DoEnd that saw
			// input, so this reports what is held now.
			return CheckTouchKey(lastTouchList_, TouchComponent.GetKey(id, value));
		}

		/// <returns> コンポーネント内がタッチされているかどうか </returns>
		public bool CheckTouch(int id)
		{
			return CheckTouchId(lastTouchList_, id);
		}


		/// <returns> 開始した地点からコンポーネント内がタッチされているかどうか </returns>
		public bool CheckFirstTouch(int id, int value)
		{
			// startTouchList_ holds components where the press began and that are still held.
			return CheckTouchKey(startTouchList_, TouchComponent.GetKey(id, value));
		}

		/// <returns> 開始した地点からコンポーネント内がタッチされているかどうか </returns>
		public bool CheckFirstTouch(int id)
		{
			return CheckTouchId(startTouchList_, id);
		}


		/// <returns> タッチポイント </returns>
		private int SearchTouchKey(Vector<TouchPoint> list, long key)
		{
			for (int i = 0; i < list.Size(); i++)
			{
				if (list.ElementAt(i).key == key)
				{
					return i;
				}
			}
			return -1;
		}

		/// <returns> タッチポイント </returns>
		private int SearchTouchId(Vector<TouchPoint> list, int id)
		{
			for (int i = 0; i < list.Size(); i++)
			{
				if (list.ElementAt(i).id == id)
				{
					return i;
				}
			}
			return -1;
		}

		/// <returns> 特定の値のタッチポイントが設定されている判定 </returns>
		private bool CheckTouchKey(Vector<TouchPoint> list, long key)
		{
			// True when any point in the list has the key, using the same linear search.
			return !(SearchTouchKey(list, key) == -1);
		}

		/// <returns> 特定の値のタッチポイントが設定されている判定 </returns>
		private bool CheckTouchId(Vector<TouchPoint> list, int id)
		{
			return !(SearchTouchId(list, id) == -1);
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="id"> id </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected Vector<TouchEvent> GetTouchEventsId(int id)
		{
			// Type -1 acts as a wildcard for every event type.
			return GetTouchEventsId(id, -1);
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="id"> id </param>
		/// <param name="type"> type </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected Vector<TouchEvent> GetTouchEventsId(int id, int type)
		{
			Vector<TouchEvent> answer = new Vector<TouchEvent>();
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				// Matches by component id only, so events from components that share an id but
				// differ in value are all included.
				if (evt.component.id == id)
				{
					if (type == -1 || evt.type == type)
					{
						answer.Add(evt);
					}
				}
			}
			return answer;
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="key"> key </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected Vector<TouchEvent> GetTouchEventsKey(long key)
		{
			return GetTouchEventsKey(key, -1);
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="key"> key </param>
		/// <param name="type"> type </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected Vector<TouchEvent> GetTouchEventsKey(long key, int type)
		{
			Vector<TouchEvent> answer = new Vector<TouchEvent>();
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				// Matches by key, so only the exact component key is included.
				if (evt.component.GetKey() == key)
				{
					if (type == -1 || evt.type == type)
					{
						answer.Add(evt);
					}
				}
			}
			return answer;
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="id"> id </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected TouchEvent GetTouchEventId(int id)
		{
			return GetTouchEventId(id, -1);
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="id"> id </param>
		/// <param name="type"> type </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected TouchEvent GetTouchEventId(int id, int type)
		{
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				if (evt.component.id == id)
				{
					if (type == -1 || evt.type == type)
					{
						return evt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="key"> key </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected TouchEvent GetTouchEventKey(long key)
		{
			return GetTouchEventKey(key, -1);
		}

		/// <summary>
		/// 特定の値が存在するか先頭から探す
		/// </summary>
		/// <param name="key"> key </param>
		/// <param name="type"> type </param>
		/// <returns> 特定の値が存在するか先頭から探したTouchEvent </returns>
		protected TouchEvent GetTouchEventKey(long key, int type)
		{
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				if (evt.component.GetKey() == key)
				{
					if (type == -1 || evt.type == type)
					{
						return evt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 特定のフラグオプションを持つイベントの存在を返す
		/// </summary>
		/// <returns> 特定のフラグオプションを持つイベントの存在を返す </returns>
		protected TouchEvent GetTouchEventFlag(int flag)
		{
			return GetTouchEventFlag(flag, -1);
		}

		/// <summary>
		/// 特定のフラグオプションを持つイベントの存在を返す
		/// </summary>
		/// <returns> 特定のフラグオプションを持つイベントの存在を返す </returns>
		protected TouchEvent GetTouchEventFlag(int flag, int type)
		{
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				// Selected by the component's option flag through Check, then optionally narrowed
				// by type.
				if (evt.component.Check(flag))
				{
					if (type == -1 || evt.type == type)
					{
						return evt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 特定のフラグオプションを持つイベントの存在を返す
		/// </summary>
		/// <returns> 特定のフラグオプションを持つイベントの存在を返す </returns>
		protected Vector<TouchEvent> GetTouchEventsFlag(int flag)
		{
			return GetTouchEventsFlag(flag, -1);
		}

		/// <summary>
		/// 特定のフラグオプションを持つイベントの存在を返す
		/// </summary>
		/// <returns> 特定のフラグオプションを持つイベントの存在を返す </returns>
		protected Vector<TouchEvent> GetTouchEventsFlag(int flag, int type)
		{
			Vector<TouchEvent> answer = new Vector<TouchEvent>();
			for (int i = 0; i < touchEvents_.Size(); i++)
			{
				TouchEvent evt = touchEvents_.ElementAt(i);
				if (evt.component.Check(flag))
				{
					if (type == -1 || evt.type == type)
					{
						answer.Add(evt);
					}
				}
			}
			return answer;
		}

		/// <returns> イベントを返す </returns>
		protected TouchEvent CreateTouchEvent(int type)
		{
			return CreateTouchEvent(type, null);
		}

		/// <returns> イベントを返す </returns>
		protected TouchEvent CreateTouchEvent(int type, TouchComponent component)
		{
			// Pinch events come from a separate pool (kind 1) because only they carry the two 2x2
			// point arrays.
			int kind = 0;
			if (type == TouchEvent.PINCH || type == TouchEvent.PINCHSTART)
			{
				kind = 1;
			}
			// A pool grows by one only when its counter reaches the end; DoBegin resets the
			// counters, so the objects are reused every cycle.
			if (touchEventBufferNum_[kind] >= touchEventBuffer_[kind].Size())
			{
				touchEventBuffer_[kind].Add(new TouchEvent());
			}
			TouchEvent evt = touchEventBuffer_[kind].ElementAt(touchEventBufferNum_[kind]++);
			// The point arrays are created once per pinch event object and then reused.
			if (kind == 1 && evt.pinchPointBegin_ == null)
			{
				evt.pinchPointBegin_ = JTool.MakeArray<int[][]>(new int[] { 2, 2 });
				evt.pinchPointNow_ = JTool.MakeArray<int[][]>(new int[] { 2, 2 });
			}
			// Init runs before type and component are set, so only those two survive from this
			// call.
			evt.Init();
			evt.type = type;
			evt.component = component;
			return evt;
		}

		//---------------------------------------
		//
		// スケーリング関連
		//
		//---------------------------------------
		public void SetScaleRatio(float scale)
		{
			scaleRatio_ = scale;
		}

		public float GetScaleRatio()
		{
			return scaleRatio_;
		}

		////---------------------------------------
		////
		//// スクリーン座標関連
		////
		////---------------------------------------
		public void SetX(int x)
		{
			x_ = x;
		}

		public int GetX()
		{
			return x_;
		}

		public void SetY(int y)
		{
			y_ = y;
		}

		public int GetY()
		{
			return y_;
		}

		////---------------------------------------
		////
		//// ローカル座標関連
		////
		////---------------------------------------
		public void SetWidth(int width)
		{
			width_ = width;
		}

		public int GetWidth()
		{
			return width_;
		}

		public void SetHeight(int height)
		{
			height_ = height;
		}

		public int GetHeight()
		{
			return height_;
		}

		////---------------------------------------
		////
		//// XY＆モニタ座標に変換して値設定
		////
		////---------------------------------------
		public void SetLocation(int x, int y)
		{
			x_ = x;
			y_ = y;
		}

		public void SetSize(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public int GetGameWidth()
		{
			// Width 640 at scaleRatio_ 200 gives 640*100/200 + 0.01 = 320.01, which truncates to
			// 320; the 0.01 lifts results that fall just under a whole number.
			int v = (int)(GetWidth() * 100 / GetScaleRatio() + 0.01f);
			if (graphics_ != null && graphics_.GetScale() != GetScaleRatio())
			{
				// During Draw, a Graphics scale that differs from the surface scale rescales the
				// result. With scaleRatio_ 200 and a Graphics scale of 100, the divisor is
				// 100*100/200 = 50, so 320 becomes 640.
				v = (int)(v * 100 / (graphics_.GetScale() * 100f / GetScaleRatio()));
			}
			return v;
		}

		public int GetGameHeight()
		{
			int v = (int)(GetHeight() * 100 / GetScaleRatio() + 0.01f);
			if (graphics_ != null && graphics_.GetScale() != GetScaleRatio())
			{
				v = (int)(v * 100 / (graphics_.GetScale() * 100f / GetScaleRatio()));
			}
			return v;
		}

		//---------------------------------------
		//
		// Windowモード
		//
		//---------------------------------------
		/// <summary>
		/// 画面がビューポートより小さい時に、縮小して描画するWindowモードを開始します
		/// </summary>
		/// <param name="g"> </param>
		public void BeginWindow(Graphics g)
		{
			int[] viewPort = IApplication.GetCurrentApp().GetViewport();
			int formWidth = GetGameWidth();
			int formHeight = GetGameHeight();

			// Each axis gives a percentage of the viewport, capped at 100, and the smaller one is
			// used. A 480x800 game in a 960x1000 viewport gives 50 and 80, so the ratio is 50;
			// with scaleRatio_ 200, the Graphics is scaled to 100.
			int dx = formWidth * 100 / viewPort[0];
			int dy = formHeight * 100 / viewPort[1];

			if (dx > 100)
			{
				dx = 100;
			}
			if (dy > 100)
			{
				dy = 100;
			}

			int ratio = dx > dy ? dy : dx;

			// When no shrink is needed, nothing is pushed and the Graphics scale is left as it is.
			if (ratio == 100)
			{
				return;
			}

			windowsScaleGraphics_.Add(g);
			windowsScaleBackup_.Add(g.GetScale());

			// The previous scale is pushed first so EndWindow can restore it.
			g.Scale(GetScaleRatio() * ratio / 100f);
		}

		/// <summary>
		/// Windowモードを終了して倍率を戻します
		/// </summary>
		public void EndWindow()
		{
			if (0 < windowsScaleBackup_.Count && 0 < windowsScaleGraphics_.Count)
			{
				// The two lists act as one stack: the last Graphics pushed gets back the last
				// scale saved, so nested windows unwind in reverse order.
				float backup = windowsScaleBackup_[windowsScaleBackup_.Count - 1];
				windowsScaleGraphics_.Last().Scale(backup);
				windowsScaleGraphics_.RemoveAt(windowsScaleGraphics_.Count - 1);
				windowsScaleBackup_.RemoveAt(windowsScaleBackup_.Count - 1);
			}
		}

		/// <returns> Windowモードかどうか </returns>
		public bool IsWindowMode()
		{
			// True while at least one BeginWindow in the current draw has pushed a scale without a
			// matching EndWindow.
			return 0 < windowsScaleBackup_.Count && 0 < windowsScaleGraphics_.Count;
		}

		/// <returns> 指定値でヒットテストを行います </returns>
		protected bool CheckHitPointRect(int x, int y, int rcx, int rcy, int rcw, int rch)
		{
			return (rcx <= x && x < rcx + rcw && rcy <= y && y < rcy + rch);
		}

		/// <summary>
		/// タッチイベントが発生した時に呼び出されます.
		/// </summary>
		/// <param name="evt"> 発生したイベントのMotionEventオブジェクト </param>
		public virtual void OnReceiveTouchEvent(MotionEvent evt)
		{
			lock (OnReceiveTouchEvent_lock1)
			{
				// The event goes into the single static record shared by all surfaces, then is
				// copied again into start_, last_ or delay_, so the static record is not kept.
				onReceiveTouchEvent_tmp.Copy(this, evt);
				OnReceiveTouchEvent(onReceiveTouchEvent_tmp);
			}
		}

		public void OnReceiveTouchEvent(MotionEventRecord evt)
		{
			lock (OnReceiveTouchEvent_lock2)
			{
				/* 処理中、もしくは処理反映前は、イベント発生を遅延させる. */
				if (lock_)
				{
					// The delay array grows by one record per overflow and keeps that size
					// afterwards, and its records are reused in later cycles.
					if (delayNum_ >= delay_.Length)
					{
						/* メモ：配列を増やしていく方式 */
						MotionEventRecord[] tmp = new MotionEventRecord[delay_.Length + 1];
						JSystem.Arraycopy(delay_, 0, tmp, 0, delay_.Length);
						tmp[tmp.Length - 1] = new MotionEventRecord();
						delay_ = tmp;
					}
					delay_[delayNum_].Copy(this, evt);
					delayNum_++;
					return;
				}

				// Only the first event after DoEnd clears start_ becomes the start; every event
				// overwrites last_.
				if (start_.IsEmpty())
				{
					start_.Copy(this, evt);
				}
				last_.Copy(this, evt);

				/*
				 * マルチタッチによるピンチ処理
				 */
				if (multiTouchEnable_)
				{
					int action = evt.GetAction();
					// Cancel or outside drops both pinch slots and any summed distance.
					if (action == MotionEvent.ACTION_CANCEL || action == MotionEvent.ACTION_OUTSIDE)
					{
						pinchPointer_[0][2] = pinchPointer_[1][2] = -1;
						pinchDistance_ = 0;
						return;
					}
					int beforeLength = -1;
					// The pair's distance before this event is measured only when both slots held
					// a pointer, truncated to an int.
					if (pinchPointer_[0][2] != -1 && pinchPointer_[1][2] != -1)
					{
						int w = (pinchPointer_[1][0] - pinchPointer_[0][0]);
						int h = (pinchPointer_[1][1] - pinchPointer_[0][1]);
						beforeLength = (int)JMath.Sqrt(w * w + h * h);
					}
					// Both slots are marked unused, so a pointer missing from this event stays -1
					// and breaks the pair.
					pinchPointer_[0][2] = pinchPointer_[1][2] = -1;
					int count = evt.GetPointerCount();
					for (int i = 0; i < count; i++)
					{
						int id = evt.GetPointerId(i);
						/* idが2以上の場合は通常のイベントとして扱う */
						if (id >= 2)
						{
							continue;
						}
						/* 指が離れたポインタは無視する */
						if (id == 0 && (action & 0x0006) == 0x0006)
						{
							continue;
						}
						if (id == 1 && (action & 0x0106) == 0x0106)
						{
							continue;
						}
						// Slots are filled by the pointer's index in the event. The same Y touch
						// offset rule as MotionEventRecord.Copy is applied here because pointerPos
						// holds the Y values without it.
						pinchPointer_[i][0] = (int)evt.GetX(i);
						pinchPointer_[i][1] = (int)evt.GetY(i) + (evt.IsMousePointer() ? 0 : GetTouchOffset());
						pinchPointer_[i][2] = id;
					}
					int afterLength = -1;
					if (pinchPointer_[0][2] != -1 && pinchPointer_[1][2] != -1)
					{
						int w = (pinchPointer_[1][0] - pinchPointer_[0][0]);
						int h = (pinchPointer_[1][1] - pinchPointer_[0][1]);
						afterLength = (int)JMath.Sqrt(w * w + h * h);
					}
					// A pair that has just formed records its start points and raises pinchStart_
					// for the next DoEvent.
					if (beforeLength == -1 && afterLength != -1)
					{
						pinchStartPoint_[0][0] = pinchPointer_[0][0];
						pinchStartPoint_[0][1] = pinchPointer_[0][1];
						pinchStartPoint_[1][0] = pinchPointer_[1][0];
						pinchStartPoint_[1][1] = pinchPointer_[1][1];
						pinchStart_ = true;
					}
					// With either side missing, the sum is reset and nothing is added.
					if (beforeLength == -1 || afterLength == -1)
					{
						pinchDistance_ = 0;
						return;
					}
					// Distance changes add up until DoEvent uses them: 100 to 130 adds 30, then
					// 130 to 120 brings the sum to 20.
					pinchDistance_ += (afterLength - beforeLength);
				}
			}
		}

		/// <summary>
		/// トラックボールイベントが発生した時に呼び出されます.
		/// </summary>
		/// <param name="evt"> 発生したイベントのMotionEventオブジェクト </param>
		public void OnReceiveTrackballEvent(MotionEvent evt)
		{
			lock (OnReceiveTrackballEvent_lock)
			{
			}
		}

		/// <summary>
		/// キーが押された時に呼び出されます.
		/// </summary>
		public virtual void OnKeyDown(int key)
		{
		}

		public void OnKeyUp(int key)
		{
		}

		public virtual void OnKeyDown(int keyCode, KeyEvent evt)
		{
		}

		public virtual void OnKeyUp(int keyCode, KeyEvent evt)
		{
		}

		/// <summary>
		/// スクリーン座標→ローカル座標への変換
		/// </summary>
		/// <returns> 処理結果 </returns>
		public int[] ScreenTouchToLocal(int x, int y)
		{
			double ratio = this.scaleRatio_ / 100f;
			// With scaleRatio_ 200, origin 0 and an offset of -18, a screen Y of 218 becomes
			// (218-18)/2 = 100.
			screenTouchToLocal_result[0] = (int)((x - x_)/ ratio);
			screenTouchToLocal_result[1] = (int)((y - y_ + GetTouchOffset())/ ratio);
			return screenTouchToLocal_result;
		}

		/// <summary>
		/// ローカル座標→スクリーン座標への変換
		/// </summary>
		/// <returns> 処理結果 </returns>
		public int[] LocalTouchToScreen(int x, int y)
		{
			double ratio = this.scaleRatio_ / 100f;
			// This is the inverse of ScreenTouchToLocal: local Y 100 becomes 100*2+18 = 218. Both
			// methods return a static array that the next call overwrites.
			localTouchToScreen_result[0] = (int)(x * ratio + x_);
			localTouchToScreen_result[1] = (int)(y * ratio + y_ - GetTouchOffset());
			return localTouchToScreen_result;
		}

		/// <summary>
		/// touch_y位置調整オフセット
		/// </summary>
		/// <returns> touch_y位置調整オフセット </returns>
		public int GetTouchOffset()
		{
			Canvas Canvas = Canvas.GetInstance();
			// The offset scales with dpi/320 and the resolution ratio/100. At dpi 320 and ratio
			// 100 it stays -18, and a top status bar 24 high when not fullscreen makes it -42. A
			// dpi of 0 gives 0 before the status bar is subtracted.
			int v = (int)(touchOffset_ * UnityEngine.Screen.dpi / 320f * IApplication.GetCurrentApp().GetResolutionScaleRatio() / 100f);
			if (!Canvas.IsFullscreen() && Canvas.GetStatusBarPosition() == Canvas.STATUS_BAR_TOP)
			{
				v -= Canvas.GetStatusBarHeight();
			}
			return v;
		}

		/// <summary>
		/// コンポーネントの登録が可能かどうか
		/// </summary>
		/// <returns> 登録が可能かどうか </returns>
		public virtual bool CanRegistComponent()
		{
			// Overridable by subclasses; the default allows every component.
			return true;
		}
	}
}
