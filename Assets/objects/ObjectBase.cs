/*
 * Implements small on-screen game objects in one class, with objType_ choosing the kind: floating
 * parameter gains, speech balloons, rising quality markers, decaying stars, walking mini figures,
 * items and trophies. Factory methods (Create and Load) set up only the fields their kind uses.
 * Process advances one frame and returns true when the object is finished, and Draw renders it;
 * both branch on objType_. Each Save and Load pair writes and reads ints through MyConnection, and
 * the two sides of a pair must use the same order. Mini figures, quality markers and stars keep
 * positions in fixed point times 4096 and divide back to pixels when drawing, while parameter
 * gains apply their amount to the shared AppData player or comic at a fixed frame in Process.
 */
using System;
using System.Collections.Generic;
using java.io;
using java.util;
using mySystem.io;
using mySystem.lib.geom;
using mySystem.lib.counter;
using mySystem.lib.graphics;

using mySystem.ui;

using bririlin.unity.ui;

namespace objects
{
	/// <summary>
	/// One class covers every object kind. objType_ picks which fields matter and which branch of
	/// Process and Draw runs, so fields belonging to other kinds stay at their defaults.
	/// </summary>
	public class ObjectBase
	{
		/// <summary>
		/// Shared canvas and app data singletons are fetched for every instance. The canvas is
		/// passed to the random and math helpers, and the app data supplies images, item masters
		/// and the player.
		/// </summary>
		internal Canvas gc_ = Canvas.GetInstance ();
		internal main.AppData ap_ = main.AppData.GetInstance ();
		/// <summary>
		/// Object kind codes stored in objType_. Process and Draw test them in separate if blocks,
		/// so each object runs only the branch for its own kind.
		/// </summary>
		public const int OBJ_TYPE_NONE = 0;
		public const int OBJ_TYPE_PARAM_UP = 1;
		public const int OBJ_TYPE_BALLOON = 2;
		public const int OBJ_TYEP_QUALITY_UP = 3;
		public const int OBJ_TYPE_GROW_STAR = 4;
		public const int OBJ_TYPE_MINI_HUMAN = 5;
		public const int OBJ_TYPE_ITEM = 6;
		public const int OBJ_TYPE_TROPHY = 7;
		public int objType_;
		/// <summary>
		/// Parameter kinds for paramUpType_. The last four are passed to the comic as AddParam
		/// indices 0 to 3, and their count is divided by 100 before the displayed digits are built.
		/// </summary>
		public const int PARAM_UP_EXP = 0;
		public const int PARAM_UP_POW = 1;
		public const int PARAM_UP_KNOW = 2;
		public const int PARAM_UP_PICTURE = 3;
		public const int PARAM_UP_PRODUCTION = 4;
		public const int PARAM_UP_DEVELOP = 5;
		public const int PARAM_UP_UNIQUE = 6;
		/// <summary>
		/// Pixel size of one mini-human frame; both the animList offsets and the sprite draw use
		/// it.
		/// </summary>
		public const int CHAR_W = 14;
		public const int CHAR_H = 21;
		/// <summary>
		/// Facing values are used as the row index into animList, so they must stay 0 and 1.
		/// </summary>
		private const int ANGLE_LEFT_OR_DOWN = 0;
		private const int ANGLE_RIGHT_OR_DOWN = 1;
		/// <summary>
		/// Mini-human movement modes. Process also uses the literal mode 2 for the leaving phase.
		/// </summary>
		public const int MINI_HUMAN_MODE_COMIC = 0;
		public const int MINI_HUMAN_MODE_MOVIE = 1;

		/// <summary>
		/// Balloon ids. The values are not dense: YATTA is 73 out of order, 80 to 99 are unused,
		/// and MAX at 160 serves as the no-balloon marker for mini humans.
		/// </summary>
		public enum BALLOON : int
		{
			OHAYOU = 0,
			YOROSHIKU = 1,
			KONNITIWA = 2,
			HAJIMEMASITE = 3,
			DOUMO = 4,
			ARA_SUTEKI = 5,
			NARUHODO = 6,
			NARUHESO = 7,
			RIRAKKUSU = 8,
			HIMADANA = 9,
			NANIWOSIYOU = 10,
			HUMU_HUMU = 11,
			SOROSORO_KAERU = 12,
			OTUKARESAMA = 13,
			SITUREI_SIMASU = 14,
			SAYONARA = 15,
			TUKARETA = 16,
			HOGYA = 17,
			DAMEDATTA = 18,
			MUMUMU = 19,
			GEGE = 20,
			A = 21,
			ZZZ = 22,
			YATTA = 73,
			YOSHI_YOSHI = 23,
			DOKI_DOKI = 24,
			HU_OWATTA = 25,
			MA_MA_KANA = 26,
			RARARA = 27,
			RUN_RUN = 28,
			NARUHODO_2 = 29,
			RIPPADA = 30,
			U_SHI_SHI = 31,
			YAKUDATU = 32,
			WA_O = 33,
			DOUZO = 34,
			TI = 35,
			GANBARUZO = 36,
			JUNTYOU_DANE = 37,
			TANOSHII = 38,
			MEIKYOKU_DA = 39,
			MO_E = 40,
			MOSHI_MOSHI = 41,
			MOSA_MOSA = 42,
			EHHO_EHHO = 43,
			DOREDORE = 44,
			SUWARITAI = 45,
			HAWAI_IKUKA = 46,
			EJIPUTO = 47,
			ESA_WO_YAROU = 48,
			SAGYOU_KAISI = 49,
			KOUSOU_TYUU = 50,
			NE_MU_SAGYOU = 51,
			SHITAGAKI = 52,
			PEN_IRE = 53,
			HAIKEI_WO_KAKOU = 54,
			SYUUTYUUSENNDA = 55,
			BETANURI = 56,
			TO_N_HARI = 57,
			GUNNSYUUWO_KAKUZO = 58,
			HOWAITO_DA = 59,
			U_N = 60,
			IKENE = 61,
			KONYAGA_YAMADA = 62,
			MISEBADA = 63,
			MANZOKUDA = 64,
			KAETA = 65,
			YOKATTA = 66,
			SUBARASHII = 67,
			II_SAKUHINDA = 68,
			HAYAKU_KAEROU = 69,
			IMAITI = 70,
			SAIAKUDA = 71,
			IRANAI = 72,
			IIASADA = 74,
			TUKARETA_2 = 75,
			TISHIKI_GET = 76,
			ITEM_HAKKEN = 77,
			MUNYA_MUNYA = 78,
			STOCK_NAI = 79,
			GENERAL_PIC_UP_01 = 100,
			GENERAL_PIC_UP_02 = 101,
			GENERAL_PIC_UP_03 = 102,
			GENERAL_PIC_UP_04 = 103,
			GENERAL_PIC_UP_05 = 104,
			WK_PIC_UP_01 = 105,
			WK_PIC_UP_02 = 106,
			WK_PIC_UP_03 = 107,
			WK_PIC_UP_04 = 108,
			WK_PIC_UP_05 = 109,
			WK_PIC_UP_06 = 110,
			WK_PIC_UP_07 = 111,
			WK_PIC_UP_08 = 112,
			WK_PIC_UP_09 = 113,
			WK_PIC_UP_10 = 114,
			GENERAL_CHARA_UP_01 = 115,
			GENERAL_CHARA_UP_02 = 116,
			GENERAL_CHARA_UP_03 = 117,
			GENERAL_CHARA_UP_04 = 118,
			GENERAL_CHARA_UP_05 = 119,
			WK_CHARA_UP_01 = 120,
			WK_CHARA_UP_02 = 121,
			WK_CHARA_UP_03 = 122,
			WK_CHARA_UP_04 = 123,
			WK_CHARA_UP_05 = 124,
			WK_CHARA_UP_06 = 125,
			WK_CHARA_UP_07 = 126,
			WK_CHARA_UP_08 = 127,
			WK_CHARA_UP_09 = 128,
			WK_CHARA_UP_10 = 129,
			GENERAL_STORY_UP_01 = 130,
			GENERAL_STORY_UP_02 = 131,
			GENERAL_STORY_UP_03 = 132,
			GENERAL_STORY_UP_04 = 133,
			GENERAL_STORY_UP_05 = 134,
			WK_STORY_UP_01 = 135,
			WK_STORY_UP_02 = 136,
			WK_STORY_UP_03 = 137,
			WK_STORY_UP_04 = 138,
			WK_STORY_UP_05 = 139,
			WK_STORY_UP_06 = 140,
			WK_STORY_UP_07 = 141,
			WK_STORY_UP_08 = 142,
			WK_STORY_UP_09 = 143,
			WK_STORY_UP_10 = 144,
			GENERAL_UNIQUE_UP_01 = 145,
			GENERAL_UNIQUE_UP_02 = 146,
			GENERAL_UNIQUE_UP_03 = 147,
			GENERAL_UNIQUE_UP_04 = 148,
			GENERAL_UNIQUE_UP_05 = 149,
			WK_UNIQUE_UP_01 = 150,
			WK_UNIQUE_UP_02 = 151,
			WK_UNIQUE_UP_03 = 152,
			WK_UNIQUE_UP_04 = 153,
			WK_UNIQUE_UP_05 = 154,
			WK_UNIQUE_UP_06 = 155,
			WK_UNIQUE_UP_07 = 156,
			WK_UNIQUE_UP_08 = 157,
			WK_UNIQUE_UP_09 = 158,
			WK_UNIQUE_UP_10 = 159,
			MAX = 160,
		}

