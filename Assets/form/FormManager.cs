/*
 * Runs as the single FormManager over FormManagerBase's loop callbacks. Before each update it
 * records the id of the topmost form. After each update it advances a loop-based clock and a
 * wrapping loop counter. When termination is requested it shows a yes/no dialog. The constructor
 * asks for 20 frames per second, and GetAppliTime reports elapsed loop iterations rather than
 * seconds.
 */
using bririlin.unity;
using bririlin.unity.form;
using bririlin.unity.ui;

using UnityEngine;

using system;

namespace form
{
	/**
	 * フォームの管理を行います。
	 * 親クラスのFormManagerBaseのサブクラスです。
	 */
	public class FormManager : FormManagerBase
	{
		//終了確認ダイアログのボタン種別（はい・いいえ）です。
		private const int DialogButtonsYesNo = 3;

		//終了確認ダイアログで「はい」が押されたときの戻り値です。
		private const int DialogResultYes = 4;

		//アプリケーション起動からの経過時間を取得するのに使います。  
		private long appliTime_ = 0;

		//フレームレート制約なしで描画しているかどうかを表すフラグです。
		private bool fpsUnlimited_ = false;

		//最後の描画ループでトップにいたフォームIDを取得するのに使われます。
		private int lastTopFormId_;

		//最後にトップにいたフォームの種別です。
		private int lastTopFormType_;

		//最後にトップにいたフォームのキャラクターです。
		private int lastTopFormChara_;

		//何回ループを回したかを表します。
		public int loopCounter_ = 0;

		/**
		 * コンストラクタです。
		 */
		internal FormManager() : base()
		{
			//初期化処理の記述をここに書いていきましょう。

			//フレームレートを20に設定します。
			SetTargetFps(20);

			// A value of -1 marks that no top form has been recorded yet; lastTopFormChara_ keeps
			// its default of 0.
			lastTopFormId_ = -1;
			lastTopFormType_ = -1;
		}

		//フォームマネージャの唯一のインスタンスです。  
		private static FormManager instance_ = null;
		
		/**
		 * インスタンスを取得します。
		 * インスタンスがまだ生成されていなかった場合は生成してから返します。
		 * @return FormManager
		 */
		public static FormManager GetInstance()
		{
			if (instance_ == null) {
				instance_ = new FormManager();
			}
			return instance_;
		}
		

		/**
		 * アプリケーションがバックグラウンドから復活したときに呼ばれます。
		 */
		public override void Resume()
		{
			base.Resume();
		}

		/**
		 * 更新（ロジック計算）の直前に呼ばれます。 
		 */
        protected override void PreUpdate()
        {
			base.PreUpdate();
			
			FormBase topForm = GetTopForm();
			// This is overwritten on every update, so it holds the id seen at the start of the
			// latest update.
			lastTopFormId_ = topForm.GetId();
		}
		
		/**
		 * 更新（ロジック計算）の直後に呼ばれます。 
		 * 例えばフォームの削除判定や明示的なゴミ集めなどに利用できます。
		 */
		protected override void Updated()
		{
			// The clock gains one tick per update, so at the 20 fps target 1200 ticks is about one
			// minute.
			appliTime_ += 1;
			
			// The modulo keeps the counter from overflowing: at int.MaxValue - 1, adding one gives
			// int.MaxValue, which wraps to 0.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;

			base.Updated();
		}

		/**
		 * 描画（OnGUI呼び出し）の直前（1回目）に呼ばれます。
		 */
        protected override void PreDraw()
		{
			base.PreDraw();
		}

		/**
		 * 描画（OnGUI呼び出し）の直後（1回目）に呼ばれます。
		 */
        protected override void Drawn()
		{
			base.Drawn();
		}

		/**
		 * アプリケーションが起動してからの経過時間を返します。
		 * 単位はループ実行回数です。
		 */
		public long GetAppliTime()
		{
			return appliTime_;
		}

		/**
		 * ゲームの終了確認ダイアログを実行します。
		 * @return ダイアログに「OK」と答えた場合はtrue、それ以外はfalseです。
		 */
		protected override bool DoTerminationDialog()
		{
			Dialog dlg = new Dialog(DialogButtonsYesNo, KairoText.LT("確認"));
			dlg.SetText(KairoText.LT("ゲームを終了します"));
			int ret = dlg.Show();
			
			// Any result other than DialogResultYes, including the No button, counts as declining
			// to quit.
			if (ret == DialogResultYes) {
				return true;
			} else {
				return false;
			}
		}
	}
}
