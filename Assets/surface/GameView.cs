using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;
using system;
using java.lang;
using main;

namespace surface
{
	
	/// <summary>
	/// ゲーム用サーフェイスクラス。
	/// </summary>
	// CLASSDEF: class    : public
	//           access   : public
	//           name     : GameView
	//           enclose  : kairo.unity.surface.SurfaceBase
	public class GameView : SurfaceBase
	{
		// FIELD: int        : public static final
		//        access     : public
		//        name       : TEX_LEFT_ARW
		//        value      : 0
		public const int TEX_LEFT_ARW = 0;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : TEX_RIGHT_ARW
		//        value      : 1
		public const int TEX_RIGHT_ARW = 1;
		public const int TEX_LEFT_ARW_L = 2;
		public const int TEX_RIGHT_ARW_L = 3;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : TEX_MINUS
		//        value      : 4
		public const int TEX_MINUS = 4;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : TEX_PLUS
		//        value      : 5
		public const int TEX_PLUS = 5;
		public const int TEX_MINUS_L = 6;
		public const int TEX_PLUS_L = 7;
		public const int TEX_MARKER_LEFT = 8;
		public const int TEX_MARKER_CENTER = 9;
		public const int TEX_MARKER_RIGHT = 10;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : TEX_TRACK_BAR
		//        value      : 11
		public const int TEX_TRACK_BAR = 11;
		public const int TEX_NOTES = 12;


		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_IMG
		//            value      : 0
		//            
		internal const int T_IMG = 0;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_X
		//            value      : 1
		//            
		internal const int T_X = 1;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_Y
		//            value      : 2
		//            
		internal const int T_Y = 2;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_U
		//            value      : 3
		//            
		internal const int T_U = 3;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_V
		//            value      : 4
		//            
		internal const int T_V = 4;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_W
		//            value      : 5
		//            
		internal const int T_W = 5;
		// FIELD    : int        : static final
		//            access     : internal
		//            name       : T_H
		//            value      : 6
		//            
		internal const int T_H = 6;
		/// <summary>
		/// タッチタイプ：「メニュータイトル」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_TITLEMENU
		//        value      : 0
		public const int ID_TITLEMENU = 0;
		/// <summary>
		/// タッチタイプ：「ダイアログメッセージのクリック」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_DLGPAGE
		//        value      : 1
		public const int ID_DLGPAGE = 1;
		/// <summary>
		/// タッチタイプ：「ダイアログコマンド」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_DLGCMD
		//        value      : 2
		public const int ID_DLGCMD = 2;
		/// <summary>
		/// タッチタイプ：「ダイアログ行選択」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_DLGSEL
		//        value      : 3
		public const int ID_DLGSEL = 3;
		/// <summary>
		/// タッチタイプ：「キー押下(クリック)｣。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_KEYCLICK
		//        value      : 4
		public const int ID_KEYCLICK = 4;
		/// <summary>
		/// タッチタイプ：「キー押下(移動)｣。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_KEYPRESS
		//        value      : 5
		public const int ID_KEYPRESS = 5;
		/// <summary>
		/// タッチタイプ：「キー押下(押下)｣。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_KEYDOWN
		//        value      : 6
		public const int ID_KEYDOWN = 6;
		/// <summary>
		/// タッチタイプ：「キー押下(解除)｣。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_KEYUP
		//        value      : 7
		public const int ID_KEYUP = 7;
		/// <summary>
		/// タッチタイプ：「メインメニュー」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_MAINMENU
		//        value      : 8
		public const int ID_MAINMENU = 8;
		/// <summary>
		/// タッチタイプ：「サブメニュー」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_SUBMENU
		//        value      : 9
		public const int ID_SUBMENU = 9;
		/// <summary>
		/// タッチタイプ：「リスト」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_LIST
		//        value      : 10
		public const int ID_LIST = 10;
		/// <summary>
		/// タッチタイプ：「スクロールリスト」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_SLIST
		//        value      : 11
		public const int ID_SLIST = 11;
		/// <summary>
		/// タッチタイプ：「スクロールバー」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_VSCROLLBAR
		//        value      : 12
		public const int ID_VSCROLLBAR = 12;
		/// <summary>
		/// タッチタイプ：「スクロールボタン」。
		/// @since 1.1.1
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_VSCROLLBTN
		//        value      : 13
		public const int ID_VSCROLLBTN = 13;
		/// <summary>
		/// タッチタイプ：「スクロールバー(ドラッグ)」。
		/// @since 1.1.1
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_VSCROLLBAR2
		//        value      : 14
		public const int ID_VSCROLLBAR2 = 14;
		/// <summary>
		/// タッチタイプ：「スクロールバー(ドラッグ、選択のみ)」。
		/// @since 1.1.1
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_VSCROLLBAR3
		//        value      : 15
		public const int ID_VSCROLLBAR3 = 15;
		/// <summary>
		/// タッチタイプ：「マーカー解除」。
		/// @since 1.0.0
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_UNMARKER
		//        value      : 16
		public const int ID_UNMARKER = 16;
		/// <summary>
		/// タッチタイプ：「カメラ移動」。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_CAMERA
		//        value      : 17
		public const int ID_CAMERA = 17;
		public const int ID_ARROW = 18;
		/// <summary>
		/// タッチタイプ：「トラックバー」。
		/// @since 1.0.0
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_TRACKBAR
		//        value      : 19
		public const int ID_TRACKBAR = 19;
		/// <summary>
		/// タッチタイプ：「+(増加)」。
		/// @since 1.0.0
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_PLUS
		//        value      : 20
		public const int ID_PLUS = 20;
		/// <summary>
		/// タッチタイプ：「-(減少)」。
		/// @since 1.0.0
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_MINUS
		//        value      : 21
		public const int ID_MINUS = 21;
		/// <summary>
		/// タッチタイプ：「マウスオーバー」。
		/// @since 1.2.1
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : ID_OVER
		//        value      : 22
		public const int ID_OVER = 22;
		public const int ID_ARROWPRESS = 23;
		public const int ID_ARROWPRESS_L = 24;
		public const int ID_ARROWPRESS_R = 25;
		public const int ID_NOTES = 26;




		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_LEFT
		//            value      : 0
		//            
		private const int TPARAM_LEFT = 0;
		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_RIGHT
		//            value      : 1
		//            
		private const int TPARAM_RIGHT = 1;
		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_TOP
		//            value      : 2
		//            
		private const int TPARAM_TOP = 2;
		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_BOTTOM
		//            value      : 3
		//            
		private const int TPARAM_BOTTOM = 3;
		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_COLLISION
		//            value      : 4
		//            
		private const int TPARAM_COLLISION = 4;
		// FIELD    : int        : private static final
		//            access     : private
		//            name       : TPARAM_SCREEN
		//            value      : 5
		//            
		private const int TPARAM_SCREEN = 5;



		/// <summary>
		/// キー押下タッチの値の識別子。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : VALUE_KEY
		//        value      : 65536
		public const int VALUE_KEY = 1 << 16;
		/// <summary>
		/// 選択タッチの値の識別子。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : VALUE_SELECT
		//        value      : 131072
		public const int VALUE_SELECT = 1 << 17;
		/// <summary>
		/// 「選択メニュー表示中」の値の識別子。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : VALUE_SELMENU
		//        value      : 196608
		public const int VALUE_SELMENU = VALUE_KEY + VALUE_SELECT;
		/// <summary>
		/// スクロールタッチの値の識別子。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : VALUE_SCROLL
		//        value      : 262144
		public const int VALUE_SCROLL = 1 << 18;

		public const int VALUE_BUILDCATEGORY = 0x50000;
		public const int VALUE_QUALITY = 0x60000;
		public const int VALUE_GAMESPEED = 0x70000;
		public const int VALUE_BGM_VOLUME = 0x80000;
		public const int VALUE_SE_VOLUME = 0x90000;
		public const int VALUE_CURRENCY = 0xA0000;
		public const int VALUE_ORIENTATION = 0xB0000;
		public const int VALUE_NEWGAME_SELECT = 0xC0000;
		public const int VALUE_NEWGAME_LOAD_SELECT = 0xD0000;
		public const int VALUE_MAIN_MENU = 0xE0000;
		public const int VALUE_HELP_MENU = 0xF0000;
		/// <summary>
		/// 「選択メニュー表示中」の値の識別子。
		/// </summary>
		// FIELD: int        : public static final
		//        access     : public
		//        name       : VALUE_SELMENU2
		//        value      : 1048576
		public const int VALUE_SELMENU2 = 0x100000;
		/// <summary>
		/// 制作日記のスクロールタッチ値の識別子。
		/// </summary>
		public const int VALUE_PRPBLEM_WORK_SCROLL = 0x110000;
		/// <summary>
		/// 制作開始タッチ値の識別子。
		/// </summary>
		public const int VALUE_CRE_START = 0x120000;
		/// <summary>
		/// 軌跡記録完了タッチ値の識別子。
		/// </summary>
		public const int VALUE_WRITE_COMP = 0x130000;
		/// <summary>
		/// 軌跡記録進行状況タッチ値の識別子。
		/// </summary>
		public const int VALUE_GET_STATE = 0x140000;
		/// <summary>
		/// 問題詳細のスクロールタッチ値の識別子
		/// </summary>
		public const int VALUE_DETAIL_SCROLL = 0x150000;
		/// <summary>
		/// 研究所問題のタッチ値の識別子
		/// </summary>
		public const int VALUE_PRPBLEM_FOCUS = 0x160000;
		/// <summary>
		/// 研究所問題のタッチ値の識別子
		/// </summary>
		public const int VALUE_TROPHY_FOCUS = 0x170000;
		/// <summary>
		/// 研究所問題のページ数タッチ値の識別子
		/// </summary>
		public const int VALUE_TROPHY_PAGE_FOCUS = 0x180000;
		/// <summary>
		/// 作業(ライフリズム)タッチ値の識別
		/// </summary>
		public const int VALUE_WORK_LIFE_RHYTHM = 0x190000;
		/// <summary>
		/// 行動メニュー(ライフリズム)タッチ値の識別
		/// </summary>
		public const int VALUE_LIFE_RHYTHM = 0x1A0000;
		/// <summary>
		/// 行動メニュー(オブジェクト)タッチ値の識別
		/// </summary>
		public const int VALUE_OBJECT_SCROLL = 0x1B0000;

