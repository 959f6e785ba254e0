/*
 * Builds and runs four modal windows of the partial EventWindow class: a parameter-change display,
 * a fan-change display, a paged trophy grid and a publisher request dialog. Each has a static
 * Create method that fills its fields, a Pro method called once per frame that advances the
 * winExeNum_ stage and returns true when the window is finished, and a Draw method that renders
 * according to the same stage. Sliding numbers use fixed-point offsets that start at plus or minus
 * 65536, move 6144 toward zero per frame and are divided by 4096 when drawn. The fan and request
 * windows change player and publisher state only on completion, and may queue follow-up windows on
 * ap_.subEvent.
 */
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.lang;
using java.util;
using main;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.resource;
using mySystem.ui;
using system;
using BririlinText = system.KairoText;

namespace resource
{

public partial class EventWindow {
	

/// <summary>
/// Copies param into six-slot arrays, so param must have at most six entries. When check is true,
/// each nonzero entry gets a start offset of +65536 or -65536, so its total later slides in from
/// below or above. Zero entries, and every entry when check is false, start at offset 0. objDef and
/// ObjType pick an item picture and name, and ObjLvUp makes the totals come from that item's own
/// parameters.
/// </summary>
public static EventWindow CreateParamUp(int after, int[] param, string title, string word, bool check, string expWord,
	int objDef = -1, int ObjType = -1, bool ObjLvUp = false)
{
	EventWindow data = new EventWindow(TYPE_PARAM_UP, after, 0);
	data.paramUpList_ = new int[6];
	data.paramUpPos_ = new int[6];
	data.paramUpTitle_ = title;
	data.paramUpWord_ = word;
	data.paramUpMoveFlag_ = check;
	data.paramUpExpWord_ = expWord;

	for (int i=0; i<param.Length; i++)
	{
		data.paramUpList_[i] = param[i];
		if (data.paramUpList_[i] != 0 && check)
		{
			if (0 < data.paramUpList_[i])
			{
				// 65536 reaches zero after 11 steps of 6144 (ten steps leave 4096, which is then
				// clamped), and it is first drawn 65536/4096 = 16 pixels lower.
				data.paramUpPos_[i] = 65536;
			}
			else
			{
				data.paramUpPos_[i] = -65536;
			}
		}
	}
	
	// Without movement, the blinking wait stage is skipped, so the change values drawn only in
	// stage 0 are never shown.
	if (!check)
	{
		data.winExeNum_ = 1;
	}
	
	data.paramUpDef_ = objDef;
	data.paramUpType_ = ObjType;
	data.paramObjLevelUpFlag_ = ObjLvUp;
	
	return data;
}

/// <summary>
/// Stage 0 ticks the blink counter and moves on once its pass count exceeds 8. Stage 1 steps every
/// offset toward zero. The window can be closed with Enter or soft key 2 only on a call where every
/// offset was already zero when the call began.
/// </summary>
private bool ProParamUp()
{
	if (winExeNum_ == 0)
	{	// パラメータ表示前のウエイト
		gc_.SetSoftLabel("", "", null, null);
		winBlinkCount_.BlinkCount();
		if (8 < winBlinkCount_.GetPassCount())
		{
			winExeNum_ = 1;
		}
	}
	else if (winExeNum_ == 1)
	{
		
		// パラメータ表示処理
		bool animFlag = true;
		for (int axis=0; axis<paramUpPos_.Length; axis++)
		{
			// Each clamp stops exactly at zero, so a negative value that reaches zero does not
			// also trigger the positive branch below in the same pass.
			if (paramUpPos_[axis] < 0)
			{
				animFlag = false;
				paramUpPos_[axis] += 6144;
				if (0 < paramUpPos_[axis])
				{
					paramUpPos_[axis] = 0;
				}
			}
			
			if (0 < paramUpPos_[axis])
			{
				animFlag = false;
				paramUpPos_[axis] -= 6144;
				if (paramUpPos_[axis] < 0)
				{
					paramUpPos_[axis] = 0;
				}
			}
		}
		
		// 戻る
		gc_.SetSoftLabel("", BririlinText.LT("戻る"), null, null);
		// animFlag stays true only when no offset moved in this call, so input is accepted from
		// the frame after the last offset settles.
		if (animFlag)
		{
			if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
			{
				return true; // 1ステップ終了
			}
		}
	}
	
	return false;
}


/// <summary>
/// Draws nothing outside stages 0 and 1. With an item set, it draws a picture and a name on the
/// left and the six stats as two columns of three rows; otherwise it draws three columns of two
/// rows. In stage 0 the nonzero changes blink with a sign image. In stage 1 the totals are drawn
/// inside a 15-pixel-high clip, shifted by offset/4096, so they appear to slide into the box.
/// </summary>
private void DrawParamUp(Graphics g)
{
	if (winExeNum_ == 0 || winExeNum_ == 1)
	{
		// 説明があるかどうか
		int moveHeight = 0;
		if (paramUpExpWord_ != null && 0 < StringEx.Length(paramUpExpWord_))
		{
			moveHeight = 40;
		}
		
		// 本体のウィンドウ
		int disp_width  = DISP_DIALOG_WITDH;
		int disp_height = DISP_DIALOG_HEIGHT;
		AppData.DrawWindow(g, 0, paramUpTitle_, disp_width, disp_height, 0, null, true);

		g.SetColor(59, 112, 112);
		
		int[] total = ap_.player.GetTotalParam();
		// When movement is off, the values passed in are shown as the totals instead of the
		// player's totals.
		if (!paramUpMoveFlag_)
		{
			total = paramUpList_;
		}

		MySprite rsp = null;
		ImageManager imgM = null;
		
		
		// カラー背景
		if (paramUpDef_ != -1 && paramUpType_ != -1)
		{
			// This layout is used only when both paramUpDef_ and paramUpType_ were given, that is,
			// both are not -1.
			g.SetColor(Graphics.GetColorOfRGB(172,218,255));
			
			GraphicsEx.FillRectEx(g, 12, 23, 60, 70);

			GraphicsEx.SetClipEx( g, 13, 26, 59, 52);
			
			// アイテム画像の描画
			if (paramUpDef_ != 2)
			{	// 部屋アイテム
				// paramUpDef_ 2 takes the magazine path, which goes through objData_[2] to an
				// image ID. Every other definition indexes roomDrawInfo directly by paramUpType_.
				imgM = ap_.roomImg;
				rsp = objects.RoomObject.roomDrawInfo[paramUpType_];
				GraphicsEx.DrawImageEx(g, imgM.GetImg(rsp.imageID), rsp, 0, 25);
			}
			else
			{	// 雑誌
				imgM = ap_.objImg;
				int imgID = ap_.objData_[2][paramUpType_].imgID_;
				rsp = objects.RoomObject.itemDrawInfo[imgID][1];
				GraphicsEx.DrawImageEx(g, imgM.GetImg(rsp.imageID), rsp, 15, 60);
			}
			
			GraphicsEx.ClearClipEx(g);
			
			// アイテム名
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);

			if (Language.English()) {
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 3);

			} else {
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 2);
			}

