/*
 * Holds one player's save-game state: money, a clock and calendar kept in stateList, skills,
 * unlock flags for comic elements, companies, outings, plans and assistants, and queued fan
 * letters. The constructor sets starting values that need no game data. Init builds the arrays
 * sized from AppData tables and from the road in myRoad_, so myRoad_ must be set before Init runs.
 * ForwardClock advances the clock one tick per call and raises flags that the getters and schedule
 * checks read. UpdateEquip recomputes the bonuses that GetTotalParam and GetCreateSpeed add to
 * skills, and Load and Save move every persisted field in one fixed order.
 */
using main;
using mySystem;
using mySystem.io;
using bririlin.unity;
using bririlin.unity.util;
using bririlin.unity.ui;
using mySystem.ui;
using java.lang;
using java.io;
using java.util;
using objects;
using script;

namespace resource
{
	//=====================================================
	// プレイヤー情報
	//=====================================================
	public class Player
	{
		public const int GAME_CREAR_YEAR = 6; //!< ゲームクリア年に使用 

		public string name_ = string.Empty; //!< ターゲットユーザ名

		public string familyName_ = string.Empty; //!< 聞き手ユーザ名

		// 性別 
		public const int MAN = 0;
		public const int WOMAN = 1;
		public int gender_;

		/// <summary>
		/// Indexed by gender_, so MAN (0) picks the first entry and WOMAN (1) the second.
		/// </summary>
		public static readonly string[] genderStr = { "男", "女" };

		public long haveMoney; //!< 資金

		/// <summary>
		/// Day-of-week values held in stateList[STATE_WEEK]; ForwardClock cycles them with (week +
		/// 1) % 7, so a new game starting at 0 begins on MONDAY.
		/// </summary>
		public const int MONDAY = 0;
		public const int TUESDAY = 1;
		public const int WEDNESDAY = 2;
		public const int THURSDAY = 3;
		public const int FRIDAY = 4;
		public const int SATURDAY = 5;
		public const int SUNDAY = 6;

		/// <summary>
		/// Indices into stateList, with STATE_ALL_NUM as its length, so a new entry must go before
		/// it and raise it by one, which also grows the array Save writes.
		/// </summary>
		public const int STATE_FIRST_SAVE = 0;
		public const int STATE_PLAYER_TYPE = 1;
		public const int STATE_YEAR = 2;
		public const int STATE_MONTH = 3;
		public const int STATE_DATE = 4;
		public const int STATE_HOUR = 5;
		public const int STATE_MINUTE = 6;
		public const int STATE_LEVEL = 7;
		public const int STATE_KNOW = 8;
		public const int STATE_LIFE_RHYTHM = 9;
		public const int STATE_WEEK = 10;
		public const int STATE_ROOM_LV = 11;
		public const int STATE_TIME_TMP = 12;
		public const int STATE_EXP_STOCK = 13;
		public const int STATE_ON_PAPER = 14;
		public const int STATE_AGE = 15;
		public const int STATE_BIRTH_MONTH = 16;
		public const int STATE_BIRTH_DAY = 17;
		public const int STATE_ADD_ROOM_COUNT = 18;
		public const int STATE_KNOW_MAX = 19;
		public const int STATE_USE_KNOW_MAX = 20;
		public const int STATE_ALL_NUM = 21; //!< プレイヤー状態

		public int[] stateList; //!< プレイヤー状態


		/// <summary>
		/// Display labels for the six skills; the length of this array sizes equipParam_ and
		/// tmpTotalParam_, and its order matches the SKILL_ indices.
		/// </summary>
		public static readonly string[] skillStrList = { "体力", "作業量", "ﾃﾞｯｻﾝ", "魅力", "ｼﾅﾘｵ", "個性" };

		/// <summary>
		/// Bonus per skill from furniture, the first equipped item and assistants, rebuilt from
		/// zero by UpdateEquip; it is not written by Save.
		/// </summary>
		public int[] equipParam_ = new int[skillStrList.Length]; // 装備品パラメータ上昇値  （AppData.h内部ワーク）

		/// <summary>
		/// Values for stateList[STATE_LIFE_RHYTHM]; the sleep and return checks pick their hour
		/// windows from them.
		/// </summary>
		public const int LIFE_RHYTHM_HARD = 0; //!< おそくまで起きちゃう

		public const int LIFE_RHYTHM_NORMAL = 1; //!< 少しがんばる

		public const int LIFE_RHYTHM_EASY = 2; //!< もう寝る

		public const int LIFE_RHYTHM_REST = 3; //!< 休日状態

		/// <summary>
		/// Indices into actionState; ACTION_STATE_ALL_NUM is its length.
		/// </summary>
		public const int ACTION_STATE_NONE = 0; //!< なし

		public const int ACTION_STATE_CREATE = 1; //!< 活動中

		public const int ACTION_STATE_JOB = 2; //!< アルバイト

		public const int ACTION_STATE_HOSPITAL = 3; //!< 病院

		public const int ACTION_STATE_SLEEP = 4; //!< 就寝

		public const int ACTION_STATE_ALL_NUM = 5;

		public int[] actionState; //!< プレイヤー行動状態

		public int myRoad_; //!< 自分が通っている学校(0*, 1*, 2*)

		public int physicalPoint_; //!< 体力の現在値

		public string firstComicName_; //!< 一番最初に出版した漫画の名前

		/// <summary>
		/// Indices into skillState, equipParam_ and the array GetTotalParam returns.
		/// </summary>
		public const int SKILL_POW_MAX = 0;
		public const int SKILL_SPEED = 1;
		public const int SKILL_PICTURE = 2;
		public const int SKILL_PRODUCTION = 3;
		public const int SKILL_DEVELOP = 4;
		public const int SKILL_UNIQUE = 5;
		public const int SKILL_ALL_NUM = 6;

		public int[] skillState; //!< プレイヤー能力値

		/// <summary>
		/// Slot indices in the innermost level of itemList, whose entries each hold three ints.
		/// </summary>
		public const int ITEM_HAVE_NUM = 0;
		public const int ITEM_FIND_FLAG = 1;
		public const int ITEM_BUY_NUM = 2;
		public const int ITEM_STATE_ALL_NUM = 3;

		/// <summary>
		/// Indexed as [category][item][slot]; Init builds eight categories, with the slot taken
		/// from the ITEM_ constants.
		/// </summary>
		public int[][][] itemList; //!< アイテム所持状態

		/// <summary>
		/// One row per category of ap_.objData_, one int per object in that category.
		/// </summary>
		public int[][] watchItemAllTime; //!< 見たアイテムの累計学習時間

		public const int CREATE_STEP_IDEA = 0;
		public const int CREATE_STEP_NAME = 1;
		public const int CREATE_STEP_DRAFT = 2;
		public const int CREATE_STEP_PEN = 3;
		public const int CREATE_STEP_COMPLETE = 4;
		
		public int createStep_; //!< 作成工程の段階
		
		public const int CREATE_TYPE_ORG = 0;
		public const int CREATE_TYPE_ONE = 1;
		public const int CREATE_TYPE_SERIAL = 2;
		public const int CREATE_TYPE_REST = 3;
		
		public int createType_; //!< 作成タイプ
		