		/// <summary>
		/// キー番号：「キー番号0」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_0 = 0;
		/// <summary>
		/// キー番号：「キー番号1」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_1 = 1;
		/// <summary>
		/// キー番号：「キー番号2」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_2 = 2;
		/// <summary>
		/// キー番号：「キー番号3」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_3 = 3;
		/// <summary>
		/// キー番号：「キー番号4」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_4 = 4;
		/// <summary>
		/// キー番号：「キー番号5」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_5 = 5;
		/// <summary>
		/// キー番号：「キー番号6」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_6 = 6;
		/// <summary>
		/// キー番号：「キー番号7」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_7 = 7;
		/// <summary>
		/// キー番号：「キー番号8」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_8 = 8;
		/// <summary>
		/// キー番号：「キー番号9」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_9 = 9;
		/// <summary>
		/// キー番号：「キー番号*」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_ASTERISK = 10;
		/// <summary>
		/// キー番号：「キー番号#」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_POUND = 11;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : KEYID_LEFT
		//        value      : 16
		//        
		public const int KEYID_LEFT = 16;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : KEYID_UP
		//        value      : 17
		//        
		public const int KEYID_UP = 17;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : KEYID_RIGHT
		//        value      : 18
		//        
		public const int KEYID_RIGHT = 18;
		// FIELD: int        : public static final
		//        access     : public
		//        name       : KEYID_DOWN
		//        value      : 19
		//        
		public const int KEYID_DOWN = 19;
		/// <summary>
		/// キー番号：「Select」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_SELECT = 20;
		/// <summary>
		/// キー番号：「ソフトキー1」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_SOFT1 = 21;
		/// <summary>
		/// キー番号：「ソフトキー2」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_SOFT2 = 22;
		/// <summary>
		/// キー番号：「ソフトキー3」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_SOFT3 = 23;
		/// <summary>
		/// キー番号：「ソフトキー4」。
		/// @since 1.0.0
		/// </summary>
		public const int KEYID_SOFT4 = 24;
		/// <summary>
		/// キー番号：「ユーザキー1」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER1 = 25;
		/// <summary>
		/// キー番号：「ユーザキー2」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER2 = 26;
		/// <summary>
		/// キー番号：「ユーザキー3」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER3 = 27;
		/// <summary>
		/// キー番号：「ユーザキー4」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER4 = 28;
		/// <summary>
		/// キー番号：「ユーザキー5」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER5 = 29;
		/// <summary>
		/// キー番号：「ユーザキー6」。
		/// @since 1.1.1
		/// </summary>
		public const int KEYID_USER6 = 30;


		
		
		/// <summary>
		/// このゲームのインスタンス。
		/// </summary>
		// FIELD    : GameView   : static
		//            access     : internal
		//            name       : instance_
		//            
		internal static GameView instance_;
		/// <summary>
		/// Appインスタンス
		/// </summary>
		// FIELD    : IApplication   : 
		//            access     : internal
		//            name       : app_
		//            
		internal IApplication app_;
		/// <summary>
		/// Canvasのインスタンス。
		/// </summary>
		// FIELD    : Canvas   : 
		//            access     : internal
		//            name       : canvas_
		//            
		internal Canvas canvas_;
		/// <summary>
		/// エフェクト管理のインスタンス。
		/// </summary>
		// FIELD    : TouchEffectManager   : 
		//            access     : internal
		//            name       : effMan_
		//            
		internal TouchEffectManager effMan_;
		/// <summary>
		/// フォームマネージャのインスタンス。
		/// </summary>
		// FIELD    : FormManager   : 
		//            access     : internal
		//            name       : formMan_
		//            
		internal form.FormManager formMan_;
		// FIELD    : string[]   : static final
		//            access     : internal
		//            name       : FILENAMES
		//            
		internal readonly static string[] FILENAMES = new string[] { "buttoneffect.png", "notes.png" };



		internal readonly static int [] IMAGE_WIDTH = new int [] { 128, 63 };
		// FIELD    : Image[]   : static
		//            access     : internal
		//            name       : images_
		//            comment    : 画像。
		//            
		internal static bririlin.unity.ui.Image[] images_;

		public readonly static int [][] TEXTURES = new int[][] { 
			new int [] { 0, -5, -8, 0, 57, 15, 20 },
			new int [] { 0, -4, -8, 15, 57, 15, 20 },
			new int [] { 0, -9, -12, 31, 57, 20, 26 },
			new int [] { 0, -6, -12, 52, 57, 20, 26 },
			new int [] { 0, -11, -11, 1, 85, 22, 21 },
			new int [] { 0, -11, -11, 24, 85, 22, 21 },
			new int [] { 0, -14, -14, 47, 85, 28, 28, },
			new int [] { 0, -14, -14, 76, 85, 28, 28, },
			new int [] { 0, 0, 0, 70, 1, 7, 26 },
			new int [] { 0, 0, 0, 78, 1, 8, 26 },
			new int [] { 0, 0, 0, 87, 1, 7, 26 },
			new int [] { 0, -2, -13, 73, 57, 9, 23 },
			new int [] { 1, 0, 0, 0, 0, 63, 22 }
		};


