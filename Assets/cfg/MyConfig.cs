/*
 * Holds build-wide settings as public static fields, grouped into debug, localization, Android,
 * ads, tracing, app info and DRM sections. Several flags are initialized from DEBUG and PTW.
 * Static field initializers run in textual order, so those two must stay declared above every
 * field that reads them. The derived values are computed once when the type initializes, so
 * assigning DEBUG or PTW later at runtime does not update them.
 */
namespace cfg {
	using UnityEngine;
	using bririlin.common.cfg;
	
	
	public class MyConfig : Config {
		//------------------------------
		// コンフィグ
		//------------------------------
		public static int APPLI_TYPE	= 2;		// アプリケーション種別
		/// <summary>
		/// Setting this to true turns on COUNT_ENABLE, PRINT and DEBUG_CMD. When PTW is also false,
		/// it turns on the unused check, debug messages and the FPS display too.
		/// </summary>
		public static bool DEBUG		= false;	// デバッグフラグ
		public static bool PTW			= false;	// PTWビルドフラグ
		
		//------------------------------
		// 便利アイテム
		//------------------------------
		public static bool COUNT_ENABLE	= DEBUG;	// テスト計測フラグ
		public static bool PRINT		= DEBUG;	// ログ出力フラグ
		
		//------------------------------
		// デバッグ用
		//------------------------------
		public static bool USE_UNUSE_CHECK	= DEBUG && !PTW;	// 未使用チェックフラグ
		
		//------------------------------
		// ローカライズ
		//------------------------------
		public static int LANGUAGE		= 1;  // 言語
		
		//------------------------------
		// Android用
		//------------------------------
		public static bool LOWDEPTH_TEST = false;    // 低機能端末でテスト
		public static bool FULLSCREEN = false; // フルスクリーンにするか
		/// <summary>
		/// The values 0 through 5 are the sizes listed in this comment, and the default 0 selects
		/// the first of them.
		/// </summary>
		public static int AD_SIZE = 0; // 広告サイズ0:実機,1:ナイーブ, 2:フル, 3: 広告ナシ, 4: チラ見せ, 5: オリジナル広告
		public static bool LOCALIZE_FONT_SCALE	= true;				// UILabelとTexturelocalizeしたテキストがフォントサイズにもlocalizeをかけるか
		
		//------------------------------
		// 特殊機能
		//------------------------------
		public static bool ICLOUD		= true;		// Appleストアのデータ共有
		public static string BASE64_PUBLIC_KEY = "YOUR_BASE64_PUBLIC_KEY";
		
		//------------------------------
		public static string AD_UNIT_ID	= string.Empty;  // 広告ID
		
		//------------------------------
		// URLトレース送信
		//------------------------------
		public static bool TRACE_URL	= true;		// URLトレース送信フラグ
		public static bool DEBUG_UID	= true;		// デバッグ用UIDを使うか
		public static string UID 		= "NULLGWDOCOMO";	// UID
		
		//------------------------------
		// アプリ情報
		//------------------------------
		public static bool REGIST_ENABLE	= true;
		public static bool TRIAL_VERSION	= false;
		public static bool ADMOB_ENABLE		= false;  // 広告ON、ビルドでOFF
		
		//------------------------------
		// デバッグ用
		//------------------------------
		public static bool DEBUG_CMD	= DEBUG;	// デバッグコマンド
		/// <summary>
		/// With DEBUG true and PTW true this is false, so a PTW build hides debug messages even
		/// when debugging.
		/// </summary>
		public static bool SHOW_DEBUG	= DEBUG && !PTW;// デバッグメッセージを出すか
		public static bool SHOW_FPS		= DEBUG && !PTW;// FPS表示を出すか
		public static bool SHOW_MEM		= DEBUG ? false : false;	// メモリ表示を出すか
		public static bool UNITY_EDITOR = false;    // デバックコンパイルされているのか
		
		
		//------------------------------
		// DRM
		//------------------------------
		public static int PID = 20;
		
		// フォーマット
		
		public static string APPLI_NAME = "manga_ippon_en";
		public static string OUTPUT_CSV_NAME = "The Manga Works";
}
}