		public const int ASSI_STATE_FREE = 0;
		public const int ASSI_STATE_CREATE = 1;
		
		public int assiState_; //!< アシスタント状態

		public int[][] problemList; //!< 問題解決状態
		public int headID_; //!< 主人公の顔番号メモ用
		public int bodyID_; //!< 主人公の体番号メモ用
		public int assiAddDoorCount_; //!< アシスタント入室ﾀｲﾑｶｳﾝﾄ
		
		public int playerFan_; //!< プレイヤーのファン数入力用

		public int contractCompany_; //!< 連載契約出版社

		public int createAllNum_; //!< 作成累計数

		/// <summary>
		/// Element 0 is the speed bonus and element 1 gates it: GetCreateSpeed adds element 0 only
		/// when element 1 is above zero.
		/// </summary>
		public int[] createSpeedBoost_ = new int[2];

		public byte[] comicSetting_; //!< 漫画設定要素解放状態
		public byte[] comicTheme_; //!< 漫画ﾃｰﾏ要素解放状態
		public byte[] comicStage_; //!< 漫画ｽﾃｰｼﾞ要素解放状態

		public byte[] openCompany_; //!< 出版社法令状態
		public byte[] openTrophy_; //!< トロフィー要素解放状態

		public byte[] openGoOut_; //!< おでかけ要素解放状態

		public byte[] openPlan_; //!< 漫画企画要素解放状態

		public int comicRank_ = 1; //!< コミック新人度

		public byte[] openAssi_; //!< アシスタント要素解放状態

		/// <summary>
		/// Indexed [theme][stage], both sized from ap_.comTheme_ and ap_.comStage_ in Init, with
		/// every cell starting at 1.
		/// </summary>
		public byte[][] comicCombiFirstFlag_; //!< 漫画要素+ 初回	漫画ﾃｰﾏ,ｽﾃｰｼﾞ

		/// <summary>
		/// Static, so it is shared by every Player; ForwardClock rolls the hour once the minute
		/// exceeds it, giving 24 ticks per hour at the value 23.
		/// </summary>
		public static int TimeHourWidth = 23;

		public int[] serialPlanHistory_; //!< 各企画書に対する前回云々、専用のもの
		/// <summary>
		/// Starts at int.MinValue until a value is assigned; it is saved and loaded as a plain int.
		/// </summary>
		public int serialIndex_ = int.MinValue;
		/// <summary>
		/// Each element is a one-int array holding a plan index; Save writes only element 0 of
		/// each, and Load rebuilds them in the same shape.
		/// </summary>
		public Vector requestPlanList_ = new Vector(); //!< 入稿企画書リスト

		public int oldCreateSetting_;
		public int oldCreateTheme_;
		public int oldCreateStage_;

		public int[] comicMaxParam_ = new int[5];
		
		public int[] comicEventAddParam_ = new int[5]; //!< 漫画イベントで変動するパラメータ値
		
		public int[] requestState_; //!< 新人賞定期入稿状態

		public int requestIndex_ = int.MinValue; //!< 現在の新人賞指定番号

		/// <summary>
		/// Same one-int-array element format as requestPlanList_, which the casts in Save depend
		/// on.
		/// </summary>
		public Vector shopThemeList_ = new Vector(); //!< 販売中テーマリスト
		public Vector shopStageList_ = new Vector(); //!< 販売中セリフリスト
		public Vector shopPlanList_ = new Vector(); //!< 販売中企画書リスト

		public byte[] settingFirstFlag_; //!< 漫画設定購入済みフラグ

		public int gameAllDate_; //!< ゲームスタートからの累計日数
		
		public const int REQUEST_NONE = 0;
		public const int REQUEST_ONE = 1;
		public const int REQUEST_SERIAL = 2;
		public const int REQEST_WAIT = 3;

		public const int HP_DANGER_PT = 20; //!< 体力危険値

		public long rankingMoney_; //!< 資金対戦用

		public int rankOneCount_; //!< 総合ﾗﾝｷﾝｸﾞ社長年取得回数

		public NetRankPoint netRank_ = new NetRankPoint(); //!< ﾈｯﾄﾗﾝｷﾝｸﾞﾎﾟｲﾝﾄ群

		public int maxSaleUpdataAnimCount_; //!< 販売数更新ｱﾆﾒｰｼｮﾝ録画回数
		public long maxHaveMoney_; //!< 過去資金最高値

		/// <summary>
		/// Its length of 5 equals SE_EV_ALL_NUM below.
		/// </summary>
		public int[] serialEventUp_ = new int[5];

		public const int SE_EV_COMMODITY_UP = 0;
		public const int SE_EV_ANIM_UP = 1;
		public const int SE_EV_MOVIE_UP = 2;
		public const int SE_EV_GOOD_UP = 3;
		public const int SE_EV_HOLLYWOOD = 4;
		public const int SE_EV_ALL_NUM = 5;

		public byte[] fanLetterCount_; //!< ﾌｧﾝﾚﾀｰ件数
		/// <summary>
		/// Holds FanLetterEvent objects queued by PublishFanLetter for timing 0; Save and Load pass
		/// each through its own Save and Load.
		/// </summary>
		public Vector fanLetterStack_;
		
		/// <summary>
		/// Row indices into dreamingRecoverData_, whose rows are in the same order.
		/// </summary>
		public const int DREAM_ID_NINE = 0;
		public const int DREAM_ID_OK = 1;
		public const int DREAM_ID_GOOD = 2;
		public const int DREAM_ID_GREAT = 3;
		public const int DREAM_ID_BEST = 4;
		
		/// <summary>
		/// Column indices into each dreamingRecoverData_ row.
		/// </summary>
		public const int DREAM_KEY_REC_POINT = 0;
		public const int DREAM_KEY_REC_TEXT = 1;
		public const int DREAM_KEY_REC_RATE = 2;
		
		/// <summary>
		/// Rows of recovery points, message and weight; the weights 60, 20, 10, 7 and 3 sum to 100,
		/// which CalcDreamingRecover uses as its starting total.
		/// </summary>
		public object[][] dreamingRecoverData_ = {
			
			new object[]{0, "", 60},
			new object[]{2, "ｽｯｷﾘ目覚めた", 20},
			new object[]{4, "目覚めﾊﾞｯﾁﾘ", 10},
			new object[]{6, "いい夢をみた", 7},
			new object[]{10, "ｽｺﾞｲ夢をみた", 3},
		};
		
		/// <summary>
		/// Row chosen by CalcDreamingRecover, or -1 after ResetDreamingRecover or when no row is
		/// drawn.
		/// </summary>
		public int dreamingRecverId_;

		/// <summary>
		/// Fetched from the AppData and Canvas singletons in both the constructor and Init.
		/// </summary>
		internal AppData ap_; //!< アプリケーションデータ
		internal Canvas gc_;

