/*
 * Defines the shared vocabulary and per-window state for EventWindow, one class that drives many
 * game screens; winType_ selects which screen an instance is. Several groups of integer constants
 * follow: window type ids, layout sizes, menu ids, and step numbers for each screen's sequence of
 * sub-stages. Fields are grouped by the screen that uses them, so most sit idle in any one
 * instance. The private constructor records the type and the follow-up action number, and it sizes
 * the focus array, so instances can only be created from code inside the class. Static fields (the
 * touch list, main-menu focus, debug flags and counters) are shared by every window.
 */
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.lib.graphics;

using bririlin.unity;
using bririlin.unity.ui;

namespace resource
{
    public partial class EventWindow
    {
	    /// <summary>
	    /// Window type ids: the constructor stores one in winType_, and GetWindowType and ToString
	    /// report it. The values are not contiguous (this list skips 6, 10, 15 and 16), so they
	    /// cannot serve as dense array indices. A new screen needs a number that no other TYPE_
	    /// constant uses.
	    /// </summary>
	    public const int		TYPE_TALK			= 0;		//!< トーク選択肢ウィンドウ
	    public const int		TYPE_EVENT			= 1;		//!< イベント画面ウィンドウ
	    public const int		TYPE_NEWS			= 2;		//!< ニュース画面ウィンドウ
	    public const int		TYPE_DIALOG			= 3;		//!< ダイアログウィンドウ
        public const int		TYPE_MAIN_MENU 		= 4;		//!< メインメニュー画面ウィンドウ
	    public const int		TYPE_SYSTEM_MENU	= 5;		//!< システムウィンドウ
        public const int		TYPE_PROFILE		= 7;		//!< プロフィール
	    public const int		TYPE_ASSI_STATE		= 8;		//!<	アシスタント個別パラメータウィンドウ
	    public const int		TYPE_OBJ_STATE		= 9;		//!<	オブジェクト個別パラメータウィンドウ
	    public const int		TYPE_DEBUG 			= 11;		//!< デバッグマーク
	    public const int		TYPE_OBJECT_SELECT	= 12;		//!< オブジェクト選択画面
	    public const int		TYPE_HUMAN_COMMAND 	= 13;		//!< 人間へのコマンド
	    public const int		TYPE_POPUP_MESSAGE 	= 14;		//!< ポップアップメッセージのコマンド
	    public const int		TYPE_PROBLEM		= 17;		//!< 訓練ウィンドウ
        public const int        TYPE_QUALITY_UP     = 18;       //!< 訓練で増えたパラメータ表示
        public const int        TYPE_ADD_ROOM_SELECT = 19;      //!< 部屋購入選択肢
        public const int        TYPE_ADD_ASSISTANT  = 20;       //!< ｱｼｽﾀﾝﾄ希望者表示
        public const int        TYPE_DISMISS_ASSISTANT = 21;    //!< ｱｼｽﾀﾝﾄ解雇
        public const int        TYPE_WRITING_COMPLETE = 22;     //!< 作品創作終了
        public const int        TYPE_SELECT_PUBLISHER = 23;     //!< 出版社持ち込み
        public const int        TYPE_GROW_UP        = 24;   //!< 成長漫画
        public const int        TYPE_CREATE_START   = 25;     //!< 創作開始
        public const int        TYPE_DEBUG_HUMAN_ANIME = 26;    //!< 人間アニメ試し
        public const int        TYPE_BIG_EVENT      = 27;       //!< 特殊ニュース
        public const int        TYPE_DETAILS        = 28;       //!< 作品詳細
        public const int        TYPE_TITLE          = 29;       //!< タイトル
        public const int        TYPE_PLAN           = 30;       //!< 企画書
        public const int        TYPE_GO_OUT_HOME    = 31;       //!< 取材帰宅 2016.9.15 追加
        public const int        TYPE_GROW_ASSI      = 32;       //!< アシスタント修行結果 2017.3.23 追加
        public const int        TYPE_USE_ITEM       = 33;       //!< アイテム使用結果
        public const int        TYPE_PARAM_UP       = 34;       //!< 修行で上がったパラメータ表示
        public const int        TYPE_FAN_LIST       = 35;       //!< ファンレター表示
        public const int        TYPE_TROPHY         = 36;       //!< プロフィール賞表示
        public const int        TYPE_REQUEST        = 37;       //!< 出版社からの依頼表示
        public const int        TYPE_DEAD_LINE      = 38;       //!< デッドライン表示
        public const int        TYPE_READ_ONE_RESULT = 39;      //!< 読み切り掲載結果
        public const int        TYPE_MOVE           = 40;       //!< ステージ、ﾃｰﾏ移動メッセージ
        public const int        TYPE_NEXT_SERIAL    = 41;       //!< 次回予告
        public const int        TYPE_SELIAL_BALLOON = 42;       //!< 次回予告風吹き出し出し
        public const int        TYPE_SALE_COMIC     = 43;       //!< 売れ行き
        public const int        TYPE_EXE_PLAN       = 44;       //!< 企画実行中表示
        public const int        TYPE_NEW_FIND       = 45;       //!< 新しい発掘
        public const int        TYPE_SERIAL_EVENT   = 46;       //!< 連載限定イベント
        public const int        TYPE_FIND_ASSI      = 47;       //!< 発掘で得たｱｼｽﾀﾝﾄ情報表示
        public const int        TYPE_WINNING        = 48;       //!< 結果出力
        public const int        TYPE_RANKING        = 49;       //!< ハイスコア
        public const int        TYPE_GET_STATE      = 50;       //!< 得たｽﾃｰﾀｽ情報
        public const int        TYPE_GET_EXP        = 51;       //!< 得た経験値表示
        public const int        TYPE_KNOW_EVENT     = 52;       //!< 取材イベント
        public const int        TYPE_PLAY_POINT     = 53;       //!< 総合得点
        public const int        TYPE_COMIC_PARAM_INFO = 54;     //!< 作品の詳細情報
        public const int        TYPE_FIND_COMPANY   = 55;       //!< 提携会社発見
        public const int        TYPE_FANLETTER_EVENT = 56;      //!< ファンレターイベント
	    public const int		TYPE_CHANGE_RHYTHM	= 57;		//!< リズムコマンド実行後
        public const int        TYPE_BRINGING       = 58;       //!< 待機してるｱｼｽﾀﾝﾄ
        public const int        TYPE_EVALUATION     = 59;       //!< 採点結果
        public const int        TYPE_AUTO_DENIAL    = 60;       //!< 複数否認
        public const int        TYPE_CONFIDENCE_CHANGE = 61;     //!< 自信変動
        public const int        TYPE_RECIEVE_SERIAL = 62;       //!< 連載決定
        public const int        TYPE_FIRST_STAGE_THEME = 63;     //!< 新しいｽﾃｰｼﾞ、ﾃｰﾏ単体
        public const int        TYPE_GENERAL_REPORT  = 64;      //!< 総合報告
        public const int        TYPE_CIRCULATION     = 65;      //!< 発行部数報告
        public const int        TYPE_DELIVERY     = 66;          //!< 配本報告
        public const int        TYPE_AWARD_RACE   = 67;          //!< 漫画賞ｼｰｽﾞﾝ開始
        public const int        TYPE_PROBLEM_TRANS  = 68;       //!< 訓練トランザクション
        public const int        TYPE_GO_OUT_HOME_DEBUG  = 69;   //!< 取材帰宅デバッグ
        public const int        TYPE_KNOW_EVENT_DEBUG  = 70;   //!< 取材イベントデバッグ

        /// <summary>
        /// This is the only negative constant in the class, so it cannot equal any of the
        /// zero-based ids and step numbers declared here.
        /// </summary>
        public const int        TALK_CHAR_HITUJI = -1;