		public static MySprite[] balloonList;
		/// <summary>
		/// Text shown for each balloon id. Every id except MAX has an entry, and DrawFukidashi
		/// indexes this dictionary directly, so any new id needs an entry here.
		/// </summary>
		public static Dictionary<BALLOON, string> fukidashiTexts_ = new Dictionary<BALLOON, string> () {
			{ BALLOON.OHAYOU, "おはよう" },
			{ BALLOON.YOROSHIKU, "よろしく" },
			{ BALLOON.KONNITIWA, "こんにちは" },
			{ BALLOON.HAJIMEMASITE, "はじめまして" },
			{ BALLOON.DOUMO, "どうも" },
			{ BALLOON.ARA_SUTEKI, "あらステキ" },
			{ BALLOON.NARUHODO, "なるほど" },
			{ BALLOON.NARUHESO, "なるへそ" },
			{ BALLOON.RIRAKKUSU, "リラックス" },
			{ BALLOON.HIMADANA, "ヒマだなぁ" },
			{ BALLOON.NANIWOSIYOU, "何をしよう" },
			{ BALLOON.HUMU_HUMU, "ふむふむ" },
			{ BALLOON.SOROSORO_KAERU, "そろそろ帰ろう" },
			{ BALLOON.OTUKARESAMA, "お疲れ様です" },
			{ BALLOON.SITUREI_SIMASU, "失礼します" },
			{ BALLOON.SAYONARA, "さよなら" },
			{ BALLOON.TUKARETA, "つかれた" },
			{ BALLOON.HOGYA, "ほぎゃー!!" },
			{ BALLOON.DAMEDATTA, "ダメだった…" },
			{ BALLOON.MUMUMU, "むむむむ" },
			{ BALLOON.GEGE, "げげっ…" },
			{ BALLOON.A, "あっ…" },
			{ BALLOON.ZZZ, "ZZZ…" },
			{ BALLOON.YOSHI_YOSHI, "よしよし" },
			{ BALLOON.DOKI_DOKI, "ドキドキ" },
			{ BALLOON.HU_OWATTA, "ふー" },
			{ BALLOON.MA_MA_KANA, "まあまあかな" },
			{ BALLOON.RARARA, "らららー♪" },
			{ BALLOON.RUN_RUN, "ルンルン♪" },
			{ BALLOON.NARUHODO_2, "なるほど!!" },
			{ BALLOON.RIPPADA, "実に立派だ" },
			{ BALLOON.U_SHI_SHI, "うっしっし" },
			{ BALLOON.YAKUDATU, "役立つなぁ" },
			{ BALLOON.MEIKYOKU_DA, "名曲だ" },
			{ BALLOON.MO_E, "萌えー" },
			{ BALLOON.MOSHI_MOSHI, "もしもし?" },
			{ BALLOON.MOSA_MOSA, "もさもさ" },
			{ BALLOON.EHHO_EHHO, "えっほえっほ" },
			{ BALLOON.DOREDORE, "どれどれ" },
			{ BALLOON.SUWARITAI, "座りたい…" },
			{ BALLOON.HAWAI_IKUKA, "ハワイ行くか" },
			{ BALLOON.EJIPUTO, "エジプト" },
			{ BALLOON.ESA_WO_YAROU, "エサをやろう" },
			{ BALLOON.MUNYA_MUNYA, "むにゃむにゃ" },
			{ BALLOON.HAIKEI_WO_KAKOU, "背景を描こう" },
			{ BALLOON.SYUUTYUUSENNDA, "集中線だ!!" },
			{ BALLOON.BETANURI, "ベタ塗り中" },
			{ BALLOON.TO_N_HARI, "トーン貼り" },
			{ BALLOON.GUNNSYUUWO_KAKUZO, "群衆を描くぞ" },
			{ BALLOON.HOWAITO_DA, "ホワイトだ…" },
			{ BALLOON.U_N, "うーん" },
			{ BALLOON.IKENE, "いけねっ!" },
			{ BALLOON.KONYAGA_YAMADA, "今夜が山だ!" },
			{ BALLOON.MISEBADA, "見せ場だ!" },
			{ BALLOON.MANZOKUDA, "満足だ…" },
			{ BALLOON.KAETA, "買えた!" },
			{ BALLOON.YOKATTA, "よかった。" },
			{ BALLOON.SUBARASHII, "すばらしい!" },
			{ BALLOON.II_SAKUHINDA, "いい作品だ!" },
			{ BALLOON.HAYAKU_KAEROU, "早く帰ろう" },
			{ BALLOON.IMAITI, "いまいち" },
			{ BALLOON.SAIAKUDA, "最悪だ…" },
			{ BALLOON.IRANAI, "いらない" },
			{ BALLOON.IIASADA, "いい朝だ" },
			{ BALLOON.TUKARETA_2, "疲れた…" },
			{ BALLOON.STOCK_NAI, "ストックがない…" },
			{ BALLOON.TISHIKI_GET, "知識ゲット" },
			{ BALLOON.YATTA, "やったー" },
			{ BALLOON.GANBARUZO, "がんばるぞ" },
			{ BALLOON.WA_O, "わーお" },
			{ BALLOON.JUNTYOU_DANE, "順調だね" },
			{ BALLOON.TANOSHII, "たのしいなぁ" },
			{ BALLOON.ITEM_HAKKEN, "アイテム発見" },
			{ BALLOON.DOUZO, "どうぞ" },
			{ BALLOON.TI, "ちっ" },
			{ BALLOON.SAGYOU_KAISI, "作業開始" },
			{ BALLOON.KOUSOU_TYUU, "構想中" },
			{ BALLOON.NE_MU_SAGYOU, "ネーム作業" },
			{ BALLOON.SHITAGAKI, "下書き" },
			{ BALLOON.PEN_IRE, "ペン入れ" },
			{ BALLOON.GENERAL_PIC_UP_01, "スラスラ" },
			{ BALLOON.GENERAL_PIC_UP_02, "消し消し…" },
			{ BALLOON.GENERAL_PIC_UP_03, "ゴシゴシ" },
			{ BALLOON.GENERAL_PIC_UP_04, "スッスッ" },
			{ BALLOON.GENERAL_PIC_UP_05, "カキカキ" },
			{ BALLOON.WK_PIC_UP_01, "描きこみ…" },
			{ BALLOON.WK_PIC_UP_02, "カリカリ" },
			{ BALLOON.WK_PIC_UP_03, "描くぞ!" },
			{ BALLOON.WK_PIC_UP_04, "いい絵かも" },
			{ BALLOON.WK_PIC_UP_05, "集中!" },
			{ BALLOON.WK_PIC_UP_06, "おっ!" },
			{ BALLOON.WK_PIC_UP_07, "いい絵だ!" },
			{ BALLOON.WK_PIC_UP_08, "すごい絵だ…" },
			{ BALLOON.WK_PIC_UP_09, "うますぎる" },
			{ BALLOON.WK_PIC_UP_10, "名画だ…" },
			{ BALLOON.GENERAL_CHARA_UP_01, "キラーン" },
			{ BALLOON.GENERAL_CHARA_UP_02, "それっ!" },
			{ BALLOON.GENERAL_CHARA_UP_03, "これだ!" },
			{ BALLOON.GENERAL_CHARA_UP_04, "思いついた!" },
			{ BALLOON.GENERAL_CHARA_UP_05, "よし!" },
			{ BALLOON.WK_CHARA_UP_01, "新キャラ登場!" },
			{ BALLOON.WK_CHARA_UP_02, "うーん" },
			{ BALLOON.WK_CHARA_UP_03, "ヒロイン登場" },
			{ BALLOON.WK_CHARA_UP_04, "脇役登場" },
			{ BALLOON.WK_CHARA_UP_05, "いいキャラだ" },
			{ BALLOON.WK_CHARA_UP_06, "キャラ考案中…" },
			{ BALLOON.WK_CHARA_UP_07, "名キャラかも!" },
			{ BALLOON.WK_CHARA_UP_08, "いい主人公だ" },
			{ BALLOON.WK_CHARA_UP_09, "ステキなキャラだ" },
			{ BALLOON.WK_CHARA_UP_10, "歴史的キャラだ" },
			{ BALLOON.GENERAL_STORY_UP_01, "むむむ" },
			{ BALLOON.GENERAL_STORY_UP_02, "ふむふむ…" },
			{ BALLOON.GENERAL_STORY_UP_03, "泣ける…" },
			{ BALLOON.GENERAL_STORY_UP_04, "行き詰まった" },
			{ BALLOON.GENERAL_STORY_UP_05, "できてきた" },
			{ BALLOON.WK_STORY_UP_01, "こうなって…" },
			{ BALLOON.WK_STORY_UP_02, "むかしむかし…" },
			{ BALLOON.WK_STORY_UP_03, "これは先のお話" },
			{ BALLOON.WK_STORY_UP_04, "急展開だ" },
			{ BALLOON.WK_STORY_UP_05, "オチはこうだ!" },
			{ BALLOON.WK_STORY_UP_06, "笑えるなぁ" },
			{ BALLOON.WK_STORY_UP_07, "伏線だ!" },
			{ BALLOON.WK_STORY_UP_08, "とっておきの話!" },
			{ BALLOON.WK_STORY_UP_09, "感動の場面!" },
			{ BALLOON.WK_STORY_UP_10, "伝説の場面!" },
			{ BALLOON.GENERAL_UNIQUE_UP_01, "カリカリ" },
			{ BALLOON.GENERAL_UNIQUE_UP_02, "じー…" },
			{ BALLOON.GENERAL_UNIQUE_UP_03, "どうだ!" },
			{ BALLOON.GENERAL_UNIQUE_UP_04, "うんうん" },
			{ BALLOON.GENERAL_UNIQUE_UP_05, "いい感じ" },
			{ BALLOON.WK_UNIQUE_UP_01, "ほれ!" },
			{ BALLOON.WK_UNIQUE_UP_02, "ここをこうだ!" },
			{ BALLOON.WK_UNIQUE_UP_03, "あーっと!" },
			{ BALLOON.WK_UNIQUE_UP_04, "あれれれ" },
			{ BALLOON.WK_UNIQUE_UP_05, "これでどうかな" },
			{ BALLOON.WK_UNIQUE_UP_06, "なんと!" },
			{ BALLOON.WK_UNIQUE_UP_07, "ひらめいた!" },
			{ BALLOON.WK_UNIQUE_UP_08, "逆にこうだ!" },
			{ BALLOON.WK_UNIQUE_UP_09, "ずばり!" },
			{ BALLOON.WK_UNIQUE_UP_10, "ドーン!" }
		};

