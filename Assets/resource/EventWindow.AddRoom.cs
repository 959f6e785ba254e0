/*
 * Builds and runs three event windows and draws a fourth view of the same class. The problem list
 * has two tabs, chosen by winFocus_[0], with rows, unmet-requirement colouring and stat previews.
 * The room-expansion window is a state machine on winExeNum_ that ProAddRoomSelect advances each
 * frame and DrawAddRoomSelect renders: pick a room, confirm and pay, play a talk dialog, fade,
 * swap the grid cell, fade back and show a closing dialog. CreateAddAssistant builds the list of
 * assistants not already present as humans. Each Create method fills the window's fields before
 * the first Pro or Draw call, and both read them without rebuilding.
 */
using mySystem.lib.geom;
using mySystem.ui;
using bririlin.unity.surface;
using java.util;
using system;
using mySystem.resource;
using mySystem;
using resource;
using script;
using main;
using objects;

using mySystem.lib;

using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.graph;
using UnityEngine;
using Graphics = bririlin.unity.ui.Graphics;
namespace resource
{
	public partial class EventWindow
	{
		/// <summary>
		/// Phases 0 and 1 draw the list; phase 1 also clears the touch list and overlays the
		/// floating cost animation, so rows stay visible but can't be tapped. Phases 3 to 5 draw
		/// only the dialog.
		/// </summary>
		private void DrawProblem(Graphics g)
		{
			if (this.winExeNum_ == 0 || this.winExeNum_ == 1)
			{
				int width = 236;
				int height = 218;
				AppData.DrawWindow(g, -1, KairoText.LT("行動 <0>/<1>", this.winFocus_[0] + 1 + "\t" + 2), width, height, 0, null, true, false);
				AppData.DrawBox(g, 8, 43, 218, 130);
				string[] tabLabels = 
				{
					KairoText.LT("修行する"),
					KairoText.LT("買い物")
				};
				// The two tab graphics come from the same sprite at source x 0 or 72, and the text
				// colour flips with them, so the selected tab always pairs the x 0 cell with white
				// text.
				if (this.winFocus_[0] == 1)
				{
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(136), 8, 24, 0, 0, 72, 22);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
					GraphicsEx.DrawStringEx(g, tabLabels[0], 44, 40, 2);
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(136), 80, 24, 72, 0, 72, 22);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, tabLabels[1], 116, 40, 2);
				}
				else
				{
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(136), 8, 24, 72, 0, 72, 22);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, tabLabels[0], 44, 40, 2);
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(136), 80, 24, 0, 0, 72, 22);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
					GraphicsEx.DrawStringEx(g, tabLabels[1], 116, 40, 2);
				}
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(137), 152, 24);
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(68), 160, 25, 0, 0, 19, 20);
				// Shows the player's current stock of the EXP_STOCK state, right-aligned at x 218,
				// the same figure that term type 4 below checks against.
				AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + this.ap_.player.stateList[Player.STATE_EXP_STOCK], 218, 29, 1, 80, 8, 12, 0, 4);
				AppData.DrawMoveArrow(g, 1, 2, 6, 30, 138);
				AddTouchListEx(1, 10, 16, 72, 32, 65552, TouchOption.Create().Margin(0, 0, 0, 0));
				AddTouchListEx(1, 82, 16, 72, 32, 65554, TouchOption.Create().Margin(0, 0, 0, 0));
				// The scroll position is problemWorkFocus_ for the active tab. The clamped copy is
				// used only for the scrollbar's touch area; the rows below read the field
				// directly.
				int listSize = this.problemList_[this.winFocus_[0]].Size();
				int scroll = this.problemWorkFocus_[this.winFocus_[0]];
				int scrollCount = listSize;
				if (scroll < 0)
				{
					scroll = 0;
				}
				if (scroll >= this.problemWorkFocus_[this.winFocus_[0]])
				{
					scroll = 0;
				}
				int currentStatus = 3;
				// Lists of two or fewer entries get a zeroed scroll count and status 1 instead of
				// 3 for the scrollbar touch entry.
				if (scrollCount - 2 <= 0)
				{
					scroll = 0;
					scrollCount = 0;
					currentStatus = 1;
				}
				AddTouchListEx(12, 226, 46, 3, 160, 1114112, TouchOption.Create(new int[]
				{
					scrollCount,
					currentStatus,
					1441792
				}));
				if (0 < this.problemList_[this.winFocus_[0]].Size())
				{
					int visibleRow = 0;
					int focusDefType = -1;
					int focusObjType = -1;
					ProblemData problemData = null;
					// Draws up to three 40-pixel rows starting at the scroll position. visibleRow
					// counts only the rows drawn, so the y offset stays contiguous. For example,
					// scroll 4 on a 5-entry list draws one row at y 47.
					for (int i = this.problemWorkFocus_[this.winFocus_[0]]; i < this.problemWorkFocus_[this.winFocus_[0]] + 3; i++)
					{
						if (i < this.problemList_[this.winFocus_[0]].Size())
						{
							// A row is highlighted when its absolute index, scroll plus
							// visibleRow, equals problemFocus_ for the tab. The highlight picks
							// the second 40-pixel band of sprite 131.
							int focused = (this.problemWorkFocus_[this.winFocus_[0]] + visibleRow == this.problemFocus_[this.winFocus_[0]]) ? 1 : 0;
							GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(131), 30, 47 + visibleRow * 40, 0, 40 * focused, 180, 40);
							ProblemData problemData2 = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(i);
							GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(28), 41, 54 + visibleRow * 40, problemData2.u_ * 24, problemData2.v_ * 24, 24, 24);
							// An entry whose problemFirstFlag_ is still 0 gets an extra marker
							// image left of the row.
							if (this.ap_.problemFirstFlag_[problemData2.ID] == 0)
							{
								g.DrawImage(this.ap_.commonImg.GetImg(0x28), 23f, 53 + visibleRow * 40);
							}
							// The row's list index is ORed into the low bits of the touch ID, so
							// the handler can recover which entry was tapped.
							AddTouchListEx(11, 30, 47 + visibleRow * 40, 180, 40, 1441792 | i, TouchOption.Create(16).Margin(0, 0, 0, 0));
							if (focused == 1)
							{
								problemData = problemData2;
							}
							for (int j = 0; j < problemData2.GetMoveScript().Length; j++)
							{
								int[] moveEntry = problemData2.GetMoveScript()[j];
								// Move entries of kind 5 and 6 refer to items of def type 2 and 4,
								// with moveEntry[1] as the object type. The owned count adds the
								// inventory quantity to every room object with the same def type
								// and object type.
								if (moveEntry[0] == 5 || moveEntry[0] == 6)
								{
									int defType = -1;
									if (moveEntry[0] == 5)
									{
										defType = 2;
									}
									if (moveEntry[0] == 6)
									{
										defType = 4;
									}
									int ownedCount = this.ap_.player.itemList[defType][moveEntry[1]][0];
									Vector rayAllObj = this.ap_.GetRoomAllObj();
									for (int k = 0; k < rayAllObj.Size(); k++)
									{
										RoomObject roomObject = (RoomObject)rayAllObj.ElementAt(k);
										if (roomObject.defType == defType && roomObject.objType_ == moveEntry[1])
										{
											ownedCount++;
										}
									}
									g.SetColor(137, 150, 130);
									if (ownedCount <= 0)
									{
										GraphicsEx.DrawStringEx(g, KairoText.LT("所有なし"), 77, 78 + visibleRow * 40, 1);
									}
									else
									{
										GraphicsEx.DrawStringEx(g, KairoText.LT(string.Empty + ownedCount), 77, 78 + visibleRow * 40, 1);
									}
									// Only the focused row's item is remembered. The stat preview
									// for the second tab uses it after the loop.
									if (focused == 1)
									{
										focusDefType = defType;
										focusObjType = moveEntry[1];
									}
								}
							}
							// flag stays true only if every term entry is met. Any unmet cost
							// turns the entry's name red at the end of the row.
							bool flag = true;
							for (int l = 0; l < problemData2.GetTermScript().Length; l++)
							{
								int[] termEntry = problemData2.GetTermScript()[l];
								// Term kind 1 is a money cost compared with haveMoney. It is drawn
								// right-anchored at x 200, blue when affordable and red otherwise.
								if (termEntry[0] == 1)
								{
									if (termEntry[1] <= this.ap_.player.haveMoney)
									{
										g.SetColor(71, 109, 236);
									}
									else
									{
										g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
										flag = false;
									}
									GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>万円", CanvasEx.CommaSeparate(termEntry[1])), 200, 78 + visibleRow * 40, 4);
								}
								// Term kind 3 compares against physicalPoint_ divided by 10. With
								// 95 points, a requirement of 10 fails because 10 > 9. An unmet
								// value switches the digit source from 80 to 67.
								if (termEntry[0] == 3)
								{
									int digitV = 80;
									if (termEntry[1] > this.ap_.player.physicalPoint_ / 10)
									{
										digitV = 67;
										flag = false;
									}
									GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(2), 160, 48 + visibleRow * 40, 194, 163, 15, 16);
									AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + termEntry[1], 200, 51 + visibleRow * 40, 1, digitV, 8, 12, 0, 4);
								}
								// Term kind 2 uses the same layout as kind 3, with a different
								// icon cell, and checks the KNOW state.
								if (termEntry[0] == 2)
								{
									int digitV = 80;
									if (termEntry[1] > this.ap_.player.stateList[Player.STATE_KNOW])
									{
										digitV = 67;
										flag = false;
									}
									GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(2), 160, 48 + visibleRow * 40, 194, 179, 15, 16);
									AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + termEntry[1], 200, 51 + visibleRow * 40, 1, digitV, 8, 12, 0, 4);
								}
								// Term kind 4 checks the EXP_STOCK state. An unmet value draws the
								// badge from the lower 20-pixel band of sprite 68 and uses digit
								// source 93.
								if (termEntry[0] == 4)
								{
									if (this.ap_.player.stateList[Player.STATE_EXP_STOCK] < termEntry[1])
									{
										GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(68), 150, 64 + visibleRow * 40, 0, 20, 19, 20);
										GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(68), 186, 64 + visibleRow * 40, 19, 20, 31, 20);
										AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + termEntry[1], 184, 67 + visibleRow * 40, 1, 93, 8, 12, 0, 4);
										g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
										flag = false;
									}
									else
									{
										GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(68), 150, 64 + visibleRow * 40, 0, 0, 19, 20);
										GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(68), 186, 64 + visibleRow * 40, 19, 0, 31, 20);
										AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + termEntry[1], 184, 67 + visibleRow * 40, 1, 80, 8, 12, 0, 4);
									}
								}
							}
							if (flag)
							{
								g.SetColor(15, 55, 4);
							}
							else
							{
								g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
							}
							GraphicsEx.DrawStringEx(g, problemData2.name, 76, 62 + visibleRow * 40 + 1, 1);
							visibleRow++;
						}
					}
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(138), 9, 170);
					// Skill labels sit in a 3-column, 2-row grid. Slot m*2+n is placed at x
					// 16+m*71 and moves down 19 per row, and the numbers below use the same slot
					// layout.
					for (int m = 0; m < 3; m++)
					{
						for (int n = 0; n < 2; n++)
						{
							int skill = m * 2 + n;
							g.SetColor(59, 112, 112);
							if (Language.English())
							{
								GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
							}
							GraphicsEx.DrawStringEx(g, Player.skillStrList[skill], 16 + m * 71, 170 + n * 19 + 15, 1);
							if (Language.English())
							{
								GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
							}
						}
					}
					// Second tab only: draws the focused item's six parameters beside the skill
					// labels. A value of 0 is drawn bare; positive and negative values get a
					// leading ":", and negatives use digit source 67.
					if (this.winFocus_[0] == 1 && focusDefType != -1 && focusObjType != -1)
					{
						int[] param = this.ap_.objData_[focusDefType][focusObjType].GetParam();
						for (int column = 0; column < 3; column++)
						{
							for (int row = 0; row < 2; row++)
							{
								int slot = column * 2 + row;
								if (param[slot] >= 0)
								{
									AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), ((param[slot] > 0) ? ":" : string.Empty) + param[slot], 78 + column * 71, 170 + row * 19 + 4, 1, 80, 8, 12, 0, 4);
								}
								else
								{
									AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), ":" + param[slot], 78 + column * 71, 170 + row * 19 + 4, 1, 67, 8, 12, 0, 4);
								}
							}
						}
					}
					// First tab only: marks each skill slot that the focused entry's move script
					// raises. Kind 4 entries use a fixed pair marking slots 1 and 2. Other entries
					// read growUpParam_ after calling GetDataList with the entry's id.
					if (this.winFocus_[0] == 0 && problemData != null)
					{
						int[][] moveScript = problemData.GetMoveScript();
						int[][] growParams = null;
						for (int moveIndex = 0; moveIndex < moveScript.Length; moveIndex++)
						{
							if (moveScript[moveIndex][0] == 4)
							{
								growParams = new int[][]
								{
									new int[]
									{
										1,
										1
									},
									new int[]
									{
										2,
										1
									}
								};
							}
							else
							{
								this.ap_.GetDataList(moveScript[moveIndex][1]);
								growParams = this.ap_.growUpParam_;
							}
							for (int paramIndex = 0; paramIndex < growParams.Length; paramIndex++)
							{
								if (growParams[paramIndex] != null)
								{
									int[] growParam = growParams[paramIndex];
									// A slot is marked only when the pair has a positive second
									// value. For example, slot 3 maps to column 1, row 1, and is
									// drawn at x 149, y 193.
									if (1 < growParam.Length && 0 < growParam[1])
									{
										int growColumn = growParam[0] / 2;
										int growRow = growParam[0] % 2;
										AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), "::", 78 + growColumn * 71, 170 + growRow * 19 + 4, 1, 80, 8, 12, 0, 4);
									}
								}
							}
						}
					}
				}
				else
				{
					g.SetColor(121, 121, 121);
					GraphicsEx.DrawAnchorString(g, KairoText.LT("買えるものがありません"), width / 2, 70, 2);
				}
			}
			if (this.winExeNum_ == 1)
			{
				ResetTouchList();
				if (0 < this.problemTransPoint_)
				{
					// Both easings run over problemTransCount_. The deducted figure drifts up to 8
					// pixels and its alpha ramps from 0 to 255. The minus glyph is placed left of
					// the digits by 8 pixels per digit, so a cost of 120 puts it at x 184.
					int costOffsetY = Graph.Easing(0, -8, 6, this.problemTransCount_, 100);
					int costAlpha = Graph.Easing(0, 255, 6, this.problemTransCount_, 100);
					g.SetRenderMode(1, costAlpha, 255 - costAlpha);
					AppData.DrawNumImage(g, this.ap_.commonImg.GetImg(1), string.Empty + -this.problemTransPoint_, 218, 25 + costOffsetY, 1, 67, 8, 12, 0, 4);
					int length = this.problemTransPoint_.ToString().Length;
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(1), 208 - length * 8, 29 + costOffsetY, 81, 71, 8, 4);
					g.SetRenderMode();
				}
			}
			if (this.winExeNum_ == 3 || this.winExeNum_ == 4 || this.winExeNum_ == 5)
			{
				if (this.dialog_ != null)
				{
					this.dialog_.Draw(g);
				}
			}
		}
		/// <summary>
		/// The window starts in phase 0, or in phase 2 once three rooms have been added. The
		/// offered rooms and prices depend on how many systemGameModeClearFlag_ entries are 0,
		/// capped at 2. y selects the row of each table, so it must be 0 or 1.
		/// </summary>
		public static EventWindow CreateAddRoomSelect(int after, int x, int y, int defPrice)
		{
			EventWindow eventWindow = new EventWindow(19, after, 2);
			int clearedRoads = 0;
			for (int i = 0; i < eventWindow.ap_.systemGameModeClearFlag_.Length; i++)
			{
				if (eventWindow.ap_.systemGameModeClearFlag_[i] == 0)
				{
					clearedRoads++;
					if (2 <= clearedRoads)
					{
						clearedRoads = 2;
					}
				}
			}
			eventWindow.addRoomPos_ = new Vector2D(x, y);
			int[][][] roomLists = 
			{
				new int[][]
				{
					new int[]
					{
						9,
						7
					},
					new int[]
					{
						10,
						8
					}
				},
				new int[][]
				{
					new int[]
					{
						9,
						12,
						7
					},
					new int[]
					{
						10,
						12,
						8
					}
				},
				new int[][]
				{
					new int[]
					{
						9,
						12,
						13,
						7
					},
					new int[]
					{
						10,
						12,
						13,
						8
					}
				}
			};
			// With a count of 1 and y 0, the choices are rooms 9, 12 and 7, priced 3000, 5000 and
			// 2000 before adjustment. Each price list is parallel to the room list of the same
			// count.
			eventWindow.addRoomList_ = roomLists[clearedRoads][y];
			int[][] basePrices = 
			{
				new int[]
				{
					3000,
					2000
				},
				new int[]
				{
					3000,
					5000,
					2000
				},
				new int[]
				{
					3000,
					5000,
					10000,
					2000
				}
			};
			eventWindow.addRoomPrice_ = new int[basePrices[clearedRoads].Length];
			for (int j = 0; j < eventWindow.addRoomPrice_.Length; j++)
			{
				eventWindow.addRoomPrice_[j] = basePrices[clearedRoads][j];
			}
			// defPrice is added to every price, and then each price doubles once per earlier
			// expansion. With defPrice 1000 and two prior expansions, 3000 becomes 4000, then
			// 8000, then 16000.
			for (int k = 0; k < eventWindow.addRoomPrice_.Length; k++)
			{
				eventWindow.addRoomPrice_[k] += defPrice;
			}
			for (int l = 0; l < eventWindow.ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT]; l++)
			{
				for (int m = 0; m < eventWindow.addRoomPrice_.Length; m++)
				{
					eventWindow.addRoomPrice_[m] += eventWindow.addRoomPrice_[m];
				}
			}
			// The preview room starts as the first choice, matching winFocus_[0] at 0. The fade
			// counter starts at 255 for the fade-out in phase 3.
			eventWindow.addTmpRoom_ = new Room(eventWindow.addRoomList_[0], 0, 0);
			eventWindow.addRoomBlackCount_ = 255;
			if (eventWindow.ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT] < 3)
			{
				eventWindow.winExeNum_ = 0;
			}
			else
			{
				// From the fourth expansion on, selection and payment are skipped and the talk
				// dialog plays directly. Phase 3 then places room 17 instead of a chosen room, so
				// nothing is charged on this path.
				eventWindow.winExeNum_ = 2;
				string[] message = 
				{
					KairoText.LT("どうも、こんにちは\n\n安心信頼の森野工務店です。"),
					KairoText.LT("毎度弊社をご利用いただき誠にありがとうございます。\nついに、最後の増築作業になりましたね。"),
					KairoText.LT("それでは、さっそく作業の方に移りたいと思います。\n少々お待ち下さい。")
				};
				eventWindow.dialog_ = EventWindow.CreateTalkWindow(-1, -2147483648, -2147483648, KairoText.LT("森野建設"), message, string.Empty);
			}
			return eventWindow;
		}
		/// <summary>
		/// Runs one frame of the expansion state machine and returns true only when the window
		/// should close. That happens on the back key in phase 0, or when the final dialog in phase
		/// 5 finishes.
		/// </summary>
		private bool ProAddRoomSelect()
		{
			if (this.winExeNum_ == 0)
			{
				this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					// Backing out sets addRoomFlag_ to 1. A completed expansion clears it to 0 in
					// phase 3.
					this.addRoomFlag_ = 1;
					return true;
				}
				// winFocus_[1] switches between the room row (0) and the build button (1). Left
				// and right keys change the room only while the row has focus.
				this.winFocus_[1] = this.FocusPro(this.winFocus_[1], 2, 0);
				if (this.winFocus_[1] == 0)
				{
					int oldFocus = this.winFocus_[0];
					this.winFocus_[0] = this.FocusPro(this.winFocus_[0], this.addRoomList_.Length, 1);
					// The preview room is rebuilt only when the choice actually changes, so
					// holding a key against the end of the list creates no new Room objects.
					if (oldFocus != this.winFocus_[0])
					{
						this.addTmpRoom_ = new Room(this.addRoomList_[this.winFocus_[0]], 0, 0);
					}
					if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
					{
					}
				}
				else if (this.winFocus_[1] == 1 && CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
				{
					// Money is checked as a long subtraction so an exact match still passes. The
					// charge itself waits until the confirmation dialog returns yes in phase 1.
					if (0L <= this.ap_.player.haveMoney - this.addRoomPrice_[this.winFocus_[0]])
					{
						// Shown once per save, on the very first expansion, and only for rooms 7
						// or 8. The warning is inserted at the front of subEvent, ahead of any
						// queued event, while the confirmation dialog still opens.
						if (this.ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT] == 0 && !this.ap_.firstAddRoomFlag_ && (this.addRoomList_[this.winFocus_[0]] == 7 || this.addRoomList_[this.winFocus_[0]] == 8))
						{
							this.ap_.firstAddRoomFlag_ = true;
							string[] message = new string[]
							{
								KairoText.LT("倉庫を増築するとアシスタントが雇えませんが、よろしいですか。")
							};
							this.ap_.subEvent.InsertElementAt(EventWindow.CreateTalkWindow(-1, 8, 5, KairoText.LT("落合川ひつじ"), message, string.Empty), 0);
						}
						this.dialog_ = EventWindow.CreateDialogWindow(-1, KairoText.LT("<0>を\n設置しますか", AppData.roomName[this.addTmpRoom_.roomNameIndex_]), 1);
						this.refreshBackImgFlag_ = true;
						this.winExeNum_ = 1;
					}
					else
					{
						this.refreshBackImgFlag_ = true;
						this.ap_.subEvent.InsertElementAt(EventWindow.CreateDialogWindow(-1, KairoText.LT("お金が足りません"), 0), 0);
					}
				}
			}
			else if (this.winExeNum_ == 1)
			{
				// dialogPushState 0 confirms, which deducts the price and moves on to the talk.
				// Any other answer returns to selection and drops the dialog.
				if (this.dialog_.Process())
				{
					if (this.dialog_.dialogPushState == 0)
					{
						this.ap_.player.haveMoney -= this.addRoomPrice_[this.winFocus_[0]];
						this.winExeNum_ = 2;
						string[] message2 = new string[]
						{
							KairoText.LT("どうも、こんにちは\n\n安心信頼の森野工務店です。"),
							KairoText.LT("この度は、数ある建設業の中からわが社を選定していただきありがとうございました。"),
							KairoText.LT("それでは、さっそく作業の方に移りたいと思います。\n少々お待ち下さい。")
						};
						this.dialog_ = EventWindow.CreateTalkWindow(-1, -2147483648, -2147483648, KairoText.LT("森野建設"), message2, string.Empty);
						this.refreshBackImgFlag_ = true;
					}
					else
					{
						this.winExeNum_ = 0;
						this.dialog_ = null;
					}
				}
			}
			else if (this.winExeNum_ == 2)
			{
				this.refreshBackImgFlag_ = true;
				// When the talk ends, the BGM is set to half of the stored setting for the fade.
				// Phase 4 restores the full value.
				if (this.dialog_.Process())
				{
					this.ap_.sndMana_.SetVolBgm(SoundManager.ToVol(this.ap_.systemSettingInfo_[1] / 2));
					this.winExeNum_ = 3;
					this.dialog_ = null;
				}
			}
			else if (this.winExeNum_ == 3)
			{
				this.refreshBackImgFlag_ = true;
				// The counter falls by 25 per frame from 255 and overshoots to -170 after 17
				// frames. The draw code clamps it at 0, so the screen holds at that level for
				// several frames before the switch.
				this.addRoomBlackCount_ -= 25;
				if (this.addRoomBlackCount_ < -150)
				{
					this.addRoomBlackCount_ = 0;
					this.winExeNum_ = 4;
					// The count read here is the value before this expansion is added, matching
					// the check in CreateAddRoomSelect. Normal expansions replace the cell at
					// room_[y][x]; the final one fills the last column of rows 0 and 1.
					if (this.ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT] < 3)
					{
						this.ap_.room_[this.addRoomPos_.y][this.addRoomPos_.x] = new Room(this.addRoomList_[this.winFocus_[0]], this.addRoomPos_.x, this.addRoomPos_.y);
					}
					else
					{
						int lastX = this.ap_.room_[0].Length - 1;
						this.ap_.room_[0][lastX] = new Room(17, lastX, 0);
						this.ap_.room_[1][lastX] = new Room(17, lastX, 1);
					}
					this.ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT]++;
					// UpdataWall runs after the grid change and the count increment.
					this.ap_.UpdataWall();
					this.addRoomFlag_ = 0;
					this.winExeNum_ = 4;
				}
			}
			else if (this.winExeNum_ == 4)
			{
				this.refreshBackImgFlag_ = true;
				// Rises from 0 by 25 per frame and passes 255 after 11 frames. It is then pinned
				// to 255 and the closing dialog opens.
				this.addRoomBlackCount_ += 25;
				if (255 < this.addRoomBlackCount_)
				{
					this.addRoomBlackCount_ = 255;
					this.winExeNum_ = 5;
					string[] message3 = new string[]
					{
						KairoText.LT("見よう見まねで、我ながら上手に増築工事ができました。\n\n報酬は例の口座に頼むよ。")
					};
					this.ap_.sndMana_.SetVolBgm(SoundManager.ToVol(this.ap_.systemSettingInfo_[1]));
					this.dialog_ = EventWindow.CreateTalkWindow(-1, -2147483648, -2147483648, KairoText.LT("森野建設"), message3, string.Empty);
					// Fixed event 1 is tried only when the new room is not type 7 or 8, and only
					// if CheckExeEvent(1) allows it.
					if (this.addRoomList_[this.winFocus_[0]] != 7 && this.addRoomList_[this.winFocus_[0]] != 8 && this.ap_.CheckExeEvent(1))
					{
						this.ap_.ExeFixedEvent(this.ap_.popUpMessasge, 1);
					}
				}
			}
			else if (this.winExeNum_ == 5)
			{
				return this.dialog_.Process();
			}
			return false;
		}
		private void DrawAddRoomSelect(Graphics g)
		{
			if (this.winExeNum_ == 0)
			{
				int width = 236;
				int height = 218;
				// The title shows the 1-based choice index over the number of offered rooms. The
				// room name is highlighted only while the row has focus.
				AppData.DrawWindow(g, -1, KairoText.LT("増築 <0>/<1>", this.winFocus_[0] + 1 + "\t" + this.addRoomList_.Length), width, height, 1, null, true, true);
				AppData.DrawBox(g, 8, 43, 218, 129);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.FillString(g, AppData.roomName[this.addTmpRoom_.roomNameIndex_], width / 2, 38, GraphicsEx.DEFAULT_COLOR_BLACK, this.winFocus_[1] == 0, GraphicsEx.DEFAULT_CURSOR_COLOR, 2, 4, 1);
				AppData.DrawMoveArrow(g, 1, 2, 20, 5, 186);
				// The large top touch area is added only when the button has focus, so tapping the
				// row returns focus to it.
				if (this.winFocus_[1] != 0)
				{
					AddTouchListEx(3, 0, 0, 240, 48, 1048576, TouchOption.Create(5).Margin(0, 0, 0, 0));
				}
				AddTouchListEx(1, 0, 0, 120, 48, 65552, TouchOption.Create().Margin(0, 0, 0, 0));
				AddTouchListEx(1, 120, 0, 120, 48, 65554, TouchOption.Create().Margin(0, 0, 0, 0));
				g.SetColor(96, 164, 131);
				GraphicsEx.DrawRectEx(g, 30, 44, 160, 96);
				// The preview is clipped to the inside of the green frame. The drawing offset is
				// shifted to the anchored preview position and restored right after the clip is
				// cleared, so later text isn't displaced.
				GraphicsEx.SetClipEx(g, 31, 45, 159, 95);
				int[] anchorPos = GraphicsEx.GetAnchorPos(220, 109, 0, 0, width, height, 2);
				int[] offSetPos = GraphicsEx.GetOffSetPos();
				GraphicsEx.SetOffsetPos(offSetPos[0] + anchorPos[0], offSetPos[1] + anchorPos[1] - 10);
				this.addTmpRoom_.Draw(g, 0, 0);
				GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(3), 94, 47, 94, 0, 126, 81);
				GraphicsEx.DrawImageEx(g, this.ap_.getFloorSetImg().GetImg(3), 0, 63, 0, 16, 94, 65);
				this.ap_.DrawOneRoom(g, this.addTmpRoom_, true);
				GraphicsEx.ClearClipEx(g);
				GraphicsEx.SetOffsetPos(offSetPos[0], offSetPos[1]);
				GraphicsEx.AddOffSet(0, -9);
				g.SetColor(16, 95, 255);
				GraphicsEx.DrawStringEx(g, KairoText.LT("ｱｼｽﾀﾝﾄ数"), 39, 163, 1);
				GraphicsEx.DrawStringEx(g, KairoText.LT("機材置場"), 117, 163, 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				// Counts the preview room's objects with def type 0 and def type 2. They fill the
				// two labelled figures, which are drawn 9 pixels higher through AddOffSet before
				// the offset is reset again.
				int assistantCount = 0;
				int equipmentCount = 0;
				for (int i = 0; i < this.addTmpRoom_.obj_.Length; i++)
				{
					if (this.addTmpRoom_.obj_[i].defType == 0)
					{
						assistantCount++;
					}
					if (this.addTmpRoom_.obj_[i].defType == 2)
					{
						equipmentCount++;
					}
				}
				GraphicsEx.DrawAnchorString(g, string.Empty + assistantCount, 102, 163, 4);
				GraphicsEx.DrawAnchorString(g, string.Empty + equipmentCount, 180, 163, 4);
				GraphicsEx.SetOffsetPos(offSetPos[0], offSetPos[1]);
				g.SetColor(16, 95, 255);
				GraphicsEx.DrawStringEx(g, KairoText.LT("費用"), 68, 169, 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				// Shows the adjusted price for the current choice from addRoomPrice_, so it
				// already includes defPrice and the doubling.
				GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>万円", CanvasEx.CommaSeparate(this.addRoomPrice_[this.winFocus_[0]])), 154, 169, 4);
				DrawWindowBottom(g, width, height - 14, KairoText.LT("増築"), this.winFocus_[1] == 1, 1048577, -1, -1);
			}
			else if (this.winExeNum_ == 1)
			{
				this.dialog_.Draw(g);
			}
			if (this.winExeNum_ == 2 || this.winExeNum_ == 5)
			{
				this.dialog_.Draw(g);
			}
			// The fade covers the whole game view regardless of window position. The origin is
			// moved to 0,0 and restored afterwards, and the counter is clamped to 0 through 255
			// because phase 3 drives it below zero.
			if (this.winExeNum_ == 3 || this.winExeNum_ == 4)
			{
				int blackCount = this.addRoomBlackCount_;
				if (blackCount < 0)
				{
					blackCount = 0;
				}
				if (255 < blackCount)
				{
					blackCount = 255;
				}
				int originX = g.GetOriginX();
				int originY = g.GetOriginY();
				g.SetOrigin(0, 0);
				g.SetColor(0, 0, 0);
				g.SetRenderMode(1, 255, blackCount);
				// The fill is one pixel larger than the game size in each direction.
				GraphicsEx.FillRectEx(g, 0, 0, surface.GameView.GetInstance().GetGameWidth() + 1, surface.GameView.GetInstance().GetGameHeight() + 1);
				g.SetRenderMode(0, 255, 0);
				g.SetOrigin(originX, originY);
			}
		}
		/// <summary>
		/// Starts with every entry of assiData_ marked available. Each human of def type 1 clears
		/// the mark at its assistantID_.
		/// </summary>
		public static EventWindow CreateAddAssistant(int after)
		{
			EventWindow eventWindow = new EventWindow(20, after, 1);
			int[] array = new int[eventWindow.ap_.assiData_.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = 1;
			}
			for (int j = 0; j < eventWindow.ap_.human_.Size(); j++)
			{
				Human human = (Human)eventWindow.ap_.human_.ElementAt(j);
				if (human.GetDefType() == 1)
				{
					array[human.assistantID_] = 0;
				}
			}
			eventWindow.addAssiList_ = new Vector();
			for (int k = 0; k < array.Length; k++)
			{
				// An index is listed only if it is still marked and its openAssi_ entry is 0. Each
				// entry is wrapped in a one-element int array.
				if (array[k] == 1 && eventWindow.ap_.player.openAssi_[k] == 0)
				{
					eventWindow.addAssiList_.AddElement(new int[]
					{
						k
					});
				}
			}
			// With nothing to offer, the window starts directly in phase 3.
			if (eventWindow.addAssiList_.Size() <= 0)
			{
				eventWindow.winExeNum_ = 3;
			}
			return eventWindow;
		}
	}
}