        /// <summary>
        /// Event kinds are numbered 0 to 6 with no gaps. Adding a kind at 7 keeps the existing
        /// numbers unchanged.
        /// </summary>
        public const int        EVENT_TYPE_HAPPY    = 0;
        public const int        EVENT_TYPE_SAD      = 1;
        public const int        EVENT_TYPE_PAY      = 2;
        public const int        EVENT_TYPE_GET_TITLE= 3;
        public const int        EVENT_TYPE_RANK_UP  = 4;    // ランクUpイベント
        public const int        EVENT_TYPE_OBJ_LV_UP=5;     // オブジェクトレベルUpイベント
        public const int        EVENT_TYPE_NORMAL   = 6;    // 普通のイベント

	    /// <summary>
	    /// The event and news window (236 × 218) is larger than the dialog (230 × 132), so any code
	    /// sized for one does not fit the other.
	    /// </summary>
	    public const int		DISP_WINDOW_WITDH	= 236;		//!< ニュース、イベント遷移画面幅
	    public const int		DISP_WINDOW_HEIGHT	= 218;		//!< 遷移画面高さ
	    public const int		DISP_DIALOG_WITDH 	= 230;		//!< ダイアログ画面幅
	    public const int		DISP_DIALOG_HEIGHT 	= 132;		//!< ダイアログ画面高さ
	    /// <summary>
	    /// The box offsets and widths add up exactly: 8 + 218 = 226, which equals
	    /// DISP_SCROLL_BAR_X, so the scroll bar starts at the box's right edge and has 236 − 226 =
	    /// 10 pixels of the window width. Changing the offset or the size without moving
	    /// DISP_SCROLL_BAR_X makes the bar overlap the box or leaves a gap.
	    /// </summary>
	    public const int		DISP_WND_BOX_OFSX 	= 8;		//!< 青枠インデント
	    public const int		DISP_WND_BOX_SIZE 	= 218;		//!< 青枠幅
	    /// <summary>
	    /// In the dialog the box is centred: 10 + 210 = 220, leaving 230 − 220 = 10 on the right to
	    /// match the 10 on the left.
	    /// </summary>
	    public const int		DISP_DLG_BOX_OFSX 	= 10;		//!< 青枠インデント
	    public const int		DISP_DLG_BOX_SIZE 	= 210;		//!< 青枠幅
        public const int        DISP_SCROLL_BAR_X   = 226;      //!< スクロールバー位置
        /// <summary>
        /// The right page arrow lands at 20 + 186 = 206, so the two arrows sit symmetrically inside
        /// the 226-pixel area to the left of the scroll bar only while both numbers are kept
        /// together.
        /// </summary>
        public const int        DISP_PAGE_ARRORW_LEFT   = 20;   //!< ページ選択矢印左位置
        public const int        DISP_PAGE_ARRORW_SPACE  = 186;  //!< ページ選択矢印間隔
        public const int        DISP_PAGE_ARRORW_TOP    = 5;    //!< ページ選択矢印上位置
	    /// <summary>
	    /// There are two row pitches for choices, 14 and 17. The general one is 3 pixels taller, so
	    /// a list laid out with one pitch drifts 3 pixels per row if drawn with the other.
	    /// </summary>
	    public const int		DISP_BTN_SPACE	= 14;		//!< 選択肢間隔
        public const int        DISP_BTN_SPACE_GNERAL = 17;    //!< ジェネラル選択肢間隔
	
	    //ニュースタイプ定義
	    private const int		NEWS_TYPE_NEWS	= 0;			//!< ニュース
        private const int       NEWS_TYPE_FANLETTER = 1;         //!< ファンレター

	    //ダイアログタイプ定義
	    public const int		DIALOG_TYPE_OK	= 0;			//!< ダイアログタイプ＝OK
        public const int		DIALOG_TYPE_YES_NO= 1;			//!< ダイアログタイプ＝Yes/No
        public const int        DIALOG_TYPE_EX_YES_NO = 2;      //!< 特殊Yes/No
	
	    //呼び出しメニューID定義
	    public const int		CALL_MENU_CREATE		= 0;	//!< マンガ創作
        public const int        CALL_MENU_GOING_OUT     = 1;    //!< 取材
        public const int        CALL_MENU_EMPLOY        = 2;    //!< アシスタント
        public const int        CALL_MENU_INFO          = 3;    //!< 情報
        public const int        CALL_MENU_SYSTEM        = 4;    //!< システム
        public const int        CALL_MENU_INTERVIEW     = 5;    //!< 取材する
        public const int        CALL_MENU_JOB           = 6;    //!< バイトする
        public const int        CALL_MENU_TRAINING      = 7;    //!< 修行する
        public const int        CALL_MENU_EDUCATE       = 8;    //!< 教育する
        public const int        CALL_MENU_ADOPT         = 9;    //!< 採用する
        public const int        CALL_MENU_DISCHARGE     = 10;   //!< 解雇する
        public const int        CALL_MENU_ITEM          = 11;   //!< アイテム一覧
        public const int        CALL_MENU_SCHEDULE      = 12;   //!< スケジュール
        public const int        CALL_MENU_PROFILE       = 13;   //!< プロフィール
        public const int        CALL_MENU_WORKS         = 14;   //!< 作品
        public const int        CALL_MENU_PRIZE         = 15;   //!< 賞
        public const int        CALL_MENU_NETRANK       = 16;   //!< ランキング
        public const int        CALL_MENU_SYSTEM_SAVE   = 17;   //!< セーブ
        public const int        CALL_MENU_SYSTEM_SETTING= 18;   //!< 設定
        public const int        CALL_MENU_SYSTEM_HELP   = 19;   //!< ヘルプ
        public const int        CALL_MENU_APPLI_END     = 20;   //!< ゲーム終了
        public const int        CALL_MENU_PROBLEM       = 21;   //!< 集中出力
        public const int        CALL_MENU_PROBLEM_GROW  = 22;   //!< 修行
        public const int        CALL_MENU_PROBLEM_BUY   = 23;   //!< 買い物
        public const int        CALL_MENU_COMPANY       = 24;   //!< 出版社
        public const int        CALL_MENU_RANKING       = 25;   //!< ランキング

	    //メインメニュー画面の項目定義
	    public const int		SYSTEM_MENU_SAVE	= 0;		//!< セーブ
	    public const int		SYSTEM_MENU_SETTING	= 1;		//!< 設定
	    public const int		SYSTEM_MENU_HELP	= 2;		//!< ヘルプ
	    public const int		SYSTEM_MENU_NETRANK = 3;		//!< ネットランク
	    public const int		SYSTEM_MENU_GAMEEND = 4;		//!< ゲーム終了
        public const int        SYSTEM_MENU_GO_SITE = 5;       //!< サイト

	    //設定画面の項目定義（描画関連）
	    private const int		SETTING_DRAW_QUALITY = 0;		//!< 描画品質
	    private const int		SETTING_SPEED		= 1;		//!< ゲーム速度
	    private const int		SETTING_BGM_VOLUME 	= 2;		//!< BGM
	    private const int		SETTING_SE_VOLUME	= 3;		//!< SE
        private const int       SETTING_END         = 4;

	    //ヘルプ項目定義
	    private const int		HELP_SELECT		    = 0;		//!< 選択
	    private const int		HELP_ITEM_SELECT   	= 1;		//!< 選択２ 

	    //オブジェクト選択時のフォーカス 
	    public const int		SELECT_COMMAND_PLAYER	= 0;		//!< プレイヤー
	    public const int		SELECT_COMMAND_OBJECT	= 1;		//!< オブジェクト
        public const int        SELECT_COMMAND_EX_OBJECT = 2;    //!< 特殊オブジェクト

        // 選択肢前のワード定義
        private const int       C_RHYTHM_HARD       = 0;        // 速描き
        private const int       C_RHYTHM_NORMAL     = 1;        // ふつう描き
        private const int       C_RHYTHM_SLOW       = 2;        // じっくり描き
        private const int       C_RHYTHM_REST       = 3;        // 休憩する
        private const int       C_SET_OBJECT        = 4;        // 部屋につける
        private const int       C_WATCH_OBJ         = 5;        // 注目する
        private const int       C_RELEASE_WATCH_OBJ = 6;        // 注目解除
        private const int       C_ITEM_INFO         = 7;        // 持ち込もの解放
        private const int       C_USE_ITEM          = 8;        // アイテムを使う
        private const int       C_LEVEL_UP          = 9;        // レベルを上げる