		public Player()
		{
			ap_ = AppData.GetInstance();
			gc_ = Canvas.GetInstance();

			// ゲーム開始時の所持金、残り日数設定
			haveMoney = 300;

			rankingMoney_ = 300;
		
			// 状態を初期化                            
			// プレイヤー状態
			stateList = new int[STATE_ALL_NUM];
			// A new game starts on day 1 of month 4 in year 1 at 9:00 with minute 0.
			stateList[STATE_HOUR] = 9;
			stateList[STATE_DATE] = 1;
			stateList[STATE_MONTH] = 4;
			stateList[STATE_YEAR] = 1;
			stateList[STATE_MINUTE] = 0;
			stateList[STATE_WEEK] = 0;
			stateList[STATE_LEVEL] = 1;
			stateList[STATE_KNOW] = 15;
			stateList[STATE_EXP_STOCK] = 0;
			stateList[STATE_KNOW_MAX] = 50;
			stateList[STATE_USE_KNOW_MAX] = 30;
			stateList[STATE_LIFE_RHYTHM] = 1;

			// プレイヤー行動状態
			actionState = new int[ACTION_STATE_ALL_NUM];
			// Every action except ACTION_STATE_NONE starts at 1.
			actionState[ACTION_STATE_CREATE] = 1;
			actionState[ACTION_STATE_JOB] = 1;
			actionState[ACTION_STATE_HOSPITAL] = 1;
			actionState[ACTION_STATE_SLEEP] = 1;

			stateList[STATE_ON_PAPER] = 1; // プレイヤーは継続して漫画制作可

			// スキル
			skillState = new int[SKILL_ALL_NUM]; 
			// Starting skills; with no equipment bonus GetCreateSpeed turns the SKILL_SPEED value
			// of 5 into its floor speed of 6.
			skillState[SKILL_POW_MAX] = 25;
			skillState[SKILL_SPEED] = 5;
			skillState[SKILL_PICTURE] = 5;
			skillState[SKILL_PRODUCTION] = 5;
			skillState[SKILL_DEVELOP] = 5;
			skillState[SKILL_UNIQUE] = 5;
			

			// 体力
			physicalPoint_ = 250;
		}

		/// <summary>
		/// Builds every array sized from game data, using myRoad_ to pick per-road tables, so
		/// myRoad_ must hold the chosen road before the call; Load assigns the same fields from a
		/// save instead.
		/// </summary>
		public void Init()
		{
			ap_ = AppData.GetInstance();
			gc_ = Canvas.GetInstance();

			firstComicName_ = string.Empty;

			// アイテム等初期化
			itemList = new int[8][][];
			// Eight item categories: 2 is sized from RoomObject.itemDrawInfo, 4 from
			// RoomObject.roomDrawInfo and the rest from RoomObject.objList, each item with three
			// slots.
			for (int i = 0; i < itemList.Length; i++)
			{
				if (i == 2)
				{
					itemList[i] = JTool.MakeArray<int[][]>(new int[] { RoomObject.itemDrawInfo.Length, 3 });
				}
				else if (i == 4)
				{
					itemList[i] = JTool.MakeArray<int[][]>(new int[] { RoomObject.roomDrawInfo.Length, 3 });
				}
				else
				{
					itemList[i] = JTool.MakeArray<int[][]>(new int[] { RoomObject.objList[i].Length, 3 });
				}

				for (int j = 0; j < itemList[i].Length; j++)
				{
					// Item 0 of each category starts with all three slots zero.
					if (j == 0)
					{
						itemList[i][j][0] = 0;
						itemList[i][j][1] = 0;
						itemList[i][j][2] = 0;
					}
					else
					{
						if (i == 2)
						{
							// In category 2, items 2 and 3 start with a count of 1 and a find flag
							// of 0; every other item from 1 on starts with a count of 0 and a find
							// flag of 1.
							if (j == 2 || j == 3)
							{
								itemList[i][j][0] = 1;
								itemList[i][j][1] = 0;
								itemList[i][j][2] = 0;
								continue;
							}
						}
						itemList[i][j][0] = 0;
						itemList[i][j][1] = 1;
						itemList[i][j][2] = 0;
					}
				}
			}

			watchItemAllTime = new int[8][];
			for (int i = 0; i < watchItemAllTime.Length; i++)
			{
				watchItemAllTime[i] = new int[ap_.objData_[i].Length];
			}
            
            // 問題解決状態の初期化
			problemList = JTool.MakeArray<int[][]>(new int[] { ap_.problemData_.Length, 3 });
			// Slot 0 becomes 1 only for problems whose defEquip_ is 0, slot 1 starts at 0, and
			// slot 2 gets a random value from CanvasEx.GetRand with bounds 5 and 8.
			for (int i = 0; i < problemList.Length; i++)
			{
				if (ap_.problemData_[i].defEquip_ == 0)
				{
					problemList[i][0] = 1;
				}

				problemList[i][1] = 0;
				problemList[i][2] = CanvasEx.GetRand(gc_, 5, 8);
			}

			serialPlanHistory_ = new int[ap_.planData_.Length];
			for (int i = 0; i < serialPlanHistory_.Length; i++)
			{
				serialPlanHistory_[i] = 0;
			}

			// Flags start at 1 and drop to 0 where the road's settingDefEquip is non-zero;
			// oldCreateSetting_ records the first such index, or stays int.MinValue when there is
			// none.
			comicSetting_ = new byte[ap_.comSetting_[myRoad_].settingDefEquip.Length];
			oldCreateSetting_ = int.MinValue;
			for (int i = 0; i < comicSetting_.Length; i++)
			{
				comicSetting_[i] = 1;
				if (ap_.comSetting_[myRoad_].settingDefEquip[i] != 0)
				{
					comicSetting_[i] = 0;
					if (oldCreateSetting_ == int.MinValue)
					{
						oldCreateSetting_ = i;
					}
				}
			}
			settingFirstFlag_ = new byte[ap_.comSetting_[myRoad_].settingDefEquip.Length];
			for (int i = 0; i < settingFirstFlag_.Length; i++)
			{
				settingFirstFlag_[i] = 0;
			}

			// Same rule as settings, reading each theme's defEquip_ entry for myRoad_ and
			// recording the first zeroed index in oldCreateTheme_.
			comicTheme_ = new byte[ap_.comTheme_.Length];
			oldCreateTheme_ = int.MinValue;
			for (int i = 0; i < comicTheme_.Length; i++)
			{
				comicTheme_[i] = 1;
				if (ap_.comTheme_[i].defEquip_[myRoad_] != 0)
				{
					comicTheme_[i] = 0;
					if (oldCreateTheme_ == int.MinValue)
					{
						oldCreateTheme_ = i;
					}
				}
			}

			// Same rule again for stages, recording the first zeroed index in oldCreateStage_.
			comicStage_ = new byte[ap_.comStage_.Length];
			oldCreateStage_ = int.MinValue;
			for (int i = 0; i < comicStage_.Length; i++)
			{
				comicStage_[i] = 1;
				if (ap_.comStage_[i].defEquip_[myRoad_] != 0)
				{
					comicStage_[i] = 0;
					if (oldCreateStage_ == int.MinValue)
					{
						oldCreateStage_ = i;
					}
				}
			}

			// Unlike the comic element flags, here a 0 marks companies whose defOpen_ is 0;
			// requestState_ below gets one zeroed int per company.
			openCompany_ = new byte[ap_.publishData_[myRoad_].Length];
			for (int i = 0; i < openCompany_.Length; i++)
			{
				openCompany_[i] = 1;
				if (ap_.publishData_[myRoad_][i].defOpen_ == 0)
				{
					openCompany_[i] = 0;
				}
			}

			requestState_ = new int[openCompany_.Length];
			for (int i = 0; i < requestState_.Length; i++)
			{
				requestState_[i] = 0;
			}

			// Every trophy flag starts at 1.
			openTrophy_ = new byte[ap_.trophyList_.Length];
			for (int i = 0; i < openTrophy_.Length; i++)
			{
				openTrophy_[i] = 1;
			}

			// A 0 marks outings whose defOpen_ is 0, as for companies.
			openGoOut_ = new byte[ap_.goOutData_.Length];
			for (int i = 0; i < openGoOut_.Length; i++)
			{
				openGoOut_[i] = 1;
				if (ap_.goOutData_[i].defOpen_ == 0)
				{
					openGoOut_[i] = 0;
				}
			}

			// A 0 marks plans whose defEquip_ for myRoad_ is 0, the opposite polarity to the comic
			// themes and stages.
			openPlan_ = new byte[ap_.planData_.Length];
			for (int i = 0; i < openPlan_.Length; i++)
			{
				openPlan_[i] = 1;
				if (ap_.planData_[i].defEquip_[myRoad_] == 0)
				{
					openPlan_[i] = 0;
				}
			}

			// A 0 marks assistants whose defEquip_ is 0.
			openAssi_ = new byte[ap_.assiData_.Length];
			for (int i = 0; i < openAssi_.Length; i++)
			{
				openAssi_[i] = 1;
				if (ap_.assiData_[i].defEquip_ == 0)
				{
					openAssi_[i] = 0;
				}
			}

			comicCombiFirstFlag_ = JTool.MakeArray<byte[][]>(new int[] { ap_.comTheme_.Length, ap_.comStage_.Length });
			for (int i = 0; i < comicCombiFirstFlag_.Length; i++)
			{
				for (int j = 0; j < comicCombiFirstFlag_[i].Length; j++)
				{
					comicCombiFirstFlag_[i][j] = 1;
				}
			}

			// One count per fan letter definition, all starting at 0; PublishFanLetter caps each
			// at 99.
			fanLetterCount_ = new byte[ap_.fanLetter_.Length];

			fanLetterStack_ = new Vector();
		}

