/*
 * Runs and draws the training result window, and builds the window that starts a new comic or
 * edits an existing one. ProGrowUp advances one frame of a step machine held in winExeNum_: a
 * rising gauge, star effects, gained points sliding into place, an optional boost to a stage or
 * theme, and a final confirm that writes the gains. DrawGrowUp reads the same counters and step
 * number to draw each stage, so the two must agree on what each step number means.
 * CreateCreateStart fills the lists and cursor positions that the creation window reads.
 */
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem.lib.geom;
using mySystem.ui;
using objects;
using script;
using system;

namespace resource
{
	public partial class EventWindow
	{
		/// <summary>
		/// Call once per frame. It returns true only on the frame the player confirms at the end,
		/// after the gains have been written. The step blocks run in order within one call, so a
		/// step change can carry into the next block in the same frame (for example 7 jumping to 11
		/// can accept a key press at once).
		/// </summary>
		private bool ProGrowUp()
		{
			// Step number of the final waiting screen. DrawGrowUp uses the same value.
			int endStep = 11;
			gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
			// The gauge percentage is growUpStepCount_ * 100 / 80. It rises 3 per frame, so it
			// reaches 100% when the count is 80.
			growUpStepCount_ += 3;
			if (winExeNum_ < 5)
			{
				// The character animation loops through all steps below 5. It pauses only while
				// step 4 is holding at a full gauge.
				if (winExeNum_ != 4 || growUpHoldCount_ <= 0)
				{
					growUpCount_.CountTypePassCountLoop(false, Human.animList[20].Length - 1);
				}
			}
			// The gauge passes 40% once the count reaches 33 (33 * 100 / 80 = 41). Setting the
			// balloon to MAX hides it, because DrawGrowUp skips MAX.
			if (winExeNum_ == 0 && 40 < growUpStepCount_ * 100 / 80)
			{
				winExeNum_ = 4;
				growUpBalloonType_ = ObjectBase.BALLOON.MAX;
			}
			if (winExeNum_ == 4 && 100 <= growUpStepCount_ * 100 / 80)
			{
				// At a full gauge the window holds for 7 frames, then rewinds the animation and
				// moves to step 5.
				growUpHoldCount_++;
				if (growUpHoldCount_ > 6)
				{
					growUpCount_.SetPassCount(0);
					winExeNum_++;
					growUpBalloonType_ = ObjectBase.BALLOON.MAX;
				}
			}
			if (winExeNum_ == 5)
			{
				// Loops backward so that removing a finished star does not skip the next one. A
				// star is removed when its Process returns true.
				for (int starIndex = growUpStar_.Size() - 1; 0 <= starIndex; starIndex--)
				{
					ObjectBase star = (ObjectBase)growUpStar_.ElementAt(starIndex);
					if (star.Process())
					{
						growUpStar_.RemoveElementAt(starIndex);
					}
				}
				growUpBlinkCount_.Count();
				growUpBlinkCount_.BlinkCount();
				// Leaves the star step only when every star is gone and the blink counter has
				// passed 14.
				if (14 < growUpBlinkCount_.GetPassCount() && growUpStar_.Size() <= 0)
				{
					ap_.sndMana_.PlaySe(7);
					winExeNum_ = 7;
				}
			}
			if (winExeNum_ == 7)
			{
				growUpBlinkCount_.BlinkCount();
				bool moving = false;
				// Each entry slides toward zero by 6144 per frame from either side and is clamped
				// at zero. DrawGrowUp divides this by 4096 to get the pixel offset of the number,
				// so an entry of -12288 starts 3 pixels up and takes 2 frames to settle.
				for (int j = 0; j < growUpPointPos_.Length; j++)
				{
					if (growUpPointPos_[j] < 0)
					{
						moving = true;
						growUpPointPos_[j] += 6144;
						if (0 < growUpPointPos_[j])
						{
							growUpPointPos_[j] = 0;
						}
					}
					if (0 < growUpPointPos_[j])
					{
						moving = true;
						growUpPointPos_[j] -= 6144;
						if (growUpPointPos_[j] < 0)
						{
							growUpPointPos_[j] = 0;
						}
					}
				}
				// If there is no sub-script data, the boost steps 8–10 are skipped and the window
				// goes straight to the end step.
				if (!moving)
				{
					if (growSubScriptData_ != null)
					{
						if (growUpBlinkCount_.GetPassCount() > 20)
						{
							winExeNum_++;
							growSubScriptFrame_ = 0;
							growUpBlinkCount_.Reset();
							growUpBlinkCount_.SetInterval(18);
						}
					}
					else
					{
						winExeNum_ = endStep;
						growUpBlinkCount_.Reset();
						growUpBlinkCount_.SetInterval(18);
					}
				}
			}
			// Step 8 shows the boost banner for 41 frames. Step 9 waits 21 frames before applying
			// the points.
			if (winExeNum_ == 8)
			{
				growSubScriptFrame_++;
				if (growSubScriptFrame_ > 40)
				{
					winExeNum_++;
					growSubScriptFrame_ = 0;
				}
			}
			if (winExeNum_ == 9)
			{
				growSubScriptFrame_++;
				if (growSubScriptFrame_ > 20)
				{
					// Entry 1 of growSubScriptData_ picks stage (0) or theme (1), and entry 4 is
					// the index into that list. The old point total is kept so step 10 can animate
					// from it.
					int dataIndex = growSubScriptData_[4];
					if (growSubScriptData_[1] == 0)
					{
						growSubScriptOldDispPoint_ = ap_.comStage_[dataIndex].createNum;
						ap_.comStage_[dataIndex].createNum += growSubScriptPoint_;
						// A level-up happens only while Lv is still inside LvUpTable. The point
						// total is then reset to 0, which drops any surplus. For example, with a
						// threshold of 10, 8 + 5 gives Lv+1 and 0 points.
						if (ap_.comStage_[dataIndex].Lv < ComicData.LvUpTable.Length && ComicData.LvUpTable[ap_.comStage_[dataIndex].Lv] <= ap_.comStage_[dataIndex].createNum)
						{
							ap_.comStage_[dataIndex].Lv++;
							ap_.comStage_[dataIndex].createNum = 0;
						}
					}
					if (growSubScriptData_[1] == 1)
					{
						growSubScriptOldDispPoint_ = ap_.comTheme_[dataIndex].createNum;
						ap_.comTheme_[dataIndex].createNum += growSubScriptPoint_;
						if (ap_.comTheme_[dataIndex].Lv < ComicData.LvUpTable.Length && ComicData.LvUpTable[ap_.comTheme_[dataIndex].Lv] <= ap_.comTheme_[dataIndex].createNum)
						{
							ap_.comTheme_[dataIndex].Lv++;
							ap_.comTheme_[dataIndex].createNum = 0;
						}
					}
					winExeNum_++;
					growSubScriptFrame_ = 0;
				}
			}
			if (winExeNum_ == 10)
			{
				growSubScriptFrame_++;
				if (growSubScriptFrame_ == 1)
				{
					// Plays the sound on the first frame of step 10, then moves to the end step
					// after frame 5.
					ap_.sndMana_.PlaySe(7);
				}
				if (growSubScriptFrame_ > 5)
				{
					winExeNum_++;
					growSubScriptFrame_ = 0;
				}
			}
			if (winExeNum_ >= endStep)
			{
				growUpBlinkCount_.BlinkCount();
				gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
				if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
				{
					// With growUpData_ set, the gains go to the player's skills. Otherwise the
					// assistant at growUpAssiIndex_ gets them.
					if (growUpData_ != null)
					{
						for (int i = 0; i < growUpPoint_.Length; i++)
						{
							ap_.player.skillState[i] += growUpPoint_[i];
						}
					}
					else
					{
						AssistantData assistant = ap_.assiData_[growUpAssiIndex_];
						for (int j = 0; j < assistant.param_.Length; j++)
						{
							assistant.param_[j] += growUpPoint_[j];
						}
						assistant.Lv_++;
						// Pay rises by half, using integer division: 30 becomes 45, while a pay of
						// 1 gets a raise of 0.
						int raise = assistant.pay_ * 50 / 100;
						assistant.pay_ += raise;
						ap_.player.UpdateEquip();
					}
					return true;
				}
			}
			// Stops the step count from growing without limit. At 100 the gauge reads 125, so
			// checks for 100% or more still hold, and drawing clamps it.
			if (100 < growUpStepCount_ * 100 / 80)
			{
				growUpStepCount_ = 100;
			}
			return false;
		}