        //ポップアップメッセージ
        public const int        POPUP_TYPE_NORMAL   = 0;
        public const int        POPUP_TYPE_RHYTHM   = 1;
        public const int        POPUP_MODE_NORMAL   = 0;
        public const int        POPUP_MODE_EVENT    = 1;

        //問題選択
        private const int       PROBLEM_SELECT      = 0;
        private const int       PROBLEM_DECIDE      = 1;
        private const int       PROBLEM_ADD_ROOM    = 3;
        private const int       PROBLEM_GROW_ASSI   = 4;
        private const int       PROBLEM_GET_EX      = 5;
        private const int       PROBLEM_SCROOL_MAX  = 3;

        //部屋追加
        private const int       ADD_ROOM_SELECT     = 0;    // どの部屋を追加するか
        private const int       ADD_ROOM_CHECK      = 1;    // 購入確認
        private const int       ADD_ROOM_TALK       = 2;    // どんな部屋か
        private const int       ADD_ROOM_BLACK_OUT  = 3;    // 黒くなっていく
        private const int       ADD_ROOM_WHITE_OUT  = 4;    // 部屋が出来ていく
        private const int       ADD_ROOM_AFTER_TALK = 5;    // 部屋についてのトーク

        //ｱｼｽﾀﾝﾄ現況
        private const int       ADD_ASSISTANT_APPLY = 0;    // の求人
        private const int       ADD_ASSISTANT_SELECT= 1;    // 求人選択
        private const int       ADD_ASSISTANT_CHECK = 2;    // 採用決定
        private const int       ADD_ASSISTANT_ZERO  = 3;    // 希望者ゼロ

        // ｱｼｽﾀﾝﾄ解雇
        private const int       DISMISS_ASSI_NUM_ZERO  = 0; // 解雇対象ゼロ
        private const int       DISMISS_ASSI_SELECT    = 1; // 対象選択
        private const int       DISMISS_ASSI_DECIDE    = 2; // 対象確認

        //作品創作終了
        private const int       WRITING_COMP_CHECK          = 0;    //パラメータチェック
        private const int       WRITING_COMP_PARAM          = 1;    //表示
        private const int       WRITING_COMP_NAME_INPUT     = 2;    //タイトル入力
        private const int       WRITING_COMP_DESTINE_SELECT = 3;    //持ち込み先選択
        private const int       WRITING_COMP_APPLY_SELECT   = 4;    //出版社選択の場合
        private const int       WRITING_COMP_CARRY          = 5;    //持ち込みCG
        private const int       WRITING_COMP_STOCK          = 6;    //ストックされる場合
        private const int       WRITING_COMP_SELECT_PUBLISH = 7;    //出版社選択
        private const int       WRITING_COMP_APPLY          = 8;    //提携会社発送

        //成長
        private const int       GROW_UP_COUNT_MAX   = 80;
        private const int       GROW_UP_SUB_RATE    = 0;
        private const int       GROW_UP_SUB_TYPE    = 1;
        private const int       GROW_UP_SUB_POINT1  = 2;
        private const int       GROW_UP_SUB_POINT2  = 3;
        private const int       GROW_UP_SUB_ID      = 4;
        private const int       GROW_UP_SUB_TYPE_STAGE  = 0;
        private const int       GROW_UP_SUB_TYPE_THEME  = 1;

        //--- 創作開始 
        private const int       CREATE_START_SELECT = 0;        // ステージ、ﾃｰﾏ、知識を選んで創作
        private const int       CREATE_START_SETTING= 1;        // 設定
        private const int       CREATE_START_THEME  = 2;        // ﾃｰﾏ
        private const int       CREATE_START_STAGE  = 3;        // ｽﾃｰｼﾞ
        private const int       CREATE_START_KNOW   = 4;        // 知識
        private const int       CREATE_START_DECIDE = 5;        // 決定
        private const int       CREATE_STATE_DIALOG = 6;        // 人数変更確認 2016.9.1 追加

        /// <summary>
        /// Creation modes and return codes are separate small sets that overlap in value with the
        /// steps above, so they need their own fields to hold them.
        /// </summary>
        private const int       CREATE_MODE_NORMAL = 0;         // 通常
        private const int       CREATE_MODE_SELIAL = 1;         // 連載
        private const int       CREATE_MODE_ADD_KNOW = 2;       // イベント起因

        private const int       CREATE_RETURN_RETURN = 0;
        private const int       CREATE_RETURN_CREATE = 1;      // 創作

        //--- ビックイベント
        private const int       BIG_EVENT_MOVE_MAN = 0;     // 人間が動くイベント
        private const int       BIG_EVENT_END_TALK = 1;     // 終わり
        public const int        BIG_EVENT_TYPE_COMIC = 0;   // コミック
        public const int        BIG_EVENT_TYPE_MOVIE = 1;   // ムービー

        //--- オブジェクト選択
        private const int       SELECT_OBJ_SELECT   = 0;    // 普通の選択
        private const int       SELECT_OBJ_NUM_BLINK = 1;   // 数値点滅
        private const int       SELECT_OBJ_CHECK    = 2;    // 確認
        private const int       SELECT_OBJ_MAX      = 5;    // 最大値選択数

        //--- 詳細情報
        private const int       DETAILS_ZERO     = 0;   // 0 です
        private const int       DETAILS_SELECT   = 1;   // ﾌｫｰｶｽしてる作品

        //--- タイトル
        private const int       TITLE_SELECT_PLAYER = 0;        // はじめから、つづきから，あきらめる
        private const int       TITEL_CREATE_PLAYER = 1;        // 新規作成
        private const int       TITLE_SELECT_MONTH  = 2;     // 誕生月
        private const int       TITLE_SELECT_DAY    = 3;     // 誕生日
        private const int       TITLE_SELECT_GENDER = 4;     // 性別
        private const int       TITLE_SELECT_IMG    = 5;     // 画像選択
        private const int       TITLE_SELECT_ROAD   = 6;     // 道選択
        private const int       TITLE_SELECT_MOVE_DATA = 7;     // データ引継ぎ選択
        //--- ニューゲーム
        public const int        TITLE_SELECT_TYPE_RETURN = 0;      // モドル
        public const int        TITLE_SELECT_TYPE_NEW_GAME = 1;      // ニューゲーム
        //--- タイトル
        public const int        TITLE_MODE_NORMAL       = 0;
        public const int        TITLE_MODE_ENDING       = 1;

        //--- 企画書
        private const int       PLAN_PRO_DECIDE     = 0;    // 企画の説明表示
        private const int       PLAN_PRO_SELECT     = 1;    // 企画の選択

        // 取材した帰ってきたとき
        private const int       GO_OUT_HOME_SELECT_PLACE    = 0;
        private const int       GO_OUT_HOME_EXE             = 1;
        private const int       GO_OUT_RESULT_ANIM          = 2;
        private const int       GO_OUT_AGAIN                = 3;
        private const int       GO_OUT_END                  = 4;

        // 行動内容
        private const int       GO_OUT_EXE_TYPE_MONEY      = 0;     // お金
        private const int       GO_OUT_EXE_TYPE_STAMINA    = 1;     // 体力
        private const int       GO_OUT_EXE_TYPE_KNOW       = 2;     // 知識
        private const int       GO_OUT_EXE_TYPE_STAGE      = 3;     // ステージ
        private const int       GO_OUT_EXE_TYPE_THEME      = 4;     // テーマ

        //--- 修行
        private const int       GROW_ASSI_NUM_ZERO         = 0;     //  アシスタントの数がゼロ
        private const int       GROW_ASSI_SELECT           = 1;     //  選択処理