		/// <summary>
		/// Set by ForwardClock for the tick that just ran and cleared at the start of the next
		/// call, so readers must check them after each call.
		/// </summary>
		public bool forwardMinuteFlag_ = false; //!< 分が進んだことを確認するフラグ
		public bool forwardHourFlag_ = false; //!< 時間が進んだことを確認するフラグ
		public bool forwardDayFlag_ = false; //!< 日にちが進んだことを確認するフラグ
		public bool forwardMonth_ = false; //!< 月が進んだことを確認するフラグ
		public bool forwardYear_ = false; //!< 年が進んだことを確認するフラグ

		/// <summary>
		/// Last value of minute / 4, used to raise forwardMinuteFlag_ once per four-minute band.
		/// </summary>
		private int oldMinute_ = 0; //!< 変更前の時間
		/// <summary>
		/// When false, ForwardClock clears the flags and returns false without moving the clock.
		/// </summary>
		public bool forwardClockFlag = true; //!< 時間を進めるフラグ

		// 時間、分用の変数 ※外部からの時間セットに対応するための変数
		private int oldMinute2_ = -1;
		public bool forwardMinuteFlag2_ = false;

		/// <summary>
		/// Reused buffer that GetTotalParam fills and returns.
		/// </summary>
		private int [] tmpTotalParam_ = new int[skillStrList.Length];

		/// <summary>
		/// Advances the clock by one minute per call and reports which units rolled over through
		/// the forward flags; it returns false only when forwardClockFlag is off.
		/// </summary>
		public bool ForwardClock()
		{
			forwardMinuteFlag_ = false;
			forwardHourFlag_ = false;
			forwardDayFlag_ = false;
			forwardMonth_ = false;
			forwardYear_ = false;
			forwardMinuteFlag2_ = false;

			if (forwardClockFlag == false)
			{
				forwardHourFlag_ = false;
				return false;
			}
			// ゲーム内時間が1分進んだときの処理
			this.stateList[STATE_MINUTE]++;
			// Worked through: minutes 4, 8, ..., 24 each change minute / 4 and raise
			// forwardMinuteFlag_; after the hour reset, minute 1 also raises it because oldMinute_
			// still holds 6.
			if (this.stateList[STATE_MINUTE] / 4 != oldMinute_)
			{
				oldMinute_ = this.stateList[STATE_MINUTE] / 4;
				forwardMinuteFlag_ = true;
			}
            
            // True whenever the new minute differs from the value recorded on the previous tick.
            if (oldMinute2_ != this.stateList[STATE_MINUTE])
            {
                forwardMinuteFlag2_ = true;
                oldMinute2_ = this.stateList[STATE_MINUTE];
            }
			
			// 各時間になったら
			if (TimeHourWidth < this.stateList[STATE_MINUTE])
			{
				// At the default width of 23 the hour advances on the tick that takes the minute
				// to 24, which is then reset to 0.
				forwardHourFlag_ = true;
				this.stateList[STATE_MINUTE] = 0;
				this.stateList[STATE_HOUR]++;

				// 1日経過したら
				if (23 < this.stateList[STATE_HOUR])
				{
					// Past hour 23 the day rolls: the hour returns to 0, and the date, weekday and
					// gameAllDate_ advance.
					++gameAllDate_;
					forwardDayFlag_ = true;
					this.stateList[STATE_WEEK] = (this.stateList[STATE_WEEK] + 1) % 7;

					this.stateList[STATE_HOUR] = 0;
					this.stateList[STATE_DATE]++;

					// Requests a collection through JSystem.Gc on every date value divisible by 4.
					if (this.stateList[STATE_DATE] % 4 == 0)
					{
						JSystem.Gc();
					}

					// 大の月
					if (31 < this.stateList[STATE_DATE])
					{
						// Month ends: 31 days for months 1, 3, 5, 7, 8, 10 and 12, 28 for month 2
						// with no leap years, 30 for the rest; each branch resets the date to 1
						// and raises forwardMonth_.
						if (this.stateList[STATE_MONTH] == 1 || this.stateList[STATE_MONTH] == 3 || this.stateList[STATE_MONTH] == 5 || this.stateList[STATE_MONTH] == 7 || this.stateList[STATE_MONTH] == 8 || this.stateList[STATE_MONTH] == 10 || this.stateList[STATE_MONTH] == 12)
						{
							this.stateList[STATE_MONTH] += 1;
							this.stateList[STATE_DATE] = 1;
							this.forwardMonth_ = true;
						}
					}

					// 2月
					if (28 < this.stateList[STATE_DATE] && this.stateList[STATE_MONTH] == 2)
					{
						this.stateList[STATE_MONTH] += 1;
						this.stateList[STATE_DATE] = 1;
						this.forwardMonth_ = true;
					}

					// 小の月
					if (30 < this.stateList[STATE_DATE])
					{
						if (this.stateList[STATE_MONTH] == 4 || this.stateList[STATE_MONTH] == 6 || this.stateList[STATE_MONTH] == 9 || this.stateList[STATE_MONTH] == 11)
						{
							this.stateList[STATE_MONTH] += 1;
							this.stateList[STATE_DATE] = 1;
							this.forwardMonth_ = true;
						}
					}

					// 翌年
					if (12 < this.stateList[STATE_MONTH])
					{
						// Example: on day 31 of month 12 at hour 23 and minute 23, one tick makes
						// date 32, month 13 and then month 1 with date 1; STATE_YEAR and
						// forwardYear_ are not changed here.
						this.stateList[STATE_MONTH] = 1;
					}
				}
			}

			return true;
		}