			GraphicsEx.DrawAnchorString(g, ap_.objData_[paramUpDef_][paramUpType_].name,
				42, disp_height-42, 2);

			GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);

			// With both movement and object level-up set, the totals shown are the item's
			// parameters rather than the player's.
			if (paramUpMoveFlag_ && paramObjLevelUpFlag_)
				total = ap_.objData_[paramUpDef_][paramUpType_].param;
		
			// 左右上下段
			int[] paramX = new int[]{150, 212, 85};
			for (int tb=0; tb<2; tb++)
			{
				for (int lr=0; lr<3; lr++)
				{
					// tb selects the column x from paramX and lr selects the row, 17 pixels apart;
					// for example, tb 1 and lr 2 give stat 5 at x 212 and y offset 34.
					int axis = tb*3+lr;
					
					int backUp = 0;
					if (tb != 0)
					{
						backUp += 15;
					}
					
					// 数字の表示
					if (Language.English())
					{
						GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-1);
					}

					GraphicsEx.DrawStringEx(g, Player.skillStrList[axis], 
						paramX[tb]-74+backUp, 46+lr*17, 1);
					
					if (Language.English())
					{
						GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
					}

					// 変化したパラメータ
					GraphicsEx.SetClipEx(g, paramX[tb]-74+backUp, 
						33+lr*17, 85, 15);
					
					// English text shifts the digits 1 pixel right; other languages shift them 2
					// pixels left.
					int typeW = (Language.English())? 1 : -2;
					// A negative change is drawn as its magnitude with a different glyph source
					// row (67 instead of 80). The returned digit width places the sign image 11
					// pixels left of the digits' start.
					if (winExeNum_ == 0 && winBlinkCount_.GetFlag() && paramUpList_[axis] != 0)
					{
						if (paramUpList_[axis] < 0)
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								""+(-paramUpList_[axis]), paramX[tb]+typeW,
								35+lr*17, 1, 67, 8, 12, 0, 4);

							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1),
								paramX[tb]-numWidth-8-3, 39+lr*17,
								81, 71, 8, 4);
						}
						else
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								""+paramUpList_[axis], paramX[tb]+typeW, 
								35+lr*17, 1, 80, 8, 12, 0, 4);

							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1),
								paramX[tb]-numWidth-8-3, 37+lr*17,
								82, 82, 8, 8);
						}
					}
					
					// 合計したパラメータ
					if (winExeNum_ == 1)
					{
						// An offset of 65536 pushes the total 16 pixels down, past the 15-pixel
						// clip, so it starts hidden and rises into view.
						AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), 
							""+total[axis], paramX[tb]+typeW,
							35+lr*17 + paramUpPos_[axis]/4096,
							 1, 80, 8, 12, 0, 4);
					}
					
					GraphicsEx.ClearClipEx(g);
				}
			}
		}
		else
		{
			// 3列2段
			int[] numX = new int[]{87, 152, 214};
			for (int col=0; col<3; col++)
			{
				for (int row=0; row<2; row++)
				{
					// This layout fills columns first, so column 1, row 0 shows stat 2, while the
					// item layout shows stat 1 there.
					int axis = col*2+row;
					
					// The stat name x is 8 + col*nameWidth + nameOffset: column 0 gives 8+0+5 =
					// 13, column 1 gives 8+83 = 91 (82+5-4), and column 2 gives 8+2*74 = 156
					// (69+5).
					int colWidth = 82;
					if (col == 2)
					{
						colWidth = 69;
					}
					int nameWidth = colWidth;
					int nameOffset = 0;
					if (col == 0)
					{
						nameOffset = 5;
					}
					if (col != 0)
					{
						nameWidth += 5;
					}
					if (col == 1)
					{
						nameWidth -= 4;
					}
					
					// 数字の表示
					if (Language.English())
					{
						GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-1);
					}

					GraphicsEx.DrawStringEx(g, Player.skillStrList[axis],
						8+col*nameWidth+nameOffset, 51+row*27, 1);
					
					if (Language.English())
					{
						GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
					}

					// 変化したパラメータ
					GraphicsEx.SetClipEx(g, 44+col*colWidth-6,
						38+row*27, 50, 15);
					
					// This follows the same blink and sign rule as the item layout, with the
					// digits anchored at numX[col]-2.
					if (winExeNum_ == 0 && winBlinkCount_.GetFlag() && paramUpList_[axis] != 0)
					{
						if (paramUpList_[axis] < 0)
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								""+(-paramUpList_[axis]), numX[col]-2,
								40+row*27, 1, 67, 8, 12, 0, 4);

							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1),
								numX[col]-numWidth-8-3, 44+row*27,
								81, 71, 8, 4);
						}
						else
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								""+paramUpList_[axis], numX[col]-2,
								40+row*27, 1, 80, 8, 12, 0, 4);

							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1),
								numX[col]-numWidth-8-3, 42+row*27,
								82, 82, 8, 8);
						}
					}
					
					// 合計したパラメータ
					if (winExeNum_ == 1)
					{
						AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
							""+total[axis], numX[col]-2,
							40+row*27 + paramUpPos_[axis]/4096,
							1, 80, 8, 12, 0, 4);
					}
					
					GraphicsEx.ClearClipEx(g);
				}
			}
		}
		
		// 動きの説明
		if (winExeNum_ == 1)
		{
			// Any non-null explanation, even an empty one, replaces the bottom button with a touch
			// entry of type 2; only a null explanation draws the confirm button.
			if (paramUpExpWord_ != null)
			{
				if (0 < StringEx.Length(paramUpExpWord_))
				{
					string[] expString = CanvasEx.Split(paramUpExpWord_, "\n");
					// Only the first line's width is used for centering, so every line starts at
					// that line's left edge, 16 pixels apart from y 112.
					int[] pos = GraphicsEx.GetAnchorPos(g.GetFont(null).StringWidth(expString[0]), 0, 0,
						112, disp_width, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
					
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					for (int axis=0; axis<expString.Length; axis++)
					{
						GraphicsEx.DrawStringEx(g, expString[axis], 
							pos[0], 112+axis*16, 1);
					}
				}
				AddTouchListEx(2, 0, 0, 0, 0, 0, null);
			}
			else
			{
				DrawWindowBottom(g, disp_width, disp_height-14, BririlinText.LT("了解"), true);
			}
		}
		else
		{
			// Stage 0 registers the same type 2 touch entry, with no button drawn.
			AddTouchListEx(2, 0, 0, 0, 0, 0, null);
		}
	}
}

 // FanListの作成