        // アイテム使用時
        private const int       USE_ITEM_SELECT = 0;
        private const int       USE_ITEM_DELETE = 1;
        public const int        USE_ITEM_MODE_NONE = 0;
        public const int        USE_ITEM_MODE_RESCUE = 1;
        public const int        USE_ITEM_MODE_ADD_KNOW = 2;

        //--- ｱｲﾃﾑ選択後ﾊﾟﾗﾒｰﾀ上昇
        private const int       PARAM_UP_BLINK      = 0;        // 上昇したﾊﾟﾗﾒｰﾀを点滅
        private const int       PARAM_UP_CHECK      = 1;        // 確認

        //--- 依頼
        private const int       REQUEST_TALK        = 0;
        private const int       REQUEST_SELECT      = 1;
        private const int       REQUEST_END_TALK    = 2;

        //--- ﾃﾞｯﾄﾞﾗｲﾝ
        private const int       DEAD_LINE_TALK       = 0;
        private const int       DEAD_LINE_SELECT     = 1;
        private const int       DEAD_LINE_STOCK_SELECT     = 2;
        private const int       DEAD_LINE_PREASE_TALK = 3;
        private const int       DEAD_LINE_DELAY      = 4;
        private const int       DEAD_LINE_DONT_PASS  = 5;

        //--- 単発掲載結果
        private const int       READ_ONE_RESULT_TALK    = 0;
        private const int       READ_ONE_RESULT_BONUS   = 1;

        // 移動メッセージ
        private const int       MOVE_PRO_TALK      = 0;     // 現在の表示
        private const int       MOVE_PRO_BLACK_OUT = 1;     // 画面を暗くしていく
        private const int       MOVE_PRO_WHITE_OUT = 2;     // 画面を明るくしていく
        private const int       MOVE_PRO_AFTER_TALK= 3;     // 移動後のしゃべり

        //--- 次回予告
        private const int       NEXT_SERIAL_FINAL_TALK  = 0;
        private const int       NEXT_SERIAL_SELECT      = 1;
        private const int       NEXT_SERIAL_CREATE      = 2;
        private const int       NEXT_SERIAL_REST        = 3;        // 休む時
        private const int       NEXT_SERIAL_END         = 4;

        //--- 企画実行中
        private const int       EXE_PLAN_START       = 0;    // 開始
        private const int       EXE_PLAN_COUNT       = 1;    // ｶｳﾝﾄｱｯﾌﾟ中
        private const int       EXE_PLAN_ALPHA_END   = 2;    // 透明になっていく
        private const int       EXE_PLAN_TALK        = 3;    // 終了ﾄｰｸ

        //--- 新しい発掘
        private const int       NEW_FIND_ZERO           = 0;    // 内容がない
        private const int       NEW_FIND_CHECK          = 1;    // 内容確認

        //--- 連載限定ｲﾍﾞﾝﾄ
        private const int       SERIAL_EVENT_WINDOW_PRO = 0;        // ｳｨﾝﾄﾞｳ出てくる
        private const int       SERIAL_EVENT_EVANSION_EFFECT = 1;   // 回避成功ｴﾌｪｸﾄ
        private const int       SERIAL_EVENT_NORMAL_EFFECT = 2;     // 通常の作品の処理
        private const int       SERIAL_EVENT_EFFECT_WINDOW = 3; 

        //--- ファンレターイベント
        private const int       FANLETTER_EVENT_WINDOW_PRO = 0;        // ｳｨﾝﾄﾞｳ出てくる
        private const int       FANLETTER_EVENT_NORMAL_EFFECT = 1;     // 通常の作品の処理
        private const int       FANLETTER_EVENT_EFFECT_WINDOW = 2;     

        private const int        FIND_ASSI_CHECK = 0;        // ﾊﾟﾗﾒｰﾀのﾁｪｯｸ
        private const int        FIND_ASSI_PARAM = 1;        // 得た得点表示

        /// <summary>
        /// The public kinds (0 to 2) and the private steps below (0 to 3) reuse the same numbers,
        /// so a getStateType_ value must never be compared with the step constants.
        /// </summary>
        public const int        GET_STATE_TYPE_PLAN = 0;    // 企画
        public const int        GET_STATE_TYPE_THEME = 1;   // ﾃｰﾏ
        public const int        GET_STATE_TYPE_STAGE = 2;   // ｽﾃｰｼﾞ

        private const int        GET_STATE_BONUS  = 0;       // ﾎﾞｰﾅｽ、罰表示
        private const int        GET_STATE_CHECK_BONUS = 1;  // ﾈｰﾑ効果ﾎﾞｰﾅｽ
        private const int        GET_STATE_SELECT = 2;       // 選択
        private const int        GET_STATE_DECIDE = 3;       // 確認

        //--- 取材知識
        private const int       KNOW_EVENT_STEP_1           = 0;
        private const int       KNOW_EVENT_STEP_2           = 1;

        //--- 信頼
        public const int         CONFIDENCE_UP               = 1;        // 上がった
        public const int         CONFIDENCE_DOWN             = 2;        // 下がった

        //--- 初めてのテーマ
        public const int         FIRST_TYPE_STAGE            = 1;        // 初めてのｽﾃｰｼﾞ
        public const int         FIRST_TYPE_THEME            = 2;        // 初めてのﾃｰﾏ

        //--- 報告
        public const int         REPORT_TYPE_KNOW_MAX = 1;      // 知識最大報告
        public const int         REPORT_TYPE_USE_KNOW_MAX = 2;      // 使用知識最大報告
        public const int         REPORT_TYPE_PLAN_UP = 3;      // 企画UP報告

        //--- ｱｼｽﾀﾝﾄ雇用
        private const int        DRAW_ASSI_MODE_ADOPT   = 0;        // ｱｼｽﾀﾝﾄ採用
        private const int        DRAW_ASSI_MODE_DISMISS = 1;        // ｱｼｽﾀﾝﾄ解雇
        private const int        DRAW_ASSI_MODE_GROW    = 2;        // ｱｼｽﾀﾝﾄ修行
        private const int        DRAW_ASSI_MODE_FIND    = 3;        // ｱｼｽﾀﾝﾄ発掘

        //--- 作品状態一覧表
        private const int        COMIC_STATE_TYPE_VIEW = 0;     // 一覧表
        private const int        COMIC_STATE_TYPE_SEND = 1;     // 発行部数

        //--- ﾌｫｰｶｽ定義
        private const int        FOCUS_UD = 0;                  // 上下ﾌｫｰｶｽ
        private const int        FOCUS_LR = 1;                  // 左右ﾌｫｰｶｽ

        //--- 装飾定義
        public const int          MARK_LV = 0;                   // レベル表記
        public const int          MARK_FIRST = 1;                // Firstマーク
        public const int          MARK_LIGHT = 2;                // 枚数光
        public const int          MARK_EXC = 3;                  // 正方形集中光

        /// <summary>
        /// Static, so one list is created when the type is initialised and shared by every
        /// EventWindow; anything added stays visible to later windows until it is removed.
        /// </summary>
        private static java.util.Vector<sEvTouchPoint>	evTouchList_ = new java.util.Vector<sEvTouchPoint>();

        /// <summary>
        /// Both are fetched through GetInstance in the constructor, so each window keeps the
        /// references that were current when it was built.
        /// </summary>
        private bririlin.unity.ui.Canvas		gc_;
        private main.AppData				ap_;