		/// <summary>
		/// These getters return 1 or 0 for the last ForwardClock call.
		/// </summary>
		public int GetForwardMinute()
		{
			return (this.forwardMinuteFlag_ ? 1 : 0);
		}

		public int GetForwardHour()
		{
			return (this.forwardHourFlag_ ? 1 : 0);
		}

		public int GetForwardDay()
		{
			return (this.forwardDayFlag_ ? 1 : 0);
		}

		/*
		 * 処理名	就寝可能を判定する
		 * 引数		なし
		 * 戻り値	就寝可能か
		 */
		public bool CheckSleepTime()
		{
			// Returns true inside the rhythm's sleep window and mirrors that in
			// actionState[ACTION_STATE_SLEEP], 0 when true and 1 otherwise.
			bool result = false;

			this.actionState[ACTION_STATE_SLEEP] = 1;

			// While ap_.player is creating, the shared ap_.lifeRyhthm_ replaces this player's own
			// rhythm; the other schedule checks use the same override.
			int rhythm = stateList[STATE_LIFE_RHYTHM];
			if (ap_.player.actionState[ACTION_STATE_CREATE] == 1)
			{
				rhythm = ap_.lifeRyhthm_;
			}

			// もうねる
			if (rhythm == LIFE_RHYTHM_EASY || rhythm == LIFE_RHYTHM_REST)
			{
				// Hours 18 through 8 count as sleep time for these two rhythms.
				if (stateList[STATE_HOUR] < 9 || 17 < stateList[STATE_HOUR])
				{
					this.actionState[ACTION_STATE_SLEEP] = 0;
					result = true;
				}
			}

			// すこしがんばる
			if (rhythm == LIFE_RHYTHM_NORMAL)
			{
				// With hours kept in 0 to 23 by ForwardClock, this holds for hours 0 through 8.
				if (stateList[STATE_HOUR] < 9 || 24 < stateList[STATE_HOUR])
				{
					this.actionState[ACTION_STATE_SLEEP] = 0;
					result = true;
				}
			}

			// おそくまで起きちゃう
			if (rhythm == LIFE_RHYTHM_HARD)
			{
				// 4時から8時
				if (4 <= stateList[STATE_HOUR] && stateList[STATE_HOUR] <= 8)
				{
					this.actionState[ACTION_STATE_SLEEP] = 0;
					result = true;
				}
			}
			return result;
		}

		/*
		 * 処理名	外出中に起床可能時間を通過したかを判定する
		 * 引数		なし
		 * 戻り値	起床可能時間か
		 */
		public bool CheckMorning()
		{
			// True only at hour 9 itself, not for the hours after it.
			bool result = false;
			//	9時なったら
			if (stateList[STATE_HOUR] == 9)
			{
				result = true;
			}

			return result;
		}

		/*
		 * 処理名	帰還可能を判定する
		 * 引数		なし
		 * 戻り値	帰還可能か
		 */
		public bool CheckReturnTime()
		{
			// True only on the exact return hour: 21 for EASY and REST, 0 for NORMAL and 4 for
			// HARD.
			bool result = false;

			int rhythm = stateList[STATE_LIFE_RHYTHM];
			if (ap_.player.actionState[ACTION_STATE_CREATE] == 1)
			{
				rhythm = ap_.lifeRyhthm_;
			}

			// もうねる
			if (rhythm == LIFE_RHYTHM_EASY || rhythm == LIFE_RHYTHM_REST)
			{
				// 21時なったら
				if (stateList[STATE_HOUR] == 21)
				{
					result = true;
				}
			}

			// すこしがんばる
			if (rhythm == LIFE_RHYTHM_NORMAL)
			{
				// 24時なったら
				if (stateList[STATE_HOUR] == 0)
				{
					result = true;
				}
			}

			// おそくまで起きちゃう
			if (rhythm == LIFE_RHYTHM_HARD)
			{
				// 4時なったら
				if (stateList[STATE_HOUR] == 4)
				{
					result = true;
				}
			}

			return result;
		}

		/*
		 * 処理名	帰還可能までの時間を取得
		 * 引数		なし
		 * 戻り値	帰還可能までの時間
		 */
		public int GetReturnTime()
		{
			// Hours from now until the return hour with no wrap past midnight; for example EASY at
			// hour 15 gives 21 - 15 = 6. Returns -1 for a rhythm outside the four values.
			int rhythm = stateList[STATE_LIFE_RHYTHM];
			if (ap_.player.actionState[ACTION_STATE_CREATE] == 1)
			{
				rhythm = ap_.lifeRyhthm_;
			}

			// もうねる
			if (rhythm == LIFE_RHYTHM_EASY || rhythm == LIFE_RHYTHM_REST)
			{
				return 21 - stateList[STATE_HOUR];
			}

			// すこしがんばる
			if (rhythm == LIFE_RHYTHM_NORMAL)
			{
				return 24 - stateList[STATE_HOUR];
			}

			// おそくまで起きちゃう
			if (rhythm == LIFE_RHYTHM_HARD)
			{
				return 4 - stateList[STATE_HOUR];
			}

			return -1;
		}

		
		/// <summary>
		/// Counts toward 20 for EASY and REST and toward 24 for NORMAL and HARD, returning 0 at
		/// hour 0 for the latter two and int.MinValue for an unknown rhythm; at hour 22 under HARD
		/// it gives 2.
		/// </summary>
		public int GetReturnTimeLeft()
		{
			int rhythm = stateList[STATE_LIFE_RHYTHM];
			if (ap_.player.actionState[ACTION_STATE_CREATE] == 1)
			{
				rhythm = ap_.lifeRyhthm_;
			}
			
			// もうねる
			if (rhythm == LIFE_RHYTHM_EASY || rhythm == LIFE_RHYTHM_REST)
			{
				return 20 - stateList[STATE_HOUR];
			}
			
			// すこしがんばる
			if (rhythm == LIFE_RHYTHM_NORMAL)
			{
				if(stateList[STATE_HOUR] == 0)
					return 0;
				
				return 24 - stateList[STATE_HOUR];
			}
			
			// おそくまで起きちゃう
			if (rhythm == LIFE_RHYTHM_HARD)
			{
				if(stateList[STATE_HOUR] == 0)
					return 0;
				
				return 24 - stateList[STATE_HOUR];
			}
			
			return int.MinValue;
		}
		
		/// <summary>
		/// Adds the equipment bonus to each skill and clamps negatives to 0; it returns the shared
		/// buffer, so a held result changes on the next call.
		/// </summary>
		public int [] GetTotalParam()
		{
			for (int i = 0; i < tmpTotalParam_.Length; i++)
			{
				tmpTotalParam_[i] = 0;
				tmpTotalParam_[i] = skillState[i] + equipParam_[i];
				if (tmpTotalParam_[i] < 0)
				{
					tmpTotalParam_[i] = 0;
				}
			}

			return tmpTotalParam_;
		}

