using System;
using java.io;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using mySystem.io;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.resource;
using objects;
using resource;
using script;

namespace main
{
	//=====================================================
	// アプリケーションデータ
	// ゲームの状態、起動時に読み込むデータテーブル、
	// 画像・サウンド、フォーム配列を一か所に持つ
	//=====================================================
	public partial class AppData
	{
		//------------------------------------------------
		// デバッグ（リリース版はすべてOFF）
		//------------------------------------------------
		public const bool DEBUG_INFO = false;	//!< デバッグ情報表示
		public const bool DEBUG_PRINT = false;	//!< デバッグログ出力

		public static int[] debugFlag = new int[50];	//!< デバッグ機能フラグ（1:ON）
		public static string debugComicStr_ = string.Empty;	//!< 漫画評価のデバッグ表示文字列

		//------------------------------------------------
		// フォーム
		//------------------------------------------------
		public const int FORMID_GAME = 2;		//!< ゲーム画面（GameScene）
		public const int FORMID_NUM = 3;		//!< フォーム配列の大きさ

		public MyFormBase[] forms_;		//!< フォーム配列（番号＝フォームの番号）

		//------------------------------------------------
		// ソフトキーラベル
		//------------------------------------------------
		public const int SOFT_NONE = 0;
		public const int SOFT_MODORU = 1;
		public const int SOFT_RENAME = 2;
		public static string[] softLabels_ = { string.Empty, "戻る", "名前変更" };

		public const int COMIC_NAME_MAX_LENGTH = 16;	//!< 漫画名の最大文字数

		//------------------------------------------------
		// レコード
		//------------------------------------------------
		public const int RS_RESOURCE = 0;
		public const int RS_SYSTEM = 1;
		public const int RSRES_SOUND = 0;
		public const int RSSYS_SYSSAVE = 0;	//!< 設定データ
		public const int RSSYS_GAMESAVE = 1;	//!< ゲームデータ
		public static string[][] RSFILENAMESS = {
			new string[] { "sound" },
			new string[] { "ssss", "gsav" },
		};

		public static SecureByteArray ENCRYPTION_KEY;	//!< セーブデータの暗号キー

		//------------------------------------------------
		// 道（ゲームモード）
		//------------------------------------------------
		public const int ROAD_NUM = 3;

		//------------------------------------------------
		// ゲーム状態
		//------------------------------------------------
		public Player player;					//!< プレイヤー
		public Vector human_ = new Vector();		//!< 登場人物（Human）
		public Vector comicList_ = new Vector();	//!< 作品（Comic）
		public Vector subEvent = new Vector();		//!< ウインドウスタック（先頭を処理）
		public Vector popUpMessasge = new Vector();	//!< ポップアップ待ち
		public Vector moveIcon_ = new Vector();		//!< 動くアイコン（ObjectBase）
		public EventWindow workWindow_;			//!< 作業中ウインドウ

		public Room[][] room_;					//!< 部屋[行][列]

		public Vector2D mainCurPos_ = new Vector2D();	//!< カーソル位置
		public Vector2D subCurPos_ = new Vector2D();	//!< 追いかけ位置
		public Vector2D mainCamera_ = new Vector2D();	//!< カメラ位置
		public int cameraMode_;					//!< 0:カーソル 1:人を追う
		public int curLockHumanIndex_ = int.MinValue;	//!< 追いかけている人
		public int scale_ = 100;				//!< 表示倍率（％）

		public int loadFlag_;					//!< 1:部屋と主人公をGameSceneで作る
		public int lifeRyhthm_ = 1;				//!< 生活リズム
		public long eventAfterAddMoney_;		//!< イベント後に加算するお金
		public int plagiarismWait_;				//!< 盗作騒ぎの待ち日数
		public int noRequestModeCount_;			//!< 依頼が来ない日数
		public bool firstAddRoomFlag_;			//!< 初めての増築
		public int systemLoadDOGEZAFlag_;		//!< ロード時のお詫び表示