        /// <summary>
        /// Both flags start at 0x01 in every new window. drawEnd_ is also printed by ToString,
        /// which helps when tracing a window's state.
        /// </summary>
        private byte				processEnd_ = 0x01;		//!< プロセス終了
        private byte				drawEnd_ = 0x01;		//!< 描画終了
        /// <summary>
        /// Set once by the constructor and never changed in this class, so a window's type is fixed
        /// for its lifetime.
        /// </summary>
        private int					winType_;				//!< ウィンドウタイプ
        private int					winExeNum_;				//!< アクション番号
        /// <summary>
        /// Allocated only when the constructor gets a focusNum greater than 0; with 0 it stays
        /// null, and indexing it throws NullReferenceException.
        /// </summary>
        private int[]				winFocus_;				//!< フォーカス
        private int                 scrollFocus_;       // ｽｸﾛｰﾙﾌｫｰｶｽ
        /// <summary>
        /// Public and taken from the constructor's after argument, so outside code can read and
        /// change which action follows when the window closes.
        /// </summary>
        public  int					afterExeNum;				//!< 終了アクション番号
        /// <summary>
        /// A second EventWindow held by this one, which lets a dialog sit on top of any screen;
        /// that dialog can hold its own dialog_ in turn.
        /// </summary>
        public EventWindow			dialog_;				//!< 更にダイアログを書く場合

    //--- ウィンドウ処理関わるもの ---

	    //--- 汎用ｶｳﾝﾀｰ
        private mySystem.lib.counter.Counter winBlinkCount_;

	    /// <summary>
	    /// Public, and set to true by the constructor, so each new window begins by asking for its
	    /// background to be refreshed.
	    /// </summary>
	    public bool						refreshBackImgFlag_;	//!< 背景画像更新フラグ

	    private Comic 						winCom_;		//!< 取材で出来たマンガデータ	
	    private script.Publisher 			winPub_;		//!< 出版社

    //--- ニュース関連 ---
	    private int     						growUpHoldCount_;
        /// <summary>
        /// A jagged object array; the element types are not fixed, so readers must cast each entry.
        /// </summary>
        private object[][]						obj_list;

        //--- ﾃｷｽﾄﾃﾞｰﾀ ---
        private MyString[] 						talkStr_;     //!< 表示文字列データ
        private bririlin.unity.ui.TextLayout[]     textLays_;      //!< 表示文字列データ
        /// <summary>
        /// Null until a talk screen creates the counter, so code for other window types must not
        /// assume it exists.
        /// </summary>
        private Counter 			            talkCharCount_ = null;    //!< 表示文字数カウンター
        private int 							talkHeadID_ = 0;//!< 主人公顔ID
        private int 							talkBodyID_ = 0;//!< 主人公体ID
        private string 				            talkCharName_ = string.Empty;   //!< 相手の名前

    //--- イベント関連 ---
        private string[]				        eventText_;  		//!< 表示文字列データ
        private int     				        eventType;			//!< 収入か、支出か 
        /// <summary>
        /// Starts at −1 rather than 0, which keeps "no title chosen" apart from an id of 0.
        /// </summary>
        private int 							eventTitleID_ = -1;	//!< 作品タイトルID
        private Counter						    eventAnimCount_ = null;   //!< アニメカウンター
        private bool 							eventSeCheck_;      //!< SEを鳴らす位置ならTRUE 2016.9.13 追加
        public  int 							eventOpenPanelType = 0;  //!<　開くパネルをイベントが設定する
        /// <summary>
        /// Public and starting at 0; the field note says the amount is paid by outside code, so
        /// this window only records it.
        /// </summary>
        public  int                             eventPayPrice_ = 0;     //!< イベント発生による支出（メインで払う）
        public  int 							eventLvUpObjType_;   //!< レベルが上がったオブジェクトのタイプ
        public  int 							eventLvUpObjDefType_;   //!< レベルが上がったオブジェクトのデフタイプ
        private int                             eventSeID_;    //!< 出したいSEのID

    //--- ニュース ---
        private string						    newsHeadLine_ = string.Empty;    //!< 見出し
        private string[][]						newsText_;          //!< 文 
            private int							newsAttribute_;     //!< ニュースの属性

    //--- ダイアログ ---
        private string[]				        dialogText_;   	//!< 表示文字列データ
        private int             				dialogType_;		//!< ダイアログの種類
        public  int                             dialogPay_;          //!< 実際にかかるお金(INT_フレームで使用)
        public  int                             dialogEvId_;         //!< 実際になったイベントID(INT_フレームで使用)
        /// <summary>
        /// Starts at 1, not at the default 0.
        /// </summary>
        public  int                             dialogPushState = 1; //!< 選択肢が押されたか
 
        //--- メインメニュー ---
        private string[]				        menuMainList;       //!< メニューﾘｽﾄ
        private string[]				        subMenuList;        //!< 濃い メニューﾘｽﾄ
        private java.util.Vector 						    menuExeList;   	//!< 実行する
        /// <summary>
        /// Created per instance by its field initialiser, so every window, whatever its type,
        /// carries one.
        /// </summary>
        private Counter		                    blinkCount_ = new Counter(6);    //!< 点滅用カウンター
        private int							    menuOpenTime_;      //!< 濃い ｶｳﾝﾄ
        private int							    subMenuOpenTime_;   //!< 濃い ｶｳﾝﾄ

        //--- システムメニュー ---
        private int							    systemMenuType_;    //!< ｼｽﾃﾑﾒﾆｭｰﾀｲﾌﾟ
        /// <summary>
        /// Public and null until set.
        /// </summary>
        public  NetRank.RankSample			    netRank_ = null;    //!< ﾈｯﾄﾗﾝｸ用ｸﾗｽ

        //--- アシスタント個別 ---
	    private objects.Human					assiState_;     // アシスタント
	    private bool				            firstRefresh_;  // 初期描写

        //--- デバック関連 ---
        private int debugFocus_;                    //!< ピント
        private int debugPageFocus_;                //!< ページピント
        private string[]		                debugStr_; //!< 表示するﾃﾞﾊﾞｯｸ文字列

        //--- ヘルプ ---
        private Vector2D					    helpFocus_;     // フォーカス
        private int							    helpItemFocus_; // 項目フォーカス

        private string[][]					    helpTxt_;       // ヘルプ内容

        //--- 製作者ﾌﾟﾛﾐﾈﾝﾄ ---
        internal int            aboutFrame_;

        //--- オブジェクト選択画面 ---
        private objects.Human commandHuman_;        //!< コマンド実行するヒューマン
        private objects.RoomObject selectObj_;        //!< 選択してるオブジェクト
        private int						selectWindowOpenCount_;//!< コマンド展開時間
        private int[]						selectCommandList_;//!< 表示するコマンドのリスト
        private Vector2D						selectCommandPos_;	//!< コマンドパネル位置	

        //--- ポップアップメッセージ ---
        private MyString     					    messageStr_ = null;	//!< 表示するﾒｯｾｰｼﾞ
        private Vector2D						    popupPos_;          //!< 位置
        private int							    popupStopWait_;     //!< ポップアップカウンター
        private int		                        popupHeadID_;       //!< 主人公顔ID
        private int		                        popupBodyID_;       //!< 主人公体ID
        private int     						    popupMode_;         //!< ノーマル、描き画像に合わせて表示
        public  int 							popupType_;      //!< 表示文字列の意味

        //--- 問題トラブル表示 ---
        private int[]						    problemFocus_;  // フォーカス
        private int[]						    problemWorkFocus_;// プロブフォーカス
        private java.util.Vector[]					    problemList_;   // 問題リスト
        public  int[]                           problemNewWait_;// 着信待ち

        // 部屋追加
        private int[]						    addRoomList_;   //!< 部屋リスト
        private Vector2D						    addRoomPos_;    //!< 位置
        private objects.Room					    addTmpRoom_; 	//!< 部屋
        private int                             addRoomFlag_;   //!< フラグ
        private int                             addRoomBlackCount_; //!< 黒くカウンター
        private int[]						    addRoomPrice_;  //!< かかるお金

        //--- アシスタント現況 ---
        private java.util.Vector 					    addAssiList_;   // 勧誘希望者
        private int                             addAssCount_;   // 人間カウンター

        //--- アシスタント解雇 ---
        private java.util.Vector 						    dismissAssi_;   // 解雇アシスタント