// pub-> 出版社
public static EventWindow CreateFunList(int after, script.Publisher pub, int[] addList)
{
	// Sets start offsets the same way as CreateParamUp, but always, with no movement flag. Entry 0
	// is the player's total fan change, and entry i+1 is applied to the publisher's fanLayer_[i].
	EventWindow data = new EventWindow(TYPE_FAN_LIST, after, 0);
	data.fanAddList_ = new int[addList.Length];
	data.fanAddPub_ = pub;
	data.fanAddAnimPos_ = new int[addList.Length];
	
	for (int i=0; i<addList.Length; i++)
	{
		data.fanAddList_[i] = addList[i];
		if (data.fanAddList_[i] != 0)
		{
			if (0 < data.fanAddList_[i])
			{
				data.fanAddAnimPos_[i] = 65536;
			}
			else
			{
				data.fanAddAnimPos_[i] = -65536;
			}
		}
	}
	
	return data;
}

/// <summary>
/// Follows the same wait and slide stages as ProParamUp, but only Enter finishes it. The fan
/// changes are applied at that moment, not when the window is created. addList therefore needs at
/// least fanLayer_.Length + 1 entries.
/// </summary>
private bool ProFunList()
{
	if (winExeNum_ == 0)
	{	// ﾊﾟﾗﾒｰﾀ表示前のｳｴｲﾄ
		gc_.SetSoftLabel("", "", null, null);
		winBlinkCount_.BlinkCount();
		if (8 < winBlinkCount_.GetPassCount())
		{
			winExeNum_ ++;
		}
	}
	else if (winExeNum_ == 1)
	{
		// ﾊﾟﾗﾒｰﾀ表示処理
		bool animFlag = true;
		for (int axis=0; axis<fanAddAnimPos_.Length; axis++)
		{
			if (fanAddAnimPos_[axis] < 0)
			{
				animFlag = false;
				fanAddAnimPos_[axis] += 6144;
				if (0 < fanAddAnimPos_[axis])
				{
					fanAddAnimPos_[axis] = 0;
				}
			}
			
			if (0 < fanAddAnimPos_[axis])
			{
				animFlag = false;
				fanAddAnimPos_[axis] -= 6144;
				if (fanAddAnimPos_[axis] < 0)
				{
					fanAddAnimPos_[axis] = 0;
				}
			}
		}
		
		gc_.SetSoftLabel("", "", null, null);
		// Circulation is read before any fan change, so the later comparison detects growth caused
		// by this window alone.
		if (animFlag && CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			// 雑誌の循環を調べておく
			int circul = fanAddPub_.GetCirculation();
			
			// fanUp sums the raw changes, before any clamping, so a clamped change still counts in
			// full toward the experience reward.
			int fanUp = 0;

			// 作品合計ﾌｧﾝの加算
			ap_.player.playerFan_ += fanAddList_[0];
			fanUp += fanAddList_[0];
			if (ap_.player.playerFan_ < 0)
			{
				ap_.player.playerFan_ = 0;
			}
			if (9999 < ap_.player.playerFan_)
			{
				ap_.player.playerFan_ = 9999;
			}
			
			// Each layer's count in slot 1 is clamped to 0..999, while the player's total above is
			// clamped to 0..9999.
			for (int axis=0; axis<fanAddPub_.fanLayer_.Length; axis++)
			{
				fanAddPub_.fanLayer_[axis][1] += fanAddList_[axis+1];
				fanUp += fanAddList_[axis+1];
				if (fanAddPub_.fanLayer_[axis][1] < 0)
				{
					fanAddPub_.fanLayer_[axis][1] = 0;
				}
				if (999 < fanAddPub_.fanLayer_[axis][1])
				{
					fanAddPub_.fanLayer_[axis][1] = 999;
				}
			}
			
			if (0 < fanUp)
			{
				// The integer division happens first: a fanUp of 12 gives 12/5 = 2, then 2*1.5+3 =
				// 6. A fanUp of 100 gives 20*1.5+3 = 33, which is clamped to 25.
				int expUp = (int)(fanUp / 5 * 1.5f + 3f);
				expUp = AppData.Clamp(expUp, 0, 25);
				if (0 < expUp)
				{
					ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, expUp, BririlinText.LT("固定ﾌｧﾝ増加により…")));
					AppData.GetInstance().player.stateList[Player.STATE_EXP_STOCK] += expUp; // 獲得経験統計
				}
			}
			
			// A circulation window is queued only when circulation rose, and it carries the old
			// and new values.
			if (circul < fanAddPub_.GetCirculation())
			{
				ap_.subEvent.AddElement(EventWindow.CreateCirculation(-1, fanAddPub_,
					new int[]{circul, fanAddPub_.GetCirculation()} ));
			}
			
			return true;
		}
	}
	
	return false;
}