		//------------------------------------------------
		// 設定データ
		//------------------------------------------------
		public const int SYS_INFO_NUM = 31;
		public const int SYS_INFO_SPEED = 0;		//!< ゲーム速度
		public const int SYS_INFO_BGM = 1;			//!< BGM音量
		public const int SYS_INFO_SE = 2;			//!< SE音量
		public const int SYS_INFO_CM_ID = 5;		//!< ランキング用ID
		public const int SYS_INFO_NET = 6;			//!< 通信状態
		public const int SYS_INFO_NO_SAVE = 7;		//!< 0:ゲームデータあり
		public const int SYS_INFO_WALL = 8;			//!< 壁の表示
		public const int SYS_INFO_LOCAL_SCORE = 11;	//!< ローカル最高点（道ごとに上位下位）
		public const int SYS_INFO_NET_SCORE = 17;	//!< ネット最高点
		public const int SYS_INFO_LOOK_SCORE = 24;	//!< 表示用最高点

		public int[] systemSettingInfo_ = new int[SYS_INFO_NUM];	//!< 設定
		public byte[] systemGameModeClearFlag_;	//!< 道ごとのクリア（0:クリア済）
		public byte[] goOutFirstFlag_;			//!< おでかけ初回（1:見た）
		public byte[] problemFirstFlag_;		//!< 課題初回（1:見た）
		public string[] highscoreName_ = new string[ROAD_NUM];	//!< 最高点の名前
		public NetRankPoint[] netRankPoint_;	//!< 道ごとの最高ﾎﾟｲﾝﾄの詳細

		//------------------------------------------------
		// 次のゲームへの引き継ぎ
		//------------------------------------------------
		public string nextGamePlayerName_ = string.Empty;
		public string nextGamePlayerFamilyName_ = string.Empty;
		public byte nextGamePlayerGender_;
		public byte nextGamePlayerHeadID_;
		public byte nextGamePlayerBodyID_;
		public byte nextGamePlayerBirthMonth_ = 4;
		public byte nextGamePlayerBirthDay_ = 1;
		public byte[] nextGameAssiLv;
		public byte[][] nextGameAssiParam;
		public byte[] nextGameObjeLv_;
		public byte[] nextGameComicTheme_;
		public byte[] nextGameComicStage_;
		public byte[][] nextGameComicCombiFirstFlag_;
		public byte[] nextGameOpenPlan_;

		//------------------------------------------------
		// データテーブル
		//------------------------------------------------
		public AssistantData[] assiData_;
		public ComicData[] comTheme_;
		public ComicData[] comStage_;
		public ComicData[] comSetting_;		//!< 道ごと
		public Publisher[][] publishData_;	//!< [道][出版社]
		public PlanData[] planData_;
		public ProblemData[] problemData_;
		public KnowEffect[] knowEffect_;
		public GoOutData[] goOutData_;
		public ObjectData[][] objData_;		//!< [種類][番号]
		public Help[] helpData_;
		public FanLetter[] fanLetter_;
		public FanLetterTable[] fanLetterTable_;
		public Adopt[] adoptList_;
		public FindData[] finadata_;
		public RankData[] rankData_;
		public Ranking[] ranking_;
		public TalkData[] talkList_;
		public SerialEvent[] seEvent_;
		public FixEvent[] comEvent_;
		public ObjectBase[] trophyList_;
		public ObjectBase[] itemList_;
		public int[][][] dataList_;			//!< 効果リスト
		public int[][] growUpParam_;		//!< GetDataListで取り出した成長値

		public string[] newsHeadLine_;
		public string[] newsTxt_;
		public int[] newsAttribute_;
		public string[] dialogStr_;
		public int[] dialogType_;
		public int[] dialogPay_;
		public string[] evMessage_;
		public int[] evMessageType_;
		public int[] evMessageSEID_;

		//------------------------------------------------
		// リソース
		//------------------------------------------------
		public ImageManager commonImg;
		public ImageManager headImg_;
		public ImageManager bodyImg_;
		public ImageManager objImg;
		public ImageManager roomImg;
		public ImageManager trophyImg_;
		public ImageManager guestImage;
		public ImageManager[] floorSetImg_;	//!< 引っ越し先ごとの床・壁
		public SoundManager sndMana_;

		public const string DATA_DIR = "data";	//!< データテーブルの置き場所

		private static AppData instance_;