        //--- 作品創作終了 ---
        private int                             writingCompParamCheckFocus_;  // ﾊﾟﾗﾒｰﾀ確認用フォーカス
        private panel.MainPanel                 comicNamePanel_; // 作品のタイトル決め用パネル
        private MyString                        writingCompWord_ = null; // 作品名を決めるための文字
        private int                             writingCompPublishIndex_;    // 持ち込み先
        private int                             writingCompFlyingPos_;       // 作品位置
        private Comic                           writingCompStockComic_;    // ｽﾄｯｸ作品
        private java.util.Vector					            openPublisherList_;  // 持ち込み先一覧
        private int                             selectPubMode_;             // 出版社選択の方法
        /// <summary>
        /// Unlike the other modes, these two are instance fields rather than const, with values 0
        /// and 1, and they pair with selectPubMode_.
        /// </summary>
        private int                             SELECT_PUBLISHER_MAIN = 0;
        private int                             SELECT_PUBLISHER_DENIAL = 1;

        //--- レベルｱｯﾌﾟ ---
        private int                             growUpStepCount_;
        private script.ProblemData              growUpData_;
        private objects.Room                     growUpRoom_;
        private Counter                         growUpBlinkCount_;
        private objects.ObjectBase.BALLOON                      growUpBalloonType_;
        private int[]                           growUpPoint_;
        private int[]                           growUpPointPos_;
        private java.util.Vector 						        growUpStar_;
        private int                             growUpAssiIndex_;
        private Counter	                        growUpCount_;
        private int[]				            growSubScriptData_; // 副次データ
        private int                             growSubScriptPoint_;// 副次得点
        private int                             growSubScriptOldDispPoint_;
        private int                             growSubScriptFrame_;// フレーム
        private bool				            growSuperUp_;       // 超上がるフラグ

        //--- 創作開始 ---
        private Vector2D						createStartThemeFocus_;	//!< ﾃｰﾏフォーカス位置
        private Vector2D						createStartStageFocus_;	//!< ｽﾃｰｼﾞフォーカス位置
        private Vector2D						createStartKnowFocus_;	//!< 知識フォーカス位置
        private int[]						createSettingList_; //!< 設定変更リスト
        private java.util.Vector					createThemeList_;   //!< ﾃｰﾏリスト
        private java.util.Vector					createStageList_;   //!< ｽﾃｰｼﾞﾃｰﾏリスト
        private Comic createComic;                       //!< マンガデータ
        private Vector2D					createStartTmpFocus_;//!< Select前ﾌｫｰｶｽ
        private int createMode_;                        //!< 創作モード
        private int createReturnState_;                 //!< 人数変更から戻るとき 2016.9.1 追加
        private int addKnowPoint_;				        //!< 知識追加する

        //--- 作品タイトル自動更新するか?
        private bool						    editComicName_; //!< 作品タイトル自動更新間隔

        //--- 人間アニメ試し ---
        private int                             debugHumanAnimeFocus_;      //!< フォーカス
        private int                             debugHumanAnimeHeadID_;     //!< 頭ID
        private int                             debugHumanAnimeBodyID_;     //!< 体ID
        private Counter[]                       debugHumanAnime_;           //!< アニメカウンター
        private Vector2D                        debugHumanAnimeScroll_;     //!< スクロール

        //--- ビック・人的トラブル ---
        private int							bigEventNextWait_;      //!< 次のｳｲﾝﾄﾞｳを出す前の待ち時間
        private int							bigEventWindowType_;    //!< イベントタイトル表示用枠
        private java.util.Vector						bigEventHumans_;    //!< ｲﾍﾞﾝﾄで使う人たち
        private bool						bigEventBgmFlag_;       //!< マンガビックイベントBGMかどうか
        private int 						bigEventSubRate_;       //!< ﾍﾞｰｽｶﾗｰのｻﾌﾞﾚｰﾄ
        private int							bigEventSaleAddWait_;   //!< 上昇率を増加させる時のWait
        private int							bigEventEndWait_;   //!< 終わりのWait
        private int							bigEventHumanWait_; //!< 移動を開始する前の待ち時間
        private long 						bigEventMovieCount_; //!< 開始からどのぐらい時間が経ってるか
        private long 						    bigEventMovieHumanNum_; //!< カウントに応じて、人間が移動してくる
        private int							bigEventMovieColWait_;  //!< 文字数に応じてWaitを変更する
        private long 						    bigEventMovieSubRate_;      //!< 漫画ｳｨﾝﾄﾞｳに出す副の人物の出すレート
        private int							bigEventMovieWaitCount_;      //!< 時間によって、終了させるためのカウンター

        //--- オブジェクト選択 ---
        private objects.RoomObject 				roomObj_;   //!< 部屋の持ってる情報
        private script.ObjectData 				objData_;   //!< オブジェクトのﾃﾞｰﾀ
        private string				            orgObjName_;//!< オブジェクトの作者の名前
        private int							    selectObjDefType_;  //!< オブジェクトのタイプ
        private int							    selectObjWorkFocus_;//!< ﾌｫｰｶｽ
        private int[]						    selectObjList_;     //!< 選択値のリスト数値用
        private int[]						    selectObjTmpPoint_; //!< 上昇予定値
        private int[]						    selectObjPointPos_; //!< 表示用位置

        //--- プロフィール ---
        private java.util.Vector						    profilePlanList_;   //!< 企画リスト

        //--- 作品詳細 ---
        private Vector2D						        detailsFocus_;  //!< ページフォーカス
        private java.util.Vector						        detailsComicList_;//!< 作品

        //--- タイトル ---
        public  int							            titleSelectType_; //!< 選択したモード 
        public string                                       newGameFamilyName_; //!< 名前
        public string                                       newGameName_; //!< 名前
        /// <summary>
        /// Defaults shown on the new-game screen until the player changes them: month 4, day 1.
        /// </summary>
        public int							                newGameBirthMonth_ = 4; //!< 誕生日
        public int							                newGameBirthDay_ = 1; //!< 誕生日
        public int							                newGameGender_; //!< 性別
        public int							                newGameImgType_; //!< 画像
        private int                             newGameDataSelect_;  //!< 新規作成かデータ選択か
        public  int                             newGameRoadSelectFocus_; //!< 道フォーカス
        private Vector2D						    titlereReSize_; //!< 変形
        private int							    titleMode_; //!< モード
        private int							    titleEndingFocus_;  //!< ｴﾝﾃﾞｨﾝｸﾞﾌｫｰｶｽ
        private int							    titleHeadID_;   //!< ｴﾝﾃﾞｨﾝｸﾞ主人公頭

        //--- ビック・ニュース２ ---
        private int                             nextGameSelect_;    //!< 次の行動を選ぶとき
        public  bool						    nextGameFlag_;  //!< 企画途中で作品完成した場合

        //--- 企画書 ---
        private java.util.Vector						    openPlanList_;  //!< 利用可能企画
        private Comic					    planComic_; //!< 企画創作データ
        private int							    planSetSize_;	//!< PlanFocusList作る最大サイズ
        private int[]						    planFocus_; //!< 企画フォーカス
        private int							    planSize_;  //!< 企画数

        // --- 取材 帰ってきた後 ---
        private int                             goOutTime_; // どこ行った？
        private int                             goOutAnimStep_;// ｱﾆﾒｰｼｮﾝのｽﾃｯﾌﾟ数
        private Counter 		                goOutAnimCount_; // ｱﾆﾒｰｼｮﾝのｶｳﾝﾄ
        private int[]                           goOutAnimPos_;  // アニメーション位置
        private int                             goOutAnimWait_; // アニメーションのWait
        /// <summary>
        /// An ordinary instance field set to 8 in every new window, not a const.
        /// </summary>
        private int 					        GO_OUT_TIME = 8; // ソース用時間
        private bool 					        goOutExeFlag_; // 実行開始フラグ
        private java.util.Vector 					        goOutList_; // 取材名リスト
        private string 				            goOutExeStr_; // 行動文字
        private int 					        goOutExeType_;  // 行動
        private int                             goOutExeTypeId_; // 行動その２ ステージ、テーマ用
        private int 					        goOutExePoint_; // 行動得点
        private int        				        goOutExeDispOldPoint_;  // 表示で使うOld Point
        private int 					        goOutExeAllMoney_; // 全体得点
        private bool         				    goOutExeEventFlag_;  // 途中でイベントが発生した場合
        private int                             goOutNowMinute_;    // 現在の食事にかかった分
        private int                             goOutAllMinute_;    // トータルで消費した分