/// <summary>
/// Passes this window's publisher, changes, offsets and stage to the shared DrawFunList overload,
/// with the flag set to true.
/// </summary>
private void DrawFunList(Graphics g)
{
	DrawFunList(g, fanAddPub_, true, fanAddList_, fanAddAnimPos_, winExeNum_);
}

 // TrophyListの作成
// index-> 初めに選ばれるカーソル
public static EventWindow CreateTrophy(int after, int index)
{
	// Splits a flat trophy index into a page of six, a row and a column; for example, index 10
	// gives page 1, row (10%6)/3 = 1 and column 10%3 = 1.
	EventWindow data = new EventWindow(TYPE_TROPHY, after, 0);
	data.trophyFocus_ = new Vector2D();
	
	// int.MinValue means no initial selection, so the focus fields keep their defaults.
	if (index != int.MinValue)
	{
		data.trophyPageFocus_ = index / 6;
		data.trophyFocus_.y = (index % 6) / 3;
		data.trophyFocus_.x = index % 3;
	}
	

	return data;
}

/// <summary>
/// Soft key 2 closes the window. Up and down move within two rows. Left and right wrap across
/// columns and also turn the page when they pass an edge.
/// </summary>
private bool ProTrophy()
{
	gc_.SetSoftLabel("", BririlinText.LT("戻る"), null, null);
	if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
	{
		return true;
	}
	// Integer division counts only full pages of six.
	int maxPageNum = ap_.player.openTrophy_.Length / 6;

	// フォーカス
	trophyFocus_.y = FocusPro(trophyFocus_.y, 2, 0);	// yは固定して上下がループ

	// 左右ボタンでもフォーカス移動
	if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_LEFT))
	{
		trophyFocus_.x--;
		if (trophyFocus_.x < 0)
		{
			trophyFocus_.x = 2;
			// Adding maxPageNum keeps the result non-negative: with 3 pages, moving left from page
			// 0 gives (0-1+3)%3 = 2.
			trophyPageFocus_ = (trophyPageFocus_ - 1 + maxPageNum) % maxPageNum;
		}
	}
	if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_RIGHT))
	{
		trophyFocus_.x++;
		if (2 < trophyFocus_.x)
		{
			trophyFocus_.x = 0;
			trophyPageFocus_ = (trophyPageFocus_ + 1) % maxPageNum;
		}
	}
	
	return false;
}

