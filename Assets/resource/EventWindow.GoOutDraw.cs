/*
 * Draws and steps three event windows: going out, raising an assistant's pay, and using or
 * discarding an item. DrawGoOutHome renders, from winExeNum_, either a list of destinations with
 * cost, time, stats and a return-time line, or a progress screen with a gauge, result lines and a
 * bottom button. CreateGrowAssi and CreateUseItem build windows whose Pro methods read keys each
 * frame, move winFocus_ and winExeNum_, queue follow-up windows on ap_.subEvent, and return true
 * on back, on a finished action or when nothing can be done. The matching Draw methods render from
 * the same fields and register touch areas.
 */
using System;

using java.util;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem;
using mySystem.ui;
using objects;
using script;
using system;

namespace resource
{
	public partial class EventWindow
	{
		// お出かけ可能な状態のイベント処理
		private void DrawGoOutHome(Graphics g)
		{
			// State 0 is the destination list; states 1 to 3 are handled by the block further
			// down.
			if (winExeNum_ == 0) {

				int dispW = DISP_WINDOW_WITDH;
				int dispH = 218;

				AppData.DrawWindow (g, -1, KairoText.LT ("\u51fa\u304b\u3051\u308b"), dispW, dispH, 1, null, true);

				// 時間
				AppData.DrawBox (g, 8, 42, 218, 136);

				// 体力
				g.SetColor (GraphicsEx.DEFAULT_COLOR_GRAY);
				GraphicsEx.DrawRectEx (g, 9, 23, 107, 16);
				g.SetColor (Graphics.GetColorOfRGB (182, 255, 182));
				GraphicsEx.FillRectEx (g, 10, 24, 59, 15);
				ap_.Draw_MenuList1_20_LIFE (g, 21, 33);

				// Stamina is shown as physicalPoint_ / 10, so 457 shows 45; the same scaled value
				// is compared with costTime_ in the bottom message.
				AppData.DrawNumImage (g, ap_.commonImg.GetImg(1), "" + (ap_.player.physicalPoint_ / 10), 100, 26, 1, 80, 8, 12, 0, 4);

				// 知識
				g.SetColor (GraphicsEx.DEFAULT_COLOR_GRAY);
				GraphicsEx.DrawRectEx (g, 117, 23, 107, 16);
				g.SetColor (Graphics.GetColorOfRGB (182, 255, 182));
				GraphicsEx.FillRectEx (g, 118, 24, 59, 15);
				ap_.Draw_MenuList1_20_KNOW (g, 129, 33);

				AppData.DrawNumImage (g, ap_.commonImg.GetImg(1), "" + (ap_.player.stateList [8]), 215, 26, 1, 80, 8, 12, 0, 4);

				// The knowledge value stateList[8] counts as full once it reaches stateList[19];
				// this drives the stamp below and the bottom message, but only after the stamina
				// check.
				bool isMaxKnow = ap_.player.stateList [8] >= ap_.player.stateList [19];

				if (isMaxKnow) {
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (174), 177, 24);	// 知識上限の時のスタンプ
				}

				// スクロールバー
				DrawVerticalScroll (g, DISP_SCROLL_BAR_X, 42, 3, 137, 196608, goOutList_.Size (), 3);

				int[] oldOffSet = GraphicsEx.GetOffSetPos ();

				int dispNumScroll = 0;

				GoOutData debugGoOutObj = null;

				// At most three rows from scrollFocus_ are drawn and rows past the list end are
				// skipped, so dispNumScroll counts drawn rows and gives each a 40-pixel step; with
				// scrollFocus_ 2 and four entries, entries 2 and 3 land at y 47 and 87.
				for (int focusPos = scrollFocus_; focusPos < scrollFocus_+3; focusPos++) {
					if (focusPos < goOutList_.Size ()) {
						GoOutData goOutObj = (GoOutData)goOutList_.ElementAt (focusPos);

						// This offset is undone by the matching AddOffSet at the end of the row;
						// the pair must stay balanced or offsets pile up row by row.
						GraphicsEx.AddOffSet (10, 1);

						// Rows are drawn without gaps, so scrollFocus_ + dispNumScroll equals
						// focusPos; if the focused entry is off-screen, debugGoOutObj stays null
						// and no return-time line is drawn.
						if (scrollFocus_ + dispNumScroll == winFocus_ [0]) {
							debugGoOutObj = goOutObj;
						}

						// Affordable means cost_ is no more than haveMoney; unaffordable rows draw
						// name and price in red.
						bool funMoney = (goOutObj.cost_ <= ap_.player.haveMoney);

						// The focused row takes the second 40-pixel strip of image 131, at source
						// y 40.
						int fs1 = scrollFocus_ + dispNumScroll == winFocus_ [0] ? 1 : 0;	// 背景

						// 背景
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (131), 18, 47 + dispNumScroll * 40, 0, fs1 * 40, 180, 40);

						// goOutFirstFlag_ is indexed by the entry's ID; only value 1 shows the
						// play count, any other value shows image 40 instead.
						if (ap_.goOutFirstFlag_ [goOutObj.ID] == 1) {
							g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
							GraphicsEx.DrawAnchorString (g, "" + goOutObj.playNum, 38, 64 + dispNumScroll * 40, 4);

							g.SetColor (24, 97, 149);
							GraphicsEx.DrawStringEx (g, KairoText.LT ("\u56de"), 40, 64 + dispNumScroll * 40, 1);
						} else {
							g.DrawImage (ap_.commonImg.GetImg (40), 19f, 52 + dispNumScroll * 40);
						}

						if (funMoney) {
							g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
						} else {
							g.SetColor (GraphicsEx.DEFAULT_COLOR_RED);
						}

						int goOutMoneyX = Language.English () ? 68 : 58;

						GraphicsEx.DrawStringEx (g, goOutObj.name_, goOutMoneyX, 64 + dispNumScroll * 40, 1); // 名前

						// A cost of zero or less shows a blue text in place of the number and
						// unit.
						if (goOutObj.cost_ <= 0) {
							g.SetColor (GraphicsEx.DEFAULT_COLOR_BLUE);
							GraphicsEx.DrawStringEx (g, KairoText.LT ("\u7121\u6599"), 168, 80 + dispNumScroll * 40, 1);
						} else {
							if (funMoney) {
								g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
							} else {
								g.SetColor (GraphicsEx.DEFAULT_COLOR_RED);
							}
							GraphicsEx.DrawAnchorString (g, CanvasEx.CommaSeparate (goOutObj.cost_), 166, 80 + dispNumScroll * 40, 4);

							if (funMoney) {
								g.SetColor (24, 97, 149);
							} else {
								g.SetColor (GraphicsEx.DEFAULT_COLOR_RED);
							}

							GraphicsEx.DrawStringEx (g, KairoText.LT ("\u4e07\u5186"), 168, 80 + dispNumScroll * 40, 1);
						}

						// 時間
						g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
						GraphicsEx.DrawAnchorString (g, KairoText.LT ("<0>\u6642\u9593", goOutObj.costTime_), 190, 64 + dispNumScroll * 40, 4);

						// The touch code ORs 196608 with focusPos, so the list index rides in the
						// low bits of the same base used by the scroll bar.
						AddTouchListEx (11, 18, 47 + dispNumScroll * 40, 180, 40, 196608 | focusPos, TouchOption.Create (16).Margin (0, 0, 0, 0));

						GraphicsEx.AddOffSet (-10, -1);

						dispNumScroll++;

					}
				}