        private int[] 					        goOutNewWait_;  // 表示したものの外部wait

        private bool                            goOutHaveCarFlag_;      //  お金が足りないので、自動車を売ったら

        // --- 修行時どのｱｼｽﾀﾝﾄにするか
        private java.util.Vector 						    growUpAssi_;    // ｱｼｽﾀﾝﾄ
        private byte                            growUpAssiFlag_;// 処理フラグ

        // アイテム使用情報
        private int                             useItemMode_;   // 使用方法
        private objects.RoomObject				useItemObj_;    // 指定したオブジェクト

        // --- ｱｲﾃﾑ使用時のﾊﾟﾗ上昇
        private int[]						    paramUpList_;   // 上昇ﾊﾟﾗﾒｰﾀ割合
        private int[]						    paramUpPos_;    // ﾎﾟｼﾞｼｮﾝ
        private string				            paramUpTitle_;  // タイトル
        private string				            paramUpWord_;   // 上昇文章
        private bool				            paramUpMoveFlag_;
        private string				            paramUpExpWord_;    // 経験値文章
        private int                             paramUpDef_;    // Defの値
        private int         				    paramUpType_;   // 今上がって合うｱｲﾃﾑの種類
        private bool			                paramObjLevelUpFlag_;//! レベルが上がった場合

        // --- ファンレター入手
        private int[]						fanAddList_;    //!< 国データ
        private int[]						fanAddAnimPos_;//!< 座標
        private Counter 		            fanAddCount_;   //!< アニメカウンタ
        private script.Publisher 			fanAddPub_;     //!< 出版社(ファンレター)

        // --- プロフィール賞表示
        private int 					        trophyPageFocus_;// ページﾌｫｰｶｽ
        private Vector2D						    trophyFocus_;   //!< フォーカス

        //--- 出版社からの依頼 ---
        private script.Publisher 					requestPub_;    // 依頼主
        /// <summary>
        /// Created per instance with the argument 12, separate from the two counters built with 6.
        /// </summary>
        private Counter 		                requestIcon_ = new Counter(12);    // 依頼ｱｲｺﾝ

        //--- デッドライン ---
        private int 						    deadLineDay_;    // どのぐらい一人で進んだか
        private script.Publisher 					deadLinePub_;    // 頑張っている出版社
        private java.util.Vector						    deadLineStock_;  // 選択したとき
        private int							    deadLineDontPassCount_; // 難しかった場合のﾃﾞｯﾄﾞﾗｲﾝ期間

        //--- １選結果 ---
        private bool				            deliveryFlag_;  // 配本Flag
        private script.Publisher 					resultPub_;
        private int 					        readOneResult_;  // 結果
        private int                             readOneResultPay_;
        private int                             readOneResultExp_;

        //--- 移動メッセージ ---
        private int                             moveBlackCount_;    // 黒くするカウンタ
        private string                          moverName_;         // 移動先の名前

        //--- 次回予告 ---
        private int 						    serialEndCheck_;//! 連載終わる
        private int 					        restCheck_;     //! 同じの連載する?
        private bool                            nextRankDownFlag_;  //! 次回予告の案内 降格
        private bool                            grandFinal_;        //! グランドﾌｧｲﾅﾙ

        //--- 連載限定イベント ジャンプ ---
        private int[]					        oldSerialParam_;

        //--- ビックバルーン ---
        private Vector2D					    bigBalloonPos_;  // ポジション

        //--- 売り上げを見る
        private int 						    readOneResultType_;//!< 掲載した時の連載形態を調べる
        private Comic 						    saleComic_;        //!< 売れ行きを見る作品
        private script.Publisher 					salePub_;          // 売れ行き対象出版社

        //--- 企画遂行中 ---
        private int							exePlanBlackCount_;		//!< 黒くするカウンター
        private script.PlanData 					exePlan_;   // かくする企画
        private int                             exePlanTime_;    // 消費時間
        private int                             exePlanMaxTime_;    // 書く場合の消費時間
        private string[]				        exePlanStr_;// 文章保存
        private Comic 						    exePlanComic_; // 完成したマンガ
        private MyString[] 						    exePlanWord_; // 企画書の文章
        private int                            exePlanTalkFocus_; // 企画書読み上げ位置
        private int[]                           exePlanAddPoint_;     // かく場合に合図になる得点
        private int                             exePlanAllMinute_;   // かくをﾄｰﾀﾙで何分書いたか
        private int                             exePlanNowMinute_;   // かくを何分かいたか
        private int                             exePlanOldMinute_;  // かくを何分かいたか


        //--- 新しい発掘 ---
        private script.FindData 					    newFind_;       // 発見したもの
        private java.util.Vector						    newFindList_;   // 発見したﾘｽﾄ
        private int                             newFindAnimCount_;  // ｱﾆﾒｰｼｮﾝｶｳﾝﾄ
        private java.util.Vector						    newFindAssi_;   // ｱｼｽﾀﾝﾄデータ
        private java.util.Vector						    newFindCompany_;// 企業

        public script.SerialEvent					    seEvent_;  // 連載限定イベント
        private Comic 					    seCom_;    // ﾍﾞｰｽになるマンガ
        private script.Publisher 					sePub_;   // ﾍﾞｰｽになる出版社
        private bool				            evasionFlag_;  // 回避

        //--- ファンレターイベント
        private FanLetterEvent                 fanletterEvent_;

        //--- 人間発掘 ---
        private java.util.Vector						    findAssiList_;    // アシ発掘結果

        //--- 目的結果 ---
        private java.util.Vector						    winningList_;     // 一位のリスト
        private Counter 			            winningStrCount_;       // 文字カウンタ
        private string 					        winningStr_;
        private MyString 				        winningWord_;       // ワード
        private int 					        winningIndex_; // ワードインデックス
        private int							    winningBlackCount_; // 黒くするカウンタ
        private Counter 			            winningWordEndCnt_;
        private bool 					        winningBgmFlag_; // BGM終了
	    private	bool							winningRoolFlag_;	//!< ﾛｰﾙ回転させるか
	    private	bool							slowFlag_;			//!< スローにするフラグ

        //--- ハイスコア ---
        private java.util.Vector						    rankingList_;    // ハイスコアリスト

        // --- 得たステータス状態 ---
        private int 					        getStateType_;    // どのタイプ
        private MyString 				        getStateWord_;       // ワード
        private java.util.Vector						    getStateList_;       // リスト
        private Vector2D						    getStateFocus_;      // フォーカス
        private int 					        getStateAnim_;
        private int 						    getExpPoint_;    // val
        private Counter 			            getExpPointCount_;
        private bool 					        getExpSeFlag_;
        private string				            getExpExplain_;  // EXPの説明

        // --- 取材知識 ---
        private int 					        knowEventAnim_;

        //--- 取材　知識イベント ---
        private static bool                        debugKnowEventMode_ = false;

        // --- 総合得点 ---
        private NetRankPoint 					    rankPoint_;
        private string				            rankTitle_; // タイトル

        //--- 企業発見 ---
        private java.util.Vector						    findCompanyList_; // 発見企業

        //--- リズム変更 ---
        private int							    changeRhythmOldState_;    //!< 元状態