/// <summary>
/// Lays out six cells per page at 63-pixel column and 65-pixel row spacing, and skips cells beyond
/// the trophy array. An openTrophy_ value of 0 draws the trophy, 1 draws the lock frame, and any
/// other value draws only the background frame. Only the focused, obtained trophy gets its name
/// line at the top and its award date at the bottom.
/// </summary>
private void DrawTrophy(Graphics g)
{
	// ウィンドウ初期化
	int windowWidth = DISP_WINDOW_WITDH;
	int windowHeight = 218;
	int maxPageNum = ap_.player.openTrophy_.Length / 6;

	AppData.DrawWindow(g, -1, BririlinText.LT("漫画賞一覧　<0>/<1>",
	                                                    (trophyPageFocus_+1)+"\t"+maxPageNum), windowWidth, windowHeight, 0, null, true, false);

	// タイトル
	GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(150), 10, 44);

	// トロフィールーム
	// 以下トロフィーの画像
	for (int y=0; y< 2; y++)
	{
		for (int x=0; x<3; x++)
		{
			// page is the flat index of the row's first cell, so backPlayer = page*6 + y*3 + x,
			// the same formula used for focus below.
			int page = trophyPageFocus_ * 6 + (y*3);
			int backPlayer = page + x;
			int posX = 29 + x*63 + 1;	// トロフィーの表示位置
			int posY = 59 + y*65 + 1;

			if (backPlayer < ap_.player.openTrophy_.Length)
			{
				// フォーカス位置の確認
				int focus = trophyPageFocus_ * 6 +
				            	(trophyFocus_.y * 3 + trophyFocus_.x
				);
				// サムネイル
				// フォーカス
				if (focus == backPlayer)
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(149), posX, posY, 104, 0, 52, 52);
				}
				else
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(149), posX, posY, 52, 0, 52, 52);
				}
					// The cell's x*10+y, for example 21 for x 2 and y 1, is ORed into the touch
					// code.
					AddTouchListEx(3, posX, posY, 52, 52,
						1507328 | x*10+y, TouchOption.Create().Margin(0,0,0,0));
					
				// 獲得済み
				if (ap_.player.openTrophy_[backPlayer] == 0) {
					objects.ObjectBase thropy = ap_.trophyList_[backPlayer];
					Image thropyImg = ap_.trophyImg_.GetImg(thropy.imgID_);
					// 画像
					int[] imagePos = GraphicsEx.GetAnchorPos(thropyImg.GetWidth(), 0, posX, posY, 52, 52, GraphicsEx.ANCHOR_WIDTH_CENTER);
					// The image is centered horizontally and aligned so that its bottom sits 51
					// pixels below the cell's top, whatever its height.
					GraphicsEx.DrawImageEx(g, thropyImg, imagePos[0], posY-thropyImg.GetHeight()+51);
					if (focus == backPlayer)
					{	// フォーカスしてるとき
						// A non-negative mode_ indexes a publisher on the player's current road,
						// whose magazine and publisher names are put in front of the trophy name.
						if (0 <= thropy.mode_) {
							script.Publisher pub = ap_.publishData_[ap_.player.myRoad_][thropy.mode_];
							g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
							if (Language.English()){
								GraphicsEx.DrawAnchorString(g, pub.magazineName + " " + pub.name + " " + thropy.name_,
								                            windowWidth / 2, 38, 2);
							} else {
								GraphicsEx.DrawAnchorString(g, pub.magazineName + " " + pub.name + thropy.name_,
								                            windowWidth / 2, 38, 2);
							}

							GraphicsEx.DrawAnchorString(g,
							                            BririlinText.LT("<0>年目<1>月<2>日受賞 ",
							                                        thropy.getYear_+"\t"+thropy.getMonth_+"\t"+thropy.getDate_),
							                            windowWidth / 2, windowHeight-13+3, 2);
						} else {
							g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
							GraphicsEx.DrawAnchorString(g, thropy.name_, 0, 38, windowWidth, 0,
							                            GraphicsEx.ANCHOR_WIDTH_CENTER);
							GraphicsEx.DrawAnchorString(g,
							                            BririlinText.LT("<0>年目<1>月<2>日受賞 ",
							                                        thropy.getYear_+"\t"+thropy.getMonth_+"\t"+thropy.getDate_),
							                            windowWidth / 2, windowHeight-13+3, 2);
							}
					}
				}
				// ロック
				else if (ap_.player.openTrophy_[backPlayer] == 1)
				{
					// A locked trophy draws the frame taken from source x 0, unlike the 52 and 104
					// used for the normal and focused frames.
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(149), posX, posY, 0, 0, 52, 52);
				}
			}
		}
	}
	
	// 左右矢印(あれば)
	AppData.DrawMoveArrow(g, 1, 2, 10, 116, 208);

	// 選択枠
	AppData.DrawFingerSelectArrow(g, 2, true, 
		 64 + trophyFocus_.x*63, 70 + trophyFocus_.y*65);

	// タッチ反応
	AddTouchListEx(4, 0, 56,
		32, 120, 1572864|(trophyPageFocus_-1+maxPageNum)%maxPageNum,
		TouchOption.Create(4).Margin(15,0,0,0));
	// Each page-arrow region carries the target page, ORed into its code, computed with the same
	// wraparound as ProTrophy; the left region uses the previous page and this one the next.
	AddTouchListEx(4, windowWidth-16-10, 56,
		32, 120, 1572864|(trophyPageFocus_+1)%maxPageNum,
		TouchOption.Create(4).Margin(0,15,0,0));
	
}

 // RequestWinの作成
