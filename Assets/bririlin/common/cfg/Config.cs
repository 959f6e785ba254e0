namespace bririlin.common.cfg
{
	/// <summary>
	/// 設定値(リリースビルド).
	/// ゲーム側の cfg.MyConfig が派生して同じ値を宣言し直します。
	/// Config.X で参照される値はここに置き、MyConfig と同じ値にします。
	/// </summary>
	public class Config
	{
		//------------------------------
		// アプリ情報
		//------------------------------
		public static int APPLI_TYPE	= 2;		// アプリケーション種別 0:DoJa,1:PC,2:Android,3:iOS
		public static int BUILD_TYPE	= 0;		// ビルド種別 0:通常,2:ストア審査,3:ライセンス認証
		public static int PID			= 20;		// DRM用のゲームID
		public static bool TRIAL_VERSION	= false;	// 体験版
		public static bool REGIST_ENABLE	= true;		// ライセンス登録を行うか

		//------------------------------
		// デバッグ(リリースではすべてOFF)
		//------------------------------
		public static bool DEBUG		= false;	// デバッグフラグ
		public static bool DEBUG_FAST	= false;	// キー押下中の高速化
		public static bool PTW			= false;	// PTWビルドフラグ
		public static bool PRINT		= DEBUG;	// ログ出力フラグ
		public static bool COUNT_ENABLE	= DEBUG;	// テスト計測フラグ
		public static bool USE_UNUSE_CHECK	= DEBUG && !PTW;	// 未使用チェックフラグ
		public static bool SHOW_FPS		= DEBUG && !PTW;	// FPS表示を出すか
		public static bool UNITY_EDITOR	= false;	// エディタで動いているか

		//------------------------------
		// 通信
		//------------------------------
		public static bool TRACE_URL	= true;		// URLトレース
		public static bool POST_MARK	= false;	// 送信データの末尾に目印を付けるか

		//------------------------------
		// ローカライズ
		//------------------------------
		public static int LANGUAGE		= 1;		// 言語 0:日本語,1:英語,-1:多言語
		public static bool LOCALIZE_FONT_SCALE	= true;	// ローカライズでフォントサイズも変えるか

		//------------------------------
		// 広告
		//------------------------------
		public static bool ADMOB_ENABLE	= false;	// 広告ON
		public static bool FULLSCREEN	= false;	// フルスクリーン広告
		public static int AD_SIZE		= 0;		// 広告サイズ

		//------------------------------
		// 画像の管理
		//------------------------------
		public static int checkCount_		= 0;	// 画像の使用チェックのカウンタ
		public static int createImageArea_	= 0;	// 生成済み画像の総面積

		//---------------------------------------------------------------------
		/// <summary>
		/// 端末で再生できるサウンド形式の拡張子に変換します(ogg)
		/// </summary>
		//---------------------------------------------------------------------
		public static string ConvertExtension(string file)
		{
			if (file == null) {
				return null;
			}
			int n = file.LastIndexOf('.');
			if (n == -1) {
				return file;
			}
			string ext = file.Substring(n + 1).ToLower();
			if (ext == "mld" || ext == "mmf" || ext == "spf" || ext == "mid" || ext == "wav") {
				return file.Substring(0, n + 1) + "ogg";
			}
			return file;
		}
	}
}