		internal readonly static int [][] TOUCHPARAMS = new int[][] { 
			new int [] { 10, 10, 10, 10, 1, 1 },
			new int [] { 120, 120, 120, 20, 1, 1 },
			new int [] { 31, 31, 18, 18, 1, 1 },
			new int [] { 16, 16, 8, 8, 1, 1 },
			new int [] { 0, 0, 0, 0, 0, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 40, 40, 10, 10, 1, 1 },
			new int [] { 40, 40, 10, 10, 1, 1 },
			new int [] { 240, 240, 10, 10, 1, 1 },
			new int [] { 80, -10, 3, 3, 1, 1 },
			new int [] { 20, 40, 0, 0, 0, 1 },
			new int [] { 0, 0, 0, 0, 0, 0 },
			new int [] { 20, 40, 0, 0, 0, 1 },
			new int [] { 20, 40, 0, 0, 0, 1 },
			new int [] { 0, 0, 0, 0, 0, 1 },
			new int [] { 0, 0, 0, 0, 0, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 0, 0 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
			new int [] { 0, 0, 0, 0, 1, 1 },
		};


		/// <summary>
		/// 全ページのバッファ画像。
		/// </summary>
		// FIELD    : Image   : 
		//            access     : internal
		//            name       : render_
		//            comment    : バッファイメージ。
		//            
		internal bririlin.unity.ui.Image render_;
		// FIELD    : Graphics   : 
		//            access     : internal
		//            name       : g_
		//            comment    : Graphicsオブジェクト。
		//            
		internal bririlin.unity.ui.Graphics g_;
		// FIELD    : Font   : 
		//            access     : internal
		//            name       : font_
		//            comment    : 使用するフォント。
		//            
		internal bririlin.unity.ui.Font font_;
		/// <summary>
		/// マーカーの対象になっているタッチコンポーネントのキー。
		/// </summary>
		// FIELD    : long   : 
		//            access     : internal
		//            name       : markComponentKey_
		//            
		internal long markComponentKey_;
		// FIELD    : int   : 
		//            access     : private
		//            name       : markComponentFrame_
		//            
		private int markComponentFrame_;
		/// <summary>
		/// あたり判定範囲を表示するかどうか。
		/// </summary>
		// FIELD    : bool   : 
		//            access     : private
		//            name       : capture_
		//            
		private bool capture_ = false;
		// FIELD    : string   : 
		//            access     : private
		//            name       : captureFile_
		//            
		private string captureFile_;
		// FIELD    : int   : 
		//            access     : private
		//            name       : captureScale_
		//            
		private int captureScale_;
		/// <summary>
		/// 最後に表示する文字列。
		/// </summary>
		// FIELD    : string   : 
		//            access     : private
		//            name       : toastText_
		//            
		private string toastText_;
		// FIELD    : bool   : 
		//            access     : private
		//            name       : addScrollMargin_
		//            
		private bool addScrollMargin_ = false;
		// FIELD    : int   : 
		//            access     : private
		//            name       : notesFrame_
		//            
		private int notesFrame_ = 0;
		public long notesEffect_;
		// FIELD    : int   : 
		//            access     : private
		//            name       : loopFrame_
		//            
		private int loopFrame_;
		internal java.util.Vector<int[]> delayPaintBuffer_ = new java.util.Vector<int[]>();
		private int[] drawVerticalScroll_tmp = new int[2];
		private GameView()
		{
			// SUPERDEFAULTCALL
			// NEWOBJECT
			this.app_ = IApplication.GetCurrentApp();
			this.canvas_ = Canvas.GetInstance();
			this.effMan_ = TouchEffectManager.GetInstance();
			// NEWOBJECT
			this.formMan_ = form.FormManager.GetInstance();
			// NEWOBJECT
			// CALLMETHOD
			IApplication app = IApplication.GetCurrentApp();
			// CALL
			this.SetScaleRatio(app.GetScaleRatio(false));
			// NEWOBJECT
			this.font_ = new bririlin.unity.ui.Font();
			this.markComponentKey_ = -1;
			this.markComponentFrame_ = 0;
		}
		/// <summary>
		/// 初期化処理。
		/// <br />応用プログラムを初期化するには、このメソッドを拡張してください。
		/// </summary>
		/// <param name="jar">
		/// ゲームデータを保存したＪＡＲ。
		/// </param>
		//        throws     : Exception
		public static void Load(bririlin.unity.util.JarInflater jar)
		{
			try
			{
				// ASSIGN
				images_ = new bririlin.unity.ui.Image[FILENAMES.Length];
				// FOR2
				for (int i=0; i<images_.Length; i++)
				{
					if (jar.GetSize(FILENAMES[i]) != -1)
					{
						// CALLSTATIC
						// CALL
						images_[i] = bririlin.unity.ui.Image.Load(jar.GetData(FILENAMES[i]), Image.Format.PNG, Image.Filter.FALSE);

					}
				}
			}
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Surfaceのインスタンスを取得します。
		/// </summary>
		/// <returns>
		/// The SurfaceBase.
		/// </returns>
		public static GameView GetInstance()
		{
			// IF
			if (instance_ == null)
			{
				// ASSIGN
				// NEWOBJECT
				instance_ = new GameView();
			}
			// RETURN
			return instance_;
		}
		public int GetSideSoftWidth()
		{
			GamePad pad = GamePad.GetInstance();
			if (pad.GetMode() == 2)
			{
				return (int)(82 * pad.GetScaleRatio() / GetScaleRatio() + 0.01f);
			}
			return 0;
		}

		public override bool IsGameSurface()
		{
			return true;
		}

		//--------------------------------------------------------------------------
		// 描画
		//--------------------------------------------------------------------------
		/// <summary>
		/// タッチコンポーネントの登録を開始します。<br>
		/// Draw(Graphics)の内部で呼び出してください。<br>
		/// </summary>
		/// <param name="g">Graphicsクラスのインスタンス。</param>
		public override void BeginTouchRegist(Graphics g)
		{
			// SUPERCALL
			// CALL
			base.BeginTouchRegist(g);
		}
		/// <summary>
		/// タッチコンポーネントの登録を終了します。<br>
		/// Draw(Graphics)の内部で呼び出してください。<br>
		/// </summary>
		/// <param name="g">Graphicsクラスのインスタンス。</param>
		public override void EndTouchRegist(Graphics g)
		{
			// DECL
			TouchComponent sl0 = null;
			TouchComponent sl1 = null;
			TouchComponent vs = null;
			TouchComponent unmarker = null;
			int len = base.GetComponentLength();
			// FOR2
			for (int i=0;i<len;i++)
			{
				TouchComponent c = base.GetComponent(i);
				if (c.id == ID_VSCROLLBAR || c.id == ID_VSCROLLBAR3)
				{
					// ASSIGN
					vs = c;
				} // IF
				else if (c.id == ID_SLIST)
				{
					// DECL
					int tmpDragValue = BitUtil.Split(c.value)[1];
					// IF
					if (sl0 == null || BitUtil.Split(sl0.value)[1] > tmpDragValue)
					{
						// ASSIGN
						sl0 = c;
					} // IF
					// IF
					if (sl1 == null || BitUtil.Split(sl1.value)[1] < tmpDragValue)
					{
						// ASSIGN
						sl1 = c;
					} // IF
				} // IF
				// IF
				if (c.Check(16))
				{
					// ASSIGN
					unmarker = c;
				} // IF
			} // FOR2
			// IF
			if (sl0 != null)
			{
				sl0.y -= 10;
				sl0.height += 10;
			} // IF
			// IF
			if (sl1 != null)
			{
				sl1.height += 10;
			} // IF
			// IF
			if (sl0 != null && vs != null)
			{
				int [] args = new int[vs.option.args.Length];
				// CALLSTATIC
				// CALL
				JSystem.Arraycopy(vs.option.args, 0, args, 0, args.Length);
				// DECL
				TouchOption btnop = TouchOption.Create(args);
				if (CheckTouch(ID_SLIST, sl0.value) || CheckTouch(ID_VSCROLLBTN, vs.value|0))
				{
					// CALL
					AddTouchComponent(ID_VSCROLLBTN, sl0.x, 0, sl0.width, sl0.y, vs.value|0, btnop);
				}
				// IF
				if (CheckTouch(ID_SLIST, sl1.value) || CheckTouch(ID_VSCROLLBTN, vs.value|1))
				{
					// CALL
					AddTouchComponent(ID_VSCROLLBTN, sl1.x, sl1.y+sl1.height, sl1.width, 240,
						vs.value|1, btnop);
				}
			} // IF
			// IF
			if (vs != null)
			{
				int vmax = vs.option.args[0];
				int vlarge = vs.option.args[1];
				if (vmax <= vlarge)
				{
					vs.option.flag |= 2;
					vs.x += 20;
					// FOR2
					for (int i=0;i<len;i++)
					{
						TouchComponent c = base.GetComponent(i);
						if (c.id == ID_SLIST)
						{
							c.width += 20;
						}
					}
				}
			}
			if (unmarker != null)
			{
				// CALL
				AddTouchComponent(ID_UNMARKER, 0, 0, base.GetGameWidth(), base.GetGameHeight(), 0, TouchOption.Create(1));
			}
			// ASSIGN
			int ox = g.GetOriginX();
			int oy = g.GetOriginY();
			float scale = g.GetScale();
			// CALL
			g.SetOrigin((int)(base.GetX() * 100 / app_.GetScaleRatio(false) + 0.01f), (int)(base.GetY() * 100 / app_.GetScaleRatio(false) + 0.01f));
			// CALL
			g.Scale(base.GetScaleRatio() + 1);
			// FOR2
			for (int i=0; i<delayPaintBuffer_.Size(); i++)
			{
				// DECL
				int [] paint = delayPaintBuffer_.ElementAt(i);

				g.Scale(paint[paint.Length - 1] / 100f);

				// IF
				if (paint[0] == 0)
				{
					int cnt0 = 6;
					int dv = 2;
					int offsetParam = 2;
					int scaleV0 = 3;
					int cu = paint[1];
					int cv = paint[2];
					int cw = paint[3];
					int ch = paint[4];
					if (paint[3] > 30 && paint[4] > 30)
					{
						offsetParam = 2;
						scaleV0 = 3;

						cu += 4;
						cv += 3;
						cw -= 8;
						ch -= 6;

						dv = 3;
					}
					int frame = markComponentFrame_ / dv % cnt0;
					int bright;
					// IF
					if (frame == 0)
					{
						bright = 255;
					} // IF
					else if (frame == 1)
					{
						bright = 255 - 32;
					} // IF
					else if (frame == 2)
					{
						bright = 255 - 64;
					} // IF
					else if (frame == 3)
					{
						bright = 255 - 96;
					} // IF
					else if (frame == 4)
					{
						bright = 255 - 128;
					} // IF
					else
					{
						bright = 255 - 160;
					} // IF
					int sx = cu + offsetParam;
					int sy = cv - scaleV0;
					int sw = cw - offsetParam * 2;
					int sh = ch + scaleV0 * 2;
					g.SetRenderMode(1, bright, 255 - bright);
					DrawScaledImage(g, sx - 5, sy, 5, sh, 8);
					DrawScaledImage(g, sx, sy, sw, sh, 9);
					DrawScaledImage(g, sx + sw, sy, 5, sh, 10);
					if (frame > 0)
					{
						DrawScaledImage(g, sx - 5 - frame, sy - frame, 5, sh + frame * 2, 8);
						DrawScaledImage(g, sx - frame, sy - frame, sw + frame * 2, sh + frame * 2, 9);
						DrawScaledImage(g, sx + sw + frame, sy - frame, 5, sh + frame * 2, 10);
					}
					g.SetRenderMode(0, 255, 0);
					// ASSIGN
					markComponentFrame_ = (markComponentFrame_ + 1) % int.MaxValue;
				}
			}
			delayPaintBuffer_.RemoveAllElements();
			loopFrame_ = (loopFrame_ + 1) % int.MaxValue;
			// CALL
			g.Scale(scale);
			g.SetOrigin(ox, oy);
			// SUPERCALL
			// CALL
			base.EndTouchRegist(g);
		}
		//--------------------------------------------------------------------------
		// ゲーム終了処理
		//--------------------------------------------------------------------------
		/// <summary>
		/// ゲーム終了処理。<br>
		/// ゲームが終了する時に呼ばれます。<br>
		/// 終了処理がない場合は何もしません。<br>
		/// デフォルトでは何もしません。<br>
		/// </summary>
		public override void DoEnd()
		{
			// SUPERCALL
			// CALL
			base.DoEnd();
		}

		//--------------------------------------------------------------------------
		// タッチの登録・描画
		//--------------------------------------------------------------------------
		/// <summary>
		/// タッチを登録します。<br>
		/// タッチタイプ毎にタッチ領域を拡大します。<br>
		/// また、指示がない限り、当たり判定はゲーム内に収まるよう補正されます。<br>
		/// あたり判定が重なっている時は、いずれかの領域を縮小され、誤判定を防止します。<br>
		/// 但し、GameTouch#EndTouchRegist()を呼んだ時に行われます。<br>
		/// </summary>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(int id) {
			return instance_._addTouch(null, id, 0, 0,
					instance_.GetGameWidth(), instance_.GetGameHeight(),
					0, null);
		}
		
		/// <summary>
		/// タッチを登録します。<br>
		/// タッチタイプ毎にタッチ領域を拡大します。<br>
		/// また、指示がない限り、当たり判定はゲーム内に収まるよう補正されます。<br>
		/// あたり判定が重なっている時は、いずれかの領域を縮小され、誤判定を防止します。<br>
		/// 但し、GameTouch#EndTouchRegist()を呼んだ時に行われます。<br>
		/// </summary>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。
		/// <br>Surface#CheckTouch()
		///     Surface#GetTouchValue()
		///     Surface#SetTouchValue()
		/// </param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(int id, int value) {
			return instance_._addTouch(null, id, 0, 0,
					instance_.GetGameWidth(), instance_.GetGameHeight(),
					value, null);
		}
		
		/// <summary>
		/// タッチを登録します。<br>
		/// タッチタイプ毎にタッチ領域を拡大します。<br>
		/// また、指示がない限り、当たり判定はゲーム内に収まるよう補正されます。<br>
		/// あたり判定が重なっている時は、いずれかの領域を縮小され、誤判定を防止します。<br>
		/// 但し、GameTouch#EndTouchRegist()を呼んだ時に行われます。<br>
		/// </summary>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="opt">タッチオプション。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(int id, TouchOption opt) {
			return instance_._addTouch(null, id, 0, 0,
					instance_.GetGameWidth(), instance_.GetGameHeight(),
					0, opt);
		}
		