public static EventWindow CreateRequest(int after, script.Publisher pub)
{
	// Confidence up to 3 builds a single-request dialog from an editorial talk list. Higher
	// confidence builds a fixed serialization offer with a 15-day deadline shown.
	EventWindow data = new EventWindow(TYPE_REQUEST, after, 1);
	data.requestPub_ = pub;
	
	string[] word = null;
	if (pub.confidence_ <= 3)
	{	// 依頼
		// 同じ雑誌の信頼度の一番高い編集部を取得
		int type = -1;
		// Confidence 1, 2 and 3 select editorial types 2, 3 and 4.
		if (pub.confidence_ == 1)
			type = 2;
		if (pub.confidence_ == 2)
			type = 3;
		if (pub.confidence_ == 3)
			type = 4;
		
		int ptr = -1;
		script.Adopt ptrAdopt = null;
		// The loop does not stop at a match, so the last matching entry in adoptList_ wins.
		for (int axis=0; axis<data.ap_.adoptList_.Length; axis++)
		{
			script.Adopt currentAdopt = data.ap_.adoptList_[axis];
			if (pub.ID == currentAdopt.companyID_ && currentAdopt.type_ == type)
			{
				ptrAdopt = currentAdopt;
			}
		}
		
		// その編集部の依頼
		ptr = ptrAdopt.talkList_[data.ap_.player.myRoad_][0];
		// A negative first entry in the road's talk list sends the choice to list 3; otherwise a
		// random line from the road's own list is used.
		if (ptr < 0)
		{
			ptr = ptrAdopt.talkList_[3][CanvasEx.GetRandInt(data.gc_, ptrAdopt.talkList_[3].Length)];
		}
		else
		{
			ptr = ptrAdopt.talkList_[data.ap_.player.myRoad_][CanvasEx.GetRandInt(data.gc_, ptrAdopt.talkList_[data.ap_.player.myRoad_].Length)];
		}
		// Tab-separated arguments fill the talk template: the deadline, the player's family name
		// and the publisher name.
		string showWord = ptrAdopt.deadLine_+"\t"+data.ap_.player.GetFamilyName(true)+"\t"+pub.name;
		
		data.dialog_ = EventWindow.CreateTalkWindow(-1, pub.headID_, pub.bodyID_, pub.GetName(), data.ap_.talkList_[ptr].talkList, showWord);
		data.deadLineDay_ = ptrAdopt.deadLine_;
	}
	else
	{	// 企画
		word = new string[]{
			BririlinText.LT("いつも、お世話になっております。\n<0>編集部の者です。", pub.magazineName),
			BririlinText.LT("社内会議の結果…\n\n先生に新たな連載をまかせようという事になりました!!"),
			BririlinText.LT("ぜひ、一緒に<0>を盛り上げて上げていきましょう!", pub.magazineName),
			BririlinText.LT("もちろん、引き受けていただけますよね。"),
		};
		data.deadLineDay_ = 15;
		
		data.dialog_ = EventWindow.CreateTalkWindow(-1, pub.headID_, pub.bodyID_, pub.GetName(), word, "");
	}
	
	return data;
}