				// 残り時間
				g.SetColor (GraphicsEx.DEFAULT_COLOR_GRAY);
				GraphicsEx.DrawRectEx (g, 9, 182, 216, 24);
				g.SetColor (GraphicsEx.DEFAULT_COLOR_WHITE);
				GraphicsEx.FillRectEx (g, 10, 183, 215, 23);
				g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);


				// Every room object is scanned; isCarPark becomes true if any object with defType
				// 4 has a name equal to either the literal string or its LT result.
				bool isCarPark = false;
				Vector roomObjs = ap_.GetRoomAllObj ();

				for (int i = 0; i < roomObjs.Size (); i++) {

					RoomObject roomObj = (RoomObject)roomObjs.ElementAt (i);

					if (roomObj.defType == 4) {		// 建物
						// 駐車場
						if (ap_.objData_ [roomObj.defType] [roomObj.objType_].name.Equals ("駐車場") || ap_.objData_ [roomObj.defType] [roomObj.objType_].name.Equals (KairoText.LT ("\u99d0\u8eca\u5834"))) {
							isCarPark = true;
						}
					}
				}

				string goOutTimeStr = string.Empty;

				// Bottom messages are chosen in order stamina, knowledge, return time; the stamina
				// test uses <=, so 50 points (shown as 5) against costTime_ 5 already fails.
				if(debugGoOutObj != null && ap_.player.physicalPoint_ / 10 <= debugGoOutObj.costTime_){
					// 体力がないとき
					g.SetColor (GraphicsEx.DEFAULT_COLOR_RED);

					goOutTimeStr = KairoText.LT("\u4f53\u529b\u304c\u8db3\u308a\u307e\u305b\u3093");

					GraphicsEx.DrawAnchorString(g, goOutTimeStr, 118, 201, 2);
				}
				else if( isMaxKnow )
				{
					// 知識が最大の時

					g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);