		/// <summary>
		/// Draws the window that ProGrowUp drives. It picks what to show from winExeNum_, the blink
		/// counter and whether the player (growUpData_) or an assistant is being trained.
		/// </summary>
		private void DrawGrowUp(Graphics g)
		{
			int windowWidth = 236;
			int windowHeight = 218;
			AppData.DrawWindow(g, 0, KairoText.LT("成長課題に挑戦"), windowWidth, windowHeight, 1, null, true, true);
			int endStep = 11;
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(127), 9, 48);
			// The room and the character are drawn inside this portrait clip. The offset is
			// shifted per room type so the room lines up, and restored after the clip is cleared.
			GraphicsEx.SetClipEx(g, 13, 55, 59, 67);
			int[] offset = GraphicsEx.GetOffSetPos();
			if (growUpRoom_.roomType_ == 19)
			{
				GraphicsEx.SetOffsetPos(offset[0] - 86, offset[1] + 8 + 4 + 10);
			}
			if (growUpRoom_.roomType_ == 15)
			{
				GraphicsEx.SetOffsetPos(offset[0] - 65, offset[1] + 41 + 10);
			}
			ap_.DrawOneRoom(g, growUpRoom_, false);
			GraphicsEx.SetOffsetPos(offset[0] - 86, offset[1] + 8 + 4 + 10);
			int headID_ = int.MinValue;
			int bodyID = int.MinValue;
			if (growUpData_ != null)
			{
				headID_ = ap_.player.headID_;
				bodyID = ap_.player.bodyID_;
			}
			else
			{
				headID_ = ap_.assiData_[growUpAssiIndex_].headID;
				bodyID = ap_.assiData_[growUpAssiIndex_].bodyID;
			}
			// Below step 5 it draws the looping animation frame. From step 5 on it draws a fixed
			// pose.
			if (winExeNum_ < 5)
			{
				Human.DrawHuman(g, 20, growUpCount_.GetPassCount(), headID_, bodyID, 88, 59);
			}
			else
			{
				Human.DrawHuman(g, 8, 0, headID_, bodyID, 88, 59);
			}
			GraphicsEx.ClearClipEx(g);
			GraphicsEx.SetOffsetPos(offset[0], offset[1]);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			string title = string.Empty;
			if (growUpData_ != null)
			{
				title = growUpData_.name;
			}
			else
			{
				title = KairoText.LT("アシスタント教育");
			}
			GraphicsEx.DrawAnchorString(g, title, 89, 77, 131, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
			if (100 <= growUpStepCount_ * 100 / 80)
			{
				// The 習得!! label stays hidden during the hold at step 4, even though the gauge is
				// full.
				if (winExeNum_ != 4 || growUpHoldCount_ <= 0)
				{
					GraphicsEx.DrawAnchorString(g, KairoText.LT("習得!!"), 89, 95, 131, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
				}
			}

			if (growUpBalloonType_ != ObjectBase.BALLOON.MAX)
			{
				int balloonX = 4;
				int balloonY = 36;
				ObjectBase.DrawFukidashi(g, balloonX + 32, balloonY + 32, growUpBalloonType_);
			}
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 122, 104, 120, 166, 68, 10);
			// The gauge is clamped to 0–100 and scaled to a bar 64 pixels wide. A count of 40
			// gives 50%, which draws 32 pixels.
			int gauge = growUpStepCount_ * 100 / 80;
			if (gauge > 100)
			{
				gauge = 100;
			}
			if (gauge < 0)
			{
				gauge = 0;
			}
			gauge = 64 * gauge / 100;
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 124, 106, 122, 176, gauge, 6);
			if (growUpData_ != null)
			{
				// Player branch: the skill panel shows up to step 7, or at the end step when there
				// was no boost.
				if (winExeNum_ <= 7 || winExeNum_ == endStep && growSubScriptData_ == null)
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(138), 9, 144);
					int[] valueX = new int[]
					{
						78,
						149,
						220
					};
					for (int column = 0; column < 3; column++)
					{
						for (int row = 0; row < 2; row++)
						{
							// Six skills in 3 columns of 2 rows. The index runs down each column
							// first, so column 1, row 1 is skill 3.
							int skill = column * 2 + row;
							g.SetColor(59, 112, 112);
							if (Language.English())
							{
								GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
							}
							GraphicsEx.DrawStringEx(g, Player.skillStrList[skill], 16 + column * 71, 144 + row * 19 + 15, 1);
							if (Language.English())
							{
								GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
							}
							int value = 0;
							int shift = 0;
							bool showSign = false;
							// In steps 5 and 6 the gained points blink with a sign sprite. They
							// show when the blink flag is off, or when the pass count is 9 or 10
							// (both conditions must hold).
							if (growUpBlinkCount_.GetPassCount() <= 10)
							{
								if (winExeNum_ == 6 || winExeNum_ == 5)
								{
									if (!growUpBlinkCount_.GetFlag() || (8 < growUpBlinkCount_.GetPassCount() && growUpBlinkCount_.GetPassCount() <= 12))
									{
										showSign = true;
										value = growUpPoint_[skill];
										shift = 0;
										if (value != 0)
										{
											// Negative values draw the magnitude from the minus
											// digit row with a minus sprite. Positive values use
											// the other digit row and a plus sprite. A value of
											// zero draws nothing.
											if (value < 0)
											{
												int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + -value, valueX[column], 144 + row * 19 + 4 + shift, 1, 67, 8, 12, 0, 4);
												if (showSign)
												{
													GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), valueX[column] - width - 8 - 3, 144 + row * 19 + 6 + shift, 81, 71, 8, 4);
												}
											}
											else
											{
												int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + value, valueX[column], 144 + row * 19 + 4 + shift, 1, 80, 8, 12, 0, 4);
												if (showSign)
												{
													GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), valueX[column] - width - 8 - 3, 144 + row * 19 + 6 + shift, 82, 82, 8, 8);
												}
											}
										}
									}
								}
							}
							else
							{
								value = 0;
							}
							// Outside the blink steps, the panel shows the total parameter. From
							// step 7 it adds the gain and lets the number slide in by
							// growUpPointPos_. The clip hides the part of the number that is still
							// offset.
							if (winExeNum_ <= 4 || winExeNum_ == 7 || winExeNum_ == endStep && growSubScriptData_ == null)
							{
								value = ap_.player.GetTotalParam()[skill];
								shift = growUpPointPos_[skill] / 4096;
								if (winExeNum_ <= 4)
								{
									shift = 0;
								}
								else
								{
									value += growUpPoint_[skill];
								}
								GraphicsEx.SetClipEx(g, valueX[column] - 33, 147 + row * 19, 43, 14);
								if (value != 0)
								{
									if (value < 0)
									{
										int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + -value, valueX[column], 144 + row * 19 + 4 + shift, 1, 67, 8, 12, 0, 4);
										if (showSign)
										{
											GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), valueX[column] - width - 8 - 3, 144 + row * 19 + 6 + shift, 81, 71, 8, 4);
										}
									}
									else
									{
										int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + value, valueX[column], 144 + row * 19 + 4 + shift, 1, 80, 8, 12, 0, 4);
										if (showSign)
										{
											GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), valueX[column] - width - 8 - 3, 144 + row * 19 + 6 + shift, 82, 82, 8, 8);
										}
									}
								}
								GraphicsEx.ClearClipEx(g);
							}
						}
					}
				}
				if (winExeNum_ == 8)
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 31, 128, 1, 66, 182, 42);
					GraphicsEx.SetClipEx(g, 183, 157, 27, 24);
					Human.DrawHuman(g, 2, 0, ap_.player.headID_, ap_.player.bodyID_, 187, 174);
					GraphicsEx.ClearClipEx(g);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					// The banner text is revealed by a clip 2 pixels taller each frame, reaching
					// its full 40 pixels at frame 20 of step 8.
					int clipHeight = growSubScriptFrame_ * 2;
					if (clipHeight > 40)
					{
						clipHeight = 40;
					}
					GraphicsEx.SetClipEx(g, 23, 128, 178, clipHeight);
					GraphicsEx.DrawAnchorString(g, KairoText.LT("さらに…"), 118, 143, 2);
					string kind = string.Empty;
					if (growSubScriptData_[1] == 0)
					{
						kind = KairoText.LT("舞台の");
					}
					if (growSubScriptData_[1] == 1)
					{
						kind = KairoText.LT("テーマの");
					}
					GraphicsEx.DrawAnchorString(g, KairoText.LT("", kind), 118, 156, 2);
					GraphicsEx.ClearClipEx(g);
				}
				if (winExeNum_ == 9 || winExeNum_ == 10 || (winExeNum_ == endStep && growSubScriptData_ != null))
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 31, 128, 1, 66, 182, 42);
					GraphicsEx.SetClipEx(g, 183, 157, 27, 24);
					Human.DrawHuman(g, 2, 0, ap_.player.headID_, ap_.player.bodyID_, 187, 174);
					GraphicsEx.ClearClipEx(g);
					// Shows the boosted stage or theme with its level and a progress bar 63 pixels
					// wide. A level beyond LvUpTable shows as a full bar.
					if (growSubScriptData_[1] == 0 || growSubScriptData_[1] == 1)
					{
						ComicData data = null;
						if (growSubScriptData_[1] == 1)
						{
							data = ap_.comTheme_[growSubScriptData_[4]];
						}
						else
						{
							data = ap_.comStage_[growSubScriptData_[4]];
						}
						GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(28), 34, 135, 120, 0, 24, 24);
						GraphicsEx.DrawStringEx(g, data.name, 62, 151, 1);
						float rate = data.Lv < ComicData.LvUpTable.Length ? data.createNum / (float)ComicData.LvUpTable[data.Lv] : 1f;
						int level = data.Lv;
						if (winExeNum_ == 9)
						{
							rate = data.Lv < ComicData.LvUpTable.Length ? data.createNum / (float)ComicData.LvUpTable[data.Lv] : 1f;
						}
						else if (winExeNum_ == 10)
						{
							// In step 10 the shown points count up one per frame from the old
							// total, capped at the boost amount. A point total of 0 means the
							// level just went up, so the previous level's threshold is used. For
							// example, an old total of 8, a threshold of 10 and frame 3 give
							// 11/10, which is clamped to a full bar.
							int added = AppData.Clamp(growSubScriptFrame_, 0, growSubScriptPoint_);
							int shown = growSubScriptOldDispPoint_ + added;
							if (data.createNum == 0)
							{
								level--;
							}
							rate = level < ComicData.LvUpTable.Length ? shown / (float)ComicData.LvUpTable[level] : 1f;
							if (level < ComicData.LvUpTable.Length && shown >= ComicData.LvUpTable[level])
							{
								level++;
							}
						}
						int barWidth = (int)(AppData.Clamp(rate, 0f, 1f) * 63f);
						DrawMark(g, 161, 138, 0);
						AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + data.Lv, 185, 136, 1, 54, 10, 12, 0, 4);
						g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
						GraphicsEx.DrawRectEx(g, 121, 150, 64, 6);
						g.SetColor(255, 214, 64);
						GraphicsEx.FillRectEx(g, 122, 151, barWidth, 5);
						// Flashes the boost amount in step 9 while the frame number modulo 20 is
						// above 10.
						if (winExeNum_ == 9 && growSubScriptFrame_ <= 40 && growSubScriptFrame_ % 20 > 10)
						{
							AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), ":" + growSubScriptPoint_, 146, 136, 1, 80, 8, 12, 0, 2);
						}
					}
				}
			}
			else
			{
				// Assistant branch: two parameters instead of six skills. Each has its own label,
				// number and clip positions, and the first label's position moves for English.
				string[] labels = new string[]
				{
					KairoText.LT("作業量"),
					KairoText.LT("ﾃﾞｯｻﾝ")
				};
				int[][] labelPos = new int[][]
				{
					new int[]
					{
						44,
						158
					},
					new int[]
					{
						(!Language.English()) ? 141 : 130,
						158
					}
				};
				int[][] numPos = new int[][]
				{
					new int[]
					{
						109,
						147
					},
					new int[]
					{
						194,
						147
					}
				};
				int[][] clipRect = new int[][]
				{
					new int[]
					{
						81,
						146,
						31,
						13
					},
					new int[]
					{
						166,
						145,
						31,
						15
					}
				};
				g.SetColor(59, 112, 112);
				for (int index = 0; index < labelPos.Length; index++)
				{
					GraphicsEx.DrawStringEx(g, labels[index], labelPos[index][0], labelPos[index][1], 1);
					bool showSign = false;
					int value = 0;
					int shift = 0;
					if (growUpBlinkCount_.GetPassCount() <= 10)
					{
						if (winExeNum_ == 6 || winExeNum_ == 5)
						{
							if (!growUpBlinkCount_.GetFlag() || (8 < growUpBlinkCount_.GetPassCount() && growUpBlinkCount_.GetPassCount() <= 12))
							{
								showSign = true;
								value = growUpPoint_[index];
							}
						}
					}
					else
					{
						value = 0;
					}
					// In step 7 and at the end, it shows the assistant's parameter plus the gain,
					// sliding in like the player panel.
					if (winExeNum_ == 7 || winExeNum_ == endStep)
					{
						AssistantData assistant = ap_.assiData_[growUpAssiIndex_];
						value = assistant.param_[index] + growUpPoint_[index];
						shift = growUpPointPos_[index] / 4096;
					}
					GraphicsEx.SetClipEx(g, clipRect[index][0], clipRect[index][1], clipRect[index][2], clipRect[index][3]);
					if (value != 0)
					{
						if (value < 0)
						{
							int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + -value, numPos[index][0], numPos[index][1] + shift, 1, 67, 8, 12, 0, 4);
							if (showSign)
							{
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), numPos[index][0] - width - 8 - 3, numPos[index][1] + 5, 81, 71, 8, 4);
							}
						}
						else
						{
							int width = AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), string.Empty + value, numPos[index][0], numPos[index][1] + shift, 1, 80, 8, 12, 0, 4);
							if (showSign)
							{
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), numPos[index][0] - width - 8 - 3, numPos[index][1] + 3, 82, 82, 8, 8);
							}
						}
					}
					GraphicsEx.ClearClipEx(g);
				}
			}
			// The extra overlay shows only in steps 6–7 when growSuperUp_ is set, and blinks with
			// the counter's flag.
			if (6 <= winExeNum_ && 8 > winExeNum_ && growSuperUp_ && !growUpBlinkCount_.GetFlag())
			{
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 14, 44, 162, 128, 54, 14);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 86, 129, 162, 142, 54, 14);
			}
			if (winExeNum_ == 5)
			{
				// Stars are drawn with a temporary offset that is undone right after, so later
				// drawing is not shifted.
				GraphicsEx.AddOffSet(-20, 10);
				for (int starIndex = growUpStar_.Size() - 1; 0 <= starIndex; starIndex--)
				{
					ObjectBase star = (ObjectBase)growUpStar_.ElementAt(starIndex);
					star.Draw(g);
				}
				GraphicsEx.AddOffSet(20, -10);
			}
			if (winExeNum_ >= endStep)
			{
				DrawWindowBottom(g, windowWidth, windowHeight - 14, KairoText.LT("了解"), winExeNum_ == 8, -1, -1, -1);
			}
		}

		/// <summary>
		/// Builds the start window for making a comic. If mode is 2, it uses the given comic with
		/// mode 2. Otherwise a null comic starts a new one (mode 0) from the player's last choices,
		/// and a non-null comic edits that one (mode 1).
		/// </summary>
		public static EventWindow CreateCreateStart(int after, Comic comic, int mode)
		{
			EventWindow eventWindow = new EventWindow(25, after, 2);
			eventWindow.createStartThemeFocus_ = new Vector2D();
			eventWindow.createStartStageFocus_ = new Vector2D();
			eventWindow.createStartTmpFocus_ = new Vector2D();
			eventWindow.createStartKnowFocus_ = new Vector2D();
			eventWindow.createThemeList_ = new Vector();
			eventWindow.createStageList_ = new Vector();
			eventWindow.editComicName_ = false;
			if (mode != 2)
			{
				if (comic == null)
				{
					eventWindow.createMode_ = 0;
					eventWindow.createComic = new Comic();
					eventWindow.createComic.setting_[0] = eventWindow.ap_.player.oldCreateSetting_;
					eventWindow.createComic.setting_[1] = eventWindow.ap_.player.oldCreateTheme_;
					eventWindow.createComic.setting_[2] = eventWindow.ap_.player.oldCreateStage_;
					eventWindow.winFocus_[0] = 1;
				}
				else
				{
					eventWindow.createMode_ = 1;
					eventWindow.createComic = comic;
					eventWindow.winFocus_[0] = 4;
				}
			}
			else
			{
				eventWindow.createMode_ = 2;
				eventWindow.createComic = comic;
				eventWindow.winFocus_[0] = 4;
			}
			// Packs the indices of settings whose player flag is 0 to the front, and leaves
			// int.MinValue in the unused tail. For example, flags [0,1,0,0] give [0,2,3,MinValue]
			// with a count of 3.
			eventWindow.createSettingList_ = new int[eventWindow.ap_.player.comicSetting_.Length];
			for (int i = 0; i < eventWindow.createSettingList_.Length; i++)
			{
				eventWindow.createSettingList_[i] = int.MinValue;
			}
			int count = 0;
			for (int j = 0; j < eventWindow.createSettingList_.Length; j++)
			{
				if (eventWindow.ap_.player.comicSetting_[j] == 0)
				{
					eventWindow.createSettingList_[count] = j;
					count++;
				}
			}
			eventWindow.winFocus_[1] = eventWindow.createComic.setting_[0];
			// Keeps the cursor inside the packed list. With a count of 3, a stored setting of 3
			// becomes 2.
			if (count <= eventWindow.winFocus_[1])
			{
				eventWindow.winFocus_[1] = count - 1;
			}
			int themeIndex = int.MinValue;
			count = 0;
			for (int k = 0; k < eventWindow.ap_.player.comicTheme_.Length; k++)
			{
				if (eventWindow.ap_.player.comicTheme_[k] == 0)
				{
					eventWindow.createThemeList_.AddElement(eventWindow.ap_.comTheme_[k]);
					// Records the list position of the comic's current theme. Only the first match
					// is kept.
					if (eventWindow.createComic.setting_[1] == k && themeIndex == int.MinValue)
					{
						themeIndex = count;
					}
					count++;
				}
			}
			int stageIndex = int.MinValue;
			count = 0;
			for (int l = 0; l < eventWindow.ap_.player.comicStage_.Length; l++)
			{
				if (eventWindow.ap_.player.comicStage_[l] == 0)
				{
					eventWindow.createStageList_.AddElement(eventWindow.ap_.comStage_[l]);
					if (eventWindow.createComic.setting_[2] == l && stageIndex == int.MinValue)
					{
						stageIndex = count;
					}
					count++;
				}
			}
			// The theme and stage lists are laid out as a grid with 6 rows per column. List
			// position 8 becomes column 1, row 2.
			eventWindow.createStartThemeFocus_.y = themeIndex % 6;
			eventWindow.createStartThemeFocus_.x = themeIndex / 6;
			eventWindow.createStartStageFocus_.y = stageIndex % 6;
			eventWindow.createStartStageFocus_.x = stageIndex / 6;
			if (eventWindow.createMode_ == 0)
			{
				// A new comic is named from the family name and the next creation number, passed
				// to the LT format with a tab between them. It takes that number as its ID.
				eventWindow.createComic.name_ = KairoText.LT("<0>作品<1>", eventWindow.ap_.player.GetFamilyName(true) + "\t" + (eventWindow.ap_.player.createAllNum_ + 1));
				eventWindow.createComic.createID_ = eventWindow.ap_.player.createAllNum_ + 1;
				// Setting 3 starts at the player's knowledge level, capped at 5.
				if (5 <= eventWindow.ap_.player.stateList[Player.STATE_KNOW])
				{
					eventWindow.createComic.setting_[3] = 5;
				}
				else
				{
					eventWindow.createComic.setting_[3] = eventWindow.ap_.player.stateList[Player.STATE_KNOW];
				}
			}
			// When editing, setting 3 is lowered to the player's current knowledge level if it is
			// above it.
			if (eventWindow.createMode_ == 1 && eventWindow.ap_.player.stateList[Player.STATE_KNOW] < eventWindow.createComic.setting_[3])
			{
				eventWindow.createComic.setting_[3] = eventWindow.ap_.player.stateList[Player.STATE_KNOW];
			}
			return eventWindow;
		}
	}
}