/// <summary>
/// Stage 0 plays the opening dialog, stage 1 takes an accept or refuse choice, and stage 2 plays
/// the reply. Player and publisher state change only when the reply dialog ends, just before the
/// method returns true.
/// </summary>
private bool ProRequest()
{
	if (winExeNum_ == 0)
	{
		gc_.SetSoftLabel("", "", null, null);
		// When the dialog ends, a background redraw is requested and the dialog is dropped,
		// because DrawRequest draws no dialog in stage 1.
		if (dialog_.Process())
		{
			// 画像更新
			refreshBackImgFlag_ = true;
			winExeNum_ = 1;
			dialog_ = null;
		}
	}
	else if (winExeNum_ == 1)
	{
		// Focus 0 is accept and focus 1 is refuse, matching the two buttons drawn in DrawRequest.
		winFocus_[0] = FocusPro(winFocus_[0], 2, 1);
		if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
		{
			string[] word = null;
			if (winFocus_[0] == 0)
			{	// はい
				if (requestPub_.confidence_ == 1 || requestPub_.confidence_  == 2)
				{
					word = new string[]{
						BririlinText.LT("ありがとうございます。"),
						BririlinText.LT("それでは、素敵な原稿をお待ちしています。")
					};
				}
				else if (requestPub_.confidence_  == 3)
				{
					word = new string[]{
						BririlinText.LT("結果が良ければ\nすぐにでも連載のお話に伺いたいと思います。"),
						BririlinText.LT("それでは失礼いたします。")
					};
				}
				else
				{
					word = new string[]{
						BririlinText.LT("ありがとうございます！"),
						BririlinText.LT("〆切は少し先で、12日後です。"),
						BririlinText.LT("連載は毎週が〆切になりますので、この機会にペースをつかんでおいてくださいね。")
					};
				}
			}
			else
			{	// いいえ
				word = new string[]{
					BririlinText.LT("そうですか…\n\nせっかくのチャンスをもったいない。"),
					BririlinText.LT("他の先生にお願いしてみます・・・。"),
					BririlinText.LT("それでは、失礼します。")
				};
			}
			dialog_ = EventWindow.CreateTalkWindow(-1, requestPub_.headID_, requestPub_.bodyID_, requestPub_.GetName(), word, "");
			winExeNum_ = 2;
		}
	}
	else if (winExeNum_ == 2)
	{
		if (dialog_.Process())
		{
			// Accepting records this publisher as the player's active request. Confidence below 4
			// sets state 1 with the stored deadline. Otherwise it sets state 2 with a 12-day
			// deadline and adds one to the serial count.
			if (winFocus_[0] == 0)
			{
				// はいを選んだとき
				ap_.player.requestIndex_ = requestPub_.ID;
				requestPub_.deadLinePlus_ = 0;
				if (requestPub_.confidence_ < 4)
				{	// 通り
					ap_.player.requestState_[ap_.player.requestIndex_] = 1;
					requestPub_.deadLine_ = deadLineDay_;
				}
				else
				{	// 連載企画
					ap_.player.requestState_[ap_.player.requestIndex_] = 2;
					requestPub_.deadLine_ = 12;	// 12日後〆切
					requestPub_.exeSerialNum_ ++;	// 連載回数↑
					ap_.player.maxSaleUpdataAnimCount_ = 0;
				}
					
				// 全連載作品数の確認
				// これが0のとき作品アドバンテージのイベント追加
				int serialCount = 0;
				// Counts comics in state 4. When none are in that state, fixed event 2 runs after
				// accepting.
				for (int axis=0; axis<ap_.comicList_.Size(); axis++)
				{
					Comic com = (Comic)ap_.comicList_.ElementAt(axis);
					if (com.comicState_ == 4)
					{	// 連載中
						serialCount ++;
					}
				}
				if (serialCount == 0)
				{
					ap_.ExeFixedEvent(2);
				}
			}
			else
			{
				// いいえを選んだとき
				// 上級雑誌の依頼を蹴ったとき信頼度が落ちる。
				int beforeConfidecne = requestPub_.confidence_; 
				requestPub_.confidence_--;
				// Confidence is floored at 1. From 1, the decrement goes to 0 and is restored, so
				// no change window is queued; from 3 it drops to 2 and the window is queued.
				if (requestPub_.confidence_ <= 1)
				{	// 都道府県誌に降格したら断らないように
					requestPub_.confidence_ = 1;
					requestPub_.noRequestModeFlag_ = 0;
				}
				
				// 信頼度が下がったとき表示
				if (beforeConfidecne > requestPub_.confidence_)
				{
					ap_.subEvent.AddElement(EventWindow.CreateConfidenceChange(-1, requestPub_, 2));
				}
			}
			dialog_ = null;
			return true;
		}
	}
	return false;
}