		/*
		 * 処理名	ステータスのアップデート
		 * 引数		なし
		 * 戻り値	なし
		 */
		public void UpdateEquip()
		{
			// パラメータ初期化
			Vector objVec;

			// Rebuilds equipParam_ from zero: every object of type 2 or 4 adds its parameters,
			// only the first type-0 object in the room list adds its own, and assistants add to
			// the skills after the first.
			objVec = ap_.GetRoomAllObj();
            
			for (int j = 0; j < equipParam_.Length; j++)
			{
				equipParam_[j] = 0;
			}

			// Counts type-0 objects seen so far; only the one met while the count is still 0
			// contributes.
			int sameTypeCheck = 0;

			// 装備チェック用
			for (int i = 0; i < objVec.Size(); i++)
			{
				RoomObject obj = (RoomObject)objVec.ElementAt(i);
				// 壁掛け、置き家具
				if (obj.defType == 2 || obj.defType == 4)
				{
					for (int j = 0; j < equipParam_.Length; j++)
					{
						equipParam_[j] += ap_.objData_[obj.defType][obj.objType_].GetParam(j);
					}
				}

				// 装備
				if (obj.defType == 0)
				{
					if (sameTypeCheck == 0)
					{
						for (int j = 0; j < equipParam_.Length; j++)
						{
							equipParam_[j] += ap_.objData_[obj.defType][obj.objType_].GetParam(j);
						}
					}

					sameTypeCheck++;
				}
			}

			// アシスタントによる作画力アップ
			for (int i = 0; i < ap_.human_.Size(); i++)
			{
				Human human = (Human)ap_.human_.ElementAt(i);
				// アシスタントなら
				if (human.GetDefType() == 1)
				{
					// 情報を更新させましょう
					AssistantData assiData = ap_.assiData_[human.assistantID_];
					// 作画力は加算
					for (int j = 0; j < assiData.param_.Length; j++)
					{
						// 作画力
						equipParam_[j + 1] += assiData.param_[j];
					}
				}
			}
		}
		
		/// <summary>
		/// English puts name_ first with a space; otherwise familyName_ and name_ are joined with
		/// no separator.
		/// </summary>
		public string GetFullName() 
		{
			if (Language.English())
			{
				return name_ + " " + familyName_;
			}

			return familyName_ + string.Empty + name_;
		}
		
		/// <summary>
		/// Outside English, when the full name is shorter than MaxLength, or when either part is
		/// empty, the full name is returned; otherwise it becomes name_, a space, and the
		/// upper-cased first letter of familyName_ with a dot, so "Aaaa Bbbbbb" with MaxLength 10
		/// becomes "Aaaa B.".
		/// </summary>
		public string GetFullNameShortening(int MaxLength)
		{
			string name = GetFullName();
			if (!Language.English())
			{
				return name;
			}
			
			if (name.Length < MaxLength)
			{
				return name;
			}
			
			if (familyName_.Length == 0 || name_.Length == 0)
			{
				return name;
			}
			
			string midName = StringEx.ToUpperCase(familyName_.Substring(0,1));
			
			return name_ + " " + midName + ".";
		}
		
		/// <summary>
		/// In English, with englishConv true, name_ is returned in place of familyName_.
		/// </summary>
		public string GetFamilyName(bool englishConv = true)
		{
			if (Language.English() && englishConv)
			{
				return name_;
			}

			return familyName_;
		}

		/// <summary>
		/// Speed from total SKILL_SPEED plus an active boost: up to 200 it is 20 percent of (speed
		/// + boost) / 2, floored at 5, plus a tenth of the same sum, floored at 6; above 200 it is
		/// 38 plus a fiftieth of the sum.
		/// </summary>
		public int GetCreateSpeed()
		{
			int[] paramTbl = GetTotalParam();
	
			int earningsPlus = 0;
			if (0 < createSpeedBoost_[1])
			{
				earningsPlus = createSpeedBoost_[0];
			}

			// The branch tests the speed without the boost. Example: speed 200 and no boost gives
			// 100, then 20, then 20 + 20 = 40; speed 250 gives 38 + 5 = 43.
			if (paramTbl[SKILL_SPEED] <= 200)
			{
				int result_i = (paramTbl[SKILL_SPEED] + earningsPlus) * 100 / 200;
				result_i = 20 * result_i / 100;
				if (result_i <= 5)
				{
					result_i = 5;
				}

				result_i += (paramTbl[SKILL_SPEED] + earningsPlus) / 10;

				if (result_i < 6)
				{
					result_i = 6;
				}

				return result_i;
			}
			else
			{
				int result_i = 38 + ((paramTbl[SKILL_SPEED] + earningsPlus) / 50);
				return result_i;
			}
		}
		
		/// <summary>
		/// Reads createType_ from ap_.player rather than this instance and returns playerFan_ only
		/// for serial or resting creation, otherwise 0.
		/// </summary>
		public int GetPlayerFan()
		{
            if (ap_.player.createType_ == CREATE_TYPE_SERIAL || ap_.player.createType_ == CREATE_TYPE_REST)
            {
                return playerFan_;
            }
            
            return 0;
		}