		/// <summary>
		/// Ids whose text DrawFukidashi draws in the alternate color; ids absent from this
		/// dictionary keep the default color.
		/// </summary>
		public static Dictionary<BALLOON, bool> isFukidashiTextRed_ = new Dictionary<BALLOON, bool>() {
			{ BALLOON.A, true },
			{ BALLOON.STOCK_NAI, true }
		};

		/// <summary>
		/// Position and speed. Mini humans, quality markers and grow stars hold them in fixed point
		/// times 4096, while param-ups, balloons and items hold plain pixels.
		/// </summary>
		public Vector2D pos_;
		/// <summary>
		/// Frame counter whose pass count drives param-up timing and mini-human animation frames.
		/// </summary>
		public Counter animeCount_;
		public Vector2D speed_;
		/// <summary>
		/// Facing of a mini human, either ANGLE_LEFT_OR_DOWN or ANGLE_RIGHT_OR_DOWN.
		/// </summary>
		public int angle_;

		public string name_;
		public int imgID_;
		public int effectNum_;
		/// <summary>
		/// Item source rectangle origin. LoadItem(string) stores grid cells here, and CreateItem
		/// multiplies them by 16 to get pixels.
		/// </summary>
		public int u_;
		public int v_;
		public int itemAnimCount_;
		public int itemType_;

		/// <summary>
		/// Param-up state: the kind, the amount applied to the player or comic, the digit and label
		/// slots drawn beside the icon, the phase (0 while rising, then jumping) and the number of
		/// frames to stay hidden.
		/// </summary>
		public int paramUpType_;
		private int paramUpPoint_;
		private ObjectBase[] paramUpNum_;
		private int paramUpStep_;
		public int paramWait_;

		/// <summary>
		/// Balloon id and the frames left before Process reports the balloon done.
		/// </summary>
		private BALLOON balloonType_;
		private int balloonLifeTime_;

		/// <summary>
		/// Quality marker state: the phase (0 rising, 1 falling), the kind that chooses the sprite
		/// column and landing x, the frame count used for acceleration, and the start delay.
		/// </summary>
		public int qualityUpPointStep_;
		public int qualityUpPointType_;
		private int qualityUpPointFrame_;
		private int qualityUpPointWait_;

		/// <summary>
		/// Grow star start position and speed, kept so each loop can restart from them, plus the
		/// loops left and a life percentage that drops by 10 each frame.
		/// </summary>
		private Vector2D growStarDefPos_;
		private Vector2D growStarDefSpeed_;
		private int growStarLoopNum_;
		private int growStarLifeRatio_;

		/// <summary>
		/// Mini-human sprite offsets: one row per facing, with four frames cycling through columns
		/// 0, 1, 0, 2 of CHAR_W-wide cells.
		/// </summary>
		private static readonly Vector2D[][] animList = new Vector2D[][] {
			new Vector2D[] { new Vector2D (0, 0), new Vector2D (CHAR_W, 0), new Vector2D (0, 0), new Vector2D (CHAR_W * 2, 0) },
			new Vector2D[] { new Vector2D (0, CHAR_H), new Vector2D (CHAR_W, CHAR_H), new Vector2D (0, CHAR_H), new Vector2D (CHAR_W * 2, CHAR_H) }
		};
		/// <summary>
		/// Mini-human state: guest image index, movement mode, balloon id and life, action mode (0
		/// or 1, which picks the departure balloon list), and the countdown before leaving in
		/// action mode 1.
		/// </summary>
		private int miniHumanIndex_;
		private int miniHumanMode_;
		private BALLOON miniHumanBalloonType_;
		private int miniHumanBalloonLife_;
		private int miniHumanActionMode_;
		public int miniHumanGoHomeWait_;