					goOutTimeStr = KairoText.LT("\u77e5\u8b58\u304c\u6700\u5927\u3067\u3059");

					GraphicsEx.DrawAnchorString( g, goOutTimeStr, 118, 201, 2 );
				}else if( debugGoOutObj != null ){
					// 帰宅時間
					int backTime = debugGoOutObj.costTime_;

					if (isCarPark) {
						// Integer division, so a 5-hour cost becomes 2.
						backTime /= 2;
					}

					// The return hour wraps on a 24-hour clock: stateList[5] 22 plus 3 gives 1.
					int hour = (ap_.player.stateList [5] + backTime) % 24;

					// hour and backTime are joined by a tab into one argument while the format has
					// two placeholders; the stamina loss shown is the possibly halved backTime.
					goOutTimeStr = KairoText.LT ("<0>:00\u306b\u5e30\u5bb6\u3057\u3066\uff64\u4f53\u529b\u304c<1>\u6e1b\u308a\u307e\u3059\u3002", hour + "" + "\t"	+ backTime);

					GraphicsEx.DrawStringEx (g, goOutTimeStr, 16, 201, 1);
				}
				// キャラクター
				GraphicsEx.SetClipEx (g, 210, 180, 32, 30);
				// The clip limits the figure to a 32 by 30 area; it is cleared right after.
				Human.DrawHuman (g, 3, 0, ap_.player.headID_, ap_.player.bodyID_, 210, 204);

				g.ClearClip ();

				// The dialog is drawn last with the offset reset to 0,0 so it overlays the list
				// wherever earlier offsets left the origin.
				if (dialog_ != null) {
					GraphicsEx.SetOffsetPos (0, 0);
					dialog_.Draw (g);
				}
			}
			// In states 1 to 3 an open dialog replaces the whole progress screen.
			if (winExeNum_ == 1 || winExeNum_ == 2 || winExeNum_ == 3) {
				if (dialog_ != null) {
					dialog_.Draw (g);
				} else {
					int dispW = DISP_WINDOW_WITDH;
					int dispH = 218;

					AppData.DrawWindow (g, -1, KairoText.LT ("\u51fa\u304b\u3051\u308b"), dispW, dispH, 1, null, true);

					//---

					AppData.DrawBox (g, 8, 42, 218, 138);

					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					// The end hour is (goOutTime_ + stateList[5]) % 24.
					GraphicsEx.DrawAnchorString (g, KairoText.LT ("<0>:00\u6642\u307e\u3067\u304a\u3067\u304b\u3051", (goOutTime_ + ap_.player.stateList [5]) % 24), 119, 37, 2);

					// This offset holds for everything below until the matching AddOffSet (-7,
					// -15).
					GraphicsEx.AddOffSet (7, 15);
					g.SetColor (96, 169, 148);
					GraphicsEx.DrawRectEx (g, 24, 36, 61, 60);

					// winFocus_[0] is used directly as the index, so it must still be inside
					// goOutList_ in these states.
					GoOutData debugGoOutObj = (GoOutData)goOutList_.ElementAt (winFocus_ [0]);

					int bg = 19;

					// background_ 1 picks image 38; any other value keeps image 19.
					if (debugGoOutObj.background_ == 1) {
						bg = 38;
					}

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (bg), 25, 37);

					ap_.Draw_MenuList1_20_LIFE (g, 29, 55);

					AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + (ap_.player.physicalPoint_ / 10), 89, 31, 1, 80, 8, 12, 0, 4);

					GraphicsEx.SetClipEx (g, 24, 36, 61, 60);
					if (winExeNum_ == 1) {
						Human.DrawHuman (g, 1, ap_.player.headID_, ap_.player.bodyID_, 27, 78);
					} else {
						Human.DrawHuman (g, 1, 0, ap_.player.headID_, ap_.player.bodyID_, 27, 78);
					}

					// The success mark appears only in state 2 at animation step 0, and only while
					// the counter's flag is set.
					if (winExeNum_ == 2 && goOutAnimStep_ == 0 && goOutAnimCount_.GetFlag ()) {	
						// 成功マーク
						DrawMark (g, 33, 52, 3);
					}

					GraphicsEx.ClearClipEx (g);

					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString (g, debugGoOutObj.name_, 94, 56, 102, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (7), 113, 61, 120, 166, 68, 10);

					// The gauge is a percentage of goOutNowMinute_ over goOutAllMinute_, then
					// scaled to 64 pixels with integer division: 30 of 120 minutes gives 25, then
					// 16; goOutAllMinute_ must be nonzero.
					int gageDispWidth = ((goOutNowMinute_ * 100) / goOutAllMinute_);

					gageDispWidth = (64 * gageDispWidth) / 100;

					if (gageDispWidth < 0) {
						gageDispWidth = 0;
					}

					// Once goOutTime_ is zero or less the gauge is drawn empty.
					if (goOutTime_ <= 0) {
						gageDispWidth = 0;
					}

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (7), 115, 63, 122, 176, gageDispWidth, 6);
					if (goOutTime_ != 0) {
						g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
						GraphicsEx.DrawAnchorString (g, KairoText.LT ("", goOutTime_), 158, 88, 4);
					}

					//---

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (7), 21, 98, 1, 66, 182, 42);

					// Result lines exist only in states 2 and 3; goOutExeType_ values outside 0 to
					// 4 leave info empty.
					if (winExeNum_ == 2 || winExeNum_ == 3) {
						string info = string.Empty;

						if (goOutExeType_ == 0) {
							if (0 < goOutExePoint_) {
								info = KairoText.LT ("", goOutExePoint_);
							} else {
								info = KairoText.LT ("", goOutExePoint_);
							}
						}

						if (goOutExeType_ == 1) {
							if (0 < goOutExePoint_) {
								info = KairoText.LT ("", goOutExePoint_);
							} else {
								info = KairoText.LT ("", goOutExePoint_);
							}
						}

						if (goOutExeType_ == 2) {
							if (0 < goOutExePoint_) {
								info = KairoText.LT ("", goOutExePoint_);
							} else {
								info = KairoText.LT ("", goOutExePoint_);
							}
						}

						// 漫画作成・工夫
						if (goOutExeType_ == 3 || goOutExeType_ == 4) {
							if (0 < goOutExePoint_) {
								info = KairoText.LT ("", goOutExePoint_);
							} else {
								info = KairoText.LT ("", goOutExePoint_);
							}
						}

						g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);

						// Each line is clipped to a 17-pixel strip, and goOutAnimPos_[0] and [1]
						// move the text vertically inside it.
						GraphicsEx.SetClipEx (g, 23, 99, 178, 17);
						GraphicsEx.DrawAnchorString (g, goOutExeStr_, 0, 113 + goOutAnimPos_ [0], dispW, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

						GraphicsEx.ClearClipEx (g);

						GraphicsEx.SetClipEx (g, 23, 116, 178, 17);
						GraphicsEx.DrawAnchorString (g, info, 0, 129 + goOutAnimPos_ [1], dispW, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

						GraphicsEx.ClearClipEx (g);
					}

					// 主人公
					GraphicsEx.SetClipEx (g, 173, 130, 27, 25);
					Human.DrawHuman (g, 2, 0, ap_.player.headID_, ap_.player.bodyID_, 177, 147);
					GraphicsEx.ClearClipEx (g);

					if (winExeNum_ == 2 || winExeNum_ == 3) {
						// 金額、漫画ゲージ
						if (goOutExeType_ != 0) {
							int money = 0;
							if (goOutExeType_ == 1) {
								money = ap_.player.physicalPoint_ / 10;
								ap_.Draw_MenuList1_20_LIFE (g, 80, 164);
							}
							if (goOutExeType_ == 2) {
								money = ap_.player.stateList [8];
								ap_.Draw_MenuList1_20_KNOW (g, 80, 164);
							}
							// 漫画作成・工夫
							if (goOutExeType_ == 3 || goOutExeType_ == 4) {
								ComicData com = null;
								// Type 4 reads comTheme_ and type 3 reads comStage_, both indexed
								// by goOutExeTypeId_.
								if (goOutExeType_ == 4) {
									com = ap_.comTheme_ [goOutExeTypeId_];
								} else {
									com = ap_.comStage_ [goOutExeTypeId_];
								}
								money = 100;

								GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (28), 24, 138, 120, 0, 24, 24);
								GraphicsEx.DrawStringEx (g, com.name, 52, 154, 1);

								{
									// ゲージ
									float pareMax = 0;
									int lv = com.Lv;
									// Before step 3 the fill is createNum over LvUpTable[Lv], or
									// full once Lv is past the table; createNum 3 against 10 gives
									// 0.3, which becomes 18 of 63 pixels.
									if (goOutAnimStep_ < 3) {
										pareMax = com.Lv < ComicData.LvUpTable.Length ? com.createNum / (float)(ComicData.LvUpTable [com.Lv]) : 1;
									} else if (goOutAnimStep_ == 3) {
										// ゲージアニメ中
										int pass = AppData.Clamp (goOutAnimCount_.GetPassCount (), 0, goOutExePoint_);

										int createNum = goOutExeDispOldPoint_ + pass;

										// When createNum is 0 the gauge is measured against the
										// previous level, lv - 1.
										if (com.createNum == 0) {
											lv--;
										}

										pareMax = lv < ComicData.LvUpTable.Length ? createNum / (float)(ComicData.LvUpTable [lv]) : 1;

										if (lv < ComicData.LvUpTable.Length && createNum >= ComicData.LvUpTable [lv]) {
											lv++;
										}
									}
									// The fraction is clamped to 0..1 and spans 63 pixels inside
									// the 64-wide frame.
									int gageMax = (int)(AppData.Clamp (pareMax, 0, 1) * 63);

									DrawMark (g, 144, 141, 0);	// ゲージのマーク

									AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + lv, 167, 139, 1, 54, 10, 12, 0, 4);

									g.SetColor (Graphics.GetColorOfRGB (89, 89, 89));
									GraphicsEx.DrawRectEx (g, 102, 153, 64, 6);

									g.SetColor (255, 214, 64);

									GraphicsEx.FillRectEx (g, 103, 154, gageMax, 5);
								}
							}

							GraphicsEx.SetClipEx (g, 108, 138, 36, 15);

							// In state 2 step 2 the gained amount and its sign image blink with
							// the counter flag, using glyph row 80 for gains and 67 otherwise;
							// otherwise types 1 and 2 show the current value shifted by
							// goOutAnimPos_[2], and types 3 and 4 draw nothing here.
							if (winExeNum_ == 2 && goOutAnimStep_ == 2) {
								// お金増加中のアニメ
								if (goOutAnimCount_.GetFlag ()) {
									if (0 < goOutExePoint_) {
										int numW = AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + goOutExePoint_, 139, 140, 1, 80, 8, 12, 0, 4);
										// DrawNumImage returns the drawn width, which places the
										// sign image just left of the number.
										GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (1), 139 - numW - 8 - 3, 142, 82, 82, 8, 8);
									} else {
										int numW = AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + goOutExePoint_, 139, 140, 1, 67, 8, 12, 0, 4);
										GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (1), 139 - numW - 8 + 3 + 1 + 1 + 2, 142, 82, 69, 8, 8);
									}
								}
							} else if (goOutExeType_ == 3 || goOutExeType_ == 4) {
							} else {
								AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + money, 139, 139 + goOutAnimPos_ [2] + 1, 1, 80, 8, 12, 0, 4);
							}
						
							GraphicsEx.ClearClipEx (g);
						} else {
							g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);

							GraphicsEx.SetClipEx (g, 22, 138, 160, 15);

							// For type 0, step 2 of state 2 blinks the gained amount; otherwise
							// goOutExeAllMoney_ is drawn shifted by goOutAnimPos_[2].
							if (winExeNum_ == 2 && goOutAnimStep_ == 2) {
								// お金増加中のアニメ
								if (goOutAnimCount_.GetFlag ()) {
									GraphicsEx.DrawAnchorString (g, KairoText.LT ("", goOutExePoint_), dispW / 2, 152, 2);
								}
							} else {
								GraphicsEx.DrawAnchorString (g, KairoText.LT ("", goOutExeAllMoney_), dispW / 2, 152 + goOutAnimPos_ [2], 2);
							}

							GraphicsEx.ClearClipEx (g);
						}
					}

					//---

					GraphicsEx.AddOffSet (-7, -15);

					// State 3 shows its button only after time runs out; states 1 and 2 show the
					// return button while time remains, gray in state 2 and black in state 1.
					if (winExeNum_ == 3) {
						// 帰宅選択
						if (goOutTime_ <= 0) {
							DrawWindowBottom (g, dispW, dispH - 14, KairoText.LT ("\u4e86\u89e3"), true);
						}
					} else {
						// 経過
						if (goOutTime_ > 0) {
							int returnHomeCol = winExeNum_ == 2 || winExeNum_ == 3 ? GraphicsEx.DEFAULT_COLOR_GRAY : GraphicsEx.DEFAULT_COLOR_BLACK;
							DrawWindowBottom (g, dispW, dispH - 14, KairoText.LT ("\u5e30\u5bb6\u3059\u308b"), true, -1, returnHomeCol, -1);
						}
					}

				}

			}

		} // DrawGoOutHome

		//=============================================================================================================================
		// アシスタント育成
		public static EventWindow CreateGrowAssi (int after)
		{
			EventWindow win = new EventWindow (TYPE_GROW_ASSI,after, 2);

			win.growUpAssi_ = new Vector ();
			win.growUpAssiFlag_ = 1;

			int assiNum = 0;
			// Every human whose GetDefType is 1 is collected; with none, state 0 makes ProGrowAssi
			// show an error and finish.
			for (int i = 0; i < win.ap_.human_.Size (); i++) {
				Human tmpHuman = (Human)win.ap_.human_.ElementAt (i);
				if (tmpHuman.GetDefType () == 1) {
					win.growUpAssi_.AddElement (tmpHuman);
					assiNum++;
				}
			}

			if (0 < assiNum) {
				win.winExeNum_ = 1;
			} else {
				win.winExeNum_ = 0;
			}

			return win;
		}

		private bool ProGrowAssi ()
		{
			// The error dialog goes to the front of subEvent so it runs before other queued
			// events.
			if (winExeNum_ == 0) {
				// エラー表示
				ap_.subEvent.InsertElementAt (CreateDialogWindow (-1, KairoText.LT ("\u30a2\u30b7\u30b9\u30bf\u30f3\u30c8\u304c\u3044\u307e\u305b\u3093"), 0), 0);
				return true;
			} else if (winExeNum_ == 1) {

				gc_.SetSoftLabel (string.Empty, KairoText.LT ("\u623b\u308b"), null, null);

				if (CanvasEx.GetKeyD (gc_, 4194304)) {	// もどる
					growUpAssiFlag_ = 1;
					return true;
				}

				// フォーカス
				winFocus_ [0] = FocusPro (winFocus_ [0], growUpAssi_.Size (), 1);

				if (CanvasEx.GetKeyD (gc_, 1048576)) {	// けってい

					// On confirm the focused human's AssistantData is checked; a raise is possible
					// if any param_ differs from maxParam, which must be at least as long as
					// param_.
					Human human = (Human)growUpAssi_.ElementAt (winFocus_ [0]);
					AssistantData assiObj = ap_.assiData_ [human.assistantID_];

					bool funUp = false;

					for (int i = 0; i < assiObj.param_.Length; i++) {
						if (assiObj.maxParam [i] != assiObj.param_ [i]) {
							funUp = true;
						}
					}

					// With a raise, a growth window goes to the front of subEvent, a popup is
					// added and the window finishes; without one, a dialog is queued and the list
					// stays open.
					if (funUp) {
						refreshBackImgFlag_ = true;
						// ポップアップ

						ap_.subEvent.InsertElementAt (CreateGrowUpWindow (-1, null, human.assistantID_, false), 0);

						growUpAssiFlag_ = 0;

						ap_.AddPopup (CreatePopUpMessage (-1, ap_.player.headID_, ap_.player.bodyID_, KairoText.LT ("<0>\u3055\u3093\u306e\u7d66\u6599\u304c\u30a2\u30c3\u30d7\n\u3057\u307e\u3057\u305f\u3002", assiObj.name), 0, 1));

						return true;
					}
					refreshBackImgFlag_ = true;
					ap_.subEvent.InsertElementAt (CreateDialogWindow (-1, KairoText.LT ("\u3053\u308c\u4ee5\u4e0a\u306f\u4e0a\u304c\u308a\u307e\u305b\u3093"), 0), 0);
				}
			}

			return false;
		}

		private void DrawGrowAssi (Graphics g)
		{
			if (winExeNum_ == 1) {

				// Drawing needs state 1 and winFocus_[0] within growUpAssi_.
				Human human = (Human)growUpAssi_.ElementAt (winFocus_ [0]);

				DrawAssistantPage (g, 2, human.assistantID_, growUpAssi_.Size (), winFocus_ [0]);
			}
		}

		//=============================================================================================================================

		// アイテム使用
		public static EventWindow CreateUseItem (int after, RoomObject obj, int mode)
		{
			// The object initializer sets the item and mode after the constructor runs.
			EventWindow win = new EventWindow (TYPE_USE_ITEM, after, 2){ useItemObj_ = obj, useItemMode_ = mode };

			return win;
		}

		private bool ProUseItem ()
		{
			// The item is set to null once used or discarded, which ends the window here and stops
			// drawing.
			if (useItemObj_.item_ == null) {
				return true;
			}
			if (winExeNum_ == 0) {
				// 捨てる
				if (useItemMode_ == 0) {
					gc_.SetSoftLabel (KairoText.LT ("\u7834\u68c4"), KairoText.LT ("\u623b\u308b"), null, null);	// 捨てる/もどる
				}
				if (useItemMode_ == 1 || useItemMode_ == 2) {
					gc_.SetSoftLabel (string.Empty, KairoText.LT ("\u623b\u308b"), null, null);
				}

				if (CanvasEx.GetKeyD (gc_, 4194304)) {
					return true;
				}

				if (useItemMode_ == 0 && CanvasEx.GetKeyD (gc_, 2097152)) {
					winFocus_ [1] = 1;
					winExeNum_ = 1;

					return false;
				}
				winFocus_ [0] = FocusPro (winFocus_ [0], 2, 1);

				if (CanvasEx.GetKeyD (gc_, 1048576)) {
					if (winFocus_ [0] == 0) {
						// After GetDataList, each non-null growUpParam_ entry is an index and
						// amount pair; the amount is added to skillState and stored in a six-slot
						// list, so indexes must be below 6, and a repeated index keeps only its
						// last amount in the list while skillState sums all.
						ap_.GetDataList (useItemObj_.item_.effectNum_);
						if (ap_.growUpParam_ != null) {

							bool funUp = false;
							int[] growUpList = new int[6];
							for (int i = 0; i < ap_.growUpParam_.Length; i++) {
								if (ap_.growUpParam_ [i] != null) {
									int[] st = ap_.growUpParam_ [i];
									growUpList [st [0]] = st [1];
									ap_.player.skillState [st [0]] += st [1];
									if (growUpList [st [0]] != 0) {
										funUp = true;
									}
								}
							}
							if (funUp) {
								// The parameter window is appended to the end of subEvent, unlike
								// the front inserts above.
								ap_.subEvent.AddElement (CreateParamUp (-1, growUpList, KairoText.LT ("\u80fd\u529b\u30a2\u30c3\u30d7"), KairoText.LT ("\u80fd\u529b\u304c\u30a2\u30c3\u30d7\u3057\u307e\u3057\u305f"), true, null, -1, -1, false));
							}
						}
						// Choosing the first button consumes the item whether or not any stat
						// rose.
						useItemObj_.item_ = null;
						return true;
					} else if (winFocus_ [0] == 1) {
						// In mode 1 the second button sets actionState[3] to 0, queues a dialog
						// and runs fixed event 49 when CheckExeEvent allows; the item is kept.
						if (useItemMode_ == 1) {
							ap_.player.actionState [3] = 0;
							ap_.subEvent.AddElement (CreateDialogWindow (-1, KairoText.LT ("\u4f53\u529b\u304c\u306a\u304f\u306a\u308a\n\u5165\u9662\u3057\u307e\u3057\u305f"), 0));
							if (ap_.CheckExeEvent (49)) {
								ap_.ExeFixedEvent (49);
							}
						}
						return true;
					}
				}

			} else if (winExeNum_ == 1) {
				gc_.SetSoftLabel (string.Empty, KairoText.LT ("\u623b\u308b"), null, null);

				// Back returns to state 0 without returning, so a confirm in the same frame is
				// still read.
				if (CanvasEx.GetKeyD (gc_, 4194304)) {
					winExeNum_ = 0;
				}

				winFocus_ [1] = FocusPro (winFocus_ [1], 2, 1);

				if (CanvasEx.GetKeyD (gc_, 1048576)) {
					// The first button discards the item and finishes; the second goes back to
					// state 0.
					if (winFocus_ [1] == 0) {
						useItemObj_.item_ = null;
						return true;
					} else {
						winExeNum_ = 0;
					}
				}
			}

			return false;
		}

		private void DrawUseItem (Graphics g)
		{
			if (useItemObj_.item_ == null) {
				if (AppData.DEBUG_INFO) {
					Log.Info ("drawUseItem null item", null);
				}
				return;
			}
			int dispW = DISP_DIALOG_WITDH;
			int dispH = DISP_DIALOG_HEIGHT;

			// The title gets a suffix for state 0 or state 1.
			string titleName = KairoText.LT ("\u30a2\u30a4\u30c6\u30e0\u306e");
			if (winExeNum_ == 0) {
				titleName += KairoText.LT ("\u4f7f\u7528");
			}
			if (winExeNum_ == 1) {
				titleName += KairoText.LT ("\u7834\u68c4");
			}

			AppData.DrawWindow (g, 0, titleName, dispW, dispH, 1, null, true, true);

			g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);

			string[] drawMessage = null;
			if (winExeNum_ == 0) {
				drawMessage = new string[]{
					KairoText.LT ("<0>\u3092", useItemObj_.item_.name_), KairoText.LT ("\u4f7f\u7528\u3057\u307e\u3059\u304b")
				};
			}
			if (winExeNum_ == 1) {
				drawMessage = new string[]{
					KairoText.LT ("<0>\u3092", useItemObj_.item_.name_), KairoText.LT ("\u7834\u68c4\u3057\u307e\u3059\u304b")
				};
			}

			if (winExeNum_ == 0) {
				// The returned position places the 16 by 16 item icon, cut from image 20 at u_ and
				// v_, left of the centered name.
				int[] tb = GraphicsEx.DrawAnchorString (g, useItemObj_.item_.name_, 0, 42, dispW, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
				GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (20), tb [0] - 16, tb [1] - 12 - 2, useItemObj_.item_.u_, useItemObj_.item_.v_, 16, 16);

				g.SetColor (192, 192, 192);
				GraphicsEx.DrawRectEx (g, 13, 52, 204, 40);

				// One explanation line per dataList_ entry for the item's effect, 16 pixels apart,
				// using each entry's first value.
				int[][] debugItemList = ap_.dataList_ [useItemObj_.item_.effectNum_];
				g.SetColor (GraphicsEx.DEFAULT_COLOR_BLUE);
				for (int i = 0; i < debugItemList.Length; i++) {
					int[] exeItemList = debugItemList [i];
					GraphicsEx.DrawAnchorString (g, GetItemExplainText (exeItemList [0]), 118, 72 + i * 16, 2);
				}

			} else if (winExeNum_ == 1) {
				for (int n = 0; n < drawMessage.Length; n++) {
					int[] tb = GraphicsEx.DrawAnchorString (g, drawMessage [n], 0, 58 + n * 19, dispW, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
					if (n == 0) {
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (20), tb [0] - 16, tb [1] - 12 - 2, useItemObj_.item_.u_, useItemObj_.item_.v_, 16, 16);
					}
				}
			}

			string[] itemButtonName = new string[]{
				KairoText.LT ("\u306f\u3044"), KairoText.LT ("\u3044\u3044\u3048")
			};

			// The highlighted button follows winFocus_[0] in state 0 and winFocus_[1] in state 1.
			int yesNoColor = 0;
			if (winExeNum_ == 0) {
				yesNoColor = winFocus_ [0];
			}
			if (winExeNum_ == 1) {
				yesNoColor = winFocus_ [1];
			}
			for (int n = 0; n < itemButtonName.Length; n++) {
				DrawGeneralBottom (g, 25 + n * 100, dispH - 17, itemButtonName [n], yesNoColor == n);

				// In state 1 the touch codes use 1048576, the same value ProUseItem reads as
				// confirm; in state 0 they use 196608; both OR in the button index.
				if(winExeNum_ == 1){
					AddTouchListEx(3, 50 + n * 100 - 25, 96, 80, 24, 1048576 | n , null);
				}else{
					AddTouchListEx(3, 50 + n * 100 - 25, 96, 80, 24, 196608 | n , null);
				}
			}
		}

	}

}