        //--- 待機してる人 ---
        private int							    bringingStep_;    //!< ステップ
        private int							    bringingCount_;    //!< カウンタ
        /// <summary>
        /// Static and never assigned here, so it stays null until other code in the class fills it;
        /// once filled, every window shares it.
        /// </summary>
        private static objects.ObjectBase.BALLOON[]                 bringingComment_;    //!< コメント


        //---  企画時複数否認 ---
        private int                            denialType;                //!< 否認のタイプ
        //---  自信変動
        private int                            confidenceChangeType;    //!< 自信の変動
        private int                            confidenceChangeCount_;

        // --- ステージ、テーマ開始
        private int                             stageThemeType;             //!< ステージかテーマか
        private int                             stageThemeIndex;            //!< 変更した変数1
        private int                             stageThemePoint;            //!< 変更した変数2
        private int                             stageThemeCount_;           //!< カウンタ

        //--- 総合報告 ---
        // 知識最大報告
        private int                            generalReportCount_;           //!< 報告カウンタ
        private int                            generalReportType;             //!< 報告の種類
        private int[]                           generalReportVal_;             //!< 各報告用変数

        //--- 発行部数報告 ---
        private int                            circulationCount_;           //!< 発行部数報告作成用カウンタ
        private int[]                          circulationValue_;           //!< 発行部数報告用数値データ

        //--- 課題変化 ---
        private int                             problemTransCount_;     //!< カウンタ
        private int                             problemTransPoint_;     //!< ﾄﾗﾌﾞﾙﾎﾟｲﾝﾄ
        
        
        /**
         *	コンストラクタ
         *		
         *	@param	type		fll	ウィンドウタイプ
         *	@param	after		int	アクション番号
         *	@param	focusNum	int	フォーカス保存数
         *	@retval	
         */
	    private EventWindow(int type, int after, int focusNum)
	    {
            // The flag is set before anything else so the first frame of any window redraws its
            // background.
            refreshBackImgFlag_ = true;

		    // The type and the follow-up action are stored exactly as given; no range check is
		    // made, so an unknown type id is kept as is.
		    winType_ 		= type;
		    afterExeNum = after;

            // The canvas and app data are fetched here rather than passed in, so callers cannot
            // supply other instances.
            gc_ = bririlin.unity.ui.Canvas.GetInstance();
            ap_ 			= (main.AppData.GetInstance());

		    // The step number is reset to 0 explicitly so each screen starts at its first step.
		    winExeNum_ = 0;
            winBlinkCount_ = new Counter(6);

		    // A focusNum of 0 or less leaves winFocus_ null; for example EventWindow(TYPE_DIALOG,
		    // n, 0) has no focus array, while focusNum 2 gives int[2] filled with zeros.
		    if (0 < focusNum) 
			    winFocus_ = new int[focusNum];
	    }

        //--- メインメニュー ---
        private static readonly string[]	menuStrList		= new string[] { "創作", "取材", "ｱｼｽﾀﾝﾄ", "情報", "ｼｽﾃﾑ",
               "取材する", "ﾊﾞｲﾄする", "修行", "教育する", "採用する", "解雇する", "ｱｲﾃﾑ一覧", "ｽｹｼﾞｭｰﾙ", "ﾌﾟﾛﾌｨｰﾙ", "作品詳細", "漫画賞", "ハイスコア", 
               "セーブ", "設定変更", "遊び方", "ｹﾞｰﾑ終了", "行動", "修行", "買い物", "出版社", "ﾗﾝｷﾝｸﾞ"}; //!< メニュー項目名

		
	    /// <summary>
	    /// Each table is jagged: row 0 holds the top-level menu id and an optional row 1 holds its
	    /// sub-items. menuCreate has only row 0, so code reading row 1 must check Length first.
	    /// readonly fixes only the outer reference; the inner arrays can still be written, and any
	    /// change is seen by every window.
	    /// </summary>
	    public static readonly int[][] 		menuCreate	= new int[][] 	{ new int[] {CALL_MENU_CREATE} }; //!< 創作専用メニューリスト
    	
	    /// <summary>
	    /// Two rows: the single top entry CALL_MENU_PROBLEM, then the two sub-items for training
	    /// and shopping.
	    /// </summary>
	    public static readonly int[][] 		menuProblem
				    =                    new int[][] {new int[] { CALL_MENU_PROBLEM }, new int[] {CALL_MENU_PROBLEM_GROW,   CALL_MENU_PROBLEM_BUY}}; //!< 集中出力専用メニューリスト

	    /// <summary>
	    /// A single row with no sub-items, the same shape as menuCreate.
	    /// </summary>
	    public static readonly int[][] 		menuGoingOut
				    = 						 new int[][] {new int[] { CALL_MENU_GOING_OUT }}; //!< 取材専用メニューリスト
    	
	    public static readonly int[][] 		menuAssistant 
				    =						 new int[][] {new int[] { CALL_MENU_EMPLOY }, new int[] { CALL_MENU_ADOPT, CALL_MENU_DISCHARGE}}; //!< アシスタント専用メニューリスト

	    /// <summary>
	    /// Five sub-items under information; their ids (14, 24, 13, 15, 25) are not in numeric
	    /// order, so the order on screen comes from this array and not from the id values.
	    /// </summary>
	    public static readonly int[][] 		menuInfo 
				    =						 new int[][] {new int[] { CALL_MENU_INFO }, new int[] { CALL_MENU_WORKS, CALL_MENU_COMPANY, CALL_MENU_PROFILE, CALL_MENU_PRIZE, CALL_MENU_RANKING}}; //!< 情報専用メニューリスト

	    public static readonly int[][] 		menuSystem 
				    =						 new int[][] {new int[] { CALL_MENU_SYSTEM }, new int[] {CALL_MENU_NETRANK, CALL_MENU_SYSTEM_SAVE, CALL_MENU_SYSTEM_SETTING, CALL_MENU_SYSTEM_HELP, CALL_MENU_APPLI_END}}; //!< ｼｽﾃﾑ専用メニューリスト

	    /// <summary>
	    /// Static, so the highlighted main-menu entry carries over from one menu window to the next
	    /// instead of resetting.
	    /// </summary>
	    private static int 					menuMainFocus_ 	    = 0;

        /// <summary>
        /// Public and static, so any code can read or reset it, and its value is shared by every
        /// window.
        /// </summary>
        public static int KeyAnimeT_ = 0;

        //--- オブジェクト選択肢名 ---
        private static readonly string[] 		selectCommandStrList 
				    =						new string[] {"過酷", "ふつう", "ゆったり", "やすむ", "設置", "注目", "注目解除", "情報", "アイテム", "ﾚﾍﾞﾙUP"};		//!< オブジェクト選択ｺﾏﾝﾄﾞ文字列

	    /// <summary>
	    /// Each row lists the command ids offered in one situation: row 0 holds the three drawing
	    /// rhythms, row 1 holds set and watch, row 2 holds set only. C_RHYTHM_REST and ids 6 to 9
	    /// appear in no row, so those labels in selectCommandStrList are reached some other way.
	    /// </summary>
	    private static readonly int[][]			selectCommandList 
				    =						new int[][] {new int[] {C_RHYTHM_HARD, C_RHYTHM_NORMAL, C_RHYTHM_SLOW}, new int[] {C_SET_OBJECT, C_WATCH_OBJ}, new int[]  {C_SET_OBJECT}}; //!< オブジェクト選択ｺﾏﾝﾄﾞ

        //--- 取材帰宅デバッグ ---
        private static int debugGoOutCount = 0;

        /// <summary>
        /// Joins the type, the step and drawEnd_ with colons; for example a dialog window at step 0
        /// with drawEnd_ 1 prints "EventWindow:3:0:1".
        /// </summary>
        public override string ToString()
        {
            return "EventWindow:" + this.winType_ + ":" + this.winExeNum_ + ":" + this.drawEnd_;
        }

        /**
         *	ウィンドウタイプ取得
         *	@retval	int	ウィンドウタイプ
         */
        public int GetWindowType()
        {
            // Returns the value stored by the constructor.
            return winType_;
        }
    }
}