		/// <summary>
		/// Jump heights in pixels for the param-up bounce: rise to 3 and back over eight entries,
		/// then flat. The table's length of 16 also sets when Process ends the object.
		/// </summary>
		private static readonly int[] TJump = new int[] { 0, 1, 2, 3, 3, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

		/// <summary>
		/// Trophy fields: the four ints that SaveTrophy and LoadTrophy(stream) exchange, plus the
		/// mode, image id and effect value parsed from text.
		/// </summary>
		public int getYear_;
		public int getMonth_;
		public int getDate_;
		public int getCompany_;
		public int mode_;
		public int effectScr_;

		/// <summary>
		/// Lazily built map from balloon id to order number, used by GetConvFukidashiOrderEN.
		/// </summary>
		private static Dictionary<BALLOON, int> convList;

		/// <summary>
		/// Every object starts with zeroed position and speed and a Counter built with 2; factories
		/// then fill in the kind-specific fields.
		/// </summary>
		public ObjectBase (int objType)
		{
			objType_ = objType;

			pos_ = new Vector2D ();

			speed_ = new Vector2D ();

			animeCount_ = new Counter (2);
		}

		/// <summary>
		/// Writes the shared header in this order: type, position, speed, counter. LoadDefault
		/// reads the same four in the same order.
		/// </summary>
		public void SaveDefault (DataOutputStream var_out)
		{
			MyConnection.WriteInt (var_out, objType_);
			pos_.Save (var_out);
			speed_.Save (var_out);
			animeCount_.Save (var_out);
		}

		/// <summary>
		/// Builds a blank object and overwrites its header from the stream. Kind-specific fields
		/// stay at their defaults, so callers such as LoadParamUp read the rest afterward.
		/// </summary>
		public static ObjectBase LoadDefault (DataInputStream var_in)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_NONE);
			obj.objType_ = MyConnection.ReadInt (var_in);
			obj.pos_.Load (var_in);
			obj.speed_.Load (var_in);
			obj.animeCount_ = Counter.Load (var_in);

			return obj;
		}