        /// <summary>
        /// Reads fields in exactly the order Save writes them; any change to one must be mirrored
        /// in the other or every later field is misread.
        /// </summary>
        public void Load(DataInputStream var_in)
        {
            this.familyName_ = MyConnection.ReadString(var_in);
            this.name_ = MyConnection.ReadString(var_in);
            this.haveMoney = MyConnection.ReadLong(var_in);
            this.firstComicName_ = MyConnection.ReadString(var_in);
            this.stateList = MyConnection.ReadIntArray(var_in);
            this.actionState = MyConnection.ReadIntArray(var_in);
            this.skillState = MyConnection.ReadIntArray(var_in);
            this.physicalPoint_ = MyConnection.ReadInt(var_in);
            this.itemList = MyConnection.ReadIntTripleArray(var_in);
            this.watchItemAllTime = MyConnection.ReadIntDoubleArray(var_in);
            this.createStep_ = MyConnection.ReadInt(var_in);
            this.assiState_ = MyConnection.ReadInt(var_in);
            this.problemList = MyConnection.ReadIntDoubleArray(var_in);
            this.assiAddDoorCount_ = MyConnection.ReadInt(var_in);
            this.headID_ = MyConnection.ReadInt(var_in);
            this.bodyID_ = MyConnection.ReadInt(var_in);

            this.myRoad_ = MyConnection.ReadInt(var_in);
            this.playerFan_ = MyConnection.ReadInt(var_in);
            this.contractCompany_ = MyConnection.ReadInt(var_in);

            this.comicSetting_ = MyConnection.ReadByteArray(var_in);
            this.comicTheme_ = MyConnection.ReadByteArray(var_in);
            this.comicStage_ = MyConnection.ReadByteArray(var_in);
            this.openCompany_ = MyConnection.ReadByteArray(var_in);
            this.openTrophy_ = MyConnection.ReadByteArray(var_in);
            this.requestIndex_ = MyConnection.ReadInt(var_in);
            this.requestState_ = MyConnection.ReadIntArray(var_in);
            this.openGoOut_ = MyConnection.ReadByteArray(var_in);
            this.serialIndex_ = MyConnection.ReadInt(var_in);
            this.createType_ = MyConnection.ReadInt(var_in);
            this.oldCreateSetting_ = MyConnection.ReadInt(var_in);
            this.oldCreateTheme_ = MyConnection.ReadInt(var_in);
            this.oldCreateStage_ = MyConnection.ReadInt(var_in);
            this.createAllNum_ = MyConnection.ReadInt(var_in);
            this.createSpeedBoost_ = MyConnection.ReadIntArray(var_in);
            this.openPlan_ = MyConnection.ReadByteArray(var_in);
            this.comicRank_ = MyConnection.ReadInt(var_in);
            this.openAssi_ = MyConnection.ReadByteArray(var_in);

            this.comicCombiFirstFlag_ = MyConnection.ReadByteDoubleArray(var_in);

            this.serialPlanHistory_ = MyConnection.ReadIntArray(var_in);
            // Vector lists are stored as a count followed by one int per element, each rebuilt as
            // a one-element array.
            int i_ = MyConnection.ReadInt(var_in);
            this.requestPlanList_ = new Vector();
            for (int i = 0; i < i_; i++)
            {
                this.requestPlanList_.AddElement(new int[] { MyConnection.ReadInt(var_in) });
            }

            this.comicEventAddParam_ = MyConnection.ReadIntArray(var_in);
		             
	        this.settingFirstFlag_ = MyConnection.ReadByteArray(var_in);
			
			this.shopThemeList_ = new Vector();
			i_ = MyConnection.ReadInt(var_in);
	        for (int i = 0; i < i_; i++)
	        {
	            this.shopThemeList_.AddElement(new int[]{ MyConnection.ReadInt(var_in)});
	        }
	        
	        this.shopStageList_ = new Vector();
			i_ = MyConnection.ReadInt(var_in);
	        for (int i = 0; i < i_; i++)
	        {
	            this.shopStageList_.AddElement(new int[] { MyConnection.ReadInt(var_in) });
			}
	        
	        this.shopPlanList_ = new Vector();
			i_ = MyConnection.ReadInt(var_in);
	        for (int i = 0; i < i_; i++)
	        {
	            this.shopPlanList_.AddElement(new int[] { MyConnection.ReadInt(var_in) });
	        }
	        
	        this.gameAllDate_ = MyConnection.ReadInt(var_in);
	        
	        this.rankingMoney_ = MyConnection.ReadLong(var_in);
	        this.comicMaxParam_ = MyConnection.ReadIntArray(var_in);
	        this.rankOneCount_ = MyConnection.ReadInt(var_in);

            this.maxSaleUpdataAnimCount_ = MyConnection.ReadInt(var_in);

            // NetRankPoint reads its own part of the stream at this position.
            this.netRank_.Load(var_in);

		    this.maxHaveMoney_ = MyConnection.ReadLong(var_in);
		            
		    this.serialEventUp_ = MyConnection.ReadIntArray(var_in);

            this.gender_ = MyConnection.ReadInt(var_in);

		    this.fanLetterCount_ = MyConnection.ReadByteArray(var_in);
		    
		    // Fan letter events follow as a count, then each event reads its own data.
		    int fanLetterVecSize = MyConnection.ReadInt(var_in);
		    this.fanLetterStack_ = new Vector();
		    for (int i = 0; i < fanLetterVecSize; ++i)
		    {
		        FanLetterEvent fanEv = new FanLetterEvent();
                fanEv.Load(var_in);
                this.fanLetterStack_.AddElement(fanEv);
		    }
        }

		/*
		 * セーブ
		 */
        public void Save(DataOutputStream var_out)
        {
            // Writes the persisted fields in the order Load reads them; equipParam_,
            // dreamingRecverId_ and the clock flags are not written.
            MyConnection.WriteString(var_out, familyName_);
            MyConnection.WriteString(var_out, name_);
            MyConnection.WriteLong(var_out, haveMoney);

            MyConnection.WriteString(var_out, firstComicName_);

            MyConnection.WriteIntArray(var_out, stateList);
            MyConnection.WriteIntArray(var_out, actionState);
            MyConnection.WriteIntArray(var_out, skillState);
            MyConnection.WriteInt(var_out, physicalPoint_);
            MyConnection.WriteIntTripleArray(var_out, itemList);
            MyConnection.WriteIntDoubleArray(var_out, watchItemAllTime);
            MyConnection.WriteInt(var_out, createStep_);
            MyConnection.WriteInt(var_out, assiState_);
            MyConnection.WriteIntDoubleArray(var_out, problemList);
            MyConnection.WriteInt(var_out, assiAddDoorCount_);
            MyConnection.WriteInt(var_out, headID_);
            MyConnection.WriteInt(var_out, bodyID_);

            MyConnection.WriteInt(var_out, myRoad_);
            MyConnection.WriteInt(var_out, playerFan_);
            MyConnection.WriteInt(var_out, contractCompany_);

            MyConnection.WriteByteArray(var_out, comicSetting_);
            MyConnection.WriteByteArray(var_out, comicTheme_);
            MyConnection.WriteByteArray(var_out, comicStage_);
            MyConnection.WriteByteArray(var_out, openCompany_);
            MyConnection.WriteByteArray(var_out, openTrophy_);
            MyConnection.WriteInt(var_out, requestIndex_);
            MyConnection.WriteIntArray(var_out, requestState_);
            MyConnection.WriteByteArray(var_out, openGoOut_);
            MyConnection.WriteInt(var_out, serialIndex_);
            MyConnection.WriteInt(var_out, createType_);
            MyConnection.WriteInt(var_out, oldCreateSetting_);
            MyConnection.WriteInt(var_out, oldCreateTheme_);
            MyConnection.WriteInt(var_out, oldCreateStage_);
            MyConnection.WriteInt(var_out, createAllNum_);
            MyConnection.WriteIntArray(var_out, createSpeedBoost_);
            MyConnection.WriteByteArray(var_out, openPlan_);
            MyConnection.WriteInt(var_out, comicRank_);
            MyConnection.WriteByteArray(var_out, openAssi_);
            MyConnection.WriteByteDoubleArray(var_out, comicCombiFirstFlag_);
            MyConnection.WriteIntArray(var_out, serialPlanHistory_);

            MyConnection.WriteInt(var_out, requestPlanList_.Size());
            for (int i = 0; i < requestPlanList_.Size(); ++i)
            {
                // Only element 0 of each one-element array is written, matching how Load rebuilds
                // it.
                int planIndex_ = ((int[])requestPlanList_.ElementAt(i))[0];
                MyConnection.WriteInt(var_out, planIndex_);
            }

            MyConnection.WriteIntArray(var_out, comicEventAddParam_);

	        MyConnection.WriteByteArray(var_out, settingFirstFlag_);
	        
	        MyConnection.WriteInt(var_out, shopThemeList_.Size());
	        for (int i = 0; i < shopThemeList_.Size(); i++)
	        {
	            int themeIndex_ = ((int[])shopThemeList_.ElementAt(i))[0];
	            MyConnection.WriteInt(var_out, themeIndex_);
	        }
	        
	        MyConnection.WriteInt(var_out, shopStageList_.Size());
	        for (int i = 0; i < shopStageList_.Size(); i++)
	        {
	            int stageIndex_ = ((int[])shopStageList_.ElementAt(i))[0];
	            MyConnection.WriteInt(var_out, stageIndex_);
	        }
	        
	        MyConnection.WriteInt(var_out, shopPlanList_.Size());
	        for (int i = 0; i < shopPlanList_.Size(); i++)
	        {
	            int planIndex_ = ((int[])shopPlanList_.ElementAt(i))[0];
	            MyConnection.WriteInt(var_out, planIndex_);
	        }
	        
	        MyConnection.WriteInt(var_out, gameAllDate_);
	        
	        MyConnection.WriteLong(var_out, rankingMoney_);
	        
	        MyConnection.WriteIntArray(var_out, comicMaxParam_);
	        
	        MyConnection.WriteInt(var_out, rankOneCount_);

            MyConnection.WriteInt(var_out, maxSaleUpdataAnimCount_);

            netRank_.Save(var_out);

            MyConnection.WriteLong(var_out, maxHaveMoney_);
            
            MyConnection.WriteIntArray(var_out, serialEventUp_);

		    MyConnection.WriteInt(var_out, gender_);
		    
		    MyConnection.WriteByteArray(var_out, fanLetterCount_);
		    
		    MyConnection.WriteInt(var_out, fanLetterStack_.Size());
		    for (int i = 0; i < fanLetterStack_.Size(); ++i)
		    {
		        FanLetterEvent fanEv = (FanLetterEvent)fanLetterStack_.ElementAt(i);
		        fanEv.Save(var_out);
		    }
        }

