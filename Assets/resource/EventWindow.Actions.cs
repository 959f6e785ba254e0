/*
 * Runs a problem-selection window one frame at a time. winExeNum_ holds the mode: 0 reads input on
 * a two-tab list, 1 counts frames before DecideProblem applies a growth result, and 3, 4 and 5
 * drive a child dialog (room add, grow assist, state get) until its Process returns true. Choosing
 * an entry checks its term script against the player's money, knowledge, physical points and
 * stocked experience, then runs its move script, and deducts those costs either at once or when
 * the dialog finishes. problemFocus_ and problemWorkFocus_ keep a cursor and a three-row scroll
 * window for each tab, and entries can be removed from the list along the way.
 */
using bririlin.unity.ui;
using main;
using mySystem.ui;
using script;
using system;
using java.util;
using resource;
using UnityEngine;

namespace resource
{
	public partial class EventWindow
	{
		/// <summary>
		/// Returns true when the window should end (back key, a finished move, or a room added) and
		/// false otherwise. Each call handles at most one mode branch, then recomputes
		/// refreshBackImgFlag_ from whether the mode changed.
		/// </summary>
		private bool ProProblem()
		{
			// The mode at entry is kept so the end of the method can tell whether this frame
			// switched modes.
			int backWinExeNum = this.winExeNum_;
			if (this.winExeNum_ == 0)
			{
				// Tab 1 with an empty list shows only the back label. Tab 0 offers an info key
				// that pushes a profile window to the front of subEvent.
				if (this.winFocus_[0] == 1)
				{
					if (this.problemList_[this.winFocus_[0]].Size() <= 0)
					{
						this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
					}
				}
				else
				{
					this.gc_.SetSoftLabel(KairoText.LT("情報"), KairoText.LT("戻る"), null, null);
					if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT1))
					{
						this.refreshBackImgFlag_ = true;
						this.ap_.subEvent.InsertElementAt(CreateProfileWindow(-1), 0);
					}
				}
				// The back key ends the window before any cursor or selection work runs this
				// frame.
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					return true;
				}
				// Tab index is clamped to 0..1 rather than wrapped, so left on tab 0 and right on
				// tab 1 do nothing.
				if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_LEFT))
				{
					this.winFocus_[0] = this.winFocus_[0] - 1;
					if (this.winFocus_[0] < 0)
					{
						this.winFocus_[0] = 0;
					}
				}
				if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_RIGHT))
				{
					this.winFocus_[0] = this.winFocus_[0] + 1;
					if (this.winFocus_[0] > 0)
					{
						this.winFocus_[0] = 1;
					}
				}
				// Pulls the cursor back inside the list if it shrank since the last frame. For
				// example, a cursor at 4 with size 3 moves to 2, and any cursor with size 0 moves
				// to 0.
				int size = this.problemList_[this.winFocus_[0]].Size();
				if (size <= this.problemFocus_[this.winFocus_[0]])
				{
					this.problemFocus_[this.winFocus_[0]] = size > 0 ? size - 1 : 0;
				}
				if (size != 0)
				{
					if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_UP))
					{
						// Up wraps around, and the window top follows a three-row view. Example
						// with size 5, cursor 0 and top 0: the cursor becomes (0-1+5)%5 = 4, and
						// since 4 is size-1 the top becomes 5-3 = 2, showing rows 2 to 4.
						this.problemFocus_[this.winFocus_[0]] = (this.problemFocus_[this.winFocus_[0]] - 1 + size) % size;
						if (2 < size)
						{
							if (this.problemFocus_[this.winFocus_[0]] < this.problemWorkFocus_[this.winFocus_[0]])
							{
								this.problemWorkFocus_[this.winFocus_[0]]--;
							}
							if (this.problemFocus_[this.winFocus_[0]] == size - 1)
							{
								this.problemWorkFocus_[this.winFocus_[0]] = size - 3;
							}
						}
						if (this.problemFocus_[this.winFocus_[0]] == 0)
						{
							this.problemWorkFocus_[this.winFocus_[0]] = 0;
						}
					}
					if (CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_DOWN))
					{
						// Down scrolls once the cursor passes the last visible row (top+2).
						// Example: top 0 and cursor 2 to 3 gives 0+3-1 = 2 < 3, so top becomes 1.
						// Wrapping to 0 resets the top.
						this.problemFocus_[this.winFocus_[0]] = (this.problemFocus_[this.winFocus_[0]] + 1) % size;
						if (2 < size && this.problemWorkFocus_[this.winFocus_[0]] + 3 - 1 < this.problemFocus_[this.winFocus_[0]])
						{
							this.problemWorkFocus_[this.winFocus_[0]]++;
						}
						if (this.problemFocus_[this.winFocus_[0]] == 0)
						{
							this.problemWorkFocus_[this.winFocus_[0]] = 0;
						}
					}
					ProblemData cpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
					// Counts frames the highlighted entry stays selected. Past 10 its first-view
					// flag is set. Other entries with a running count drop back to 1, so the count
					// restarts from there rather than from 0.
					for (int i = 0; i < this.problemNewWait_.Length; i++)
					{
						if (cpd.ID == i)
						{
							this.problemNewWait_[cpd.ID]++;
							if (10 < this.problemNewWait_[cpd.ID])
							{
								this.ap_.problemFirstFlag_[cpd.ID] = 1;
							}
						}
						else
						{
							if (0 < this.problemNewWait_[i])
							{
								this.problemNewWait_[i] = 1;
							}
						}
					}
					// Finds the last move entry coded 5 or 6 and maps it to object table 2 or 4
					// with index d[1]. That object's details can then be opened from tab 1.
					int[][] cmove = cpd.GetMoveScript();
					bool roomGetFlag = false;
					int objType = 0;
					int objNo = 0;
					for (int j = 0; j < cmove.Length; j++)
					{
						int[] d = cmove[j];
						if (d[0] == 5 || d[0] == 6)
						{
							if (d[0] == 5)
							{
								objType = 2;
							}
							if (d[0] == 6)
							{
								objType = 4;
							}
							objNo = d[1];
							roomGetFlag = true;
						}
					}
					// On tab 1 an entry that grants an object offers a detail key. Pressing it
					// pushes a parameter window and ends the frame before the enter key is read.
					if (roomGetFlag && this.winFocus_[0] == 1)
					{
						this.gc_.SetSoftLabel(KairoText.LT("詳細"), KairoText.LT("戻る"), null, null);
						if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT1))
						{
							int[] obj_info = this.ap_.objData_[objType][objNo].param;
							this.ap_.subEvent.InsertElementAt(CreateParamUp(-1, obj_info, KairoText.LT("機材の詳細"), this.ap_.objData_[objType][objNo].name, false, this.ap_.objData_[objType][objNo].effectWord_, objType, objNo, false), 0);
							return false;
						}
					}
					else
					{
						if (this.winFocus_[0] == 1)
						{
							this.gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
						}
					}
					if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
					{
						ProblemData tpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
						this.ap_.problemFirstFlag_[tpd.ID] = 1;
						int[][] move = tpd.GetMoveScript();
						this.refreshBackImgFlag_ = false;
						int[][] term = tpd.GetTermScript();
						// refreshBackImgFlag_ was cleared just above and is set here as a marker
						// that a condition failed. Codes 1 to 4 compare money, knowledge, physical
						// points (cost times 10) and experience stock. The first shortfall shows
						// its dialog and stops the check.
						for (int i = 0; i < term.Length; i++)
						{
							if (term[i][0] == 1 && (this.ap_.player.haveMoney - term[i][1]) < 0)
							{
								this.refreshBackImgFlag_ = true;
								this.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, KairoText.LT("お金がたりません"), 0), 0);
								break;
							}
							if (term[i][0] == 2 && (this.ap_.player.stateList[Player.STATE_KNOW] - term[i][1]) < 0)
							{
								this.refreshBackImgFlag_ = true;
								this.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, KairoText.LT("知識がたりません"), 0), 0);
								break;
							}
							if (term[i][0] == 3 && (this.ap_.player.physicalPoint_ - term[i][1] * 10) < 0)
							{
								this.refreshBackImgFlag_ = true;
								this.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, KairoText.LT("体力がたりません"), 0), 0);
								break;
							}
							if (term[i][0] == 4 && (this.ap_.player.stateList[Player.STATE_EXP_STOCK] - term[i][1]) < 0)
							{
								this.refreshBackImgFlag_ = true;
								this.ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, KairoText.LT("経験値がたりません"), 0), 0);
								break;
							}
						}
						if (!this.refreshBackImgFlag_)
						{
							term = tpd.GetTermScript();
							// Attribute 1 walks the move script in order. Codes 0 and 5/6 act and
							// continue, while codes 1, 3 and 7 to 9 leave the method before the
							// shared payment below.
							if (tpd.attribute == 1)
							{
								foreach (int[] cmoveF in tpd.GetMoveScript())
								{
									if (cmoveF[0] == 0)
									{
										this.ap_.GetDataList(cmoveF[1]);
										this.winExeNum_ = 0;
									}
									if (cmoveF[0] == 1)
									{
										// Code 1 pushes a move window, pays every term cost,
										// counts the execution in problemList[ID][1] and closes
										// the window by returning true.
										this.ap_.subEvent.InsertElementAt(CreateMove(-1), 0);
										term = tpd.GetTermScript();
										for (int i = 0; i < term.Length; i++)
										{
											if (term[i][0] == 1)
											{
												this.ap_.player.haveMoney -= term[i][1];
											}
											if (term[i][0] == 2)
											{
												this.ap_.player.stateList[Player.STATE_KNOW] -= term[i][1];
											}
											if (term[i][0] == 3)
											{
												this.ap_.player.physicalPoint_ -= term[i][1] * 10;
											}
											if (term[i][0] == 4)
											{
												this.ap_.player.stateList[Player.STATE_EXP_STOCK] -= term[i][1];
											}
										}
										this.ap_.player.problemList[tpd.ID][1]++;
										// When infinity_ is 1 the entry is consumed: its count in
										// problemList[ID][0] drops, it leaves the list, and cursor
										// and top step back one, both reset to 0 if either goes
										// negative.
										if (tpd.infinity_ == 1)
										{
											this.ap_.player.problemList[tpd.ID][0] -= 1;
											this.problemList_[this.winFocus_[0]].RemoveElement(tpd);
											this.problemFocus_[this.winFocus_[0]] -= 1;
											this.problemWorkFocus_[this.winFocus_[0]] -= 1;
											if (this.problemFocus_[this.winFocus_[0]] < 0 || this.problemWorkFocus_[this.winFocus_[0]] < 0)
											{
												this.problemFocus_[this.winFocus_[0]] = 0;
												this.problemWorkFocus_[this.winFocus_[0]] = 0;
											}
										}
										this.winExeNum_ = 0;
										return true;
									}
									if (cmoveF[0] == 5 || cmoveF[0] == 6)
									{
										int objType2 = -1;
										if (cmoveF[0] == 5)
										{
											objType2 = 2;
										}
										if (cmoveF[0] == 6)
										{
											objType2 = 4;
										}
										this.ap_.GetEventRoomObj(objType2, cmoveF[1], 0);
										this.winExeNum_ = 0;
									}
									if (cmoveF[0] == 3)
									{
										// Looks for the first room cell whose floorType_ is -1.
										// The outer loop runs over room_[0] indices and the inner
										// one over room_ indices, so the first hit in that order
										// is kept. If none exists, both stay int.MinValue.
										int searchX = int.MinValue;
										int searchY = int.MinValue;
										for (int i = 0; i < this.ap_.room_[0].Length; i++)
										{
											for (int k = 0; k < this.ap_.room_.Length; k++)
											{
												if (this.ap_.room_[k][i].floorType_ == -1 && searchX == int.MinValue && searchY == int.MinValue)
												{
													searchX = i;
													searchY = k;
												}
											}
										}
										this.refreshBackImgFlag_ = true;
										// Costs are not paid here. Mode 3 waits for the room
										// dialog and then settles the entry.
										this.dialog_ = CreateAddRoomSelect(-1, searchX, searchY, 0);
										this.winExeNum_ = 3;
										return false;
									}
									// Codes 7, 8 and 9 open the state-get dialog with type 0, 1 or
									// 2, the same values mode 5 later reads from getStateType_.
									if (cmoveF[0] == 7 || cmoveF[0] == 8 || cmoveF[0] == 9)
									{
										int type = -1;
										if (cmoveF[0] == 7)
										{
											type = 0;
										}
										if (cmoveF[0] == 8)
										{
											type = 1;
										}
										if (cmoveF[0] == 9)
										{
											type = 2;
										}
										this.refreshBackImgFlag_ = true;
										this.dialog_ = CreateGetState(-1, type, null);
										this.winExeNum_ = 5;
										return false;
									}
								}
							}
							else
							{
								// For attribute 0, code 0 prepares the timed growth of mode 1 and
								// keeps scanning, while code 4 hands control to the grow-assist
								// dialog without paying yet.
								if (tpd.attribute == 0)
								{
									{
										int[][] moves = tpd.GetMoveScript();
										for (int i = 0; i < moves.Length; i++)
										{
											int[] d = moves[i];
											if (d[0] == 0)
											{
												this.problemTransCount_ = 0;
												// The transition point is read from the term entry
												// at the same index as this move entry.
												this.problemTransPoint_ = term[i][1];
												this.winExeNum_ = 1;
											}
											if (d[0] == 4)
											{
												this.refreshBackImgFlag_ = true;
												this.dialog_ = CreateGrowAssi(-1);
												this.winExeNum_ = 4;
												return false;
											}
										}
									}
								}
							}
							// Reached by attribute 1 entries with no leaving move code, attribute
							// 0 entries without code 4 (including the code 0 case, which pays now
							// before mode 1 runs) and any other attribute.
							move = tpd.GetMoveScript();
							term = tpd.GetTermScript();
							for (int i = 0; i < term.Length; i++)
							{
								if (term[i][0] == 1)
								{
									this.ap_.player.haveMoney -= term[i][1];
								}
								if (term[i][0] == 2)
								{
									this.ap_.player.stateList[Player.STATE_KNOW] -= term[i][1];
								}
								if (term[i][0] == 3)
								{
									this.ap_.player.physicalPoint_ -= term[i][1] * 10;
								}
								if (term[i][0] == 4)
								{
									this.ap_.player.stateList[Player.STATE_EXP_STOCK] -= term[i][1];
								}
							}
							this.ap_.player.problemList[tpd.ID][1]++;
							if (tpd.infinity_ == 1)
							{
								this.ap_.player.problemList[tpd.ID][0] -= 1;
								this.problemList_[this.winFocus_[0]].RemoveElement(tpd);
								this.problemFocus_[this.winFocus_[0]] -= 1;
								this.problemWorkFocus_[this.winFocus_[0]] -= 1;
								if (this.problemFocus_[this.winFocus_[0]] < 0 || this.problemWorkFocus_[this.winFocus_[0]] < 0)
								{
									this.problemFocus_[this.winFocus_[0]] = 0;
									this.problemWorkFocus_[this.winFocus_[0]] = 0;
								}
							}
							if (this.problemFocus_[this.winFocus_[0]] < 0)
							{
								this.winFocus_[0] = 0;
							}
							// Keeps the cursor within the list after a removal. An emptied list
							// leaves it at -1, which the size check on later frames skips.
							if (this.problemFocus_[this.winFocus_[0]] >= this.problemList_[this.winFocus_[0]].Size())
							{
								this.problemFocus_[this.winFocus_[0]] = this.problemList_[this.winFocus_[0]].Size() - 1;
							}
						}
						else
						{
							// A failed condition keeps the list mode, and the shortfall dialog
							// pushed above is shown in front.
							this.winExeNum_ = 0;
						}
					}
				}
			}
			else
			{
				if (this.winExeNum_ == 1)
				{
					// Mode 1 lasts a fixed number of frames. The count starts at 0, so
					// DecideProblem runs on the ninth call.
					this.problemTransCount_++;
					if (this.problemTransCount_ > 8)
					{
						this.DecideProblem();
					}
				}
				else
				{
					if (this.winExeNum_ == 3)
					{
						// addRoomFlag_ 0 consumes the entry with the same removal and cursor rules
						// as above and closes the window. Any other value just returns to the
						// list.
						if (this.dialog_.Process())
						{
							if (this.dialog_.addRoomFlag_ == 0)
							{
								ProblemData cpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
								this.ap_.player.problemList[cpd.ID][0]--;
								this.ap_.player.problemList[cpd.ID][1]++;
								this.problemList_[this.winFocus_[0]].RemoveElement(cpd);
								this.problemFocus_[this.winFocus_[0]]--;
								this.problemWorkFocus_[this.winFocus_[0]]--;
								if (this.problemFocus_[this.winFocus_[0]] < 0 || this.problemWorkFocus_[this.winFocus_[0]] < 0)
								{
									this.problemFocus_[this.winFocus_[0]] = 0;
									this.problemWorkFocus_[this.winFocus_[0]] = 0;
								}
								this.dialog_ = null;
								this.winExeNum_ = 0;
								return true;
							}
							this.dialog_ = null;
							this.winExeNum_ = 0;
						}
					}
					else
					{
						if (this.winExeNum_ == 4)
						{
							if (this.dialog_.Process())
							{
								// growUpAssiFlag_ 0 counts the execution and pays the term costs.
								// In both cases the dialog is dropped and list mode resumes.
								if (this.dialog_.growUpAssiFlag_ == 0)
								{
									ProblemData cpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
									this.ap_.player.problemList[cpd.ID][1]++;
									int[][] term = cpd.GetTermScript();
									for (int i = 0; i < term.Length; i++)
									{
										if (term[i][0] == 1)
										{
											this.ap_.player.haveMoney -= term[i][1];
										}
										if (term[i][0] == 2)
										{
											this.ap_.player.stateList[Player.STATE_KNOW] -= term[i][1];
										}
										if (term[i][0] == 3)
										{
											this.ap_.player.physicalPoint_ -= term[i][1] * 10;
										}
										if (term[i][0] == 4)
										{
											this.ap_.player.stateList[Player.STATE_EXP_STOCK] -= term[i][1];
										}
									}
								}
								this.dialog_ = null;
								this.winExeNum_ = 0;
							}
						}
						else
						{
							if (this.winExeNum_ == 5)
							{
								if (this.dialog_.Process())
								{
									bool atFlag = false;
									// atFlag is set when the shop list matching the chosen type (0
									// plan, 1 theme, 2 stage) is empty after the dialog. Costs are
									// paid either way, but only then is the entry zeroed in
									// problemList[ID][0] and removed.
									if (this.dialog_.getStateType_ == 0 && this.ap_.player.shopPlanList_.Size() <= 0)
									{
										atFlag = true;
									}
									if (this.dialog_.getStateType_ == 1 && this.ap_.player.shopThemeList_.Size() <= 0)
									{
										atFlag = true;
									}
									if (this.dialog_.getStateType_ == 2 && this.ap_.player.shopStageList_.Size() <= 0)
									{
										atFlag = true;
									}
									ProblemData cpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
									int[][] term = cpd.GetTermScript();
									for (int i = 0; i < term.Length; i++)
									{
										if (term[i][0] == 1)
										{
											this.ap_.player.haveMoney -= term[i][1];
										}
										if (term[i][0] == 2)
										{
											this.ap_.player.stateList[Player.STATE_KNOW] -= term[i][1];
										}
										if (term[i][0] == 3)
										{
											this.ap_.player.physicalPoint_ -= term[i][1] * 10;
										}
										if (term[i][0] == 4)
										{
											this.ap_.player.stateList[Player.STATE_EXP_STOCK] -= term[i][1];
										}
									}
									if (atFlag)
									{
										this.ap_.player.problemList[cpd.ID][0] = 0;
										this.ap_.player.problemList[cpd.ID][1]++;
										this.problemList_[this.winFocus_[0]].RemoveElement(cpd);
										this.problemFocus_[this.winFocus_[0]] -= 1;
										this.problemWorkFocus_[this.winFocus_[0]] -= 1;
										if (this.problemFocus_[this.winFocus_[0]] < 0 || this.problemWorkFocus_[this.winFocus_[0]] < 0)
										{
											this.problemFocus_[this.winFocus_[0]] = 0;
											this.problemWorkFocus_[this.winFocus_[0]] = 0;
										}
									}
									this.dialog_ = null;
									this.winExeNum_ = 0;
								}
							}
						}
					}
				}
			}
			// Overwrites any flag set earlier this frame. It is true only if the mode changed
			// during this call or an open dialog asks for a redraw.
			this.refreshBackImgFlag_ = !(backWinExeNum == this.winExeNum_);
			if (this.dialog_ != null && this.dialog_.refreshBackImgFlag_)
			{
				this.refreshBackImgFlag_ = true;
			}
			return false;
		}
		/// <summary>
		/// Applies the growth step of the selected entry once per move entry coded 0. It pushes a
		/// grow-up window and any fixed events tied to the entry's ID onto subEvent, then returns
		/// to list mode.
		/// </summary>
		private void DecideProblem()
		{
			ProblemData cpd = (ProblemData)this.problemList_[this.winFocus_[0]].ElementAt(this.problemFocus_[this.winFocus_[0]]);
			int[][] move = cpd.GetMoveScript();
			foreach (int[] cmove in move)
			{
				if (cmove[0] == 0)
				{
					// problemList[ID][2] counts down to a super growth. Reaching 0 or less marks
					// this step as super and refills the counter from CanvasEx.GetRand with bounds
					// 6 and 10.
					this.ap_.player.problemList[cpd.ID][2]--;
					bool superUp = false;
					if (this.ap_.player.problemList[cpd.ID][2] <= 0)
					{
						superUp = true;
						this.ap_.player.problemList[cpd.ID][2] = CanvasEx.GetRand(this.gc_, 6, 10);
					}
					this.refreshBackImgFlag_ = true;
					this.ap_.subEvent.InsertElementAt(CreateGrowUpWindow(-1, cpd, int.MinValue, superUp), 0);
					Vector ev = new Vector();
					// Problem IDs 50 to 54 map to fixed events 68 to 72, and ID 56 maps to event
					// 73. Each runs only if CheckExeEvent allows it and collects its windows in
					// ev.
					if (cpd.ID == 50 && this.ap_.CheckExeEvent(68))
					{
						this.ap_.ExeFixedEvent(ev, 68);
					}
					if (cpd.ID == 51 && this.ap_.CheckExeEvent(69))
					{
						this.ap_.ExeFixedEvent(ev, 69);
					}
					if (cpd.ID == 52 && this.ap_.CheckExeEvent(70))
					{
						this.ap_.ExeFixedEvent(ev, 70);
					}
					if (cpd.ID == 53 && this.ap_.CheckExeEvent(71))
					{
						this.ap_.ExeFixedEvent(ev, 71);
					}
					if (cpd.ID == 54 && this.ap_.CheckExeEvent(72))
					{
						this.ap_.ExeFixedEvent(ev, 72);
					}
					if (cpd.ID == 56 && this.ap_.CheckExeEvent(73))
					{
						this.ap_.ExeFixedEvent(ev, 73);
					}
					if (0 < ev.Size())
					{
						// Inserting at indices 0, 1, ... keeps the events in order ahead of the
						// grow-up window. With events A and B the queue goes from [G] to [A, G] to
						// [A, B, G].
						for (int i = 0; i < ev.Size(); i++)
						{
							EventWindow ew = (EventWindow)ev.ElementAt(i);
							this.ap_.subEvent.InsertElementAt(ew, i);
						}
					}
					// Ends mode 1. Mode 1 is entered only for an entry with a code 0 move, so this
					// line always runs at least once.
					this.winExeNum_ = 0;
				}
			}
		}
	}
}