/// <summary>
/// Stages 0 and 2 draw only the active dialog. Stage 1 draws the request summary and the two
/// buttons.
/// </summary>
private void DrawRequest(Graphics g)
{
	
	if (winExeNum_ == 0)
	{
		// 会話ウィンドウ
		dialog_.Draw(g);
	}
	else if (winExeNum_ == 1)
	{
		// メインウィンドウ
		int disp_width  = DISP_DIALOG_WITDH;
		int disp_height = DISP_DIALOG_HEIGHT;
		AppData.DrawWindow(g, 0, requestPub_.magazineName, disp_width, disp_height, 1, null,true);
		
		int moveY = 44;
		// 依頼内容
		g.SetColor(131, 131, 131);
		GraphicsEx.DrawStringEx(g, BririlinText.LT("内容"), 
			47, moveY+0, 1);
		GraphicsEx.DrawStringEx(g, BririlinText.LT("〆切"), 
			47, moveY+18, 1);
		GraphicsEx.DrawStringEx(g, BririlinText.LT("原稿料"), 
			47, moveY+18+18, 1);

		// The one-shot fee is payDef_ times 8 when getTrophyFlag_[2] is 0, otherwise times 1; for
		// example, a payDef_ of 5 shows 40.
		if (requestPub_.confidence_ < 4)
		{
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("読切漫画"), 132, moveY+0, 1);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("", deadLineDay_), 132, moveY+18, 1);

			int trophyMul = 1;
			if (requestPub_.getTrophyFlag_[2] == 0)
			{	// ゴールドを受賞していないときSP漫画の料金
				trophyMul = 8;
			}
			
			GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万円", CanvasEx.CommaSeparate(requestPub_.payDef_*trophyMul)),
				132, moveY+18+18, 1);
		}
		else
		{
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("連載漫画"), 132, moveY+0, 1);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("7日ごと"), 132, moveY+18, 1);

			// The serial fee adds 50 per past serial run to GetPayDefault(), and a negative run
			// count adds nothing.
			int limit = requestPub_.exeSerialNum_ * 50;
			if (limit < 0) limit = 0;
			GraphicsEx.DrawAnchorString(g,BririlinText.LT("<0>万円",
             	CanvasEx.CommaSeparate(requestPub_.GetPayDefault()+limit)),
             	132, moveY+18+18, 1);
		}
		
		// ボタン
		DrawGeneralBottom(g, 25, disp_height-17, BririlinText.LT("引受ける"), winFocus_[0]==0);
		// The accept and refuse buttons register consecutive touch codes, accept first.
		AddTouchListEx(3, 25, 96, 80, 24, 196608, null);
		DrawGeneralBottom(g, 127, disp_height-17, BririlinText.LT("断る"), winFocus_[0]==1);
		AddTouchListEx(3, 127, 96, 80, 24, 196609, null);
		
	} else if (winExeNum_ == 2) {
		// 会話ウィンドウ
		dialog_.Draw(g);
	}
}

}
}