        /*	ファンレター発行
		*/
		public void PublishFanLetter(int timing, Comic comic, Publisher publisher)
		{
			// 発行条件確認
			Vector findFanLList = new Vector();
			// Picks at most one fan letter for the given timing: definitions are filtered, sorted
			// by chance, then rolled in order until one hits.
			for (int i = 0; i < ap_.fanLetter_.Length; ++i)
			{
				FanLetter defFanLetter = ap_.fanLetter_[i];
				// mode_ 3 matches every road; otherwise it must equal myRoad_.
				if (defFanLetter.mode_ != 3 && defFanLetter.mode_ != myRoad_)
				{
					continue;
				}
				
				if (defFanLetter.timing_ != timing)
				{
					continue;
				}
				
				// A max_ of -1 means no cap on how many times a letter is sent.
				if (defFanLetter.max_ != -1 && fanLetterCount_[i] >= defFanLetter.max_)
				{
					continue;
				}
				
				bool meetCond = SerialEvent.TermAnalysis(ap_.subEvent, defFanLetter.termScr_, defFanLetter.termRepParam_, comic, publisher);
				if (!meetCond)
				{
					continue;
				}
				
				// ファンレター発行さられます！
                int ratio = 0;
                // ratioType_ 0 uses the fixed value, 1 subtracts it from the publisher's
                // commodityRatio_, and any other type leaves the chance at 0.
                if (defFanLetter.ratioType_ == 0) ratio = defFanLetter.ratioValue_;
                else if (defFanLetter.ratioType_ == 1) ratio = publisher.commodityRatio_ - defFanLetter.ratioValue_;
				
				findFanLList.AddElement(new int[] { i, ratio });
			}
			
			// 発行条件が真なるファンレター定義を、確率値に準じてソートする
			for (int i = 0; i < findFanLList.Size() - 1; ++i)
			{
				// Adjacent-swap passes move higher chances to the front, so the list ends in
				// descending order.
				for (int j = findFanLList.Size() - 1; i < j; --j)
				{
					int [] v1 = (int[])findFanLList.ElementAt(j - 1);
					int [] v2 = (int[])findFanLList.ElementAt(j);
					if (v1[1] < v2[1])
					{
						// v1 と v2 の位置を入れ替えるとよい
						findFanLList.SetElementAt(v2, j - 1);
						findFanLList.SetElementAt(v1, j);
					}
				}
			}

			// ファンレターが届くか届かないか、確率を天秤にかけギャンブル
			bool publish = false;
			for (int i = 0; i < findFanLList.Size(); ++i)
			{
				int [] target = (int [])findFanLList.ElementAt(i);
				// Each candidate gets its own roll; a chance of 30 hits when the roll is below 30,
				// and the first hit ends the loop.
				int rand = CanvasEx.GetRandInt(gc_, 100);
				if (rand < target[1])
				{
					publish = true;
					
					if (AppData.DEBUG_PRINT) Log.Info("ファンレター発行:" + rand + "%");
                    
					int defFanLetterIndex = target[0];
					// ここでファンレター発行
					this.fanLetterCount_[defFanLetterIndex] += 1;
					// The byte count stops at 99.
					if (99 < this.fanLetterCount_[defFanLetterIndex])
					{
						this.fanLetterCount_[defFanLetterIndex] = 99;
					}
					
					FanLetterEvent publishFanEv = new FanLetterEvent();
					// Timing 1 runs the event at once with delay 0; timing 0 queues it in
					// fanLetterStack_ with a delay of 24 times (3 plus GetRandInt with bound 5);
					// other timings still raise the count but create no event.
					if (timing == 1)
					{
						// 即座に連載分ファンレターを表示するよ
						publishFanEv.Init(defFanLetterIndex, 0, comic, publisher);
						publishFanEv.Execute();
					}
					else if (timing == 0)
					{
						// 何時間後に連載単行本ファンレターが来るかを楽しみにしよう
						publishFanEv.Init(defFanLetterIndex, (3 + CanvasEx.GetRandInt(gc_, 5)) * 24, comic, publisher);
						this.fanLetterStack_.AddElement(publishFanEv);
					}
					
					break;
				}
			}

			if (AppData.DEBUG_PRINT && !publish)
			{
				Log.Info("ファンレターは発行されません");
			}
		}
		
		//----------------------------------------------
		// ねおきの　たんけん 関係
		public void CalcDreamingRecover ()
		{
			// Draws one dream row by walking the weights: each row is tried against the weight
			// still left, so its overall chance equals its weight over the total.
			int dice_roll_max = 0;
			int DBG_dice_result = -1;
			for (int i = 0; i < dreamingRecoverData_.Length; ++i)
			{
				dice_roll_max += (int)dreamingRecoverData_[i][DREAM_KEY_REC_RATE];
			}
			for (int i = 0; i < dreamingRecoverData_.Length; ++i)
			{
				int dice_prize = (int)dreamingRecoverData_[i][DREAM_KEY_REC_RATE];
				
				// Example with weights 60, 20, 10, 7, 3: row 0 hits on a draw below 6000 of 10000;
				// otherwise the total drops to 40 and row 1 hits below 2000 of 4000, which is 20
				// percent overall.
				int dice_result = AppData.Random(dice_roll_max * 100);   // [ %/100 ]
				if ((dice_prize * 100) > dice_result)
				{
					DBG_dice_result = i;
					break;
				}
				
				dice_roll_max -= (int)dreamingRecoverData_[i][DREAM_KEY_REC_RATE];
			}
			
			// Stays -1 when no row is drawn.
			this.dreamingRecverId_ = DBG_dice_result;
		}
		
		/// <summary>
		/// Marks that no dream row is pending.
		/// </summary>
		public void ResetDreamingRecover ()
		{
			this.dreamingRecverId_ = -1;
		}
	}
}
