/*
 * Helpers for EventWindow that draw a publisher's fan panel, move keyboard focus and scroll
 * position, act on main-menu choices, draw bottom buttons, and keep a static touch registry.
 * Drawing code fills evTouchList_ through AddTouchListEx, which adds the current draw offset, and
 * AttachTouchList later hands each entry to GameView. GetTouchValue and SetTouchValue read and
 * write window focus fields and system settings, chosen by the upper 16 bits of a touch type code.
 * Paged text lives in textLays_, and winFocus_[0] selects the current page.
 */
using bririlin.unity.ui;
using main;
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.resource;
using mySystem.ui;
using java.lang;
using java.util;
using objects;
using script;
using system;

namespace resource
{
	public partial class EventWindow
	{
		/// <summary>
		/// Draws the player's own fan bar and one bar per publisher fan layer. When both addList
		/// and posList are given, index 0 is the player's change and index i+1 is layer i's change,
		/// so each array needs fanLayer_.Length+1 entries. At step 0 the changes blink, and at step
		/// 1 they are added to the bars, the numbers and the total. posList values are vertical
		/// offsets in 1/4096 pixel.
		/// </summary>
		private void DrawFunList(Graphics g, Publisher pub, bool drawWindow, int[] addList, int[] posList, int step)
		{
			int windowWidth = 236;
			int windowHeight = 218;
			if (drawWindow)
			{
				AppData.DrawWindow(g, -1, KairoText.LT("ファンの数"), windowWidth, windowHeight, 1, null, true);
				AppData.DrawBox(g, 8, 43, 218, 139);
				// Shifts all later Ex drawing, and touch rectangles added through AddTouchListEx,
				// 4 pixels to the right.
				GraphicsEx.AddOffSet(4, 0);
			}
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, pub.name, 0, 38, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
			// Limits drawing to a 23x20 area, so only that part of the player figure shows.
			GraphicsEx.SetClipEx(g, 14, 45, 23, 20);
			Human.DrawHuman(g, 0, 0, ap_.player.headID_, ap_.player.bodyID_, 17, 60);
			GraphicsEx.ClearClipEx(g);
			GraphicsEx.DrawStringEx(g, KairoText.LT("固有ﾌｧﾝ層"), 41, 61, 1);
			int barWidth = 0;
			if (addList != null && posList != null)
			{
				int fanAdd = 0;
				if (step == 1)
				{
					fanAdd = addList[0];
				}
				// The player's fan count is scaled against a cap of 9999, e.g. 5000 fans gives
				// 500000/9999 = 50 percent in integer division.
				barWidth = (ap_.player.playerFan_ + fanAdd) * 100 / 9999;
			}
			else
			{
				barWidth = ap_.player.playerFan_ * 100 / 9999;
			}
			// Converts the percentage to the 101-pixel bar width, e.g. 50 becomes 101*50/100 = 50
			// and 100 becomes 101. Negative totals are clamped to an empty bar below.
			barWidth = 101 * barWidth / 100;
			if (barWidth < 0)
			{
				barWidth = 0;
			}
			// The player's bar and number are drawn only while the publisher's confidence_ is
			// positive.
			if (0 < pub.confidence_)
			{
				g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
				g.FillRect(106f, 61f, 101f, 12f);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 104, 51, 91, 39, barWidth, 10);
				g.SetColor(27, 99, 0);
				GraphicsEx.DrawLineEx(g, 104 + barWidth, 51, 104 + barWidth, 60);
				if (addList != null && posList != null)
				{
					// Clips numbers to a 64x9 box, so a total shifted by posList is cut off
					// outside its row.
					GraphicsEx.SetClipEx(g, 113, 51, 64, 9);
					// A negative change is drawn as its magnitude from glyph row 119, and a
					// positive one from row 128. A sign glyph is placed to the left using the
					// width that DrawNumImage returns.
					if (step == 0 && winBlinkCount_.GetFlag() && addList[0] != 0)
					{
						if (addList[0] < 0)
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + -addList[0], 160, 51, 1, 119, 7, 9, 0, 4);
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 150 - numWidth - 8 - 3, 51, 72, 119, 7, 9);
						}
						else
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + addList[0], 160, 51, 1, 128, 7, 9, 0, 4);
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 150 - numWidth - 8 - 3, 51, 72, 128, 7, 9);
						}
					}
					if (step == 1)
					{
						// Draws the new total lowered by posList[0]/4096 pixels, e.g. 8192 lowers
						// it by 2.
						AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + (ap_.player.playerFan_ + addList[0]), 160, 51 + posList[0] / 4096, 1, 137, 7, 9, 0, 4);
					}
					GraphicsEx.ClearClipEx(g);
				}
				else
				{
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + ap_.player.playerFan_, 160, 51, 1, 137, 7, 9, 0, 4);
				}
			}
			g.SetColor(244, 244, 244);
			GraphicsEx.FillRectEx(g, 13, 70, 202, 106);
			g.SetColor(107, 173, 214);
			GraphicsEx.DrawRectEx(g, 12, 70, 204, 108);
			g.SetColor(37, 83, 255);
			GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>\u3000ﾌｧﾝ層", pub.magazineName), 0, 85, windowWidth, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
			int totalFans = 0;
			for (int i = 0; i < pub.fanLayer_.Length; i++)
			{
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawStringEx(g, Publisher.fanLisrStr[pub.fanLayer_[i][0]], 20, 103 + i * 16, 1);
				if (addList != null && posList != null)
				{
					int layerAdd = 0;
					if (step == 1)
					{
						layerAdd = addList[i + 1];
					}
					// Layer bars use a cap of 999, e.g. 500 fans gives 50000/999 = 50, which
					// becomes a 50-pixel bar after the scaling below.
					barWidth = (pub.fanLayer_[i][1] + layerAdd) * 100 / 999;
				}
				else
				{
					barWidth = pub.fanLayer_[i][1] * 100 / 999;
				}
				barWidth = 101 * barWidth / 100;
				if (barWidth < 0)
				{
					barWidth = 0;
				}
				g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
				g.FillRect(106f, 92 + i * 16 - 2 + 12, 101f, 12f);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 104, 92 + i * 16, 91, 39, barWidth, 10);
				g.SetColor(27, 99, 0);
				GraphicsEx.DrawLineEx(g, 104 + barWidth, 92 + i * 16, 104 + barWidth, 92 + i * 16 + 10 - 1);
				if (addList != null && posList != null)
				{
					GraphicsEx.SetClipEx(g, 113, 92 + i * 16, 64, 9);
					if (step == 0 && winBlinkCount_.GetFlag() && addList[i + 1] != 0)
					{
						if (addList[i + 1] < 0)
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + -addList[i + 1], 160, 92 + i * 16, 1, 119, 7, 9, 0, 4);
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 150 - numWidth - 8 - 3, 92 + i * 16, 72, 119, 7, 9);
						}
						else
						{
							int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + addList[i + 1], 160, 92 + i * 16, 1, 128, 7, 9, 0, 4);
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 150 - numWidth - 8 - 3, 92 + i * 16, 72, 128, 7, 9);
						}
					}
					if (step == 1)
					{
						AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + (pub.fanLayer_[i][1] + addList[i + 1]), 160, 92 + i * 16 + posList[i + 1] / 4096, 1, 137, 7, 9, 0, 4);
					}
					GraphicsEx.ClearClipEx(g);
				}
				else
				{
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + pub.fanLayer_[i][1], 160, 92 + i * 16, 1, 137, 7, 9, 0, 4);
				}
			}
			GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			int nameOffset = (bririlin.unity.util.Language.English() ? (-4) : 0);
			GraphicsEx.DrawStringEx(g, pub.magazineName, 17 + nameOffset, 201, 1);
			int labelOffset = (bririlin.unity.util.Language.English() ? 6 : 0);
			GraphicsEx.DrawStringEx(g, KairoText.LT("発行部数"), 92 + labelOffset, 201, 1);
			// The circulation total adds each layer's count, and adds the pending changes only at
			// step 1, so it matches the bars.
			for (int j = 0; j < pub.fanLayer_.Length; j++)
			{
				totalFans += pub.fanLayer_[j][1];
				if (addList != null && posList != null && step == 1)
				{
					totalFans += addList[j + 1];
				}
			}
			// The displayed circulation is (layer total + player fans/10)/2, e.g. (600 +
			// 2000/10)/2 = 400, shown with comma grouping.
			GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>万部", CanvasEx.CommaSeparate((totalFans + ap_.player.GetPlayerFan() / 10) / 2)), 205, 201, 4);
			GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
			if (drawWindow)
			{
				// Registers an id-2 touch entry, which AttachTouchList forwards with no rectangle.
				AddTouchListEx(2);
			}
		}

		/// <summary>
		/// Keeps scrollFocus_, the first visible row, so that focus stays inside a window of
		/// langeChange rows out of max. It moves one row per call, so it expects focus to have
		/// moved by one. Example: with langeChange 5 and scrollFocus_ 3, focus moving to 8 fails
		/// 3+5-1 &gt;= 8, so scrollFocus_ becomes 4.
		/// </summary>
		private void ScrollPro(int focus, int max, int langeChange, bool up, bool down)
		{
			if (up)
			{
				if (focus < scrollFocus_)
				{
					scrollFocus_--;
				}
				// Focus wrapped from the top to the last item, so the window jumps to show the
				// last langeChange rows.
				if (focus == max - 1)
				{
					scrollFocus_ = max - langeChange;
				}
				if (focus <= 0)
				{
					scrollFocus_ = 0;
				}
			}
			if (down)
			{
				if (scrollFocus_ + langeChange - 1 < focus)
				{
					scrollFocus_++;
				}
				if (focus <= 0)
				{
					scrollFocus_ = 0;
				}
			}
			// Catches max - langeChange going negative when there are fewer items than visible
			// rows.
			if (scrollFocus_ < 0)
			{
				scrollFocus_ = 0;
			}
		}

		/// <summary>
		/// Looks up the chosen menu's int[][] entry and resets the sub focus. An entry with a
		/// second row opens a submenu whose labels are menuStrList entries indexed by that row, and
		/// the method returns false. Otherwise it runs command entry[0][0], clears the submenu and
		/// returns true.
		/// </summary>
		public bool MainMenuDecide(int menu)
		{
			menuMainFocus_ = menu;
			int[][] menuEntry = (int[][])menuExeList.ElementAt(menuMainFocus_);
			winFocus_[0] = 0;
			if (1 < menuEntry.Length)
			{
				subMenuList = new string[menuEntry[1].Length];
				for (int i = 0; i < subMenuList.Length; i++)
				{
					subMenuList[i] = JString.New(menuStrList[menuEntry[1][i]]);
				}
			}
			else
			{
				if (menuEntry[0][0] != 1)
				{
					// Any command except 1 opens the window GetMenuWindow returns, if that is not
					// null, on top of the subEvent stack.
					EventWindow menuWindow = GetMenuWindow(menuEntry[0][0]);
					if (menuWindow != null)
					{
						ap_.subEvent.AddElement(menuWindow);
					}
				}
				else if (ap_.player.actionState[3] == 1)
				{
					// Command 1 runs only when actionState[3] is 1. Fixed event 30 runs first when
					// it is due, and then the work window becomes the go-out screen. Any other
					// state shows the hospital dialog instead.
					if (ap_.CheckExeEvent(30))
					{
						ap_.ExeFixedEvent(30);
					}
					ap_.workWindow_ = CreateGoOutHome(-1);
				}
				else
				{
					ap_.subEvent.AddElement(CreateDialogWindow(-1, KairoText.LT("入院中です"), 0));
				}
				subMenuList = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves focus by one with wraparound. Type 0 uses down and up, type 1 uses right and left,
		/// and any other type reads no keys. Pressing back from 0 with max 4 gives (0-1+4)%4 = 3.
		/// When max is 0, focus is returned unchanged, which avoids a modulo by zero.
		/// </summary>
		private int FocusPro(int focus, int max, int type)
		{
			if (max == 0)
			{
				return focus;
			}
			bool next = false;
			bool prev = false;
			if (type == 0)
			{
				next = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_DOWN);
				prev = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_UP);
			}
			if (type == 1)
			{
				next = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_RIGHT);
				prev = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_LEFT);
			}
			if (next)
			{
				focus = (focus + 1) % max;
			}
			if (prev)
			{
				focus = (focus - 1 + max) % max;
			}
			return focus;
		}

		public static void DrawMark(Graphics g, int x, int y, int type)
		{
			// Picks the 20x20 cell in row `type` of image 83, drawn 4 pixels up and left of (x,
			// y).
			GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(83), x - 4, y - 4, 0, 20 * type, 20, 20);
		}

		/// <summary>
		/// Draws a centred bottom button near the window's lower edge and registers its touch
		/// areas. A value of -1 for a color means use the default. The button image is treated as
		/// 80 pixels wide and centred on the text by offsetting it (80 - text width)/2 to the left.
		/// </summary>
		public static void DrawWindowBottom(Graphics g, int win_w, int win_h, string str, bool focus, int select_touch = -1, int strColor = -1, int fillColor = -1)
		{
			if (strColor == -1)
			{
				strColor = GraphicsEx.DEFAULT_COLOR_BLACK;
			}
			if (fillColor == -1)
			{
				fillColor = GraphicsEx.DEFAULT_CURSOR_COLOR;
			}
			int strWidth = g.GetFont().StringWidth(str);
			int height = g.GetFont().GetHeight();
			int[] anchorPos = GraphicsEx.GetAnchorPos(strWidth, height, 0, win_h - 12 + 2 + 2 + 2, win_w, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
			GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(110), anchorPos[0] - (80 - g.GetFont().StringWidth(str)) / 2, anchorPos[1] - (24 - GraphicsEx.GetFontOffset(g)) / 2 + 3);
			g.SetColor(strColor);
			GraphicsEx.DrawStringEx(g, str, anchorPos[0], anchorPos[1] + 2, 1);
            bool hasSelectTouch = -1 != select_touch;
			// An empty registry means this is the first touch area of the frame, and it gets a
			// wider 60-pixel margin. Otherwise the margins are 20/20/15/15. The optional
			// select_touch area is always added before the area with code 65556.
			if (evTouchList_.Size() == 0)
			{
				if (hasSelectTouch)
				{
					AddTouchListEx(4, anchorPos[0] - 12, anchorPos[1] - height, strWidth + 24, height + 2, select_touch, bririlin.unity.surface.TouchOption.Create(9).Margin(60, 60, 60, 60));
				}
				// 65556 masks to 65536, the touch code that SetTouchValue turns into a key click.
				AddTouchListEx(4, anchorPos[0] - 12, anchorPos[1] - height, strWidth + 24, height + 2, 65556, bririlin.unity.surface.TouchOption.Create(2).Margin(60, 60, 60, 60));
			}
			else
			{
				if (hasSelectTouch)
				{
					AddTouchListEx(4, anchorPos[0] - 12, anchorPos[1] - height, strWidth + 24, height + 2, select_touch, bririlin.unity.surface.TouchOption.Create(9).Margin(20, 20, 15, 15));
				}
				AddTouchListEx(4, anchorPos[0] - 12, anchorPos[1] - height, strWidth + 24, height + 2, 65556, bririlin.unity.surface.TouchOption.Create(2).Margin(20, 20, 15, 15));
			}
		}

		public static void DrawGeneralBottom(Graphics g, int x, int y, string str, bool focus = false)
		{
			// The button image goes at x, and the text goes 40 pixels to its right. A finger
			// cursor frames the text only when focus is true.
			GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(110), x, y - (24 - GraphicsEx.GetFontOffset(g)) / 2);
			GraphicsEx.FillString(g, str, x + 40, y, GraphicsEx.DEFAULT_COLOR_BLACK, focus, GraphicsEx.DEFAULT_CURSOR_COLOR, 2, 0, 0);
			if (focus)
			{
				AppData.DrawRectFinger(g, focus, GraphicsEx.GetFillStrArea(g));
			}
		}

		/// <summary>
		/// Only registers a scrollbar touch area (id 12), carrying maximum, largeChange and value.
		/// Its code 262144 maps to scrollFocus_ in Get/SetTouchValue. Nothing is drawn with g here.
		/// </summary>
		public void DrawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			AddTouchListEx(12, x, y, w, h, 262144, bririlin.unity.surface.TouchOption.Create(new int[]
			{
				maximum,
				largeChange,
				value
			}));
		}

		/// <summary>
		/// Returns the help text for an item command, where commands 9 and 10 share a text. Any
		/// other command gives an empty string.
		/// </summary>
		public string GetItemExplainText(int cmd)
		{
			string result = string.Empty;
			if (cmd == 7)
			{
				result = KairoText.LT("体力が回復します");
			}
			else if (cmd == 8)
			{
				result = KairoText.LT("知識ﾎﾟｲﾝﾄを入手します");
			}
			else if (cmd == 9)
			{
				result = KairoText.LT("経験値ﾎﾟｲﾝﾄを入手します");
			}
			else if (cmd == 10)
			{
				result = KairoText.LT("経験値ﾎﾟｲﾝﾄを入手します");
			}
			else if (cmd == 11)
			{
				result = KairoText.LT("原稿の進みが早くなります");
			}
			else if (cmd == 3)
			{
				result = KairoText.LT("主人公のﾊﾟﾗﾒｰﾀｰがｱｯﾌﾟします");
			}
			return result;
		}

		public int GetTouchValue(int type, int index)
		{
			// Clearing the low 16 bits makes the code depend only on its upper bits, e.g. 262145
			// becomes 262144 and reads scrollFocus_. An unknown code reads 0.
			type &= -65536;
			switch (type)
			{
                default:
                    return 0;
				case 851968:
					return newGameRoadSelectFocus_;
				case 786432:
					return nextGameSelect_;
				case 131072:
					return winExeNum_;
				case 917504:
					return menuMainFocus_;
				case 983040:
					return helpFocus_.y;
				case 262144:
					return scrollFocus_;
				case 196608:
					if (winFocus_ == null)
					{
						return 0;
					}
					return winFocus_[0];
				case 1048576:
					if (winFocus_ == null || winFocus_.Length <= 1)
					{
						return 0;
					}
					return winFocus_[1];
				case 1441792:
					if (winFocus_ == null || problemFocus_ == null)
					{
						return 0;
					}
					// Per-row focus arrays are indexed by the current row winFocus_[0].
					return problemFocus_[winFocus_[0]];
				case 1114112:
					if (winFocus_ == null || problemWorkFocus_ == null)
					{
						return 0;
					}
					return problemWorkFocus_[winFocus_[0]];
				case 1179648:
					return createStartTmpFocus_.y;
				case 1245184:
					return writingCompParamCheckFocus_;
				case 1310720:
					return getStateFocus_.y;
				case 1376256:
					return detailsFocus_.y;
				case 1507328:
					// Packs the trophy cell as x*10 + y. SetTouchValue reverses this, which holds
					// while y is below 10.
					return trophyFocus_.x * 10 + trophyFocus_.y;
				case 1572864:
					return trophyPageFocus_;
				case 393216:
					return ap_.systemSettingInfo_[8];
				case 458752:
					return ap_.systemSettingInfo_[0];
				case 524288:
					return ap_.systemSettingInfo_[1];
				case 589824:
					return ap_.systemSettingInfo_[2];
				case 1638400:
					return ap_.player.stateList[Player.STATE_LIFE_RHYTHM];
				case 1703936:
					return ap_.lifeRyhthm_;
				case 1769472:
					return selectObjWorkFocus_;
				case 65536:
					return 0;
			}
		}

		public void SetTouchValue(int type, int value)
		{
			// Uses the same masking as GetTouchValue, and unknown codes are ignored.
			type &= -65536;
			switch (type)
			{
				case 851968:
					newGameRoadSelectFocus_ = value;
					break;
				case 786432:
					nextGameSelect_ = value;
					break;
				case 131072:
					winExeNum_ = value;
					break;
				case 917504:
					// Choosing another main menu entry also closes any open submenu and resets its
					// row and open timer.
					menuMainFocus_ = value;
					winFocus_[0] = 0;
					subMenuList = null;
					subMenuOpenTime_ = 0;
					break;
				case 983040:
					helpFocus_.y = value;
					break;
				case 262144:
					scrollFocus_ = value;
					break;
				case 196608:
					if (winFocus_ != null)
					{
						winFocus_[0] = value;
						if (winType_ == 29 && titleMode_ == 1)
						{
							titleEndingFocus_ = value;
						}
						// In window type 29, exe states 2 and 3 fall back to 1 when the row
						// changes by touch.
						if (winType_ == 29)
						{
							if (winExeNum_ == 2 || winExeNum_ == 3)
							{
								winExeNum_ = 1;
							}
						}
						if (winType_ == 17 && winExeNum_ == 0)
						{
							// In window type 17 at exe state 0, the new row's work focus starts at
							// 0.
							problemWorkFocus_[winFocus_[0]] = 0;
						}
					}
					break;
				case 1048576:
					if (winFocus_ != null && winFocus_.Length > 1)
					{
						winFocus_[1] = value;
					}
					break;
				case 1441792:
					problemFocus_[winFocus_[0]] = value;
					break;
				case 1114112:
					problemWorkFocus_[winFocus_[0]] = value;
					break;
				case 1245184:
					writingCompParamCheckFocus_ = value;
					break;
				case 1179648:
					createStartTmpFocus_.y = value;
					break;
				case 1310720:
					getStateFocus_.y = value;
					break;
				case 1376256:
					detailsFocus_.y = value;
					break;
				case 1507328:
					trophyFocus_.x = value / 10;
					trophyFocus_.y = value % 10;
					break;
				case 1572864:
					trophyPageFocus_ = value;
					break;
				case 65536:
					// Touch code 65536 simulates a key press, with the value as a bit index, e.g.
					// 20 sends 1<<20.
					bririlin.unity.ui.Canvas.GetInstance().KeyClick(1 << value);
					break;
				case 393216:
					ap_.systemSettingInfo_[8] = value;
					break;
				case 458752:
					ap_.systemSettingInfo_[0] = value;
					break;
				case 524288:
					// Volume is reapplied only on change. The sound effect volume also plays
					// sample 5 as audible feedback, and an unchanged value plays nothing.
					if (ap_.systemSettingInfo_[1] != value)
					{
						ap_.systemSettingInfo_[1] = value;
						SoundManager.GetInstance().SetVolBgm(SoundManager.ToVol(ap_.systemSettingInfo_[1]));
					}
					break;
				case 589824:
					if (ap_.systemSettingInfo_[2] != value)
					{
						ap_.systemSettingInfo_[2] = value;
						SoundManager.GetInstance().SetVolSe(SoundManager.ToVol(ap_.systemSettingInfo_[2]));
						ap_.sndMana_.PlaySe(5);
					}
					break;
				case 1638400:
					ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = value;
					break;
				case 1703936:
					ap_.lifeRyhthm_ = value;
					break;
				case 1769472:
					selectObjWorkFocus_ = value;
					break;
			}
		}

		public static void ResetTouchList()
		{
			evTouchList_.Clear();
		}

		/// <summary>
		/// Appends a touch entry in screen coordinates. Entries stay in the static list until
		/// ResetTouchList clears them.
		/// </summary>
		public static void AddTouchList(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			sEvTouchPoint item = new sEvTouchPoint
			{
				id = id,
				x = x,
				y = y,
				w = w,
				h = h,
				val = val,
				opt = opt
			};
			evTouchList_.Add(item);
		}

		public static void AddTouchListEx(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			// Converts local coordinates to screen coordinates by adding the current draw offset,
			// e.g. the 4-pixel shift set by DrawFunList.
			AddTouchList(id, x + GraphicsEx.getDrawOffsetPosX(), y + GraphicsEx.getDrawOffsetPosY(), w, h, val, opt);
		}

		/// <summary>
		/// Forwards entries in the order they were added. Id 2 goes without a rectangle, and
		/// entries with a TouchOption use the overload that takes it.
		/// </summary>
		public static void AttachTouchList(Graphics g)
		{
			for (int i = 0; i < evTouchList_.Size(); i++)
			{
				sEvTouchPoint point = evTouchList_.ElementAt(i);
				if (point.id == 2)
				{
					surface.GameView.AddTouch(point.id);
				}
				else if (point.opt != null)
				{
					surface.GameView.AddTouch(g, point.id, point.x, point.y, point.w, point.h, point.val, point.opt);
				}
				else
				{
					surface.GameView.AddTouch(g, point.id, point.x, point.y, point.w, point.h, point.val);
				}
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void TextLayOutSet(int areaX, int areaY)
		{
		}

		/// <summary>
		/// Advances the current page's text animation each frame. Enter first flushes unfinished
		/// text, and a second press moves to the next page. Returns true when there is no layout
		/// for the current page, or when Enter is pressed past the last page, which stays selected.
		/// </summary>
		public bool UpdateTextLayout(int pageNum)
		{
			if (textLays_ != null && winFocus_[0] < textLays_.Length && textLays_[winFocus_[0]] != null)
			{
				textLays_[winFocus_[0]].Frame();
			}
			else
			{
				return true;
			}
			if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
			{
				if (!textLays_[winFocus_[0]].IsEnd())
				{
					textLays_[winFocus_[0]].Flush();
				}
				else
				{
					winFocus_[0]++;
					if (textLays_.Length - 1 < winFocus_[0])
					{
						winFocus_[0] = textLays_.Length - 1;
						return true;
					}
				}
			}
			return false;
		}

		public void DrawTextLayout(Graphics g, int darwX, int drawY)
		{
			if (textLays_ != null && winFocus_[0] < textLays_.Length && textLays_[winFocus_[0]] != null)
			{
				// Adds the GraphicsEx offset, so text follows the window's shifted origin.
				textLays_[winFocus_[0]].Draw(g, darwX + GraphicsEx.GetOffSetPosX(), drawY + GraphicsEx.GetOffSetPosY());
			}
		}

		public TextFormat LF(string format)
		{
			return TextFormat.Create(format);
		}
	}
}