		/// <summary>
		/// タッチを登録します。<br>
		/// タッチタイプ毎にタッチ領域を拡大します。<br>
		/// また、指示がない限り、当たり判定はゲーム内に収まるよう補正されます。<br>
		/// あたり判定が重なっている時は、いずれかの領域を縮小され、誤判定を防止します。<br>
		/// 但し、GameTouch#EndTouchRegist()を呼んだ時に行われます。<br>
		/// </summary>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。
		/// <br>Surface#CheckTouch()
		///     Surface#GetTouchValue()
		///     Surface#SetTouchValue()
		/// </param>
		/// <param name="opt">タッチオプション。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(int id, int value,
				TouchOption opt) {
			return instance_._addTouch(null, id, 0, 0,
					instance_.GetGameWidth(), instance_.GetGameHeight(),
					value, opt);
		}
		
		//
		// Graphics, Rect
		//
		
		/// <summary>
		/// タッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">座標を設定したGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">タッチ座標の左端。</param>
		/// <param name="y">タッチ座標の上端。</param>
		/// <param name="w">タッチ座標の幅。</param>
		/// <param name="h">タッチ座標の高さ。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, int w, int h) {
			return instance_._addTouch(g, id, x, y, w, h,
					0, null);
		}
		
		/// <summary>
		/// タッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">座標を設定したGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">タッチ座標の左端。</param>
		/// <param name="y">タッチ座標の上端。</param>
		/// <param name="w">タッチ座標の幅。</param>
		/// <param name="h">タッチ座標の高さ。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。
		/// <br>Surface#CheckTouch()
		///     Surface#GetTouchValue()
		///     Surface#SetTouchValue()
		/// </param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, int w, int h,
				int value) {
			return instance_._addTouch(g, id, x, y, w, h,
					value, null);
		}
		
		/// <summary>
		/// タッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">座標を設定したGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">タッチ座標の左端。</param>
		/// <param name="y">タッチ座標の上端。</param>
		/// <param name="w">タッチ座標の幅。</param>
		/// <param name="h">タッチ座標の高さ。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。
		/// <br>Surface#CheckTouch()
		///     Surface#GetTouchValue()
		///     Surface#SetTouchValue()
		/// </param>
		/// <param name="opt">タッチオプション。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, int w, int h,
				int value, TouchOption opt) {
			return instance_._addTouch(g, id, x, y, w, h,
					value, opt);
		}
		
		
		//
		// Graphics, Image, Rect
		//

		/// <summary>
		/// イメージの表示とタッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="img">タッチ対象となるイメージ。</param>
		/// <param name="x">
		/// タッチ対象の描画するイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象の描画するイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="u">イメージの左上のX座標。</param>
		/// <param name="v">イメージの左上のY座標。</param>
		/// <param name="w">イメージの幅。</param>
		/// <param name="h">イメージの高さ。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g, int id, bririlin.unity.ui.Image img,
				int x, int y, int u, int v, int w, int h) {
			return AddTouch(g, id, img, x, y, u, v, w, h, 0);
		}
		
		/// <summary>
		/// イメージの表示とタッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="img">タッチ対象となるイメージ。</param>
		/// <param name="x">
		/// タッチ対象の描画するイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象の描画するイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="u">イメージの左上のX座標。</param>
		/// <param name="v">イメージの左上のY座標。</param>
		/// <param name="w">イメージの幅。</param>
		/// <param name="h">イメージの高さ。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。</br>
		/// Surface#CheckTouch()
		/// Surface#GetTouchValue()
		/// Surface#SetTouchValue()
		/// </param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g, int id, bririlin.unity.ui.Image img,
				int x, int y, int u, int v, int w, int h,
				int value) {
			return AddTouch(g, id, img, x, y, u, v, w, h, value, null);
		}
		
		/// <summary>
		/// イメージの表示とタッチを登録します。<br>
		/// 描画先の座標系も指定します。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="img">タッチ対象となるイメージ。</param>
		/// <param name="x">
		/// タッチ対象の描画するイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象の描画するイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="u">イメージの左上のX座標。</param>
		/// <param name="v">イメージの左上のY座標。</param>
		/// <param name="w">イメージの幅。</param>
		/// <param name="h">イメージの高さ。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。</br>
		/// Surface#CheckTouch()
		/// Surface#GetTouchValue()
		/// Surface#SetTouchValue()
		/// </param>
		/// <param name="opt">タッチオプション。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g, int id, bririlin.unity.ui.Image img,
				int x, int y, int u, int v, int w, int h,
				int value, TouchOption opt) {
			// DECL
			int ox = x;
			int oy = y;
			int ow = w;
			int oh = h;
			// CALL
			g.DrawImage(img, x, y, u, v, w, h);
			// DECL
			TouchComponent c = instance_._addTouch(g, id, ox, oy,
					ow, oh, value, opt);
			// IF
			if (c == null) {
				return null;
			}
			// IF
			if (g == null) {
				// CALL
				c.SetPaint(x, y);
			} // IF
			else {
				// CALLMETHOD
				// CALL
				c.SetPaint(g.GetOriginX() + x, g.GetOriginY() + y);
			} // IF
			return c;
		}
		
		
		//
		// Graphics, Seb, frame
		//
		
		/// <summary>
		/// Sebイメージの表示とタッチを登録します。<br>
		/// Sebの表示範囲外をタッチしてもタッチ扱いにならないので、<br>
		/// 表示範囲にボタン状のSebの表示範囲外に透過領域がある場合に使用してください。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">
		/// タッチ対象のSebイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象のSebイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="seb">描画するSeb。</param>
		/// <param name="frame">描画するSebのフレーム。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, bririlin.unity.ui.Seb seb, int frame) {
			return AddTouch(g, id, x, y, seb, frame, 0, null);
		}
		
		/// <summary>
		/// Sebイメージの表示とタッチを登録します。<br>
		/// Sebの表示範囲外をタッチしてもタッチ扱いにならないので、<br>
		/// 表示範囲にボタン状のSebの表示範囲外に透過領域がある場合に使用してください。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">
		/// タッチ対象のSebイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象のSebイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="seb">描画するSeb。</param>
		/// <param name="frame">描画するSebのフレーム。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。</br>
		/// Surface#CheckTouch()
		/// Surface#GetTouchValue()
		/// Surface#SetTouchValue()
		/// </param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, bririlin.unity.ui.Seb seb, int frame,
				int value) {
			return AddTouch(g, id, x, y, seb, frame, value, null);
		}
		
		/// <summary>
		/// Sebイメージの表示とタッチを登録します。<br>
		/// Sebの表示範囲外をタッチしてもタッチ扱いにならないので、<br>
		/// 表示範囲にボタン状のSebの表示範囲外に透過領域がある場合に使用してください。<br>
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ番号。</param>
		/// <param name="x">
		/// タッチ対象のSebイメージの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象のSebイメージの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="seb">描画するSeb。</param>
		/// <param name="frame">描画するSebのフレーム。</param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。</br>
		/// Surface#CheckTouch()
		/// Surface#GetTouchValue()
		/// Surface#SetTouchValue()
		/// </param>
		/// <param name="opt">タッチオプション。</param>
		/// <returns>TouchComponent</returns>
		public static TouchComponent AddTouch(Graphics g,
				int id, int x, int y, bririlin.unity.ui.Seb seb, int frame,
				int value, TouchOption opt) {
			// DECL
			short [] rect = seb.GetBoundingRect(frame);
			// DECL
			int rectX = x + rect[0];
			int rectY = y + rect[1];
			int rectW = rect[2];
			int rectH = rect[3];
			if (g != null) {
				// SWITCH
				switch (id) {
				case ID_ARROW:
				case ID_ARROWPRESS:
				case ID_ARROWPRESS_L:
				case ID_ARROWPRESS_R:
				case ID_DLGPAGE: {
					// DECL
					int img = -1;
					int expWidth = frame == 0 || frame == 3 ?
							30 :
							40;
					if (id == ID_ARROWPRESS_L) {
						expWidth = 30;
					}
					else if (id == ID_ARROWPRESS_R) {
						expWidth = 40;
					}
					
					if (instance_.CheckTouch(id, value)) {
						img = frame == 0 || frame == 3 ?
								TEX_LEFT_ARW_L :
								TEX_RIGHT_ARW_L;
					}
					else {
						img = frame == 0 || frame == 3 ?
								TEX_LEFT_ARW :
								TEX_RIGHT_ARW;
					}
					float [] size = GetImageRect(img);
					x += (int) (rect[0] + rect[2]/2 - (size[0]+size[2]/2));
					y += (int) (rect[1] + rect[3]/2 - (size[1]+size[3]/2));
					rectX = (int) (x + size[0]);
					rectY = (int) (y + size[1]);
					rectW = (int)  size[2];
					rectH = (int)  size[3];
					if (id == ID_ARROW || id == ID_ARROWPRESS ||
							id == ID_ARROWPRESS_L || id == ID_ARROWPRESS_R) {
						if (expWidth == 30) {
							rectX -= 30;
							rectY -= 10;
							rectW += 40;
							rectH += 20;
						} else if (expWidth == 40) {
							rectX -= 10;
							rectY -= 10;
							rectW += 40;
							rectH += 20;
						}
					}

					instance_.DrawImage(g, x, y, img);
					break;
				}
				}
			}

			// DECL
			TouchComponent c = instance_._addTouch(g, id, rectX, rectY, rectW,
					rectH, value, opt);
			// IF
			if (c == null) {
				return null;
			}

			// IF
			if (g == null) {
				// CALL
				c.SetPaint(x, y, frame);
			} // IF
			else {
				// CALLMETHOD
				// CALL
				c.SetPaint(g.GetOriginX() + x, g.GetOriginY() + y, frame);
			} // IF
			return c;
		}

		//--------------------------------------------------------------------------
		// メインメソッド
		//--------------------------------------------------------------------------
		/// <summary>
		/// タッチ登録実処理。
		/// </summary>
		/// <param name="g">描画先のGraphicsクラスのインスタンス。</param>
		/// <param name="id">GameTouchのタッチタイプ</param>
		/// <param name="x">
		/// タッチ対象コンポーネントの左端のX座標。
		/// <br>負の値を指定した場合、左に画面サイズの半分ずらします。</param>
		/// <param name="y">
		/// タッチ対象コンポーネントの上端のY座標。
		/// <br>負の値を指定した場合、上に画面サイズの半分ずらします。</param>
		/// <param name="w">
		/// タッチ対象コンポーネントの幅。
		/// </param>
		/// <param name="h">
		/// タッチ対象コンポーネントの高さ。
		/// </param>
		/// <param name="value">
		/// タッチとイベントを紐付ける整数。
		/// </param>
		/// <param name="opt">
		/// タッチオプション。
		/// </param>
		/// <returns>GameTouch.TouchComponentクラスのインスタンス。</returns>
		internal TouchComponent _addTouch(Graphics g, int id,
				int x, int y, int w, int h,
				int value,
				TouchOption opt) {
			
			if (id == ID_DLGCMD) {
				if (opt == null) {
					// NEWOBJECT
					opt = new TouchOption();
				}
				// CALL
				opt.Flag(opt.flag|1024);
			}
			
			if (g != null) {
				if (id == ID_MINUS) {
					if (CheckTouch(id, value)) {
						DrawImage(g, x + w - 15,
								y + h / 2, TEX_MINUS_L);
					} else {
						DrawImage(g, x + w - 15,
								y + h / 2, TEX_MINUS);
					}
				} // IF
				else if (id == ID_PLUS) {
					if (CheckTouch(id, value)) {
						DrawImage(g, x + 15, y + h / 2,
								TEX_PLUS_L);
					} else {
						DrawImage(g, x + 15, y + h / 2,
								TEX_PLUS);
					}
				} // ELSE-IF
				else if (id == ID_TRACKBAR) {
					// DECL
					int tOffset = y + (h-4)/2;
					// CALL
					g.SetColor(30, 30,
							30);
					// CALL
					g.FillRect(x + 1, tOffset, w - 2, 4);
					g.FillRect(x, tOffset + 1, w, 2);
					// DECL
					int interval = (w - 2) / (opt.dragCell[4] - 1);
					DrawImage(g, x + Get(value) * interval,
							tOffset + 2, TEX_TRACK_BAR);
					x = x + Get(value) * interval - 15;
					w = 32;
				} // ELSE-IF
				else if (id == ID_VSCROLLBAR || id == ID_VSCROLLBAR2 ||
						id == ID_VSCROLLBAR3) {
					// DECL
					int vmax = opt.args[0];
					int vlarge = opt.args[1];
					bool touched = CheckFirstTouch(id, value);
					int [] size = null;
					if (vmax <= vlarge) {
						touched = false;
					}
					if (touched) {
						ClearMarker();
					}
					addScrollMargin_ = (opt != null &&
							(opt.flag & 512) != 0);

					// IF
					if (id == ID_VSCROLLBAR || id == ID_VSCROLLBAR2 || id == ID_VSCROLLBAR3) {
					size = DrawVerticalScroll(g, x, y, w, h,
							Get(value), vmax - 1, vlarge, touched,
							id == ID_VSCROLLBAR ? 0 : 1);
					} // IF

					// IF
					if (size != null) {
						// IF
						if (touched && vmax - vlarge > 0) {
							opt.flag |= 36;
							if (id == ID_VSCROLLBAR3) {
								// DECL
								int gx = x;
								int gy = y;
								int gw = w;
								int gh = h;
								int gox = 0;
								int goy = 0;
								if (g != null) {
									gox = g.GetOriginX();
									goy = g.GetOriginY();
									gx += gox;
									gy += goy;
								}
								if (g != null && g.GetScale()
										!= GetScaleRatio()) {
									double rt = (double) g.GetScale()
											/ (double) GetScaleRatio();
									gx = gox + (int) ((gx-gox) * rt);
									gy = goy + (int) ((gy-goy) * rt);
									gw = (int) (gw * rt);
									gh = (int) (gh * rt);
									gx = gx + (int) (g.GetRenderRect()[0]
											* 100 / GetScaleRatio() + 0.01f);
									gy = gy + (int) (g.GetRenderRect()[1]
											* 100 / GetScaleRatio() + 0.01f);
								}
								// ASSIGN
								opt.dragCell = new int[] { gx, gy, gw, gh,
										0, vmax, Get(value), vlarge };
							}
							else {
								// ASSIGN
								// DECL
								int gx = x;
								int gy = y;
								int gw = w;
								int gh = h;
								if (g != null) {
									gx += g.GetOriginX();
									gy += g.GetOriginY();
								}
								// IF
								if (vlarge == 1) {
									opt.dragCell = new int[] { gx, gy,
											gw, gh, 0, vmax };
								} // IF
								else {
									opt.dragGridH = (float)(h - size[1])
										/ (vmax - vlarge);
									if (opt.dragGridH <= 0) {
										opt.dragGridH = 1;
									}
								} // ELSE
							}
							// ASSIGN
							x -= 30;
							y = -1000;
							w = 125;
							h = 2000;
						} // IF
						else {
							// ASSIGN
							y = size[0];
							w = 5;
							h = size[1];
						} // ELSE
					} // IF
				} // ELSEIF
			} // IF
			
			// IF
			if (opt != null && (opt.flag & 64) != 0) {
				return null;
			}
			
			// IF
			if (value < 0 && bririlin.common.cfg.Config.PRINT) {
				// NEWOBJECT
				bririlin.unity.ui.Dialog dlg = new bririlin.unity.ui.Dialog(1, "GameTouch._addTouch");
				dlg.SetText(system.KairoText.LT("prevent negative value.", value));
				dlg.Show();
				app_.Terminate();
				return null;
			}
			
			// DECL
			int ox = 0;
			int oy = 0;
			if (g != null) {
				// ASSIGN
				ox = g.GetOriginX();
				oy = g.GetOriginY();
				// ASSOP
				x += ox;
				y += oy;
				g.SetOrigin(0, 0);
			}

			// DECL
			int orix = x;
			int oriy = y;
			try {
				// IF
				if (g != null && opt != null) {
					// IF
					if ((opt.flag & 16) != 0) {
						if (CheckMarker(id, value) && !IsTouch()) {
							AddDelayPaintBuffer(g, new int[] { 0,
									x + g.GetOriginX(), y + g.GetOriginY(), w, h });
						}
					}

					// DECL
					int curColor = g.GetColor();
					// DECL
					int keyDecrisLineColor = Graphics.GetColorOfRGB(239, 154, 22);

					// IF
					if ((opt.flag & 256) != 0) {
						// IF
						if ((value == 0) || (Get(value) != (value & 0xffff))) {
							// CALL
							g.SetColor(keyDecrisLineColor);
							// DECL
							int colorBrightness = (int) (96 * JMath.Sin(
									JMath.ToRadians((loopFrame_ %
											45) * 4)));
							g.SetRenderMode(1, colorBrightness,
									255 - colorBrightness);
							if (opt.args != null) {
								// CALLMETHOD
								g.FillRect(opt.args[0] + ox, opt.args[1] + oy,
										opt.args[2], opt.args[3]);
							} // IF
							else {
								g.FillRect(x, y, w, h);
							} // ELSE
							g.SetRenderMode();
						}
					} // IF
					// IF
					if ((opt.flag & 128) != 0) {
						g.SetColor(keyDecrisLineColor);
						// DECL
						int a = (loopFrame_ / 12) % 2;
						g.DrawRect(x + a, y + a, w - a * 2, h - a * 2);
					}
					// IF
					if ((opt.flag & 2048) != 0) {
						// IF
						if (CheckTouch(id, value)) {
							g.SetColor(255, 255, 255);
							g.PushRenderMode(1, 64, 255);
							if (opt != null && opt.args != null) {
								g.FillRect(opt.args[0] + ox,
										opt.args[1] + oy,
										opt.args[2], opt.args[3]);
							} else {
								g.FillRect(x, y, w, h);
							}
							g.PopRenderMode();
						}
					}
					// CALL
					g.SetColor(curColor);
				} // IF
				
				// IF
				if (registTouch == false) {
					// CALL
					return null;
				} // IF
				
				// -------------------------------------------------------------
				// オプション反映 - 参照型引数の影響ないので該当事項なし
				// -------------------------------------------------------------
				// DECL
				int[] margin = TOUCHPARAMS[id];
				if (opt != null && opt.margin != null) {
					// ASSIGN
					margin = opt.margin;
				}
				// ASSIGN
				int x1 = x - margin[TPARAM_LEFT];
				// ASSIGN
				int x2 = x + w + margin[TPARAM_RIGHT];
				// ASSIGN
				int y1 = y - margin[TPARAM_TOP];
				// ASSIGN
				int y2 = y + h + margin[TPARAM_BOTTOM];
				// SWITCH
				switch (id) {
					case ID_MAINMENU: {
						// IF
						// CALLSTATIC
						if ((formMan_.GetCurrentForm() != formMan_.GetTopForm())) {
							// ASSIGN
							x2 = x + w;
						} // IF
						break;
					}
				
					case ID_SUBMENU: {
						// IF
						// CALLMETHOD
						if (GetComponentId(ID_MAINMENU) != null) {
							// ASSIGN
							x1 = x;
						} // IF
						break;		
					}
					case ID_VSCROLLBTN: {
						// FOR2
						// CALLMETHOD
						// DECL
						int cnt = base.GetComponentLength();
						for (int i=0; i<cnt; i++) {
							// DECL
							TouchComponent cmp = base.GetComponent(i);
							if (cmp.id != ID_DLGCMD && cmp.id != ID_DLGSEL) {
								// CONTINUE
								continue;
							}
							// DECL
							int tmpdir = value & 0xffff;
							if (tmpdir == 0 &&
									CheckHitRect(x1, y1, x2-x1, y2-y1,
									cmp.x, cmp.y, cmp.width, cmp.height)) {
								// ASSIGN
								y1 = cmp.y + cmp.height;
							}
							if (tmpdir == 1 &&
									CheckHitRect(x1, y1, x2-x1, y2-y1,
									cmp.x, cmp.y, cmp.width, cmp.height)) {
								// ASSIGN
								y2 = cmp.y;
							}
						} // FOR2
						break;		
					}
					case ID_VSCROLLBAR:
					case ID_VSCROLLBAR2:
					case ID_VSCROLLBAR3: {
						// IF
						// CALLMETHOD
						if (CheckFirstTouch(id, value)) {
							// IF
							if (opt == null) {
								// NEWOBJECT
								opt = new TouchOption();
							} // IF
							// ASSOP
							opt.flag |= 8;
						} // IF
						else {
							// ASSOP
							y1 -= 20;
							// ASSOP
							y2 += 20;
						}
						break;
					}
					case ID_TRACKBAR: {
						// IF
						// CALLMETHOD
						if (CheckFirstTouch(id, value)) {
							// ASSOP
							opt.flag |= 8;
							
							// ASSIGN
							x1 = 0;
							y1 = 0;
							x2 = GetGameWidth();
							y2 = GetGameHeight();
						} // IF
						break;
					}
					case ID_SLIST: {
						// IF
						if (addScrollMargin_) {
							x2 += 120;
						}
						break;
					}
				}
				
				if (TOUCHPARAMS[id][TPARAM_SCREEN] == 1) {
					if (opt == null || (opt.flag & 32) == 0) {
						// DECL
						float sr = g != null ? g.GetScale() : GetScaleRatio();
						// DECL
						int width = (int)(GetWidth() * 100 / sr + 0.01f);
						// DECL
						int height = (int)(GetHeight() * 100 / sr + 0.01f);
						// IF
						if (x1 < 0) {
							// ASSIGN
							x1 = 0;
						} // IF
						// IF
						if (y1 < 0) {
							// ASSIGN
							y1 = 0;
						} // IF
						// IF
						if (x2 > width) {
							// ASSIGN
							x2 = width;
						} // IF
						// IF
						if (y2 > height) {
							// ASSIGN
							y2 = height;
						} // IF
					}
				}
				// ASSIGN
				x = x1;
				y = y1;
				w = x2 - x1;
				h = y2 - y1;
				if (g != null && g.GetScale() != GetScaleRatio()) {
					double rt = (double) g.GetScale()
							/ (double) GetScaleRatio();
					x = ox + (int) ((x-ox) * rt);
					y = oy + (int) ((y-oy) * rt);
					w = (int) (w * rt);
					h = (int) (h * rt);
				}

				// DECL
				TouchComponent c = base.AddTouchComponent(id,
						x, y, w, h, value, opt);
				c.SetPaint(orix, oriy);

				// DECL
				int c1 = 0;
				// DECL
				int c2;
				// IF
				if (TOUCHPARAMS[id][TPARAM_COLLISION] == 1) {
					// ASSOP
					c1 |= (1 << (id & 0x1f));
				} // IF
				// IF
				if (opt != null) {
					// ASSOP
					c1 |= opt.collisionBits;
				} // IF
				// FOR2
				int len = base.GetComponentLength();
				for (int i=0; i<len; i++) {
					// DECL
					TouchComponent other = base.GetComponent(i);
					// IF
					if (other == c) {
						// CALL
						continue;
					}

					// ASSIGN
					c2 = 0;
					// IF
					if (TOUCHPARAMS[other.id][TPARAM_COLLISION] == 1) {
						// ASSOP
						c2 |= (1 << (other.id & 0x1f));
					} // IF
					// IF
					if (other.option != null) {
						// ASSOP
						c2 |= other.option.collisionBits;
					} // IF
					if (((c2 & (1 << c.id)) == 0) &&
							((c1 & (1 << other.id)) == 0)) {
						// CALL
						continue;
					}
					// IF
					if (c.GetPriority() != other.GetPriority() ||
							!CheckHitRect(
									c.x, c.y, c.width, c.height,
									other.x, other.y, other.width,
									other.height)) {
						// CALL
						continue;
					}
					// DECL
					int diffX = c.width - (other.x - c.x);
					if (other.x < c.x) {
						diffX = other.width - (c.x - other.x);
					}
					// DECL
					int diffY = c.height - (other.y - c.y);
					if (other.y < c.y) {
						diffY = other.height - (c.y - other.y);
					}
					// DECL
					bool xMinus = diffX < diffY;
					if (c.x == other.x && c.width == other.width) {
						xMinus = false;
					}
					if (c.y == other.y && c.height == other.height) {
						xMinus = true;
					}
					// DECL
					TouchComponent front = c;
					// DECL
					TouchComponent back = other;
					// IF
					if (xMinus) {
						// IF
						if (back.x < front.x) {
							// DECL
							TouchComponent tmp = front;
							// ASSIGN
							front = other;
							// ASSIGN
							back = tmp;
						} // IF
						// ASSOP
						front.width -= diffX / 2;
						// ASSOP
						diffX -= diffX / 2;
						// ASSOP
						back.x += diffX;
						// ASSOP
						back.width -= diffX;
					} // IF
					else {
						// IF
						if (back.y < front.y) {
							// DECL
							TouchComponent tmp = front;
							// ASSIGN
							front = other;
							// ASSIGN
							back = tmp;
						} // IF
						// ASSOP
						front.height -= diffY / 2;
						// ASSOP
						diffY -= diffY / 2;
						// ASSOP
						back.y += diffY;
						// ASSOP
						back.height -= diffY;
					} // IF
				}
				// IF
				return c;
			} finally {
				if (g != null) {
					g.SetOrigin(ox, oy);
				}
			}
		}

		
		/// <summary>
		/// マーカーの対象になっているタッチコンポーネントかどうかを判定します。
		/// </summary>
		/// <param name="key">
		/// タッチコンポーネントキー。
		/// </param>
		/// <returns></returns>
		public static bool CheckMarker(long key) {
			// IF
			if (instance_ == null) {
				return false;
			}
			return instance_.markComponentKey_ == key;
		}
		
		/// <summary>
		/// マーカーの対象になっているタッチコンポーネントかどうかを判定します。
		/// </summary>
		/// <param name="id">
		/// タッチタイプ。
		/// </param>
		/// <param name="value">
		/// 値
		/// </param>
		/// <returns></returns>
		public static bool CheckMarker(int id, int value) {
			// IF
			if (instance_ == null) {
				return false;
			}
			return instance_.markComponentKey_ ==
				TouchComponent.GetKey(id, value);
		}
		
		/// <summary>
		/// マーカー対象を解除します。
		/// </summary>
		public static void ClearMarker() {
			// IF
			if (instance_ == null) {
				return;
			}
			// ASSIGN
			instance_.markComponentKey_ = -1;
			instance_.markComponentFrame_ = 0;
		}
		
		//
		
		/// <summary>
		/// キー入力など拡張処理。
		/// </summary>
		/// <param name="key">キーコード。</param>
		public override void OnKeyDown(int key) {
			// CALL
			ClearMarker();
		}
		
		//
		
		internal void Set(int value, TouchComponent c) {
			Set(GetTouchValueAccessor(), (int) (value & 0xffff0000L),
					BitUtil.Split(value)[1], c);
		}
		
		internal void Set(bririlin.unity.surface.TouchValueAccessor va,
				int value, TouchComponent c) {
			Set(va, (int) (value & 0xffff0000L),
					BitUtil.Split(value)[1], c);
		}
		
		internal void Set(int type, int value, TouchComponent c) {
			Set(GetTouchValueAccessor(), type, value, c);
		}
		
		internal void Set(bririlin.unity.surface.TouchValueAccessor va,
				int type, int value, TouchComponent c) {
			// ASSOP
			type = (int) (type & 0xffff0000L);
			// IF
			if (type != 0) {
				// CALL
				va.SetTouchValue(type, value);
			} // IF
			if (c != null && c.option != null && c.option.extendValues != null) {
				// DECL
				int [] argStack = c.option.extendValues;
				for (int i = 0; i < argStack.Length; i++) {
					// CALL
					va.SetTouchValue((int) (argStack[i] & 0xffff0000L),
							BitUtil.Split(argStack[i])[1]);
				}
			}
		}
		
		//
		
		internal int Get(int type) {
			return Get(GetTouchValueAccessor(), type);
		}
		
		internal int Get(bririlin.unity.surface.TouchValueAccessor va, int type) {
			type = (int) (type & 0xffff0000L);
			return va.GetTouchValue(type, 0);
		}
		
		//
		
		internal bool CheckHitRect(int x1, int y1, int w1, int h1,
				int x2, int y2, int w2, int h2) {
			return x1 <= x2 + w2 && y1 <= y2 + h2 && x1 + w1 >= x2
					&& y1 + h1 >= y2;
		}
		
		//

		internal int Join(int type, int v) {
			short type1 = (short) type;
			if (type < short.MinValue || short.MaxValue < type) {
				type1 = (short) (type >> 16);
			}
			return BitUtil.Join(type1, (short) v);
		}
		internal bririlin.unity.surface.TouchValueAccessor GetTouchValueAccessor() {
			return formMan_.GetTopForm();
		}
		
		protected override void OnTouchEvent(TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			// IF
			if (formMan_.GetTopForm() is form.MyFormBase) {
				// DECL
				form.MyFormBase f = (form.MyFormBase)formMan_.GetTopForm();
				if (!f.OnTouchEvent(e)) {
					return;
				}
			}
			// SWITCH
			switch (c.id) {
				case ID_TITLEMENU: {
					// CALL
					OnTouchTitleMenu(e.type, c.value, e);
					break;
				}
				case ID_DLGPAGE:
				case ID_ARROW: {
					// CALL
					OnTouchDlgPage(e.type, c.value, e);
					break;
				}
				case ID_DLGCMD: {
					// CALL
					OnTouchDlgCmd(e.type, c.value, e);
					break;
				}
				case ID_DLGSEL: {
					// CALL
					OnTouchDlgSel(e.type, c.value, e);
					break;
				}
				case ID_KEYCLICK: {
					// CALL
					OnTouchKeyClick(e.type, c.value, e);
					break;
				}
				case ID_KEYPRESS: {
					// CALL
					OnTouchKeyPress(e.type, c.value, e);
					break;
				}
				case ID_ARROWPRESS:
				case ID_ARROWPRESS_L:
				case ID_ARROWPRESS_R: {
					// CALL
					OnTouchArrowPress(e.type, c.value, e);
					break;
				}
				case ID_KEYDOWN: {
					// CALL
					OnTouchKeyDown(e.type, c.value, e);
					break;
				}
				case ID_KEYUP: {
					// CALL
					OnTouchKeyUp(e.type, c.value, e);
					break;
				}
				case ID_MAINMENU: {
					// CALL
					OnTouchMainMenu(e.type, c.value, e);
					break;
				}
				case ID_SUBMENU: {
					// CALL
					OnTouchSubMenu(e.type, c.value, e);
					break;
				}
				case ID_LIST: {
					// CALL
					OnTouchList(e.type, c.value, e);
					break;
				}
				case ID_SLIST: {
					// CALL
					OnTouchScrollList(e.type, c.value, e);
					break;
				}
				case ID_VSCROLLBAR:
				case ID_VSCROLLBAR2:
				case ID_VSCROLLBAR3: {
					// CALL
					OnTouchVScrollBar(e.type, c.value, e);
					break;
				}
				case ID_VSCROLLBTN: {
					// CALL
					OnTouchVScrollButton(e.type, c.value, e);
					break;
				}
				case ID_UNMARKER: {
					// CALL
					OnTouchUnMarker(e.type, c.value, e);
					break;
				}
				case ID_CAMERA: {
					// CALL
					OnTouchCamera(e.type, c.value, e);
					break;
				}
				case ID_TRACKBAR: {
					// CALL
					OnTouchTrackBar(e.type, c.value, e);
					break;
				}
				case ID_PLUS: {
					// CALL
					OnTouchKeyClick(e.type, c.value, e);
					break;
				}
				case ID_MINUS: {
					// CALL
					OnTouchKeyClick(e.type, c.value, e);
					break;
				}
				case ID_OVER: {
					// CALL
					OnTouchOver(e.type, c.value, e);
					break;
				}
			}
		}
		internal void OnTouchTitleMenu(int type, int v, TouchEvent e) {
			switch (type) {
				case 2: {
					// CALL
					Set(VALUE_SELMENU, v, e.component);
					break;
				}
				case 1: {
					// CALL
					canvas_.KeyClick(GetKey(e.component, Canvas.KEY_ENTER));
					break;
				}
			}
		}
		internal void OnTouchDlgPage(int type, int v,
				TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			TouchEffect eff;
			switch (type) {
				case 0: {
					// CALL
					canvas_.KeyDown(GetKey(e.component, 1 << v), true);
					// DECL
					eff = AddEffect(0, c.paintX, c.paintY, c.paintFrame == 3 ?
							TEX_LEFT_ARW_L : TEX_RIGHT_ARW_L, c);
					eff.vx_ = 10;
					if (v == KEYID_LEFT) {
						eff.vx_ *= -1;
					}
					break;
				}
				case 6:
				case 10: {
					// CALL
					canvas_.KeyUp(GetKey(e.component, 1 << v));
					break;
				}
			}
		}
		internal void OnTouchDlgCmd(int type, int v,
				TouchEvent e) {
			switch (type) {
				case 1:
				case 2: {
					// CALL
					Set(v, e.component);
					// IF
					if (type == 1) {
						canvas_.KeyClick(GetKey(e.component,
								Canvas.KEY_ENTER));
					}
					break;
				}
			}
		}
		internal void OnTouchDlgSel(int type, int v,
				TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			switch (type) {
				case 1:
				case 2: {
					// CALL
					Set(v, e.component);
					// IF
					if (type == 1) {
						if (c.Check(16) &&
								markComponentKey_ != c.GetKey()) {
							// ASSIGN
							markComponentKey_ = e.component.GetKey();
						}
						else {
							canvas_.KeyClick(GetKey(e.component,
									Canvas.KEY_ENTER));
						}
					}
					break;
				}
			}
		}
		internal void OnTouchKeyClick(int type, int v,
				TouchEvent e) {
			// IF
			if (v == 0) {
				v = KEYID_SELECT;
			}
			// DECL
			bool tkey = (BitUtil.Split(v)[0] == 0);
			switch (type) {
				case 5: {
					// IF
					if (tkey) {
						canvas_.KeyClick(GetKey(e.component, 1 << v));
					}
					else {
						// CALL
						Set(v, e.component);
					}
					break;
				}
			}
		}
		
		internal void OnTouchKeyPress(int type, int v,
				TouchEvent e) {
			// IF
			if (v == 0) {
				v = KEYID_SELECT;
			}
			// DECL
			bool tkey = (BitUtil.Split(v)[0] == 0);
			switch (type) {
				case 0: {
					// IF
					if (tkey) {
						canvas_.KeyDown(GetKey(e.component, 1 << v), false);
					}
					else {
						// CALL
						Set(v, e.component);
					}
					break;
				}
				case 6:
				case 10: {
					// IF
					if (tkey) {
						canvas_.KeyUp(GetKey(e.component, 1 << v));
					}
					break;
				}
			}
		}
		
		internal void OnTouchArrowPress(int type, int v,
				TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			// IF
			if (v == 0) {
				v = KEYID_SELECT;
			}
			// DECL
			bool tkey = (BitUtil.Split(v)[0] == 0);
			TouchEffect eff;
			switch (type) {
				case 0: {
					// IF
					if (tkey) {
						canvas_.KeyDown(GetKey(e.component, 1 << v), true);
					}
					else {
						// CALL
						Set(v, e.component);

						if (e.component.id == ID_ARROWPRESS_L) {
							canvas_.KeyDown(GetKey(e.component, Canvas.KEY_LEFT), true);
						} else if (e.component.id == ID_ARROWPRESS_R) {
							canvas_.KeyDown(GetKey(e.component, Canvas.KEY_RIGHT), true);
						}
					}
					break;
				}
				case 5: {
					// DECL            
					eff = AddEffect(0, c.paintX, c.paintY,
							c.paintFrame == 0 || c.paintFrame == 3 ?
							TEX_LEFT_ARW_L : TEX_RIGHT_ARW_L, c);
					eff.vx_ = 10;
					if (v == KEYID_LEFT ||
							e.component.id == ID_ARROWPRESS_L) {
						eff.vx_ *= -1;
					}
					break;
				}
				case 6:
				case 10: {
					// IF
					if (tkey) {
						canvas_.KeyUp(GetKey(e.component, 1 << v));
					}
					else {
						if (e.component.id == ID_ARROWPRESS_L) {
							canvas_.KeyUp(GetKey(e.component, Canvas.KEY_LEFT));
						} else if (e.component.id == ID_ARROWPRESS_R) {
							canvas_.KeyUp(GetKey(e.component, Canvas.KEY_RIGHT));
						}
					}
					break;
				}
			}
		}
		internal void OnTouchKeyDown(int type, int v, TouchEvent e) {
			// IF
			if (v == 0) {
				v = KEYID_SELECT;
			}
			// DECL
			bool tkey = (BitUtil.Split(v)[0] == 0);
			switch (type) {
				case 0: {
					// IF
					if (tkey) {
						canvas_.KeyDown(GetKey(e.component, 1 << v), true);
					}
					else {
						// CALL
						Set(v, e.component);
					}
					break;
				}
			}
		}
		internal void OnTouchKeyUp(int type, int v, TouchEvent e) {
			// IF
			if (v == 0) {
				v = KEYID_SELECT;
			}
			// DECL
			bool tkey = (BitUtil.Split(v)[0] == 0);
			switch (type) {
				case 1: {
					// IF
					if (tkey) {
						canvas_.KeyDown(GetKey(e.component, 1 << v), true);
					}
					else {
						// CALL
						Set(v, e.component);
					}
					break;
				}
			}
		}
		internal void OnTouchMainMenu(int type, int v, TouchEvent e) {
			// DECL
			bririlin.unity.form.FormBase form = formMan_.GetCurrentForm();
			switch (type) {
				case 1:
				case 2: {
					// IF
					// CALLMETHOD
					if (GetComponentId(ID_SUBMENU) == null) {
						// CALL
						Set(v, e.component);
						// IF
						if (type == 1) {
							// CALL
							canvas_.KeyClick(Canvas.KEY_ENTER);
						}
					} // IF
					// IF
					else if (Get(form, v) != (v & 0xffff)) {
						// CALLSTATIC
						formMan_.Pop(formMan_.GetTopForm());
						// CALL
						Set(form, v, e.component);
					}
					break;
				}
			}
		}
		internal void OnTouchSubMenu(int type, int v,
				TouchEvent e) {
			switch (type) {
				case 1:
				case 2: {
					// CALL
					Set(v, e.component);
					// IF
					if (type == 1) {
						canvas_.KeyClick(GetKey(e.component,
								Canvas.KEY_ENTER));
					}
					break;
				}
			}
		}
		internal void OnTouchList(int type, int v, TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			switch (type) {
				case 1:
				case 2: {
					// CALL
					Set(v, e.component);
					// IF
					if (type == 1) {
						if (c.Check(16) &&
								markComponentKey_ != c.GetKey()) {
							// ASSIGN
							markComponentKey_ = e.component.GetKey();
						}
						else {
							canvas_.KeyClick(GetKey(e.component,
									Canvas.KEY_ENTER));
						}
					}
					break;
				}
			}
		}
		internal void OnTouchScrollList(int type, int v,
				TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			switch (type) {
				case 1:
				case 2: {
					// CALL
					Set(v, e.component);
					// IF
					if (type == 1) {
						if (c.Check(16) &&
								markComponentKey_ != c.GetKey()) {
							// ASSIGN
							markComponentKey_ = e.component.GetKey();
						}
						else {
							canvas_.KeyClick(GetKey(e.component,
									Canvas.KEY_ENTER));
						}
					}
					break;
				}
			}
		}
		
		internal void OnTouchVScrollBar(int type, int v,
				TouchEvent e) {
			// DECL
			TouchComponent c = e.component;
			// DECL
			TouchOption op = e.component.option;
			// DECL
			int [] args = op.args;
			// DECL
			int vmax = args[0];
			// DECL
			int vlarge = args[1];
			// DECL
			int vDraggedChange = 2 < args.Length ? args[2] : -1;
			// DECL
			int newValue = int.MaxValue;
			switch (type) {
				case 8: {
					// ASSIGN
					newValue = Get(v) + e.dy;
					break;
				}
				case 9: {
					// ASSIGN
					newValue = e.dy;
					break;
				}
			}
			// IF
			if (newValue == int.MaxValue) {
				return;
			}
			// IF
			if (newValue > vmax - vlarge) {
				// ASSIGN
				newValue = vmax - vlarge;
			} // IF
			// IF
			if (newValue < 0) {
				// ASSIGN
				newValue = 0;
			} // IF
			// IF
			if (Get(v) != newValue) {
				// DECL
				int op_v = newValue - Get(v);
				// CALL
				Set(v, newValue, e.component);
				// IF
				if (vDraggedChange != -1) {
					// DECL
					int cv = Get(vDraggedChange);
					// IF
					if (c.id == ID_VSCROLLBAR2) {
						cv += op_v * 2;
						// IF
						if (cv < 0) {
							// ASSIGN
							cv = 0;
						} // IF
					} // IF
					else {
						cv += op_v;
						// IF
						if (cv < 0) {
							// ASSIGN
							cv = 0;
						} // IF
						// IF
						if (cv >= vmax) {
							// ASSIGN
							cv = vmax - 1;
						} // IF
					} // ELSE
					// CALLSTATIC
					Set(vDraggedChange, cv, e.component);
				}
			}
		}
		
		internal void OnTouchVScrollButton(int type,
				int v, TouchEvent e) {
			// DECL
			TouchOption op = e.component.option;
			// DECL
			int [] args = op.args;
			// DECL
			int vmax = args[0];
			// DECL
			int vlarge = args[1];
			// DECL
			int vDraggedChange = 2 < args.Length ? args[2] : -1;
			// IF
			if (vDraggedChange == -1) {
				return;
			}
			// DECL
			int dir = v & 0xffff;
			switch (type) {
				case 13: {
					// IF
					if (dir == 0 && Get(vDraggedChange) > 0) {
						// CALL
						Set(vDraggedChange, Get(vDraggedChange) - 1, e.component);
					}
					// IF
					if (dir == 1 && Get(vDraggedChange) < vmax - 1) {
						// CALL
						Set(vDraggedChange, Get(vDraggedChange) + 1, e.component);
					}
					// IF
					if (Get(vDraggedChange) >= Get(v) + vlarge) {
						// CALL
						Set(v, Get(vDraggedChange) - (vlarge-1), e.component);
					}
					// IF
					if (Get(vDraggedChange) < Get(v)) {
						// CALL
						Set(v, Get(vDraggedChange), e.component);
					}
					// WHILE2
					while (Get(v) > 0 && vmax < Get(v) + vlarge) {
						// CALL
						Set(v, Get(v) - 1, e.component);
					}
					break;
				}
			}
		}
		
		internal void OnTouchUnMarker(int type, int v,
				TouchEvent e) {
			// DECL
			TouchEvent te = null;
			switch (type) {
				case 0: {
					// ASSIGN
					markComponentFrame_ = 0;
					// IF
					if ((te = GetTouchEventId(ID_VSCROLLBAR, 0)) != null) {
						break;
					}
					// IF
					if ((te = GetTouchEventId(ID_VSCROLLBAR2, 0)) != null) {
						break;
					}
					if ((te = GetTouchEventId(ID_VSCROLLBAR3, 0)) != null) {
						break;
					}

					// IF
					if (markComponentKey_ != -1) {
						if ((te = GetTouchEventKey(markComponentKey_, 0)) != null) {
							break;
						}
					}

					// CALL
					ClearMarker();
					break;
				}
				case 7: {
					// IF
					if (markComponentKey_ == -1) {
						break;
					}
					if ((te = GetTouchEventKey(markComponentKey_, 7)) == null) {
						// CALL
						ClearMarker();
					}
					break;
				}
				case 1: {
					// IF
					if (markComponentKey_ == -1) {
						break;
					}
					// IF
					if ((te = GetTouchEventId(ID_VSCROLLBAR, 1)) != null) {
						break;
					}
					// IF
					if ((te = GetTouchEventId(ID_VSCROLLBAR2, 1)) != null) {
						break;
					}
					if ((te = GetTouchEventId(ID_VSCROLLBAR3, 1)) != null) {
						break;
					}

					// IF
					if ((te = GetTouchEventKey(markComponentKey_, 1)) != null) {
						break;
					}

					// CALL
					ClearMarker();
					break;
				}
			}
		}
		
		internal void OnTouchCamera(int type, int v,
				TouchEvent e) {
		}
		internal void OnTouchTrackBar(int type, int v, TouchEvent e) {
			// SWITCH
			switch (type) {
				case 9: {
					// CALL
					Set(v, e.dx, e.component);
					break;
				}
			}
		}
		internal void OnTouchOver(int type, int v, TouchEvent e) {
			// SWITCH
			switch (type) {
				case 13: {
					// CALL
					Set(v, e.component);
					break;
				}
			}
		}
		public override void Draw(Graphics g) {
			// CALLMETHOD
			g.SetRenderRect(base.GetX(), base.GetY(), base.GetWidth(), base.GetHeight());
			g.Scale(GetScaleRatio());
			bririlin.unity.ui.Font tfont = g.GetFont(null);
			try {
				g.SetFont(font_);
				formMan_.Draw(g);
			} finally {
				g.SetFont(tfont);
				g.Scale(100);
				g.ClearRenderRect();
			}
			if (notesFrame_ != 0) {
				notesFrame_++;
			}
			if (formMan_.IsPause() == false && GamePad.GetInstance().hide_ == false) {
				// CALLMETHOD
				if (GamePad.GetInstance().visibleTouchRange_) {
					g.SetColor(255, 0, 0);
					g.DrawLine(GetX(), GetY() + lastTouchY * GetScaleRatio() / 100.0f, GetX() + GetWidth(), GetY() + lastTouchY * GetScaleRatio() / 100.0f, 1);
					g.DrawLine(GetX() + lastTouchX * GetScaleRatio() / 100.0f, GetY(), GetX() + lastTouchX * GetScaleRatio() / 100.0f, GetY() + GetHeight(), 1);
				}
				if (bririlin.common.cfg.Config.SHOW_FPS) {
					// CALL
					g.SetColor(0, 0, 0);
					g.SetRenderMode(1, 128, 128);
					g.FillRect(base.GetX(), base.GetY(), 14, 14);
					g.SetRenderMode();
					g.SetColor(255, 255, 255);
					g.DrawString(formMan_.GetFps(), GetX() + 1, GetY() + 1);

					// DECL
					string str = JRuntime.GetRuntime().FreeMemory().ToString();
					// DECL
					int w = g.GetFont(null).StringWidth(str);
					
					g.SetColor(0, 0, 0);
					g.SetRenderMode(1, 128, 128);
					g.FillRect(base.GetX() + 15,
							base.GetY(), w + 2, 14);
					g.SetRenderMode();
					g.SetColor(255, 255, 255);
					g.DrawString(str,
							GetX() + 15 + 1, GetY() + 1);
				}
			}
		}
		private void DrawImage(Graphics g, float x, float y, int imgId) {
			// IF
			int [] tex = TEXTURES[imgId];
			float SCALE = 0.75f;
			DrawScaledImage(g, x, y, tex[T_W] * SCALE,
					tex[T_H] * SCALE, imgId);
		}
		private void DrawScaledImage(Graphics g, float x, float y,
				float w, float h, int imgId) {
			// IF
			int [] tex = TEXTURES[imgId];
			bririlin.unity.ui.Image img = images_[tex[T_IMG]];
			float rt = img.GetWidth() / (float) IMAGE_WIDTH[tex[T_IMG]];
			float SCALE = 0.75f;
			g.DrawScaledImage(img, x + tex[T_X] * SCALE,
					y + tex[T_Y] * SCALE, w, h,
					(int) (tex[T_U] * rt + 0.5f),
					(int) (tex[T_V] * rt + 0.5f),
					(int) (tex[T_W] * rt + 0.5f),
					(int) (tex[T_H] * rt + 0.5f));
		}
		private static float[] GetImageRect_result = new float[4];
		private static float[] GetImageRect(int imgId) {
			// IF
			int [] tex = TEXTURES[imgId];
			float SCALE = 0.75f;
			float [] result = GetImageRect_result;
			// ASSIGN
			result[0] = tex[T_X] * SCALE;
			// ASSIGN
			result[1] = tex[T_Y] * SCALE;
			// ASSIGN
			result[2] = tex[T_W] * SCALE;
			// ASSIGN
			result[3] = tex[T_H] * SCALE;
			// RETURN
			return result;
		}
		
		
		/// <summary>
		/// 
		/// </summary>
		/// <remarks>
		/// args[0] - スクロール値の最大
		/// <br>args[1] - ページ数
		/// <br>args[2] - スクロール値(2のみ使用)
		/// <br>args[3] - 現在のスクロール値
		/// <br></remarks>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="value">現在の値</param>
		/// <param name="maximum">最大値</param>
		/// <param name="largeChange">".large"が指定した表示できる行数</param>
		/// <param name="touch"></param>
		/// <param name="type">0-ドラッグ可能, 1-ボタンのみ</param>
		/// <returns></returns>
		/// <remarks>
		/// スクロールバーの最小値は0のため、
		/// 例えばGameTouch.VSCROLLBAR2の場合、
		/// 「前へボタン」を推したらvalue+1が+から-
		/// 「次へボタン」を推したらvalue-1が-から+になるように
		/// </remarks>
		public int[] DrawVerticalScroll(Graphics g, int x, int y, int w, int h,
				int value, int maximum, int largeChange, bool touch, int type) {
			// IF
			if (maximum < largeChange - 1) {
				// ASSIGN
				maximum = largeChange - 1;
			}

			Image img = main.AppData.GetInstance().commonImg.GetImg(115);

			g.DrawImage(img, x+1, y, 0, 0, 7, 5);
			g.DrawScaledImage(img, x+1, y+5, 7, h-10, 0, 6, 7, 6);
			g.DrawImage(img, x+1, y+h-5, 0, 13, 7, 6);



			// IF
			if (maximum < 0) {
				// ASSIGN
				maximum = 0;
			}

			// DECL
			int barY = y + value * h / (maximum + 1);
			// DECL
			int barH = largeChange * h / (maximum + 1);
			// IF
			if (barY + barH > y + h) {
				// ASSIGN
				barH = h - barY;
			} // IF
			// IF
			if (barH <= 0) {
				// RETURN
				return null;
			}
			
			// DECL
			int setOffset = touch ? 14 : 7;
			
			g.DrawImage(img, x+1, barY, setOffset, 0, 7, 5);
			g.DrawScaledImage(img, x+1, barY+5, 7, barH-10, setOffset, 6, 7, 6);
			g.DrawImage(img, x+1, barY+barH-5, setOffset, 13, 7, 6);

			// RETURN
			// ASSIGN
			drawVerticalScroll_tmp[0] = barY;
			// ASSIGN
			drawVerticalScroll_tmp[1] = barH;
			return drawVerticalScroll_tmp;
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="id"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="imgId"></param>
		/// <param name="c1"></param>
		/// <returns></returns>
		public TouchEffect AddEffect(int id,
				int x, int y, int imgId,
				bririlin.unity.surface.TouchComponent c) {
			// IF
			if (imgId == -1) {
				// CALLMETHOD
				TouchEffect able =
					this.effMan_.AddEffect(this, id, x, y, c, null);
				// RETURN
				return able;
			}
			// DECL
			int [] tex = TEXTURES[imgId];
			bririlin.unity.ui.Image img = images_[tex[0]];
			float rt = img.GetWidth() / (float) IMAGE_WIDTH[tex[0]];
			float SCALE = 0.75f;
			// DECL
			TouchEffect effect = this.effMan_.AddEffect(
					this,
					id,
					x + tex[T_X] * SCALE, y + tex[T_Y] * SCALE,
					c,
					new object [] {
						images_[tex[0]],
						new float[] {
							tex[5] * SCALE, tex[6] * SCALE,
							tex[3] * rt,
							tex[4] * rt,
							tex[5] * rt,
							tex[6] * rt
						}
					});
			// RETURN
			return effect;
		}
		/// <summary>
		/// 画面の回転等で座標位置が変わった時、　の変更を破棄します。
		/// 状態を前の状態にしておくと回転処理で本来の座標変換が行われなくなる等の理由で
		/// 破棄する事が必要。
		/// </summary>
		public override void RotateClear() {
			// CALL
			ClearMarker();
		}
		//--------------------------------------------------------------------------
		// タッチイベント有無処理
		//--------------------------------------------------------------------------
		/// <summary>
		/// 外部からのタッチイベント処理。
		/// </summary>
		/// <param name="evt">MotionEvent</param>
		public override void OnReceiveTouchEvent(bririlin.unity.surface.MotionEvent evt) {
			base.OnReceiveTouchEvent(evt);
		}
		
		/// <summary>
		/// タッチオプションに指定されているキーを返す。
		/// </summary>
		/// <param name="c">対象に指定されたら完了状態</param>
		/// <param name="defaultKey">タッチオプションが存在しなかった場合のキー</param>
		/// <returns>キーコード</returns>
		private int GetKey(bririlin.unity.surface.TouchComponent c, int defaultKey) {
			if (c.option != null && c.option.keys != null &&
					c.option.keys.Length > 0) {
				return c.option.keys[0];
			} // IF
			return defaultKey;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="paint">
		/// 表示の際に利用する配列。
		/// [0] 描画種類
		/// [0][描画種類 == 0] minx
		/// [0][描画種類 == 0] miny
		/// [0][描画種類 == 0] w
		/// [0][描画種類 == 0] h
		/// </param>
		private void AddDelayPaintBuffer(Graphics g, int [] paint) {
			// DECL
			int [] paintCopy = new int[paint.Length + 1];
			// CALLSTATIC
			JSystem.Arraycopy(paint, 0, paintCopy, 0, paint.Length);
			paintCopy[paintCopy.Length - 1] = (int)(g.GetScale() * 100);
			delayPaintBuffer_.Add(paintCopy);
		}
	}
}