		//======================================
		// インスタンス取得
		//======================================
		public static AppData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new AppData();
				instance_.LoadTable();
				instance_.InitSystemData();
				instance_.LoadSettingData();
			}
			return instance_;
		}

		private AppData()
		{
		}

		//======================================
		// データテーブル読み込み
		//======================================
		public void LoadTable()
		{
			JarInflater jar = new JarInflater(DATA_DIR);
			try
			{
				LoadTable(jar);
			}
			finally
			{
				jar.Close();
			}
		}

		private void LoadTable(JarInflater jar)
		{
			string[] t;

			// 固定イベント（出版社と漫画が大きさを参照するので先に読む）
			t = MyConnection.LoadStringArray(jar, "fixevent.txt", "\n");
			comEvent_ = new FixEvent[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				comEvent_[i] = new FixEvent();
				comEvent_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "assistant.txt", "\n");
			assiData_ = new AssistantData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				assiData_[i] = new AssistantData();
				assiData_[i].ID = i;
				assiData_[i].Load(t[i]);
			}

			comTheme_ = LoadComicData(jar, "theme.txt", ComicData.TYPE_THEME);
			comStage_ = LoadComicData(jar, "stage.txt", ComicData.TYPE_STAGE);
			comSetting_ = LoadComicData(jar, "setting.txt", ComicData.TYPE_SETTING);

			t = MyConnection.LoadStringArray(jar, "combi.txt", "\n");
			ComicData.combiList = new int[t.Length][];
			for (int i = 0; i < t.Length; i++)
			{
				ComicData.combiList[i] = SplitInt(t[i], ",");
			}

			// 出版社（道ごと）
			t = MyConnection.LoadStringArray(jar, "publisher.txt", "\n");
			Vector[] pubList = new Vector[ROAD_NUM];
			for (int i = 0; i < pubList.Length; i++)
			{
				pubList[i] = new Vector();
			}
			for (int i = 0; i < t.Length; i++)
			{
				Publisher pub = new Publisher();
				pub.Load(t[i]);
				if (0 <= pub.roadID_ && pub.roadID_ < ROAD_NUM)
				{
					pub.ID = pubList[pub.roadID_].Size();
					pubList[pub.roadID_].AddElement(pub);
				}
			}
			publishData_ = new Publisher[ROAD_NUM][];
			for (int i = 0; i < ROAD_NUM; i++)
			{
				publishData_[i] = new Publisher[pubList[i].Size()];
				for (int j = 0; j < publishData_[i].Length; j++)
				{
					publishData_[i][j] = (Publisher)pubList[i].ElementAt(j);
				}
			}

			t = MyConnection.LoadStringArray(jar, "plan.txt", "\n");
			planData_ = new PlanData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				planData_[i] = new PlanData();
				planData_[i].Load(i, t[i]);
				planData_[i].ID = i;
			}

			t = MyConnection.LoadStringArray(jar, "problem.txt", "\n");
			problemData_ = new ProblemData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				problemData_[i] = new ProblemData();
				problemData_[i].Load(t[i]);
				problemData_[i].ID = i;
			}

			t = MyConnection.LoadStringArray(jar, "goout.txt", "\n");
			goOutData_ = new GoOutData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				goOutData_[i] = new GoOutData();
				goOutData_[i].ID = i;
				goOutData_[i].Load(t[i]);
			}

			// 機材（種類ごと）
			t = MyConnection.LoadStringArray(jar, "object.txt", "\n");
			Vector[] objList = new Vector[RoomObject.OBJ_ALL_NUM];
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new Vector();
			}
			for (int i = 0; i < t.Length; i++)
			{
				ObjectData od = new ObjectData();
				od.Load(t[i]);
				if (0 <= od.type && od.type < objList.Length)
				{
					objList[od.type].AddElement(od);
				}
			}
			objData_ = new ObjectData[objList.Length][];
			for (int i = 0; i < objData_.Length; i++)
			{
				objData_[i] = new ObjectData[objList[i].Size()];
				for (int j = 0; j < objData_[i].Length; j++)
				{
					objData_[i][j] = (ObjectData)objList[i].ElementAt(j);
				}
			}

			t = MyConnection.LoadStringArray(jar, "item.txt", "\n");
			itemList_ = new ObjectBase[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				itemList_[i] = ObjectBase.LoadItem(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "datalist.txt", "\n");
			dataList_ = new int[t.Length][][];
			for (int i = 0; i < t.Length; i++)
			{
				string[] entry = CanvasExSplit(t[i], "|");
				dataList_[i] = new int[entry.Length][];
				for (int j = 0; j < entry.Length; j++)
				{
					dataList_[i][j] = SplitInt(entry[j], ",");
				}
			}

			t = MyConnection.LoadStringArray(jar, "trophy.txt", "\n");
			trophyList_ = new ObjectBase[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				trophyList_[i] = ObjectBase.LoadTrophy(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "fanletter.txt", "\n");
			fanLetter_ = new FanLetter[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				fanLetter_[i] = new FanLetter();
				fanLetter_[i].ID_ = i;
				fanLetter_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "fanlettertext.txt", "\n");
			fanLetterTable_ = new FanLetterTable[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				fanLetterTable_[i] = new FanLetterTable();
				fanLetterTable_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "serialevent.txt", "\n");
			seEvent_ = new SerialEvent[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				seEvent_[i] = new SerialEvent();
				seEvent_[i].ID_ = i;
				seEvent_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "knoweffect.txt", "\n");
			knowEffect_ = new KnowEffect[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				knowEffect_[i] = new KnowEffect();
				knowEffect_[i].ID_ = i;
				knowEffect_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "help.txt", "\n");
			helpData_ = new Help[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				helpData_[i] = new Help();
				helpData_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "adopt.txt", "\n");
			adoptList_ = new Adopt[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				adoptList_[i] = new Adopt();
				adoptList_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "find.txt", "\n");
			finadata_ = new FindData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				finadata_[i] = new FindData();
				finadata_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "rank.txt", "\n");
			rankData_ = new RankData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				rankData_[i] = new RankData();
				rankData_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "ranking.txt", "\n");
			ranking_ = new Ranking[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				ranking_[i] = new Ranking();
				ranking_[i].ID_ = i;
				ranking_[i].Load(t[i]);
			}

			t = MyConnection.LoadStringArray(jar, "talk.txt", "\n");
			talkList_ = new TalkData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				talkList_[i] = new TalkData();
				talkList_[i].ID = i;
				talkList_[i].Load(t[i]);
			}

			// ニュース　属性|見出し|本文
			t = MyConnection.LoadStringArray(jar, "news.txt", "\n");
			newsAttribute_ = new int[t.Length];
			newsHeadLine_ = new string[t.Length];
			newsTxt_ = new string[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				string[] sp = CanvasExSplit(t[i], "|");
				newsAttribute_[i] = ParseInt(sp, 0);
				newsHeadLine_[i] = GetText(sp, 1);
				newsTxt_[i] = GetText(sp, 2);
			}

			// ダイアログ　種類|金額|本文
			t = MyConnection.LoadStringArray(jar, "dialog.txt", "\n");
			dialogType_ = new int[t.Length];
			dialogPay_ = new int[t.Length];
			dialogStr_ = new string[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				string[] sp = CanvasExSplit(t[i], "|");
				dialogType_[i] = ParseInt(sp, 0);
				dialogPay_[i] = ParseInt(sp, 1);
				dialogStr_[i] = GetText(sp, 2);
			}

			// イベントメッセージ　種類|SE|本文
			t = MyConnection.LoadStringArray(jar, "message.txt", "\n");
			evMessageType_ = new int[t.Length];
			evMessageSEID_ = new int[t.Length];
			evMessage_ = new string[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				string[] sp = CanvasExSplit(t[i], "|");
				evMessageType_[i] = ParseInt(sp, 0);
				evMessageSEID_[i] = ParseInt(sp, 1);
				evMessage_[i] = GetText(sp, 2);
			}

			// ファン層ごとのミニキャラ
			t = MyConnection.LoadStringArray(jar, "minichar.txt", "\n");
			Publisher.miniCharList_ = new int[t.Length][];
			for (int i = 0; i < t.Length; i++)
			{
				Publisher.miniCharList_[i] = SplitInt(t[i], ",");
			}

			// 新人賞の受賞者　名前|年齢
			t = MyConnection.LoadStringArray(jar, "winner.txt", "\n");
			Publisher.winningManStrList_ = new string[t.Length];
			Publisher.winningManAgeList_ = new int[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				string[] sp = CanvasExSplit(t[i], "|");
				Publisher.winningManStrList_[i] = GetText(sp, 0);
				Publisher.winningManAgeList_[i] = ParseInt(sp, 1);
			}

			InitDrawInfo();
		}

		private static ComicData[] LoadComicData(JarInflater jar, string file, int type)
		{
			string[] t = MyConnection.LoadStringArray(jar, file, "\n");
			ComicData[] ans = new ComicData[t.Length];
			for (int i = 0; i < t.Length; i++)
			{
				ans[i] = new ComicData();
				ans[i].ID = i;
				ans[i].Load(type, t[i]);
			}
			return ans;
		}

		/// <summary>
		/// 機材と部屋の絵の位置（絵は機材表の画像番号順に並ぶ）
		/// </summary>
		private void InitDrawInfo()
		{
			int itemImgNum = Math.Max(1, objData_[RoomObject.OBJ_ITEM].Length);	// 持ち数の表は機材ごとに一段
			for (int i = 0; i < objData_[RoomObject.OBJ_ITEM].Length; i++)
			{
				itemImgNum = Math.Max(itemImgNum, objData_[RoomObject.OBJ_ITEM][i].imgID_ + 1);
			}
			RoomObject.itemDrawInfo = new MySprite[itemImgNum][];
			for (int i = 0; i < itemImgNum; i++)
			{
				int u = (i % 8) * RoomObject.ITEM_W;
				int v = (i / 8) * RoomObject.ITEM_H * 2;
				RoomObject.itemDrawInfo[i] = new MySprite[] {
					new MySprite(0, 0, -RoomObject.ITEM_H, u, v, RoomObject.ITEM_W, RoomObject.ITEM_H * 2),
					new MySprite(0, 0, -RoomObject.ITEM_H, u, v, RoomObject.ITEM_W, RoomObject.ITEM_H * 2),
					new MySprite(0, 0, -RoomObject.ITEM_H, u, v, RoomObject.ITEM_W, RoomObject.ITEM_H * 2),
				};
			}

			int roomImgNum = Math.Max(1, objData_[RoomObject.OBJ_EXTRA].Length);
			RoomObject.roomDrawInfo = new MySprite[roomImgNum];
			for (int i = 0; i < roomImgNum; i++)
			{
				RoomObject.roomDrawInfo[i] = new MySprite(0, 0, 0, 0, i * RoomObject.ROOM_H, RoomObject.ROOM_W, RoomObject.ROOM_H);
			}

			int balloonNum = 0;
			foreach (ObjectBase.BALLOON b in Enum.GetValues(typeof(ObjectBase.BALLOON)))
			{
				balloonNum = Math.Max(balloonNum, (int)b + 1);
			}
			ObjectBase.balloonList = new MySprite[balloonNum];
			for (int i = 0; i < balloonNum; i++)
			{
				ObjectBase.balloonList[i] = new MySprite(0, -20, (i % 8) * 30, (i / 8) * 20, 30, 20);
			}
		}

		//======================================
		// 画像・サウンド・フォームの準備
		//======================================
		public void InitResource()
		{
			JarInflater jar = new JarInflater("img");
			try
			{
				commonImg = new ImageManager(jar);
			}
			finally
			{
				jar.Close();
			}
			headImg_ = LoadImageManager("head");
			bodyImg_ = LoadImageManager("body");
			objImg = LoadImageManager("obj");
			roomImg = LoadImageManager("room");
			trophyImg_ = LoadImageManager("trophy");
			guestImage = LoadImageManager("guest");
			floorSetImg_ = new ImageManager[roomSet.Length];
			for (int i = 0; i < floorSetImg_.Length; i++)
			{
				floorSetImg_[i] = LoadImageManager("floor" + i);
			}
			sndMana_ = SoundManager.GetInstance();
			sndMana_.SetVolBgm(SoundManager.ToVol(systemSettingInfo_[SYS_INFO_BGM]));
			sndMana_.SetVolSe(SoundManager.ToVol(systemSettingInfo_[SYS_INFO_SE]));

			forms_ = new MyFormBase[FORMID_NUM];
			forms_[FORMID_GAME] = new GameScene();
		}

		private static ImageManager LoadImageManager(string dir)
		{
			JarInflater jar = new JarInflater(dir);
			try
			{
				return new ImageManager(jar);
			}
			finally
			{
				jar.Close();
			}
		}

		/// <summary>
		/// 今の住まいの床・壁の画像
		/// </summary>
		public ImageManager getFloorSetImg()
		{
			int index = 0;
			if (player != null)
			{
				index = player.stateList[Player.STATE_ROOM_LV];
			}
			if (floorSetImg_ == null || floorSetImg_.Length == 0)
			{
				return commonImg;
			}
			return floorSetImg_[Clamp(index, 0, floorSetImg_.Length - 1)];
		}

		//======================================
		// 設定・引き継ぎの初期値
		//======================================
		private void InitSystemData()
		{
			systemSettingInfo_ = new int[SYS_INFO_NUM];
			systemSettingInfo_[SYS_INFO_SPEED] = 0;
			systemSettingInfo_[SYS_INFO_BGM] = 3;
			systemSettingInfo_[SYS_INFO_SE] = 3;
			systemSettingInfo_[SYS_INFO_NO_SAVE] = 1;
			systemSettingInfo_[SYS_INFO_WALL] = 1;
			systemSettingInfo_[23] = 1;

			systemGameModeClearFlag_ = new byte[ROAD_NUM];
			for (int i = 0; i < systemGameModeClearFlag_.Length; i++)
			{
				systemGameModeClearFlag_[i] = 1;
			}
			goOutFirstFlag_ = new byte[goOutData_.Length];
			problemFirstFlag_ = new byte[problemData_.Length];
			highscoreName_ = new string[ROAD_NUM];
			netRankPoint_ = new NetRankPoint[ROAD_NUM];
			for (int i = 0; i < ROAD_NUM; i++)
			{
				highscoreName_[i] = string.Empty;
				netRankPoint_[i] = new NetRankPoint();
			}

			// 引き継ぎ（1:未解放）
			nextGameComicTheme_ = NewFlags(comTheme_.Length);
			nextGameComicStage_ = NewFlags(comStage_.Length);
			nextGameComicCombiFirstFlag_ = new byte[comTheme_.Length][];
			for (int i = 0; i < nextGameComicCombiFirstFlag_.Length; i++)
			{
				nextGameComicCombiFirstFlag_[i] = NewFlags(comStage_.Length);
			}
			nextGameOpenPlan_ = NewFlags(planData_.Length);
			nextGameObjeLv_ = new byte[objData_[RoomObject.OBJ_ITEM].Length];
			nextGameAssiLv = new byte[assiData_.Length];
			nextGameAssiParam = new byte[assiData_.Length][];
			for (int i = 0; i < assiData_.Length; i++)
			{
				nextGameAssiLv[i] = (byte)assiData_[i].Lv_;
				nextGameAssiParam[i] = new byte[assiData_[i].param_.Length];
				for (int j = 0; j < nextGameAssiParam[i].Length; j++)
				{
					nextGameAssiParam[i][j] = (byte)assiData_[i].param_[j];
				}
			}
		}

		private static byte[] NewFlags(int n)
		{
			byte[] ans = new byte[n];
			for (int i = 0; i < n; i++)
			{
				ans[i] = 1;
			}
			return ans;
		}

		//======================================
		// 新しいゲーム
		// road：目指す道、引き継ぎの名前・見た目で主人公を作る
		//======================================
		public void NewGame(int road)
		{
			// データテーブルは読み直す（前のゲームの変化を残さない）
			LoadTable();
			ResetGameState();

			player = new Player();
			player.myRoad_ = road;
			player.name_ = nextGamePlayerName_;
			player.familyName_ = nextGamePlayerFamilyName_;
			player.gender_ = nextGamePlayerGender_;
			player.headID_ = nextGamePlayerHeadID_;
			player.bodyID_ = nextGamePlayerBodyID_;
			player.stateList[Player.STATE_BIRTH_MONTH] = nextGamePlayerBirthMonth_;
			player.stateList[Player.STATE_BIRTH_DAY] = nextGamePlayerBirthDay_;
			player.stateList[Player.STATE_AGE] = 20;
			player.Init();

			// 前のゲームで解放したものを引き継ぐ
			for (int i = 0; i < player.comicTheme_.Length && i < nextGameComicTheme_.Length; i++)
			{
				if (nextGameComicTheme_[i] == 0)
				{
					player.comicTheme_[i] = 0;
				}
			}
			for (int i = 0; i < player.comicStage_.Length && i < nextGameComicStage_.Length; i++)
			{
				if (nextGameComicStage_[i] == 0)
				{
					player.comicStage_[i] = 0;
				}
			}
			for (int i = 0; i < player.comicCombiFirstFlag_.Length && i < nextGameComicCombiFirstFlag_.Length; i++)
			{
				for (int j = 0; j < player.comicCombiFirstFlag_[i].Length && j < nextGameComicCombiFirstFlag_[i].Length; j++)
				{
					if (nextGameComicCombiFirstFlag_[i][j] == 0)
					{
						player.comicCombiFirstFlag_[i][j] = 0;
					}
				}
			}
			for (int i = 0; i < player.openPlan_.Length && i < nextGameOpenPlan_.Length; i++)
			{
				if (nextGameOpenPlan_[i] == 0)
				{
					player.openPlan_[i] = 0;
				}
			}
			for (int i = 0; i < objData_[RoomObject.OBJ_ITEM].Length && i < nextGameObjeLv_.Length; i++)
			{
				if (objData_[RoomObject.OBJ_ITEM][i].Lv < nextGameObjeLv_[i])
				{
					objData_[RoomObject.OBJ_ITEM][i].NexGameLvUp(nextGameObjeLv_[i]);
				}
			}
			for (int i = 0; i < assiData_.Length && i < nextGameAssiLv.Length; i++)
			{
				assiData_[i].Lv_ = nextGameAssiLv[i];
				for (int j = 0; j < assiData_[i].param_.Length && j < nextGameAssiParam[i].Length; j++)
				{
					assiData_[i].param_[j] = nextGameAssiParam[i][j];
				}
				assiData_[i].ColLvUpPay(assiData_[i].Lv_);
			}

			// 部屋と主人公はGameSceneが作る
			loadFlag_ = 1;
			UpDataShopList();
		}

		/// <summary>
		/// ゲームの状態を初めに戻す
		/// </summary>
		private void ResetGameState()
		{
			human_ = new Vector();
			comicList_ = new Vector();
			subEvent = new Vector();
			popUpMessasge = new Vector();
			moveIcon_ = new Vector();
			workWindow_ = null;
			room_ = null;
			mainCurPos_ = new Vector2D();
			subCurPos_ = new Vector2D();
			mainCamera_ = new Vector2D();
			cameraMode_ = 0;
			curLockHumanIndex_ = int.MinValue;
			lifeRyhthm_ = 1;
			eventAfterAddMoney_ = 0L;
			plagiarismWait_ = 0;
			noRequestModeCount_ = 0;
			firstAddRoomFlag_ = false;
			for (int i = 0; i < comEvent_.Length; i++)
			{
				comEvent_[i].wait_ = comEvent_[i].defWait_;
				comEvent_[i].exeCount_ = 0;
			}
		}

		//======================================
		// 文字列の分解
		//======================================
		private static string[] CanvasExSplit(string text, string sep)
		{
			return text.Split(new string[] { sep }, StringSplitOptions.None);
		}

		private static int[] SplitInt(string text, string sep)
		{
			string[] sp = CanvasExSplit(text, sep);
			int[] ans = new int[sp.Length];
			for (int i = 0; i < sp.Length; i++)
			{
				ans[i] = ParseInt(sp, i);
			}
			return ans;
		}

		private static int ParseInt(string[] sp, int index)
		{
			if (sp.Length <= index)
			{
				return 0;
			}
			int ans;
			if (int.TryParse(sp[index].Trim(), out ans))
			{
				return ans;
			}
			return 0;
		}

		private static string GetText(string[] sp, int index)
		{
			if (sp.Length <= index)
			{
				return string.Empty;
			}
			return sp[index].Replace('\t', '\n');
		}
	}
}