		/// <summary>
		/// Parses a comma-separated item master line with fields name, effect number, u cell and v
		/// cell. A line with fewer than four fields throws on the array index.
		/// </summary>
		public static ObjectBase LoadItem (string txt)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_ITEM);
			string[] tmpList = mySystem.ui.CanvasEx.Split (txt, ",");
			int index = 0;
			obj.name_ = tmpList [index++];
			obj.effectNum_ = java.lang.JInteger.ParseInt (tmpList [index++]);
			obj.u_ = java.lang.JInteger.ParseInt (tmpList [index++]);
			obj.v_ = java.lang.JInteger.ParseInt (tmpList [index++]);

			return obj;
		}

		/// <summary>
		/// Copies name, effect and cell coordinates from the master entry at itemList_[type],
		/// turning cells into pixels on a 16-pixel grid. For example, u cell 3 becomes u 48.
		/// </summary>
		public static ObjectBase CreateItem (int type, int x, int y)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_ITEM);
			ObjectBase item = obj.ap_.itemList_ [type];
			obj.itemType_ = type;
			obj.name_ = item.name_;
			obj.effectNum_ = item.effectNum_;
			obj.u_ = item.u_ * 16;
			obj.v_ = item.v_ * 16;
			obj.pos_.x = x;
			obj.pos_.y = y;

			return obj;
		}

		/// <summary>
		/// Only the type and position are saved; everything else is rebuilt from the master list on
		/// load.
		/// </summary>
		public void SaveItem (DataOutputStream var_out)
		{
			MyConnection.WriteInt (var_out, itemType_);
			pos_.Save (var_out);
		}

		/// <summary>
		/// Reads type and position into a scratch object, then returns a fresh CreateItem result,
		/// so name, effect and uv come from the current itemList_.
		/// </summary>
		public static ObjectBase LoadItem (DataInputStream var_in)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_ITEM);
			obj.itemType_ = MyConnection.ReadInt (var_in);
			obj.pos_.Load (var_in);

			return CreateItem (obj.itemType_, obj.pos_.x, obj.pos_.y);
		}

		/// <summary>
		/// Builds a param-up popup: an icon at x plus 8, then a row of digit slots followed by a
		/// label slot, 8 pixels apart and starting 11 pixels right of the icon. paramUpPoint_ keeps
		/// the raw num that Process applies; only the displayed digits use the scaled value.
		/// </summary>
		public static ObjectBase CreateParamUpObj (int type, int num, int x, int y, int wait)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_PARAM_UP);
			obj.paramUpType_ = type;
			obj.paramUpPoint_ = num;
			obj.pos_.SetPos (x + 3 + 3 + 2, y);
			obj.paramWait_ = wait;

			// For the four comic kinds the stored count is 100 times the shown number, so only the
			// display value is divided here.
			if (type == PARAM_UP_PICTURE || type == PARAM_UP_PRODUCTION || type == PARAM_UP_DEVELOP || type == PARAM_UP_UNIQUE) {
				num = num / 100; // メンタルPは100倍して扱う
			}

			// The digit count picks the slot layout. For example, num 42 gives slots 4, 2 and the
			// label, and num 7 gives 7 and the label. A value of 100 or more takes three digits
			// from entries 1 to 3 of ColScore_4.
			if (num / 100 != 0) {
				int[] scoreList = main.AppData.ColScore_4 (num);
				obj.paramUpNum_ = new ObjectBase[4];
				obj.paramUpNum_ [0] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [1] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [2] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [3] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [0].paramUpPoint_ = scoreList [1];
				obj.paramUpNum_ [1].paramUpPoint_ = scoreList [2];
				obj.paramUpNum_ [2].paramUpPoint_ = scoreList [3];
				// The last slot carries the kind so Draw can choose its label.
				obj.paramUpNum_ [3].paramUpType_ = type;
			} else if (num / 10 != 0) {
				obj.paramUpNum_ = new ObjectBase[3];
				obj.paramUpNum_ [0] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [1] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [2] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [0].paramUpPoint_ = num / 10;
				obj.paramUpNum_ [1].paramUpPoint_ = num % 10;
				obj.paramUpNum_ [2].paramUpType_ = type;
			} else {
				obj.paramUpNum_ = new ObjectBase[2];
				obj.paramUpNum_ [0] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [1] = new ObjectBase (OBJ_TYPE_NONE);
				obj.paramUpNum_ [0].paramUpPoint_ = num;
				obj.paramUpNum_ [1].paramUpType_ = type;
			}

			// The slot spacing of 8 matches the 8-pixel digit glyphs that Draw cuts from image 2.
			for (int i = 0; i < obj.paramUpNum_.Length; i++) {
				obj.paramUpNum_ [i].pos_.SetPos (obj.pos_.x + i * 8 + 11, obj.pos_.y + 4);
			}

			obj.animeCount_.SetInterval (0);

			return obj;
		}

		/// <summary>
		/// Writes the header, kind, amount and slot count, then each slot's header and digit, then
		/// the phase and wait; LoadParamUp reads the same sequence. Slot kinds are not written.
		/// </summary>
		public void SaveParamUp (DataOutputStream var_out)
		{
			SaveDefault (var_out);
			MyConnection.WriteInt (var_out, paramUpType_);
			MyConnection.WriteInt (var_out, paramUpPoint_);
			MyConnection.WriteInt (var_out, paramUpNum_.Length);
			for (int i = 0; i < paramUpNum_.Length; i++) {
				paramUpNum_ [i].SaveDefault (var_out);
				MyConnection.WriteInt (var_out, paramUpNum_ [i].paramUpPoint_);
			}
			MyConnection.WriteInt (var_out, paramUpStep_);
			MyConnection.WriteInt (var_out, paramWait_);
		}

		/// <summary>
		/// Mirror of SaveParamUp; the slot count read from the stream sizes paramUpNum_.
		/// </summary>
		public static ObjectBase LoadParamUp (DataInputStream var_in)
		{
			ObjectBase obj = LoadDefault (var_in);
			obj.paramUpType_ = MyConnection.ReadInt (var_in);
			obj.paramUpPoint_ = MyConnection.ReadInt (var_in);
			int num = MyConnection.ReadInt (var_in);
			obj.paramUpNum_ = new ObjectBase[num];
			for (int i = 0; i < obj.paramUpNum_.Length; i++) {
				obj.paramUpNum_ [i] = LoadDefault (var_in);
				obj.paramUpNum_ [i].paramUpPoint_ = MyConnection.ReadInt (var_in);
			}
			obj.paramUpStep_ = MyConnection.ReadInt (var_in);
			obj.paramWait_ = MyConnection.ReadInt (var_in);

			return obj;
		}

		/// <summary>
		/// Creates a balloon at a pixel position with a 30-frame life. Process reports it done on
		/// its 31st call, when the life goes below zero.
		/// </summary>
		public static ObjectBase CreateBalloon (BALLOON type, int x, int y)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_BALLOON);
			obj.pos_.SetPos (x, y);
			obj.balloonType_ = type;
			obj.balloonLifeTime_ = 30;

			return obj;
		}

		/// <summary>
		/// The quality marker starts at pixel (40, 93) in fixed point and stays idle for wait
		/// frames.
		/// </summary>
		public static ObjectBase CreateQualityUpPoint (int type, int wait)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYEP_QUALITY_UP);
			obj.qualityUpPointType_ = type;
			obj.qualityUpPointWait_ = wait;
			obj.pos_.x = 40 * 4096;
			obj.pos_.y = 93 * 4096;

			return obj;
		}

		/// <summary>
		/// Grow star whose position and speed are given in pixels and stored times 4096 (64*64).
		/// loopNum is the number of passes before Process ends it.
		/// </summary>
		public static ObjectBase CreateGrowStar (int px, int py, int sx, int sy, int loopNum)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_GROW_STAR);
			obj.growStarDefPos_ = new Vector2D (px * 64 * 64, py * 64 * 64); // *4096
			obj.growStarDefSpeed_ = new Vector2D (sx * 64 * 64, sy * 64 * 64);
			obj.pos_.Copy (obj.growStarDefPos_);
			obj.speed_.Copy (obj.growStarDefSpeed_);
			obj.growStarLoopNum_ = loopNum;
			obj.growStarLifeRatio_ = 100;

			return obj;
		}

		/// <summary>
		/// Balloon drawing for mini humans stays off until this becomes 0, which Process does when
		/// the figure first comes within 100 pixels of its target.
		/// </summary>
		private int miniHumanBalloonFlag_ = 1;
		/// <summary>
		/// Only read in this class: in action mode 1, the countdown to leaving begins once this is
		/// 0.
		/// </summary>
		public byte miniHumanGoHomeFlag_ = 1;

		/// <summary>
		/// Spawns a walker on a random row near the bottom, with y from GetRand over 151 to 160
		/// lifted by CHAR_H. initAngle 2 enters from the left moving right, and 3 enters from the
		/// right moving left; any other value leaves it still at x 0 facing left. Coordinates are
		/// scaled by 4096 after they are set.
		/// </summary>
		public static ObjectBase CreateMiniHuman (int charIndex, int initAngle, int mode)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_MINI_HUMAN);
			obj.miniHumanIndex_ = charIndex;
			obj.pos_.y = CanvasEx.GetRand (obj.gc_, 151, 160);
			obj.pos_.y -= CHAR_H;
			int speed = 3;
			if (initAngle == 2) {
				obj.pos_.x = -40;
				obj.speed_.x = speed;
				obj.angle_ = ANGLE_RIGHT_OR_DOWN;
			}
			if (initAngle == 3) {
				obj.pos_.x = 280;
				obj.speed_.x = -speed;
				obj.angle_ = ANGLE_LEFT_OR_DOWN;
			}
			obj.pos_.Mul (4096);
			obj.speed_.Mul (4096);
			// MAX means no balloon; a random roll may pick one of two walking balloons instead.
			obj.miniHumanBalloonType_ = BALLOON.MAX;
			if (CanvasEx.GetRandInt (obj.gc_, 100) <= 20) {
				BALLOON[] fukis = new BALLOON[]{BALLOON.RARARA, BALLOON.RUN_RUN
				};
				obj.miniHumanBalloonType_ = fukis [CanvasEx.GetRandInt (obj.gc_, fukis.Length)];
			}
			obj.miniHumanActionMode_ = mode;
			obj.miniHumanMode_ = MINI_HUMAN_MODE_COMIC;
			// A second roll makes some walkers pass straight through in movie mode instead of
			// stopping.
			if (CanvasEx.GetRandInt (obj.gc_, 100) <= 20) {
				obj.miniHumanMode_ = MINI_HUMAN_MODE_MOVIE;
			}

			return obj;
		}

		/// <summary>
		/// Advances one frame for the object's kind and returns true when the object has finished.
		/// It returns false otherwise, including while a quality marker is still waiting.
		/// </summary>
		public bool Process ()
		{
			if (objType_ == OBJ_TYPE_PARAM_UP) {
				// Rising phase: the popup stays put until the pass count exceeds paramWait_. It
				// then moves the icon and slots up 2 pixels a frame (4 when a wait was given) for
				// two frames before the jump phase.
				if (paramUpStep_ == 0) {
					animeCount_.Count ();
					if (animeCount_.GetPassCount () > paramWait_) {
						if (2 <= animeCount_.GetPassCount () - paramWait_) {
							paramUpStep_++;
						}

						int wait = paramWait_ > 0 ? 2 : 0;
						pos_.y -= 2 + wait;
						for (int i = 0; i < paramUpNum_.Length; i++) {
							paramUpNum_ [i].pos_.y -= 2 + wait;
						}
					}
				} else {
					animeCount_.Count ();
					// Frames since the jump began; Draw computes the same value to index TJump.
					int wait = animeCount_.GetPassCount () - paramWait_ - 2;
					int[] totalParam = ap_.player.GetTotalParam ();
					// Past the table's last index the popup is done; with wait 0 that happens at
					// pass count 18.
					if (TJump.Length - 1 < wait) {
						return true;
					}
					// 16 - 1 - 12 + 1 is 4, so the amount is applied exactly once, on the fifth
					// jump frame.
					if (TJump.Length - 1 - (10 + 2) + 1 == wait) {
						if (paramUpType_ == PARAM_UP_KNOW) {
							ap_.AddKnowPoint (paramUpPoint_);
						} else if (paramUpType_ == PARAM_UP_EXP) {
							// EXP adds straight to entry 13 of the player's state list.
							ap_.player.stateList [13] += paramUpPoint_;
						} else if (paramUpType_ == PARAM_UP_POW) {
							// Power is kept times 10 and clamped to ten times the first total
							// parameter.
							ap_.player.physicalPoint_ += paramUpPoint_ * 10;
							if (totalParam [0] * 10 < ap_.player.physicalPoint_) {
								ap_.player.physicalPoint_ = totalParam [0] * 10;
							}
						} else {

							resource.Comic comic = null;
							// Comic kinds go to the serial comic when createType_ is 2 or 3, and
							// otherwise to the last comic in comicList_. AddParam gets index 0 to
							// 3 for picture, production, develop and unique.
							if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3) {
								comic = ap_.GetComic (ap_.player.serialIndex_);
							} else {
								comic = (resource.Comic)ap_.comicList_.LastElement ();
							}
							int point = 0;
							if (paramUpType_ == PARAM_UP_PICTURE) {
								point = 0;
							}
							if (paramUpType_ == PARAM_UP_PRODUCTION) {
								point = 1;
							}
							if (paramUpType_ == PARAM_UP_DEVELOP) {
								point = 2;
							}
							if (paramUpType_ == PARAM_UP_UNIQUE) {
								point = 3;
							}
							comic.AddParam (point, paramUpPoint_);
						}
					}
				}
			}
			// Balloon life counts down once per call.
			if (objType_ == OBJ_TYPE_BALLOON) {
				balloonLifeTime_--;
				if (balloonLifeTime_ < 0) {
					return true;
				}
			}
			if (objType_ == OBJ_TYEP_QUALITY_UP) {
				// Counts the start delay down; while it is above 0, nothing moves.
				qualityUpPointWait_--;
				if (0 < qualityUpPointWait_) {
					return false;
				}
				if (qualityUpPointStep_ == 0) {
					qualityUpPointFrame_++;
					// Speed grows as 204 times the frame squared, since the *10/10 cancels out.
					// Starting from 93 pixels, the cumulative rise passes the 27-pixel line on
					// frame 16, landing near 18.
					int spd = 204 * qualityUpPointFrame_ * (qualityUpPointFrame_ * 10 / 10);
					pos_.y -= spd;
					if (pos_.y / 4096 < 27) {
						qualityUpPointFrame_ = 0;
						qualityUpPointStep_ = 1;
						// On reaching the top, the marker jumps to y 0 at a column set by its
						// kind, stepping 28 pixels per kind from x 97, then falls.
						pos_.y = 0;
						pos_.x = (97 + qualityUpPointType_ * CHAR_W * 2) * 4096;
					}
				} else {
					qualityUpPointFrame_++;
					// Falling speed is 102 times the frame times half the frame (integer), so
					// frame 1 moves 0 and frame 2 moves 204. The marker is done once it passes
					// below 93 pixels.
					int spd = 102 * qualityUpPointFrame_ * (qualityUpPointFrame_ / 2);
					pos_.y += spd;
					if (93 < pos_.y / 4096) {
						return true;
					}
				}
			}

			if (objType_ == OBJ_TYPE_GROW_STAR) {
				// Speed scales with the life percentage, so each pass moves 9 frames at 90% down
				// to 10% of the start speed. At 0 it restarts from the saved state while loops
				// remain; for example, loopNum 2 ends on frame 20.
				growStarLifeRatio_ -= 10;
				if (0 < growStarLifeRatio_) {
					speed_.x = growStarDefSpeed_.x * growStarLifeRatio_ / 100;
					speed_.y = growStarDefSpeed_.y * growStarLifeRatio_ / 100;
					pos_.Add (speed_);
				} else {
					growStarLoopNum_--;
					if (0 < growStarLoopNum_) {
						growStarLifeRatio_ = 100;
						pos_.Copy (growStarDefPos_);
						speed_.Copy (growStarDefSpeed_);
					} else {
						return true;
					}
				}
			}

			if (objType_ == OBJ_TYPE_MINI_HUMAN) {
				// Loops the pass count over the four frames of animList.
				animeCount_.CountTypePassCountLoop (false, animList [angle_].Length - 1);
				// front places the stopping point 20 pixels ahead in the direction the figure
				// faces.
				int front = 0;
				if (angle_ == ANGLE_LEFT_OR_DOWN) {
					front = -20;
				}
				if (angle_ == ANGLE_RIGHT_OR_DOWN) {
					front = 20;
				}
				int div_x = 0;
				int div_y = 0;
				// In comic mode the target is x 120 plus front, aligned to the sprite center, and
				// y 116 pixels.
				if (miniHumanMode_ == MINI_HUMAN_MODE_COMIC) {
					div_x = 120 - (pos_.x / 4096 + CHAR_W / 2) + front;
					div_y = 121 - pos_.y / 4096 - 5 - 5 + 5;
				}
				// Leaving mode aims past the screen edge in the direction of travel, at x -20 or
				// 260 and y 140.
				if (miniHumanMode_ == 2) {
					if (speed_.x < 0) {
						div_x = 0 - pos_.x / 4096 - 20;
					} else {
						div_x = 240 - pos_.x / 4096 + 20;
					}
					div_y = 120 - pos_.y / 4096 - 5 - 5 + 5 + 20 + 5;
				}
				// Within 30 pixels of the target: hide the balloon and step 1 pixel (4096 units)
				// toward the target along a unit vector computed in hundredths, until the distance
				// is 1 or less.
				if (Math.Abs (div_x) <= 30 && miniHumanMode_ == MINI_HUMAN_MODE_COMIC) {
					miniHumanBalloonLife_ = -1;
					int dist = CanvasEx.Sqrt (gc_, div_x * div_x + div_y * div_y);
					if (1 < dist) {
						int mx = 4096;
						int my = 4096;
						// Example: div (30, 40) gives dist 50, so mx = 4096*60/100 = 2457 and my =
						// 4096*80/100 = 3276.
						mx = mx * (div_x * 100 / dist) / 100;
						my = my * (div_y * 100 / dist) / 100;
						pos_.Add (mx, my);
					} else {
						// Arrived: action mode 1 waits for miniHumanGoHomeFlag_ to be 0 and then
						// for the countdown, while any other mode leaves at once.
						if (miniHumanActionMode_ == 1) {
							if (miniHumanGoHomeFlag_ == 0) {
								miniHumanGoHomeWait_--;
								if (miniHumanGoHomeWait_ < 0) {
									miniHumanMode_ = 2;
								}
							}
						} else {
							miniHumanMode_ = 2;
						}
						if (miniHumanMode_ == 2) {
							if (CanvasEx.GetRandInt (gc_, 100) <= 20) {
								// Departure balloon lists. Indexing by miniHumanActionMode_ relies
								// on it being 0 or 1, the two rows. The second row repeats
								// entries, which weights the pick toward them.
								BALLOON[][] balloons = new BALLOON[][]{new BALLOON[]{BALLOON.YOSHI_YOSHI, BALLOON.DOKI_DOKI, BALLOON.KAETA, BALLOON.YOKATTA}, new BALLOON[]{BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.HAYAKU_KAEROU, BALLOON.IMAITI, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.HAYAKU_KAEROU, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.HAYAKU_KAEROU, BALLOON.IMAITI, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.MANZOKUDA, BALLOON.YOKATTA, BALLOON.SUBARASHII, BALLOON.II_SAKUHINDA, BALLOON.HAYAKU_KAEROU, BALLOON.IMAITI, BALLOON.SAIAKUDA
								}
								};
								miniHumanBalloonType_ = balloons [miniHumanActionMode_] [CanvasEx.GetRandInt (gc_, balloons [miniHumanActionMode_].Length)];
								miniHumanBalloonLife_ = 15;
							}
							// Drops 5 pixels as it turns to leave.
							pos_.y += 4096 * 5;
						}
					}

				} else if (Math.Abs (div_x) <= 100 && miniHumanMode_ == MINI_HUMAN_MODE_COMIC) {
					// Within 100 pixels in comic mode: enable the balloon and count its life down,
					// so it shows for 14 frames from the 15 set while far away. The figure walks 2
					// pixels a frame toward the target.
					miniHumanBalloonFlag_ = 0;
					miniHumanBalloonLife_--;
					int dist = CanvasEx.Sqrt (gc_, div_x * div_x + div_y * div_y);
					if (2 < dist) {
						int mx = 2 * 4096;
						int my = 2 * 4096;
						mx = mx * (div_x * 100 / dist) / 100;
						my = my * (div_y * 100 / dist) / 100;
						pos_.Add (mx, my);
					}
				} else if (miniHumanMode_ == 2) {
					// Leaving: near the edge target the figure walks at its own speed and is done
					// once past -20 or 260 pixels. Farther away, it steers toward the target at 2
					// pixels a frame.
					if (Math.Abs (div_x) <= 100) {
						pos_.x += speed_.x;
						if (speed_.x < 0) {
							if (pos_.x < -20 * 4096) {
								return true;
							}
						} else if (260 * 4096 < pos_.x) {
							return true;
						}
					} else {
						int dist = CanvasEx.Sqrt (gc_, div_x * div_x + div_y * div_y);
						if (2 < dist) {
							int mx = 2 * 4096;
							int my = 2 * 4096;
							mx = mx * (div_x * 100 / dist) / 100;
							my = my * (div_y * 100 / dist) / 100;
							pos_.Add (mx, my);
						}
					}
				} else {
					// Far from the target: keep the balloon life full and walk at speed. Only
					// movie-mode walkers end off screen in this branch.
					miniHumanBalloonLife_ = 15;
					pos_.x += speed_.x;
					if (miniHumanMode_ == MINI_HUMAN_MODE_MOVIE) {
						if (speed_.x < 0) {
							if (pos_.x < -20 * 4096) {
								return true;
							}
						} else if (260 * 4096 < pos_.x) {
							return true;
						}
					}
				}
			}
			if (objType_ == OBJ_TYPE_ITEM) {
				// The item bob phase advances 4 per frame.
				itemAnimCount_ += 4;
			}
			return false;
		}

		/// <summary>
		/// Draws with no vertical offset.
		/// </summary>
		public void Draw (Graphics g)
		{
			Draw (g, 0);
		}

		/// <summary>
		/// Draws the object for its kind; offSet_y shifts only items.
		/// </summary>
		public void Draw (Graphics g, int offSet_y)
		{
			if (objType_ == OBJ_TYPE_PARAM_UP) {
				// Hidden until its wait has passed; Process moves it using the same pass count.
				if (animeCount_.GetPassCount () <= paramWait_) {
					return;
				}
				int wait = animeCount_.GetPassCount () - paramWait_ - 2;
				int off_x = -5;
				// The icon sprite defaults fit PARAM_UP_KNOW, which has no case of its own; the
				// other kinds replace the image, source rect and offset.
				int effectNum = 2;
				int u = 2 * 97;
				int v = 179;
				int w = 15;
				int h = 16;
				if (paramUpType_ == PARAM_UP_POW) {
					effectNum = 2;
					u = 2 * 97;
					v = 163;
					w = 15;
					h = 16;
				}
				if (paramUpType_ == PARAM_UP_EXP) {
					effectNum = 7;
					u = 86;
					v = 149;
					w = 16;
					h = 16;
					off_x = -5;
				}
				if (paramUpType_ == PARAM_UP_PICTURE) {
					effectNum = 78;
					u = 0;
					v = 0;
					w = 18;
					h = 18;
					off_x = -5;
				}
				if (paramUpType_ == PARAM_UP_PRODUCTION) {
					effectNum = 78;
					u = 18;
					v = 0;
					w = 18;
					h = 18;
					off_x = -5;
				}
				if (paramUpType_ == PARAM_UP_DEVELOP) {
					effectNum = 78;
					u = 36;
					v = 0;
					w = 18;
					h = 18;
					off_x = -5;
				}
				if (paramUpType_ == PARAM_UP_UNIQUE) {
					effectNum = 78;
					u = 54;
					v = 0;
					w = 18;
					h = 18;
					off_x = -5;
				}
				// Before the jump phase the icon sits at its position; afterward it bounces by
				// TJump plus 2.
				if (wait < 0) {
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (effectNum), pos_.x + off_x, pos_.y, u, v, w, h);
				} else {
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (effectNum), pos_.x + off_x,
						pos_.y - (TJump [wait] + 2), u, v, w, h);
				}
				// wait drops by one per slot before use, so slot i bounces i+1 frames behind the
				// icon, making a ripple from left to right. Slots with a negative wait stay flat.
				for (int i = 0; i < paramUpNum_.Length; i++) {
					wait--;
					if (wait < 0) {
						// The last slot draws a label from image 39, using a wider one for
						// knowledge. The other slots draw digit glyphs 8 pixels apart from x 131
						// in image 2.
						if (i == paramUpNum_.Length - 1) {
							if (paramUpNum_ [i].paramUpType_ == PARAM_UP_KNOW) {
								GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (39), paramUpNum_ [i].pos_.x + 2,
									paramUpNum_ [i].pos_.y, 64, 2, 25, 10);
							} else {
								GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (39), paramUpNum_ [i].pos_.x + 2,
									paramUpNum_ [i].pos_.y, 16, 3, 17, 9);
							}
						} else {
							GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (2), paramUpNum_ [i].pos_.x, paramUpNum_ [i].pos_.y,
								131 + paramUpNum_ [i].paramUpPoint_ * 8, 203, 8, 9);
						}
					} else {
						if (i == paramUpNum_.Length - 1) {
							if (paramUpNum_ [i].paramUpType_ == PARAM_UP_KNOW) {
								GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (39), paramUpNum_ [i].pos_.x + 2,
									paramUpNum_ [i].pos_.y - (TJump [wait] + 2), 64, 2, 25, 10);
							} else {
								GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (39), paramUpNum_ [i].pos_.x + 2,
									paramUpNum_ [i].pos_.y - (TJump [wait] + 2), 16, 3, 17, 9);
							}
						} else {
							GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (2), paramUpNum_ [i].pos_.x,
								paramUpNum_ [i].pos_.y - (TJump [wait] + 2), 131 + paramUpNum_ [i].paramUpPoint_ * 8, 203, 8, 9);
						}
					}
				}
			}
			if (objType_ == OBJ_TYPE_BALLOON) {
				DrawFukidashi (g, pos_.x, pos_.y, balloonType_);
			}
			if (objType_ == OBJ_TYEP_QUALITY_UP) {
				// The source column steps 16 pixels per kind. The marker shows only once its wait
				// is below 0, one frame after motion starts.
				int u = 81 + qualityUpPointType_ * 16;
				int v = 132;
				if (qualityUpPointWait_ < 0) {
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (7), pos_.x / 4096, pos_.y / 4096, u, v, 18, 16);
				}
			}
			if (objType_ == OBJ_TYPE_GROW_STAR) {
				// The life percentage is passed to the render mode while the mark is drawn, then
				// the default mode is restored so later draws are unaffected.
				GraphicsEx.SetRenderMode2 (g, 1, growStarLifeRatio_, 100);
				resource.EventWindow.DrawMark (g, pos_.x / 4096, pos_.y / 4096, 2);
				g.SetRenderMode (0, 255, 0);
			}
			if (objType_ == OBJ_TYPE_MINI_HUMAN) {
				// Frame taken from the row for the current facing, at the looped pass count.
				Vector2D uv = animList [angle_] [animeCount_.GetPassCount ()];
				// Comic-mode walkers are clipped to one side: left-facing ones to x 124-244,
				// right-facing ones to x 0-117. The clip is cleared after drawing.
				if (miniHumanMode_ == MINI_HUMAN_MODE_COMIC) {
					if (angle_ == ANGLE_LEFT_OR_DOWN) {
						GraphicsEx.SetClipEx (g, 124, 0, 120, 240);
					}
					if (angle_ == ANGLE_RIGHT_OR_DOWN) {
						GraphicsEx.SetClipEx (g, 0, 0, 117, 240);
					}
				}
				GraphicsEx.DrawImageEx (g, ap_.guestImage.GetImg (miniHumanIndex_), pos_.x / 4096, pos_.y / 4096,
					uv.x, uv.y, CHAR_W, CHAR_H);
				// The balloon needs the flag enabled, a chosen id and remaining life. It is drawn
				// 30 pixels left of the figure and one sprite height above it.
				if (miniHumanBalloonFlag_ == 0 && miniHumanBalloonType_ != BALLOON.MAX && 0 < miniHumanBalloonLife_) {
					int x = pos_.x / 4096 - 10 - 20 + 10 - 10;
					int y = pos_.y / 4096 - CHAR_H;
					DrawFukidashi (g, x, y, miniHumanBalloonType_);
				}
				if (miniHumanMode_ == MINI_HUMAN_MODE_COMIC) {
					GraphicsEx.ClearClipEx (g);
				}
			}
			if (objType_ == OBJ_TYPE_ITEM) {
				// Vertical bob of the item from CanvasEx.Sin of twice the phase, scaled by
				// 2/10000, drawn 7 pixels up.
				int off = 2 * CanvasEx.Sin (gc_, itemAnimCount_ * 2) / 10000;
				GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (20), pos_.x, pos_.y + off - 7 + offSet_y, u_, v_, 16, 16);
			}
		}

		/// <summary>
		/// Parses a comma-separated trophy line with fields name, mode, image id and effect value.
		/// </summary>
		public static ObjectBase LoadTrophy (string txt)
		{
			ObjectBase obj = new ObjectBase (OBJ_TYPE_TROPHY);
			string[] tmpList = CanvasEx.Split (txt, ",");
			int index = 0;
			obj.name_ = tmpList [index++];
			obj.mode_ = java.lang.JInteger.ParseInt (tmpList [index++]);
			obj.imgID_ = java.lang.JInteger.ParseInt (tmpList [index++]);
			obj.effectScr_ = java.lang.JInteger.ParseInt (tmpList [index++]);
			return obj;
		}

		/// <summary>
		/// Writes the acquisition year, month, date and company in the order LoadTrophy(stream)
		/// reads them.
		/// </summary>
		public void SaveTrophy (DataOutputStream var_out)
		{
			MyConnection.WriteInt (var_out, getYear_);
			MyConnection.WriteInt (var_out, getMonth_);
			MyConnection.WriteInt (var_out, getDate_);
			MyConnection.WriteInt (var_out, getCompany_);
		}

		/// <summary>
		/// Reads the four ints into an existing trophy, in SaveTrophy's order.
		/// </summary>
		public void LoadTrophy (DataInputStream var_in)
		{
			getYear_ = MyConnection.ReadInt (var_in);
			getMonth_ = MyConnection.ReadInt (var_in);
			getDate_ = MyConnection.ReadInt (var_in);
			getCompany_ = MyConnection.ReadInt (var_in);
		}

		/// <summary>
		/// Maps a balloon id to an order number, building the map on the first call. It returns -1
		/// both for ids mapped to -1 and for absent ids, such as every id from 100 up; ARA_SUTEKI
		/// gives 7.
		/// </summary>
		public static int GetConvFukidashiOrderEN (BALLOON val)
		{
			if (convList == null) {
				convList = new Dictionary<BALLOON, int> ();
				convList [BALLOON.OHAYOU] = 0;
				convList [BALLOON.YOROSHIKU] = 1;
				convList [BALLOON.KONNITIWA] = 2;
				convList [BALLOON.HAJIMEMASITE] = 3;
				convList [BALLOON.DOUMO] = 4;
				convList [BALLOON.ARA_SUTEKI] = 7;
				convList [BALLOON.NARUHODO] = 8;
				convList [BALLOON.NARUHESO] = 9;
				convList [BALLOON.RIRAKKUSU] = 10;
				convList [BALLOON.HIMADANA] = 11;
				convList [BALLOON.NANIWOSIYOU] = 12;
				convList [BALLOON.HUMU_HUMU] = 13;
				convList [BALLOON.SOROSORO_KAERU] = 14;
				convList [BALLOON.OTUKARESAMA] = 15;
				convList [BALLOON.SITUREI_SIMASU] = 16;
				convList [BALLOON.SAYONARA] = 17;
				convList [BALLOON.TUKARETA] = 18;
				convList [BALLOON.HOGYA] = 19;
				convList [BALLOON.DAMEDATTA] = 20;
				convList [BALLOON.MUMUMU] = 21;
				convList [BALLOON.GEGE] = 22;
				convList [BALLOON.A] = 23;
				convList [BALLOON.ZZZ] = 24;
				convList [BALLOON.YOSHI_YOSHI] = 26;
				convList [BALLOON.DOKI_DOKI] = 27;
				convList [BALLOON.HU_OWATTA] = -1;
				convList [BALLOON.MA_MA_KANA] = 30;
				convList [BALLOON.RARARA] = 31;
				convList [BALLOON.RUN_RUN] = 32;
				convList [BALLOON.NARUHODO_2] = 33;
				convList [BALLOON.RIPPADA] = 34;
				convList [BALLOON.U_SHI_SHI] = 35;
				convList [BALLOON.YAKUDATU] = 36;
				convList [BALLOON.WA_O] = -1;
				convList [BALLOON.DOUZO] = -1;
				convList [BALLOON.TI] = -1;
				convList [BALLOON.GANBARUZO] = 71;
				convList [BALLOON.JUNTYOU_DANE] = -1;
				convList [BALLOON.TANOSHII] = 73;
				convList [BALLOON.MEIKYOKU_DA] = -1;
				convList [BALLOON.MO_E] = 72;
				convList [BALLOON.MOSHI_MOSHI] = 39;
				convList [BALLOON.MOSA_MOSA] = 40;
				convList [BALLOON.EHHO_EHHO] = 41;
				convList [BALLOON.DOREDORE] = 42;
				convList [BALLOON.SUWARITAI] = 43;
				convList [BALLOON.HAWAI_IKUKA] = 44;
				convList [BALLOON.EJIPUTO] = 45;
				convList [BALLOON.ESA_WO_YAROU] = 46;
				convList [BALLOON.SAGYOU_KAISI] = -1;
				convList [BALLOON.KOUSOU_TYUU] = -1;
				convList [BALLOON.NE_MU_SAGYOU] = -1;
				convList [BALLOON.SHITAGAKI] = -1;
				convList [BALLOON.PEN_IRE] = -1;
				convList [BALLOON.HAIKEI_WO_KAKOU] = 48;
				convList [BALLOON.SYUUTYUUSENNDA] = 49;
				convList [BALLOON.BETANURI] = 50;
				convList [BALLOON.TO_N_HARI] = 51;
				convList [BALLOON.GUNNSYUUWO_KAKUZO] = 52;
				convList [BALLOON.HOWAITO_DA] = 53;
				convList [BALLOON.U_N] = 54;
				convList [BALLOON.IKENE] = 55;
				convList [BALLOON.KONYAGA_YAMADA] = 56;
				convList [BALLOON.MISEBADA] = 57;
				convList [BALLOON.MANZOKUDA] = 59;
				convList [BALLOON.KAETA] = 60;
				convList [BALLOON.YOKATTA] = 61;
				convList [BALLOON.SUBARASHII] = 62;
				convList [BALLOON.II_SAKUHINDA] = 63;
				convList [BALLOON.HAYAKU_KAEROU] = 64;
				convList [BALLOON.IMAITI] = 65;
				convList [BALLOON.SAIAKUDA] = 66;
				convList [BALLOON.IRANAI] = 67;
				convList [BALLOON.YATTA] = 25;
				convList [BALLOON.IIASADA] = 5;
				convList [BALLOON.TUKARETA_2] = 6;
				convList [BALLOON.TISHIKI_GET] = 69;
				convList [BALLOON.ITEM_HAKKEN] = 70;
				convList [BALLOON.MUNYA_MUNYA] = 47;
				convList [BALLOON.STOCK_NAI] = 68;
			}

			if (convList.ContainsKey (val)) {
				return convList [val];
			}

			return -1;
		}

		/// <summary>
		/// Draws the balloon text at (x, y) with a Balloon object. The text lookup uses the
		/// dictionary indexer, which throws KeyNotFoundException for an id without text, such as
		/// MAX. Ids marked in isFukidashiTextRed_ switch the text color before drawing.
		/// </summary>
		public static void DrawFukidashi(Graphics g, int x, int y, ObjectBase.BALLOON balloonId)
		{
			string text = fukidashiTexts_[balloonId];

			var b = new Balloon(text, unchecked((int)0xFF0C45FB));
			if (isFukidashiTextRed_.ContainsKey(balloonId))
			{
				b.TextColor = unchecked((int)0xFFFF3838);
			}
			b.Draw(g, x, y);
		}
	}
}
