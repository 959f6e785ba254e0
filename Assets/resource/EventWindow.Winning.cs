/*
 * Runs four event-window flows: the assistant-found notice, the award ceremony, the asset ranking
 * and picking one item to unlock. Each flow has a static Create method that fills its fields, a
 * Pro method called each frame that advances the step stored in winExeNum_ and returns true when
 * the window should close, and a Draw method that renders whatever that step shows. The ceremony's
 * Pro and Draw share counters and flags: winningStrCount_ and winBlinkCount_ are advanced in
 * ProWinning and read in DrawWinning to pick what text and which name to show.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.ui;
using script;
using surface;
using system;
using BririlinText = system.KairoText;

namespace resource
{
	public partial class EventWindow
	{
		/// <summary>
		/// Step 0 waits for dialog_ to finish, then drops it and moves to the list. Step 1 moves
		/// focus over findAssiList_ and closes on Enter or the second soft key.
		/// </summary>
		private bool ProFindAssi()
		{
			if (this.winExeNum_ == 0)
			{
				if (this.dialog_.Process())
				{
					this.ap_.sndMana_.PlaySe(7);
					this.refreshBackImgFlag_ = true;
					this.winExeNum_ = 1;
					this.dialog_ = null;
				}
			}
			else if (this.winExeNum_ == 1)
			{
				this.winFocus_[0] = this.FocusPro(this.winFocus_[0], this.findAssiList_.Size(), 1);
				this.gc_.SetSoftLabel(string.Empty, BririlinText.LT("戻る"), null, null);
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					// Before closing, every room is scanned for attribute_ 4. Fixed event 43 runs
					// only when no room has it and CheckExeEvent allows it.
					bool flag = false;
					for (int i = 0; i < this.ap_.room_.Length; i++)
					{
						for (int j = 0; j < this.ap_.room_[i].Length; j++)
						{
							if (this.ap_.room_[i][j].attribute_ == 4)
							{
								flag = true;
							}
						}
					}
					if (!flag && this.ap_.CheckExeEvent(43))
					{
						this.ap_.ExeFixedEvent(43);
					}
					return true;
				}
			}
			return false;
		}

		private void DrawFindAssi(global::bririlin.unity.ui.Graphics g)
		{
			if (this.winExeNum_ == 0)
			{
				this.dialog_.Draw(g);
			}
			else if (this.winExeNum_ == 1)
			{
				// Each list element is an int[]; its first slot for the focused entry is passed on
				// as the page's main value.
				int grw = ((int[])this.findAssiList_.ElementAt(this.winFocus_[0]))[0];
				this.DrawAssistantPage(g, 3, grw, this.findAssiList_.Size(), this.winFocus_[0]);
			}
		}

		/// <summary>
		/// type true makes the player the winner; false picks one of the publisher's listed
		/// candidates at random. slowly only takes effect when Config.DEBUG is set.
		/// </summary>
		public static EventWindow CreateWinning(int after, bool type, Comic com, Publisher pub, bool slowly = false)
		{
			EventWindow eventWindow = new EventWindow(48, after, 1);
			eventWindow.winningList_ = new Vector();
			eventWindow.winCom_ = com;
			eventWindow.winPub_ = pub;
			// The candidate list is the publisher's name and age arrays in order, with the player
			// appended last. The name roll in DrawWinning cycles through all of these entries.
			for (int i = 0; i < Publisher.winningManStrList_.Length; i++)
			{
				eventWindow.winningList_.AddElement(new object[]
				{
					JString.New(Publisher.winningManStrList_[i]),
					new JInteger(Publisher.winningManAgeList_[i])
				});
			}
			eventWindow.winningList_.AddElement(new object[]
			{
				JString.New(eventWindow.ap_.player.GetFullName()),
				new JInteger(eventWindow.ap_.player.stateList[Player.STATE_AGE])
			});
			eventWindow.winBlinkCount_.SetInterval(4);
			eventWindow.winningStr_ = BririlinText.LT("今回の受賞者は……………");
			eventWindow.winningStrCount_ = new Counter(0);
			eventWindow.winningBlackCount_ = 255;
			string text = string.Empty;
			eventWindow.slowFlag_ = false;
			// Slow mode lengthens the roll interval to 40 and makes ProWinning wait for Enter
			// before the winner is revealed.
			if (global::bririlin.common.cfg.Config.DEBUG && slowly)
			{
				eventWindow.slowFlag_ = slowly;
				eventWindow.winBlinkCount_.SetInterval(40);
			}
			if (type)
			{
				// The player is always the last element, so the winning index is Size() - 1.
				eventWindow.winningIndex_ = eventWindow.winningList_.Size() - 1;
				text = eventWindow.ap_.player.GetFullName();
			}
			else
			{
				// The bound is Size() - 1, which equals the number of publisher names, so the
				// index can also be used directly on winningManStrList_.
				eventWindow.winningIndex_ = CanvasEx.GetRandInt(eventWindow.gc_, eventWindow.winningList_.Size() - 1);
				string[] winnerNames = Publisher.winningManStrList_;
				text = winnerNames[eventWindow.winningIndex_];
			}
			string[] message = new string[]
			{
				BririlinText.LT("", text)
			};
			eventWindow.winningWord_ = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(GraphicsEx.convEngStr(message[0]), "\n"), 4, 14 + (Language.English() ? 6 : 0)), 16, 4, 0);
			// Drives the blink of the page marker that DrawWinning shows under finished text.
			eventWindow.winningWordEndCnt_ = new Counter(6);
			eventWindow.winningBgmFlag_ = false;
			eventWindow.winningRoolFlag_ = false;
			return eventWindow;
		}

		private bool ProWinning()
		{
			// The modulo keeps the frame counter from overflowing. At int.MaxValue - 1 the next
			// frame gives int.MaxValue % int.MaxValue = 0.
			this.aboutFrame_ = (this.aboutFrame_ + 1) % int.MaxValue;
			if (this.winExeNum_ == 0)
			{
				this.gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
				// The fade starts at 255 and drops 25 per frame. DrawWinning clamps it at 0 from
				// the 11th frame (255 - 275 = -20), but the ceremony only starts on the 17th frame
				// (255 - 425 = -170). This leaves a short pause on the uncovered screen.
				this.winningBlackCount_ -= 25;
				if (this.winningBlackCount_ < -150)
				{
					// The flag makes the music switch happen once, even if this branch were
					// reached again.
					if (!this.winningBgmFlag_)
					{
						this.winningBgmFlag_ = true;
						this.ap_.sndMana_.StopBgm();
						this.ap_.sndMana_.PlayBgm(3, true);
					}
					// The ceremony number is derived from the in-game year and month. For example,
					// year 2 and month 4 give (2 - 1) * 12 + 4 / 2 = 14, using integer division.
					int awardNumber = (this.ap_.player.stateList[Player.STATE_YEAR] - 1) * 12 + this.ap_.player.stateList[Player.STATE_MONTH] / 2;
					string[] message = new string[]
					{
						BririlinText.LT("第<0>回<1>大賞\n授賞式が始まりました。", awardNumber + "\t" + this.winPub_.name)
					};
					// This replaces the text built in CreateWinning, and it is what step 1
					// displays.
					this.winningWord_ = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(message[0], "\n"), 4, 14 + (Language.English() ? 6 : 0)), 16, 4, 0, 1);
					this.winExeNum_ = 1;
					this.aboutFrame_ = 0;
				}
			}
			else if (this.winExeNum_ == 1)
			{
				// Process returning 1 is taken as the text being fully shown. Only then does Enter
				// start the name roll.
				if (this.winningWord_.Process(false, false, false) == 1 && CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
				{
					this.winningRoolFlag_ = true;
					this.winExeNum_ = 2;
					this.aboutFrame_ = 0;
				}
			}
			else if (this.winExeNum_ == 2)
			{
				// Each frame advances the roll index that DrawWinning uses to pick a candidate
				// while winningRoolFlag_ is set.
				this.winBlinkCount_.CountTypePassCountLoop(false, this.winningList_.Size() - 1);
				this.winningStrCount_.Count();
				// This is a typewriter effect over winningStr_. Below Length() it reveals
				// characters. At Length() and Length() + 1 the full line stays visible, and at
				// Length() + 3 the step ends. Reaching an ellipsis character switches the counter
				// to interval 12, so the rest types out slowly.
				if (this.winningStrCount_.GetPassCount() < this.winningStr_.Length() + 3)
				{
					if (this.winningStrCount_.GetPassCount() < this.winningStr_.Length())
					{
						char c = this.winningStr_.CharAt(this.winningStrCount_.GetPassCount());
						if (c == '…')
						{
							this.winningStrCount_.SetInterval(12);
						}
					}
				}
				else
				{
					bool flag = true;
					if (this.slowFlag_)
					{
						flag = false;
						if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
						{
							flag = true;
						}
					}
					if (flag)
					{
						this.winExeNum_ = 3;
						this.aboutFrame_ = 0;
						// The counter is reset with interval 0 so step 3 can reuse it as a plain
						// frame count.
						this.winningStrCount_.SetInterval(0);
						this.winningStrCount_.Reset();
					}
				}
			}
			else if (this.winExeNum_ == 3)
			{
				this.winningStrCount_.Count();
				// Clearing the flag stops the roll. DrawWinning shows the chosen winner once the
				// count passes 20, and at 41 the closing speech begins.
				this.winningRoolFlag_ = false;
				if (this.winningStrCount_.GetPassCount() > 40)
				{
					this.winExeNum_ = 4;
					this.aboutFrame_ = 0;
					// Each candidate is an object[] of { name, age }. The name is cast straight to
					// string here, while DrawWinning reads the age as a JInteger.
					object[] winner = (object[])this.winningList_.ElementAt(this.winningIndex_);
					string[] message = new string[]
					{
						BririlinText.LT("<0>さんです！\nおめでとうございます！<page><1>さんには\n素敵なﾄﾛﾌｨｰが贈られます。<page>また次回会いましょう。\nさようなら。", (string)winner[0] + "\t" + (string)winner[0])
					};
					this.winningWord_ = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(message[0], "\n"), 4, 14 + (Language.English() ? 5 : 0)), 16, 4, 0, 1);
				}
			}
			else if (this.winExeNum_ == 4 && this.winningWord_.Process(false, false, CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER)) == 2)
			{
				this.winExeNum_ = 5;
				this.aboutFrame_ = 0;
			}
			// This check is not chained to the else-if above, so step 5 is also evaluated in the
			// same frame that step 4 moves into it.
			if (this.winExeNum_ == 5)
			{
				this.gc_.SetSoftLabel(string.Empty, BririlinText.LT("戻る"), null, null);
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					return true;
				}
			}
			return false;
		}

		private void DrawWinning(global::bririlin.unity.ui.Graphics g)
		{
			if (this.winExeNum_ == 0)
			{
				// The fade counter goes below 0 and starts at 255, so it is clamped to 0..255
				// before being used as the fill alpha.
				int black_ = this.winningBlackCount_;
				if (black_ < 0)
				{
					black_ = 0;
				}
				if (black_ > 255)
				{
					black_ = 255;
				}
				this.ap_.FillScreen(g, global::bririlin.unity.ui.Graphics.GetColorOfRGB(0, 0, 0), black_);
			}
			else
			{
				g.SetColor(0, 0, 0);
				// The origin is saved and zeroed so the black fill and backdrop cover the whole
				// game area. It is restored before the rest is drawn relative to the window.
				int originX = g.GetOriginX();
				int originY = g.GetOriginY();
				g.SetOrigin(0, 0);
				GraphicsEx.FillRectEx(g, 0, 0, GameView.GetInstance().GetGameWidth() + 1, GameView.GetInstance().GetGameHeight() + 1);
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(157), 0, 0);
				g.SetOrigin(originX, originY);
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(155), 0, 0);
				// n selects a 28-pixel-wide frame from a sprite strip. It is frame 1 for the first
				// 8 frames of step 1 and throughout step 5, and frame 0 otherwise.
				int n = 0;
				if (this.winExeNum_ == 1 && this.aboutFrame_ < 8)
				{
					n = 1;
				}
				if (this.winExeNum_ == 5)
				{
					n = 1;
				}
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(158), 180, 124, 28 * n, 0, 28, 33);
				GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(156), 26, 158);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>大賞　受賞式", this.winPub_.name), 120, 32, 2);
				object[] objList = null;
				// During the roll the shown name and age follow the roll index. After it stops,
				// the winner appears only once step 3's count passes 20, leaving a short blank
				// gap.
				if (this.winningRoolFlag_)
				{
					objList = (object[])this.winningList_.ElementAt(this.winBlinkCount_.GetPassCount());
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, (string)objList[0], 120, 88, 2);
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>歳", ((JInteger)objList[1]).IntValue()), 120, 104, 2);
				}
				else if (this.winExeNum_ >= 3 && !this.winningRoolFlag_ && this.winningStrCount_.GetPassCount() > 20)
				{
					objList = (object[])this.winningList_.ElementAt(this.winningIndex_);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, (string)objList[0], 120, 88, 2);
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>歳", ((JInteger)objList[1]).IntValue()), 120, 104, 2);
				}
				if (this.winExeNum_ == 2)
				{
					string text = string.Empty;
					// This matches the timing in ProWinning: partial text first, then full text
					// for two counts, then an empty line for the last count before step 3.
					if (this.winningStrCount_.GetPassCount() < this.winningStr_.Length())
					{
						text = this.winningStr_.SubstringJ(0, this.winningStrCount_.GetPassCount());
					}
					else if (this.winningStrCount_.GetPassCount() < this.winningStr_.Length() + 2)
					{
						text = this.winningStr_;
					}
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, text, 54, 189, 1);
				}
				else if (this.winExeNum_ == 1 || this.winExeNum_ == 4)
				{
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					if (Language.English())
					{
						this.winningWord_.DrawString(g, 40, 189, 1);
					}
					else
					{
						this.winningWord_.DrawString(g, 54, 189, 1);
					}
				}
				// The blinking page marker appears only while a speech is waiting, that is, when
				// winningWord_.state_ is 1.
				if ((this.winExeNum_ == 1 || this.winExeNum_ == 4) && this.winningWord_.state_ == 1 && this.winningWordEndCnt_.BlinkCount())
				{
					GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(1), 188, 214, 102, 21, 7, 6);
				}
				AddTouchListEx(2, 0, 0, 0, 0, 0, null);
			}
		}

		/// <summary>
		/// Builds the asset ranking: stored ranking entries plus the player, sorted by money from
		/// highest to lowest.
		/// </summary>
		public static EventWindow CreateRanking(int after)
		{
			EventWindow eventWindow = new EventWindow(49, after, 1);
			Vector vector = new Vector();
			for (int i = 0; i < eventWindow.ap_.ranking_.Length; i++)
			{
				Ranking ranking = eventWindow.ap_.ranking_[i];
				vector.AddElement(new object[]
				{
					JString.New(ranking.name_),
					new JLong(ranking.money_),
					new JInteger(ranking.ID_)
				});
			}
			// The player's entry uses int.MinValue as its ID. DrawRanking looks for this value to
			// find and colour the player.
			vector.AddElement(new object[]
			{
				JString.New(eventWindow.ap_.player.GetFullName()),
				new JLong(eventWindow.ap_.player.maxHaveMoney_),
				new JInteger(-2147483648)
			});
			object[][] entries = new object[vector.Size()][];
			for (int j = 0; j < entries.Length; j++)
			{
				entries[j] = (object[])vector.ElementAt(j);
			}
			// This is a bubble sort that repeats until a full pass makes no swap. It only swaps on
			// strict less-than, so ties keep insertion order and a player tied with a stored entry
			// stays below it.
			bool flag = true;
			while (flag)
			{
				flag = false;
				for (int k = 0; k < entries.Length - 1; k++)
				{
					long current = ((JLong)entries[k][1]).LongValue();
					long next = ((JLong)entries[k + 1][1]).LongValue();
					if (current < next)
					{
						object[] temp = entries[k + 1];
						entries[k + 1] = entries[k];
						entries[k] = temp;
						flag = true;
					}
				}
			}
			eventWindow.rankingList_ = new Vector();
			// If the player's entry ends up last after sorting, it is left out. The footer in
			// DrawRanking then takes its out-of-ranking branch.
			for (int l = 0; l < entries.Length; l++)
			{
				if (!(entries.Length - 1 == l && ((JInteger)entries[l][2]).IntValue() == -2147483648))
				{
					eventWindow.rankingList_.AddElement(entries[l]);
				}
			}
			return eventWindow;
		}

		/// <summary>
		/// The second soft key closes the window. Up and down move the focus with wraparound over
		/// Size() - 7 positions. For example, with 16 entries there are 9 positions, and pressing
		/// up at 0 goes to 8.
		/// </summary>
		private bool ProRanking()
		{
			this.gc_.SetSoftLabel(string.Empty, BririlinText.LT("戻る"), null, null);
			if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
			{
				return true;
			}
			bool keyDtoA = CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_UP);
			bool keyDtoA2 = CanvasEx.GetKeyDtoA(this.gc_, Canvas.KEY_DOWN);
			int length = this.rankingList_.Size() - 7;
			if (keyDtoA)
			{
				this.winFocus_[0] = (this.winFocus_[0] - 1 + length) % length;
			}
			if (keyDtoA2)
			{
				this.winFocus_[0] = (this.winFocus_[0] + 1) % length;
			}
			// When up wraps focus to the last position, the scroll offset jumps straight to it
			// instead of being left to ScrollPro.
			if (keyDtoA && this.winFocus_[0] == length - 1)
			{
				this.scrollFocus_ = this.winFocus_[0];
			}
			this.ScrollPro(this.winFocus_[0], length + 1, 1, keyDtoA, keyDtoA2);
			return false;
		}

		private void DrawRanking(global::bririlin.unity.ui.Graphics g)
		{
			int width = 236;
			int height = 218;
			AppData.DrawWindow(g, -1, BririlinText.LT("資産ﾗﾝｷﾝｸﾞ"), width, height, 1, null, true, false);
			AppData.DrawBox(g, 8, 40, 218, height - (40 + 27));
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
			GraphicsEx.DrawAnchorString(g, BririlinText.LT("資産を競うﾗﾝｷﾝｸﾞ"), width / 2, 36, 2);
			this.DrawVerticalScroll(g, 226, 40, 3, 152, 196608, this.rankingList_.Size(), 9);
			int row = 0;
			int offsetX = Language.English() ? 12 : 0;
			int visibleRows = 9;
			// Nine rows are drawn from scrollFocus_, with baselines 16 pixels apart starting at y
			// = 58. The highlight and touch areas start 13 pixels above each baseline.
			for (int i = this.scrollFocus_; i < this.scrollFocus_ + visibleRows; i++)
			{
				if (i < this.rankingList_.Size())
				{
					if (this.winFocus_[0] == i)
					{
						g.SetColor(global::bririlin.unity.ui.Graphics.GetColorOfRGB(255, 174, 42));
						GraphicsEx.FillRectEx(g, 12, 58 + row * 16 - 13, 210, 16);
					}
					object[] entry = (object[])this.rankingList_.ElementAt(i);
					// The player's row is drawn in red, identified by the int.MinValue ID set in
					// CreateRanking.
					if (((JInteger)entry[2]).IntValue() == -2147483648)
					{
						g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
					}
					else
					{
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					}
					if (i == 0)
					{
						int value = (!Language.English()) ? 15 : 3;
						GraphicsEx.DrawImageEx(g, this.ap_.commonImg.GetImg(1), offsetX + value, 47, 72, 39, 9, 9);
					}
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>位", i + 1), offsetX + 45, 58 + row * 16, 4);
					// The clip keeps long names from running into the money column. In English the
					// player's name is also shortened to 12.
					GraphicsEx.SetClipEx(g, offsetX + 59, 58 + row * 16 - 13, 94, 15);
					string text = (string)entry[0];
					if (text == this.ap_.player.GetFullName() && Language.English())
					{
						text = this.ap_.player.GetFullNameShortening(12);
					}
					GraphicsEx.DrawStringEx(g, text, offsetX + 59, 58 + row * 16, 1);
					GraphicsEx.ClearClipEx(g);
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万", CanvasEx.CommaSeparate(((JLong)entry[1]).LongValue())), offsetX + 204, 58 + row * 16, 4);
					// The touch ID combines the list index with the same constant passed to
					// DrawVerticalScroll.
					AddTouchListEx(11, offsetX + 12, 58 + row * 16 - 13, 210 - offsetX, 16, 196608 | i, TouchOption.Create().Margin(0, 0, 0, 0));
					row++;
				}
			}
			// The footer always shows the player: their rank and money if they are in the list,
			// otherwise the out-of-ranking label with maxHaveMoney_.
			g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
			bool flag = false;
			for (int j = 0; j < this.rankingList_.Size(); j++)
			{
				object[] entry = (object[])this.rankingList_.ElementAt(j);
				if (((JInteger)entry[2]).IntValue() == -2147483648)
				{
					flag = true;
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>位", j + 1), 45, 206, 4);
					GraphicsEx.SetClipEx(g, 59, 193, 102, 15);
					string text2 = (string)entry[0];
					if (Language.English())
					{
						text2 = this.ap_.player.GetFullNameShortening(12);
					}
					GraphicsEx.DrawStringEx(g, text2, 59, 206, 1);
					GraphicsEx.ClearClipEx(g);
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万", CanvasEx.CommaSeparate(((JLong)entry[1]).LongValue())), 204, 206, 4);
				}
			}
			if (!flag)
			{
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("圏外"), 45, 205, 4);
				GraphicsEx.SetClipEx(g, 59, 193, 102, 15);
				string text3 = this.ap_.player.GetFullName();
				if (Language.English())
				{
					text3 = this.ap_.player.GetFullNameShortening(12);
				}
				GraphicsEx.DrawStringEx(g, text3, 59, 206, 1);
				GraphicsEx.ClearClipEx(g);
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万", CanvasEx.CommaSeparate(this.ap_.player.maxHaveMoney_)), 204, 206, 4);
			}
		}

		/// <summary>
		/// type 0, 1 or 2 selects plan, theme or stage. Any other value is outside the label array.
		/// Elements of the list are int[] whose first slot is the item ID.
		/// </summary>
		public static EventWindow CreateGetState(int after, int type, Vector v)
		{
			EventWindow eventWindow = new EventWindow(50, after, 1);
			eventWindow.getStateType_ = type;
			string[] array = new string[]
			{
				BririlinText.LT("ﾌﾟﾗﾝ"),
				BririlinText.LT("ﾃｰﾏ"),
				BririlinText.LT("舞台")
			};
			string text = BririlinText.LT("どの<0>を手に入れましょう\n一つ選んでください。", array[type]);
			eventWindow.getStateWord_ = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(text, "\n"), 2, 14), 16, 2, 0);
			eventWindow.textLays_ = new TextLayout[1];
			eventWindow.textLays_[0] = new TextLayout();
			eventWindow.textLays_[0].SetSize(160f, 32f);
			eventWindow.textLays_[0].SetSpeed(2000);
			eventWindow.textLays_[0].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			eventWindow.textLays_[0].SetLineSpace(6);
			eventWindow.textLays_[0].SetAnchor(33);
			eventWindow.textLays_[0].SetText(GraphicsEx.convEngStr(text));
			// A supplied vector starts at step 0, a notice step that waits for a key. Without one,
			// the window uses the player's shop list for the type, and winExeNum_ keeps the
			// constructor's value.
			if (v != null)
			{
				eventWindow.getStateList_ = v;
				eventWindow.winExeNum_ = 0;
			}
			else
			{
				if (type == 0)
				{
					// This stores the player's own Vector reference, so removing an item in
					// ProGetState also removes it from the player's shop list.
					eventWindow.getStateList_ = eventWindow.ap_.player.shopPlanList_;
				}
				if (type == 1)
				{
					eventWindow.getStateList_ = eventWindow.ap_.player.shopThemeList_;
				}
				if (type == 2)
				{
					eventWindow.getStateList_ = eventWindow.ap_.player.shopStageList_;
				}
			}
			eventWindow.getStateFocus_ = new Vector2D();
			return eventWindow;
		}

		private bool ProGetState()
		{
			int pageSize = 8;
			if (this.winExeNum_ == 0)
			{
				this.gc_.SetSoftLabel(string.Empty, "次へ", null, null);
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					this.winExeNum_ = 2;
				}
			}
			else if (this.winExeNum_ == 2)
			{
				// While the help dialog is open it takes all input, and the picker is frozen until
				// it closes.
				if (this.dialog_ != null)
				{
					if (this.dialog_.Process())
					{
						this.dialog_ = null;
					}
					return false;
				}
				this.getStateAnim_ += 4;
				if (!this.getExpSeFlag_)
				{
					this.getExpSeFlag_ = true;
					this.ap_.sndMana_.PlaySe(7);
				}
				this.gc_.SetSoftLabel(string.Empty, "戻る", null, null);
				this.getStateWord_.Process(false, false, false);
				if (this.textLays_ != null)
				{
					this.textLays_[0].Frame();
				}
				// The page count is rounded up. For example, 17 items at 8 per page give 17 / 8 =
				// 2 plus 1 for the remainder, so 3 pages.
				int pageCount = this.getStateList_.Size() / pageSize;
				if (this.getStateList_.Size() % pageSize != 0)
				{
					pageCount++;
				}
				this.getStateFocus_.y = this.FocusPro(this.getStateFocus_.y, pageSize, 0);
				this.getStateFocus_.x = this.FocusPro(this.getStateFocus_.x, pageCount, 1);
				// On a short last page the row focus can point past the list end. With 17 items,
				// page 2 row 3 is index 19, so the row is reset to 0, which is index 16.
				if (this.getStateList_.Size() - 1 < this.getStateFocus_.x * pageSize + this.getStateFocus_.y)
				{
					this.getStateFocus_.y = 0;
				}
				// Enter moves to a confirmation step. The second soft key only opens a help dialog
				// rather than leaving.
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER))
				{
					this.refreshBackImgFlag_ = true;
					this.winExeNum_ = 3;
				}
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					this.dialog_ = EventWindow.CreateDialogWindow(-1, BririlinText.LT("入手したい項目を選んでください。"), 0);
				}
			}
			else if (this.winExeNum_ == 3)
			{
				this.gc_.SetSoftLabel(string.Empty, BririlinText.LT("戻る"), null, null);
				// Both keys confirm here. The item's ID slot in the player's array for this type
				// is set to 0, and then the item is removed from the list, which closes the
				// window.
				if (CanvasEx.GetKeyD(this.gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(this.gc_, Canvas.KEY_SOFT2))
				{
					int id = ((int[])this.getStateList_.ElementAt(this.getStateFocus_.x * pageSize + this.getStateFocus_.y))[0];
					if (this.getStateType_ == 0)
					{
						this.ap_.player.openPlan_[id] = 0;
					}
					if (this.getStateType_ == 1)
					{
						this.ap_.player.comicTheme_[id] = 0;
					}
					if (this.getStateType_ == 2)
					{
						this.ap_.player.comicStage_[id] = 0;
					}
					this.getStateList_.RemoveElementAt(this.getStateFocus_.x * pageSize + this.getStateFocus_.y);
					return true;
				}
			}
			return false;
		}
	}
}
