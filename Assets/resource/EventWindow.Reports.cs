/*
 * Builds and runs several report windows about comics, publishers and the player's progress. Each
 * report has a static Create method that makes an EventWindow with a kind number (62 to 67) and
 * fills the fields the report needs. A Pro method runs once per frame, advances that report's
 * counter and returns true when the window may close. A Draw method renders from the same fields.
 * Draw methods turn the frame counters into reveal clips, eased positions and timed phases, while
 * Pro methods apply the report's effect once, when the closing key is accepted.
 */
using java.util;
using main;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.graph;
using mySystem.ui;
using mySystem.lib.counter;
using script;
using objects;
using system;
using form;

namespace resource
{
public partial class EventWindow
{
	//親密度が変化する
	private void DrawConfidenceChange(Graphics g)
	{
		// x and y are the dialog size; y also places the bottom strip with the publisher's face
		// and message at y - 40.
		int x = DISP_DIALOG_WITDH;
		int y = DISP_DIALOG_HEIGHT;
		string title = KairoText.LT("親密度<0>", confidenceChangeType == 1 ? KairoText.LT("アップ") : KairoText.LT("ダウン"));
		AppData.DrawWindow(g, 0, title, x, y, 1, null, true, false);
		GraphicsEx.DrawStringBoldEx(g, winPub_.name, 140, 43, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 2);
		//情報表示
		int exc = confidenceChangeCount_ * 2;
		// The clip height grows by 2 pixels per frame and stops at 50, so the text appears from
		// the top down: count 10 gives 20, and count 25 or more gives 50.
		if (exc > 50)
		{
			exc = 50;
		}
		GraphicsEx.SetClipEx(g, 74, 44, 144, exc);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		string str = confidenceChangeType == 1 ? KairoText.LT("関係が深まった!") : KairoText.LT("気まずくなった…");
		GraphicsEx.DrawAnchorString(g, str, 140, 61, 2);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
		GraphicsEx.DrawAnchorString(g, KairoText.LT("親密度"), 92, 79, 1);
		if (winPub_.confidence_ != 0)
		{
			// Five base icons come from sprite x 18 at 14-pixel spacing. When noRequestModeFlag_
			// is 1, one icon from sprite x 4 is drawn over the first slots for each confidence
			// point.
			for (int i = 0; i < 5; i++)
			{
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 130 + i * 14, 63, 18, 150, 13, 13);
			}
			if (winPub_.noRequestModeFlag_ == 1)
			{
				for (int i = 0; i < winPub_.confidence_; i++)
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 130 + i * 14, 63, 4, 150, 13, 13);
				}
			}
		}
		else
		{
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g, KairoText.LT("なし"), 150, 79, 1);
		}
		// The clip is cleared first so that the portrait and the stars or shading below are not
		// cut to the text area.
		GraphicsEx.ClearClipEx(g);
		winPub_.Draw(g, 14, 28);
		if (confidenceChangeType == 1)
		{
			// The loop runs backward over growUpStar_ and only draws. ProCirculation is the code
			// here that advances and removes the stars.
			for (int i = growUpStar_.Size() - 1; i >= 0; i--)
			{
				ObjectBase obj = (ObjectBase)growUpStar_.ElementAt(i);
				obj.Draw(g);
			}
		}
		else
		{
			//下げる場合の演出
			int exc2 = confidenceChangeCount_ * 2;
			// The shading strength is the counter times 2, capped at 96, and is passed as exc2 and
			// 255 - exc2; count 20 gives 40 and 215. The rectangle covers the 58x58 portrait at
			// 14,28, and SetRenderMode() afterwards restores normal drawing.
			if (exc2 > 96)
			{
				exc2 = 96;
			}
			g.SetRenderMode(1, exc2, 255 - exc2);
			g.SetColor(0, 0, 0);
			GraphicsEx.FillRectEx(g, 14, 28, 58, 58);
			g.SetRenderMode();
		}
		//情報
		string str2 = KairoText.LT("今後ともよろしくお願いします");
		// Confidence values 0 to 4 each replace the default line; any other value keeps it.
		if (winPub_.confidence_ == 0)
		{
			str2 = KairoText.LT("もう依頼したくありません");
		}
		if (winPub_.confidence_ == 1)
		{
			str2 = KairoText.LT("読切を…たまに依頼するかも");
		}
		if (winPub_.confidence_ == 2)
		{
			str2 = KairoText.LT("読切を結構依頼するかも");
		}
		if (winPub_.confidence_ == 3)
		{
			str2 = KairoText.LT("読切や連載を依頼するかも");
		}
		if (winPub_.confidence_ == 4)
		{
			str2 = KairoText.LT("次は是非､連載をお願いします");
		}
		g.SetColor(222, 222, 222);
		GraphicsEx.FillRectEx(g, 12, y - 40, 206, 24);
		// The 34x24 clip keeps the face inside the left end of the grey strip.
		GraphicsEx.SetClipEx(g, 10, y - 40, 34, 24);
		int offset = 0;
		//キャラクタが重なると隠れるので位置を調整
		if (winPub_.headID_ == winPub_.bodyID_)
		{
			// Matching head and body IDs 37, 38 or 39 move the figure 10 pixels up from the base y
			// - 23.
			if (winPub_.headID_ == 37 || winPub_.headID_ == 38 || winPub_.headID_ == 39)
			{
				offset = -10;
			}
		}
		Human.DrawHuman(g, 0, winPub_.headID_, winPub_.bodyID_, 15, y - 48 + 25 + offset);
		GraphicsEx.ClearClipEx(g);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		GraphicsEx.DrawAnchorString(g, str2, 38, y - 40 + 11 + 6, 1);
		AddTouchListEx(2, 0, 0, 0, 0, 0, null);
	}
	//連載原稿の受け取り
	public static EventWindow CreateRecieveSerial(int after, Publisher pub, Comic com)
	{
		// winExeNum_ picks the second message line in DrawRecieveSerial: 1 and 2 select a text,
		// and any other value leaves the line empty.
		EventWindow ret = new EventWindow(62, after, 0);
		ret.winPub_ = pub;
		ret.winCom_ = com;
		ret.winExeNum_ = AppData.Random(3);
		// The element-by-element copy keeps a snapshot of the comic's parameters. Later writes to
		// com.param_ do not change what this screen shows or compares.
		ret.oldSerialParam_ = new int[com.param_.Length];
		for (int i = 0; i < com.param_.Length; i++)
		{
			ret.oldSerialParam_[i] = com.param_[i];
		}
		// This counter drives the high-score badge: BlinkCount runs in ProRecieveSerial and
		// GetFlag in DrawRecieveSerial.
		ret.winBlinkCount_ = new Counter(6);
		return ret;
	}
	//連載原稿受け取り中
	private bool ProRecieveSerial()
	{
		winBlinkCount_.BlinkCount();
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			// On Enter, each stored best value is raised to the snapshot value where it is lower.
			// Because the method then returns true, this happens once. comicMaxParam_ must be at
			// least as long as the snapshot.
			for (int i = 0; i < oldSerialParam_.Length; i++)
			{
				if (ap_.player.comicMaxParam_[i] < oldSerialParam_[i])
				{
					ap_.player.comicMaxParam_[i] = oldSerialParam_[i];
				}
			}
			return true;
		}
		return false;
	}
	private void DrawRecieveSerial(Graphics g)
	{
		int x = DISP_DIALOG_WITDH;
		int y = DISP_DIALOG_HEIGHT;
		string comic = winCom_.name_;
		// serialState_ 2 marks the final episode: the title shows the final-episode text, and the
		// closing message below replaces the random one.
		if (winCom_.serialState_ == 2)
		{
			comic += KairoText.LT(" 最終話");
		}
		else
		{
			comic += KairoText.LT(" 連載<0>話目", winCom_.serialNum_);
		}
		AppData.DrawWindow(g, 0, comic, x, y, 1, null, true, false);
		//バー
		int offsetY = 59;
		GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(146), 17, offsetY);
		string[] paramStr = Comic.paramNameStr;
		// The loop skips the last parameter. Values sit in two columns: px = 112 + (i % 2) * 99
		// and py = 65 + (i / 2) * 29, so i = 3 gives 211, 94. Values are shown divided by 100 with
		// integer division, so 1234 shows as 12.
		for (int i = 0; i < winCom_.param_.Length - 1; i++)
		{
			//毎回 + param / 100している, [100]とかで表示
			int px = 112 + i % 2 * 99;
			int py = offsetY + 6 + i / 2 * 29;
			if (oldSerialParam_ != null)
			{
				AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + oldSerialParam_[i] / 100, px, py + 10, 1, 54, 10, 12, 0, 4);
			}
			else if (winCom_.param_ != null)
			{
				AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + winCom_.param_[i] / 100, px, py + 10, 1, 54, 10, 12, 0, 4);
			}
			//ハイスコア
			if (winCom_.createID_ != 1 && ap_.player.comicMaxParam_[i] < oldSerialParam_[i] && winBlinkCount_.GetFlag())
			{
				// The badge flashes while the snapshot beats the stored best and createID_ is not
				// 1. Since the best is raised only on Enter, the badge stays up until the window
				// closes.
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), px - 38, py - 5, 111, 147, 38, 14);
			}
		}
		//情報枠
		GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(165), 14, 23);
		//メッセージ
		string mes = KairoText.LT("原稿確かに受け取りました。");
		string mes2 = string.Empty;
		// Both checks run, and the final-episode check below can overwrite either result.
		if (winExeNum_ == 1)
		{
			mes2 = KairoText.LT("次回も期待していますよ!");
		}
		if (winExeNum_ == 2)
		{
			mes2 = KairoText.LT("良い展開ですね。");
		}
		//完結
		if (winCom_.serialState_ == 2)
		{
			mes2 = KairoText.LT("連載お疲れ様でした!!");
		}
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		GraphicsEx.DrawStringEx(g, mes, 22, 38, 1);
		if (mes2.Length > 0)
		{
			GraphicsEx.DrawStringEx(g, mes2, 22, 54, 1);
		}
		//表情
		int offset2 = 0;
		//キャラクタが重なると隠れるので位置を調整
		if (winPub_.headID_ == winPub_.bodyID_)
		{
			if (winPub_.headID_ == 37 || winPub_.headID_ == 38 || winPub_.headID_ == 39)
			{
				offset2 = -10;
			}
		}
		GraphicsEx.SetClipEx(g, 196, 24, 30, 34);
		Human.DrawHuman(g, 2, winPub_.headID_, winPub_.bodyID_, 196, 46 + offset2);
		GraphicsEx.ClearClipEx(g);
		AddTouchListEx(2, 0, 0, 0, 0, 0, null);
	}
	//初めての連載
	public static EventWindow CreateFirstStageTheme(int after, int type, int index)
	{
		EventWindow ret = new EventWindow(63, after, 0);
		ret.stageThemeType = type;
		ret.stageThemeIndex = index;
		int point = 0;
		if (type == 1)
		{
			// The reward is volume / 10 * 3 + 1 with integer division, clamped to 3..25. Volume 45
			// gives 13, volume 5 gives 1 raised to 3, and volume 100 gives 31 cut to 25. A type
			// other than 1 or 2 leaves 0.
			point = AppData.GetInstance().comStage_[index].volume / 10 * 3 + 1;
			point = AppData.Clamp(point, 3, 25);
		}
		else if (type == 2)
		{
			point = AppData.GetInstance().comTheme_[index].volume / 10 * 3 + 1;
			point = AppData.Clamp(point, 3, 25);
		}
		ret.stageThemePoint = point;
		return ret;
	}
	private bool ProFirstStageTheme()
	{
		stageThemeCount_++;
		if (stageThemeCount_ == 2)
		{
			// The sound plays once, on frame 2. The soft labels stay empty until frame 30, and
			// input is ignored until then.
			ap_.sndMana_.PlaySe(7);
		}
		gc_.SetSoftLabel(string.Empty, string.Empty);
		if (stageThemeCount_ > 30)
		{
			gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"));
			if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
			{
				//指示経験値追加
				AppData.GetInstance().player.stateList[Player.STATE_EXP_STOCK] += stageThemePoint;
				// Enter or soft key 2 adds the reward to the experience stock once and closes the
				// window.
				return true;
			}
		}
		return false;
	}
	private void DrawFirstStageTheme(Graphics g)
	{
		int x = DISP_DIALOG_WITDH;
		int y = DISP_DIALOG_HEIGHT;
		AppData.DrawWindow(g, 0, KairoText.LT("経験値を入手"), x, y, 1, null, true, false);
		GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(165), 14, 24);
		string str = string.Empty;
		if (stageThemeType == 1)
		{
			// The two values are joined with a tab and fill the <0> and <1> markers of the
			// template.
			str = KairoText.LT("初挑戦の舞台「<co=2020ff><0></co>」 \nこれは<1>向けですね", ap_.comStage_[stageThemeIndex].name + "\t" + Publisher.fanLisrStr[ap_.comStage_[stageThemeIndex].goodFan_]);
		}
		else if (stageThemeType == 2)
		{
			str = KairoText.LT("初挑戦のテーマ「<co=2020ff><0></co>」 \nこれは<1>向けですね", ap_.comTheme_[stageThemeIndex].name + "\t" + Publisher.fanLisrStr[ap_.comTheme_[stageThemeIndex].goodFan_]);
		}
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		g.DrawString2(str, 22 + GraphicsEx.getDrawOffsetPosX(), 42 + GraphicsEx.getDrawOffsetPosY() + GraphicsEx.GetFontOffset(g));
		GraphicsEx.SetClipEx(g, 196, 24, 30, 34);
		Human.DrawHuman(g, 2, ap_.player.headID_, ap_.player.bodyID_, 196, 46);
		GraphicsEx.ClearClipEx(g);
		AddTouchListEx(2, 0, 0, 0, 0, 0, null);
		// The reward line is revealed through a clip that grows 2 pixels per frame up to 60.
		int offset2 = stageThemeCount_ * 2;
		if (offset2 > 60)
		{
			offset2 = 60;
		}
		GraphicsEx.SetClipEx(g, 20, 60, 200, offset2);
		GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(68), 37, 76, 0, 0, 19, 20);
		AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + stageThemePoint, 67, 79, 1, 54, 10, 12, 0, 2);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		GraphicsEx.DrawStringEx(g, KairoText.LT("を手に入れました"), 83, 91, 1);
		GraphicsEx.ClearClipEx(g);
		if (stageThemeCount_ > 30)
		{
			if (blinkCount_.BlinkCount())
			{
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 185, 110, 86, 21, 7, 5);
			}
		}
	}
	//報告
	public static EventWindow CreateGeneralReport(int after, int type, int[] value = null)
	{
		EventWindow ret = new EventWindow(64, after, 0);
		ret.generalReportType = type;
		// The meaning of value depends on type. Types 1 and 2 read index 0 as the old amount and
		// index 1 as the new one. Type 3 reads index 0 as an index into planData_. Any other type
		// draws no text.
		ret.generalReportVal_ = value;
		ret.generalReportCount_ = 0;
		return ret;
	}
	//報告
	private bool ProGeneralReport()
	{
		generalReportCount_++;
		if (generalReportCount_ == 2)
		{
			ap_.sndMana_.PlaySe(7);
		}
		// Enter pressed on frame 30 or earlier is ignored, so the window stays open.
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			if (generalReportCount_ > 30)
			{
				return true;
			}
		}
		return false;
	}
	//報告
	private void DrawGeneralReport(Graphics g)
	{
		int x = DISP_DIALOG_WITDH;
		int y = DISP_DIALOG_HEIGHT;
		AppData.DrawWindow(g, 0, KairoText.LT("報告"), x, y, 1, null, true, true);
		int offset2 = generalReportCount_ * 2;
		if (offset2 > 60)
		{
			offset2 = 60;
		}
		string[] str = null;
		if (generalReportType == 1)
		{
			str = new string[] { KairoText.LT("所持知識の最大量"), KairoText.LT("<co=6060ff><0> → <1></co>", "" + generalReportVal_[0] + "\t" + generalReportVal_[1]), KairoText.LT("になった!") };
		}
		if (generalReportType == 2)
		{
			str = new string[] { KairoText.LT("次回から投入できる知識量"), KairoText.LT("<co=6060ff><0> → <1></co>", "" + generalReportVal_[0] + "\t" + generalReportVal_[1]), KairoText.LT("になった!") };
		}
		if (generalReportType == 3)
		{
			str = new string[] { KairoText.LT("プラン<co=6060ff>「<0>」</co>", ap_.planData_[generalReportVal_[0]].name), KairoText.LT("熟練度アップ!"), KairoText.LT("効果が上がりそうだ!") };
		}
		GraphicsEx.SetClipEx(g, 20, 30, 190, offset2);
		if (str != null)
		{
			for (int i = 0; i < str.Length; i++)
			{
				// The block is centred vertically by the line count: with 3 lines the base is 30,
				// so the lines land at 48, 64 and 80 before the font offsets.
				int ytOffset = 48 - str.Length * 6;
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				g.DrawString2(str[i], 118 + GraphicsEx.getDrawOffsetPosX(), ytOffset + 18 + GraphicsEx.getDrawOffsetPosY() + GraphicsEx.GetFontOffset(g) + 16 * i, 2);
			}
		}
		GraphicsEx.ClearClipEx(g);
		GraphicsEx.SetClipEx(g, 12, 66, 24, 27);
		Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, 16, 83);
		GraphicsEx.ClearClipEx(g);
		// After frame 30, the blinking cursor and the confirm button appear together with the
		// accepted Enter.
		if (generalReportCount_ > 30)
		{
			if (blinkCount_.BlinkCount())
			{
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 205, 85, 86, 21, 7, 5);
			}
			DrawWindowBottom(g, x, y - 14, KairoText.LT("了解"), true, -1, -1, -1);
		}
	}
	//発行部数の変更
	public static EventWindow CreateCirculation(int after, Publisher pub, int[] value = null)
	{
		EventWindow ret = new EventWindow(65, after, 0);
		ret.winPub_ = pub;
		ret.circulationCount_ = 0;
		// value[0] is the old circulation and value[1] the new one, both in units of ten thousand
		// copies, as the "<0>万部" text shows.
		ret.circulationValue_ = value;
		ObjectBase[] obj = new ObjectBase[6];
		int mag = 1;
		// Six stars are set around the portrait, each with a velocity of ±1 or 0 per axis pointing
		// away from it.
		obj[0] = ObjectBase.CreateGrowStar(28, 43, -mag, -mag, 3);
		obj[1] = ObjectBase.CreateGrowStar(52, 44, mag, -mag, 3);
		obj[2] = ObjectBase.CreateGrowStar(58, 54, mag, 0, 3);
		obj[3] = ObjectBase.CreateGrowStar(53, 71, mag, mag, 3);
		obj[4] = ObjectBase.CreateGrowStar(33, 76, -mag, mag, 3);
		obj[5] = ObjectBase.CreateGrowStar(25, 57, -mag, 0, 3);
		ret.growUpStar_=new Vector();
		for(int i=0;i<obj.Length;i++)
		{
			ret.growUpStar_.AddElement(obj[i]);
		}
		return ret;
	}
	//発行部数変更中
	private bool ProCirculation()
	{
		circulationCount_++;
		// The timeline runs as follows: sound on frame 5, closing allowed after frame 40, old and
		// new numbers switch at 40, the label appears at 60, and stars stop drawing at 80.
		if (circulationCount_ == 5)
		{
			ap_.sndMana_.PlaySe(7);
		}
		//星
		for (int i = growUpStar_.Size() - 1; i >= 0; i--)
		{
			// The loop runs backward so that RemoveElementAt does not shift an unvisited star into
			// the current index.
			ObjectBase obj = (ObjectBase)growUpStar_.ElementAt(i);
			if (obj.Process())
			{
				growUpStar_.RemoveElementAt(i);
			}
		}
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			if (circulationCount_ > 40)
			{
				return true;
			}
		}
		return false;
	}
	private void DrawCirculation(Graphics g)
	{
		int x = DISP_DIALOG_WITDH;
		int y = DISP_DIALOG_HEIGHT;
		AppData.DrawWindow(g, 0, KairoText.LT("発行部数変化"), x, y, 1, null, true, false);
		GraphicsEx.DrawStringBoldEx(g, winPub_.name, 140, 43, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 2);
		GraphicsEx.DrawStringBoldEx(g, winPub_.magazineName, 140, 59, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 2);
		//情報表示
		int exc = confidenceChangeCount_ * 2;
		if (exc > 50)
		{
			exc = 50;
		}
		if (circulationCount_ < 40)
		{
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g, KairoText.LT("<0>万部", circulationValue_[0]), 140, 79, 2);
			// The blue difference shows for frames 0 to 10 of every 20, which makes it blink. It
			// is placed 4 pixels right of the centred old number by adding half of that text's
			// width.
			if (circulationCount_ % 20 <= 10)
			{
				// English text uses a font 2 sizes smaller, and the size is restored right after
				// so later text is unaffected.
				if (Language.English())
				{
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 2);
				}
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
				int px = 140 + g.GetFont().StringWidth(KairoText.LT("<0>万部", circulationValue_[0])) / 2 + 4;
				GraphicsEx.DrawStringEx(g, KairoText.LT("+<0>万部", circulationValue_[1] - circulationValue_[0]), px, 79, 1);
				if (Language.English())
				{
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				}
			}
		}
		else
		{
			int offset2 = circulationCount_ - 40;
			// The new number is moved by Graph.Easing from 100 toward 79 over the frames past 40.
			// The 68-to-82 clip hides it while it is still below the strip.
			int py = Graph.Easing(100, 79, 10, offset2, 0);
			GraphicsEx.SetClipEx(g, 60, 68, 160, 14);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g, KairoText.LT("<0>万部", circulationValue_[1]), 140, py, 2);
			GraphicsEx.ClearClipEx(g);
		}
		winPub_.Draw(g, 14, 28);
		// Stars still in the list are no longer drawn from frame 80 on.
		if (circulationCount_ < 80)
		{
			for (int i = growUpStar_.Size() - 1; i >= 0; i--)
			{
				ObjectBase obj = (ObjectBase)growUpStar_.ElementAt(i);
				obj.Draw(g);
			}
		}
		if (circulationCount_ >= 60)
		{
			//発行部数の変化等
			int offset2 = circulationCount_ - 60;
			int offset3 = Graph.Easing(56, 48, 10, offset2, 100);
			GraphicsEx.DrawStringBoldEx(g, KairoText.LT("原稿料UP"), 44, offset3, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 2);
		}
		//情報
		string str2 = KairoText.LT("先生の人気で部数が増えました!");
		g.SetColor(222, 222, 222);
		GraphicsEx.FillRectEx(g, 12, y - 40, 206, 24);
		int offset = 0;
		//キャラクタが重なると隠れるので位置を調整
		if (winPub_.headID_ == winPub_.bodyID_)
		{
			if (winPub_.headID_ == 37 || winPub_.headID_ == 38 || winPub_.headID_ == 39)
			{
				// This offset is -15, larger than the -10 used in the other two strips.
				offset = -15;
			}
		}
		GraphicsEx.SetClipEx(g, 10, y - 40, 34, 24);
		Human.DrawHuman(g, 0, winPub_.headID_, winPub_.bodyID_, 15, y - 48 + 25 + offset);
		GraphicsEx.ClearClipEx(g);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		GraphicsEx.DrawAnchorString(g, str2, 38, y - 40 + 11 + 6, 1);
		AddTouchListEx(2, 0, 0, 0, 0, 0, null);
	}
	//すぐ渡すか?
	public static EventWindow CreateDelivery(int after)
	{
		return new EventWindow(66, after, 0)
		{
			dialog_=CreateDialogWindow(-1,KairoText.LT("今すぐ依頼された原稿を渡しますか?"),1),
		};
	}
	//すぐ渡すか?
	private bool ProDelivery()
	{
		// Once the dialog reports a choice, choice 0 with an active request in state 1 or 2 sets
		// that publisher's deadline to 0 and runs the game scene's deadline handling at once. Any
		// other choice only closes the window.
		if (dialog_ != null && dialog_.Process())
		{
			if (dialog_.dialogPushState == 0)
			{
				if (ap_.player.requestIndex_ != int.MinValue)
				{
					if (ap_.player.requestState_[ap_.player.requestIndex_] == 1 || ap_.player.requestState_[ap_.player.requestIndex_] == 2)
					{
						Publisher pub = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
						//納品に変化
						pub.deadLine_ = 0;
						// The cast needs the form at FORMID_GAME to be a GameScene, or it throws
						// InvalidCastException.
						GameScene gs = (GameScene)ap_.forms_[AppData.FORMID_GAME];
						gs.DeadLineExe(true);
					}
				}
			}
			// Clearing dialog_ makes any later frame return true through the null check below.
			dialog_ = null;
			return true;
		}
		if (dialog_ == null)
		{
			return true;
		}
		return false;
	}
	//すぐ渡すか?
	private void DrawDelivery(Graphics g)
	{
		if (dialog_ != null)
		{
			dialog_.Draw(g);
		}
	}
	//ちょっとした賞
	public static EventWindow CreateAwardRace(int after, Publisher pub, Comic com)
	{
		return new EventWindow(67, after, 0)
		{
			winPub_ = pub,
			winCom_ = com,
		};
	}
	//ちょっとした賞
	private bool ProAwardRace()
	{
		// There is no counter here, so either key closes the window on the first frame it is
		// pressed.
		gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"));
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
		{
			return true;
		}
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			return true;
		}
		return false;
	}
}
}
