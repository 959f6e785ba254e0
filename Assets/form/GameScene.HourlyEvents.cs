/*
 * Runs one hour tick of the game clock: it reads the current hour, day and month, then checks a
 * fixed schedule of hourly, daily and monthly rules against shared state on ap_ and its player.
 * Most rules queue windows on ap_.subEvent or ap_.popUpMessasge, or run numbered fixed events.
 * Several branches return true as soon as they queue something, and then every check later in the
 * method is skipped for that tick. Reaching the end returns false, after serial-comic sales have
 * been applied. The order of the checks therefore decides which rule wins on an hour where more
 * than one could fire.
 */
using java.util;
using bririlin.unity.util;
using mySystem.ui;
using resource;
using main;
using script;
using objects;
using java.lang;
using Exception = System.Exception;


namespace form
{
	public partial class GameScene : MyFormBase
	{
		/// <summary>
		/// Returns false without doing anything when the player has no hour to forward. It returns
		/// true when a branch has queued an event that ends this tick early, and false after a full
		/// pass.
		/// </summary>
		private bool ForwardClockProcess(int highSpeed)
		{
			// These three values are read before any state changes, so every check below uses the
			// time as it was on entry, even after STATE_YEAR is rewritten further down.
			int hour = ap_.player.stateList[Player.STATE_HOUR];
			int day = ap_.player.stateList[Player.STATE_DATE];
			int month = ap_.player.stateList[Player.STATE_MONTH];
			if (ap_.player.GetForwardHour() == 0)
			{
				return false;
			}
			if (hour == 10 && ap_.CheckExeEvent(0))
			{
				ap_.ExeFixedEvent(0);
			}
			// This increment at midnight does not last: the block at the YEAR check below resets
			// YEAR from AGE, and AGE only rises at hour 8. Example: AGE 20 gives YEAR 1, this line
			// makes it 2, and then it is reset to 1.
			if (hour == 0 && ap_.player.stateList[Player.STATE_BIRTH_MONTH] == month && ap_.player.stateList[Player.STATE_BIRTH_DAY] == day)
			{
				ap_.player.stateList[Player.STATE_YEAR]++;
			}
			bool isBirthday = false;
			// isBirthday stays true for every hour of the birthday, not only for the 8 o'clock
			// greeting.
			if (ap_.player.stateList[Player.STATE_BIRTH_MONTH] == month && ap_.player.stateList[Player.STATE_BIRTH_DAY] == day)
			{
				isBirthday = true;
				if (hour == 8)
				{
					ap_.player.stateList[Player.STATE_AGE]++;
					// The family name and the new age are joined with a tab and passed as one
					// argument for the <0> and <1> placeholders.
					string value = LT("<0>先生\n<1>歳の誕生日\nおめでとうございます。", ap_.player.GetFamilyName(true) + "\t" + ap_.player.stateList[Player.STATE_AGE]);
					ap_.subEvent.AddElement(EventWindow.CreateEventWindow(-1, 6, value, "\n", -1, -1));
				}
			}
			// Keeps the invariant YEAR = AGE - 19 on every tick. Example: AGE 25 gives YEAR 6, the
			// value the ending check below looks for.
			if (ap_.player.stateList[Player.STATE_YEAR] != ap_.player.stateList[Player.STATE_AGE] - 20 + 1)
			{
				ap_.player.stateList[Player.STATE_YEAR] = ap_.player.stateList[Player.STATE_AGE] - 20 + 1;
			}
			bool forceEnd = false;
			// Debug flag 45 forces the ending branch, but only in debug builds.
			if (AppData.DEBUG_INFO && AppData.GetDebugFlag(45))
			{
				forceEnd = true;
			}
			// The ending normally needs year 6 on the birthday; forceEnd skips both conditions.
			// The hour must still be 9 in either case.
			if (ap_.player.stateList[Player.STATE_YEAR] == 6 && isBirthday || forceEnd)
			{
				// ExeFixedEvent(28) is the left operand, so it still runs when forceEnd is set;
				// forceEnd only stops its result from blocking the ending.
				if (hour == 9 && (ap_.CheckExeEvent(28) || forceEnd) && (ap_.ExeFixedEvent(28) || forceEnd))
				{
					ap_.player.netRank_.clearBonus_ = 10000000;
					ap_.player.netRank_.hightScore = ap_.player.netRank_.ColHightScore();
					// The clear flag is indexed by the current route (myRoad_), so each route
					// keeps its own flag.
					ap_.systemGameModeClearFlag_[ap_.player.myRoad_] = 0;
					ap_.UpdateHighPlayPoint();
					long localHighscore = ap_.GetLocalHighscore(ap_.player.myRoad_);
					long lookHighscore = ap_.GetLookHighscore(ap_.player.myRoad_);
					// Event 104 runs only when the look highscore is strictly below the local
					// highscore; a tie takes event 105.
					if (lookHighscore < localHighscore)
					{
						ap_.ExeFixedEvent(104);
					}
					else
					{
						ap_.ExeFixedEvent(105);
					}
					// These windows and fixed events are queued in the order they should be shown
					// after the ending.
					ap_.subEvent.AddElement(EventWindow.CreatePlayPoint(-1, ap_.player.netRank_, LT("現在のﾌﾟﾚｲの詳細")));
					ap_.ExeFixedEvent(106);
					ap_.subEvent.AddElement(EventWindow.CreateTitle(-1, 1));
					ap_.ExeFixedEvent(107);
					// Carry-over to the next game: only entries that are 0 in the current play are
					// copied, so a 0 spreads into the next-game array, while nonzero entries leave
					// the stored next-game value untouched.
					for (int i = 0; i < ap_.player.comicTheme_.Length; i++)
					{
						if (ap_.player.comicTheme_[i] == 0)
						{
							ap_.nextGameComicTheme_[i] = ap_.player.comicTheme_[i];
						}
					}
					for (int j = 0; j < ap_.player.comicStage_.Length; j++)
					{
						if (ap_.player.comicStage_[j] == 0)
						{
							ap_.nextGameComicStage_[j] = ap_.player.comicStage_[j];
						}
					}
					for (int k = 0; k < ap_.player.comicCombiFirstFlag_.Length; k++)
					{
						for (int l = 0; l < ap_.player.comicCombiFirstFlag_[k].Length; l++)
						{
							if (ap_.player.comicCombiFirstFlag_[k][l] == 0)
							{
								ap_.nextGameComicCombiFirstFlag_[k][l] = ap_.player.comicCombiFirstFlag_[k][l];
							}
						}
					}
					// Plans are carried over only when the plan data has attribute_ 0. planData_
					// is indexed with the same m as openPlan_, so it must be at least as long.
					for (int m = 0; m < ap_.player.openPlan_.Length; m++)
					{
						PlanData planData = ap_.planData_[m];
						if (planData.attribute_ == 0 && ap_.player.openPlan_[m] == 0)
						{
							ap_.nextGameOpenPlan_[m] = ap_.player.openPlan_[m];
						}
					}
					// The next-game level for each object of type 2 only ever rises. Example: a
					// stored 3 against a current Lv of 5 becomes 5, and a stored 7 stays 7.
					for (int n = 0; n < ap_.objData_[2].Length; n++)
					{
						if (ap_.nextGameObjeLv_[n] < ap_.objData_[2][n].Lv)
						{
							ap_.nextGameObjeLv_[n] = (byte)ap_.objData_[2][n].Lv;
						}
					}
					// Assistant parameters and levels are overwritten without any comparison. The
					// byte casts keep only the low 8 bits of each value.
					for (int assistantIndex = 0; assistantIndex < ap_.assiData_.Length; assistantIndex++)
					{
						for (int paramIndex = 0; paramIndex < ap_.assiData_[assistantIndex].param_.Length; paramIndex++)
						{
							ap_.nextGameAssiParam[assistantIndex][paramIndex] = (byte)ap_.assiData_[assistantIndex].param_[paramIndex];
						}
						ap_.nextGameAssiLv[assistantIndex] = (byte)ap_.assiData_[assistantIndex].Lv_;
					}
					// The carry-over arrays are persisted here, and returning true stops every
					// later check for this tick.
					ap_.SaveSettingData();
					return true;
				}
			}
			// Sleep recovery at 9 o'clock needs both action-state slots 2 and 3 to be 1. The cap
			// on physicalPoint_ is ten times total parameter 0.
			if (hour == 9 && ap_.player.actionState[2] == 1 && ap_.player.actionState[3] == 1)
			{
				int[] totalParam = ap_.player.GetTotalParam();
				if (totalParam[0] * 10 > ap_.player.physicalPoint_)
				{
					ap_.player.CalcDreamingRecover();
					if (ap_.player.dreamingRecverId_ > 0)
					{
						ap_.sndMana_.PlaySe(7);
						// Example: a cap of 500 (total parameter 50), 430 points and a recovery
						// value of 10 add 100 for 530. The clamp below brings that back to 500.
						int recover = (int)ap_.player.dreamingRecoverData_[ap_.player.dreamingRecverId_][0];
						ap_.player.physicalPoint_ += recover * 10;
						if (totalParam[0] * 10 <= ap_.player.physicalPoint_)
						{
							ap_.player.physicalPoint_ = totalParam[0] * 10;
						}
					}
				}
			}
			if (hour == 10)
			{
				// Trophy 21 needs at least 50000 movie guests, and it is awarded only while fixed
				// event 59 is still allowed.
				bool manyGuests = 50000L <= ap_.player.netRank_.movieGuest_;
				if (ap_.CheckExeEvent(59) && manyGuests)
				{
					ap_.ExeFixedEvent(59);
					int trophyId = 21;
					// The trophy award steps are shared by trophies 21, 22 and 23: a new-find
					// window with the trophy's effect script, openTrophy_ set to 0, the current
					// date stamped on the trophy, then the trophy window.
					Vector findList = new Vector();
					findList.AddElement(new int[]
					{
						ap_.trophyList_[trophyId].effectScr_
					});
					ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, findList));
					ap_.player.openTrophy_[trophyId] = 0;
					ap_.trophyList_[trophyId].getYear_ = ap_.player.stateList[Player.STATE_YEAR];
					ap_.trophyList_[trophyId].getMonth_ = ap_.player.stateList[Player.STATE_MONTH];
					ap_.trophyList_[trophyId].getDate_ = ap_.player.stateList[Player.STATE_DATE];
					ap_.subEvent.AddElement(EventWindow.CreateTrophy(-1, trophyId));
				}
			}
			// On the first day of each month at 9 o'clock, the ranking is refreshed before it is
			// compared with the player's money.
			if (ap_.player.stateList[Player.STATE_DATE] == 1 && hour == 9)
			{
				ap_.popUpMessasge.AddElement(EventWindow.CreatePopUpMessage(-1, 8, 5, LT("資産ﾗﾝｷﾝｸﾞの更新が\nありました。"), 0, 0));
				ap_.UpDataRanking();
				if (ap_.CheckExeEvent(51))
				{
					ap_.ExeFixedEvent(51);
				}
				// isTopMoney stays true only if maxHaveMoney_ is at least every ranking entry, so
				// a tie still counts as top. An empty ranking also gives true.
				bool isTopMoney = true;
				for (int r = 0; r < ap_.ranking_.Length; r++)
				{
					if (ap_.player.maxHaveMoney_ < ap_.ranking_[r].money_)
					{
						isTopMoney = false;
					}
				}
				// The money rank is only updated while YEAR is 6 or less.
				if (ap_.player.stateList[Player.STATE_YEAR] <= 6)
				{
					int lowerCount = 0;
					for (int r = 0; r < ap_.ranking_.Length; r++)
					{
						if (ap_.ranking_[r].money_ < ap_.player.maxHaveMoney_)
						{
							lowerCount++;
						}
					}
					// Entries with the same money are not counted as lower. Example: 10 entries
					// with 7 strictly below the player give rank 10 + 1 - 7 = 4.
					ap_.player.netRank_.moneyRank_ = ap_.ranking_.Length + 1 - lowerCount;
				}
				if (ap_.CheckExeEvent(58) && isTopMoney)
				{
					ap_.ExeFixedEvent(58);
					int trophyId = 22;
					Vector findList = new Vector();
					findList.AddElement(new int[]
					{
						ap_.trophyList_[trophyId].effectScr_
					});
					ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, findList));
					ap_.player.openTrophy_[trophyId] = 0;
					ap_.trophyList_[trophyId].getYear_ = ap_.player.stateList[Player.STATE_YEAR];
					ap_.trophyList_[trophyId].getMonth_ = ap_.player.stateList[Player.STATE_MONTH];
					ap_.trophyList_[trophyId].getDate_ = ap_.player.stateList[Player.STATE_DATE];
					ap_.subEvent.AddElement(EventWindow.CreateTrophy(-1, trophyId));
				}
			}
			if (ap_.player.stateList[Player.STATE_DATE] == 5 && hour == 9)
			{
				// firstShopSkip_ suppresses the first shop refresh only once; it is cleared in the
				// else branch, and later refreshes on day 5 go through.
				if (!firstShopSkip_)
				{
					ap_.popUpMessasge.AddElement(EventWindow.CreatePopUpMessage(-1, 8, 5, LT("買い物ﾘｽﾄが更新されました。"), 0, 0));
					ap_.UpDataShopList();
					if (ap_.CheckExeEvent(52))
					{
						ap_.ExeFixedEvent(52);
					}
				}
				else
				{
					this.firstShopSkip_ = false;
				}
			}
			if (hour == 11)
			{
				ap_.player.ResetDreamingRecover();
				// The nomination check runs on day 15 of odd months, and only while the player is
				// serializing (createType_ 2 or 3). requestIndex_ and serialIndex_ must then point
				// at the active publisher and comic.
				if (day == 15 && (month == 1 || month == 3 || month == 5 || month == 7 || month == 9 || month == 11) && (ap_.player.createType_ == 2 || ap_.player.createType_ == 3))
				{
					Publisher publisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
					Comic comic = ap_.GetComic(ap_.player.serialIndex_);
					if (publisher.getTrophyFlag_[2] == 1)
					{
						// Passing the nomination terms sets both flags to 0, which the even-month
						// award check below requires. Failing sets them to 1.
						if (script.SerialEvent.TermAnalysis(ap_.subEvent, publisher.nominatTerm_, publisher.nominatTermStr_, comic, publisher))
						{
							script.SerialEvent.MoveAnalysis(ap_.subEvent, publisher.nominatOKMove_, publisher.nominatOKStr_, comic, publisher, false);
							publisher.nominatFlag_ = 0;
							comic.nominationFlag_ = 0;
						}
						else
						{
							script.SerialEvent.MoveAnalysis(ap_.subEvent, publisher.nominatNGMove_, publisher.nominatNGStr_, comic, publisher, false);
							publisher.nominatFlag_ = 1;
							comic.nominationFlag_ = 1;
						}
					}
				}
			}
			if (hour == 11 && day == 15)
			{
				// On day 15 of even months, every comic whose publisher index is in range, whose
				// publisher has trophy flag 2 still at 1 and which is nominated (flag 0) is judged
				// for the award.
				if (month == 2 || month == 4 || month == 6 || month == 8 || month == 10 || month == 12)
				{
					for (int ci = 0; ci < ap_.comicList_.Size(); ci++)
					{
						Comic candidate = (Comic)ap_.comicList_.ElementAt(ci);
						if (0 <= candidate.publisherIndex_ && candidate.publisherIndex_ < ap_.publishData_[ap_.player.myRoad_].Length)
						{
							Publisher candidatePublisher = ap_.publishData_[ap_.player.myRoad_][candidate.publisherIndex_];
							if (candidatePublisher.getTrophyFlag_[2] == 1 && candidate.nominationFlag_ == 0)
							{
								if (script.SerialEvent.TermAnalysis(ap_.subEvent, candidatePublisher.winnigTerm_, candidatePublisher.winnigTermStr_, candidate, candidatePublisher))
								{
									// Only the winning outcome passes true as the last argument.
									// Both outcomes set the flags back to 1, so each nomination is
									// settled only once.
									script.SerialEvent.MoveAnalysis(ap_.subEvent, candidatePublisher.winnigOKMove_, candidatePublisher.winnigOKStr_, candidate, candidatePublisher, true);
									candidatePublisher.nominatFlag_ = 1;
									candidate.nominationFlag_ = 1;
								}
								else
								{
									script.SerialEvent.MoveAnalysis(ap_.subEvent, candidatePublisher.winnigNGMove_, candidatePublisher.winnigNGStr_, candidate, candidatePublisher, false);
									candidatePublisher.nominatFlag_ = 1;
									candidate.nominationFlag_ = 1;
								}
							}
						}
					}
				}
			}
			if (hour == 0)
			{
				ap_.UpdateHighPlayPoint();
			}
			if (hour == 0)
			{
				// At midnight every serial event's daily roll is re-armed; the loop below clears
				// it after one roll per event per day.
				for (int s = 0; s < ap_.seEvent_.Length; s++)
				{
					script.SerialEvent serialEvent = ap_.seEvent_[s];
					serialEvent.dayRandCheck_ = 1;
				}
			}
			if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
			{
				Publisher serialPublisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
				Comic serialComic = ap_.GetComic(ap_.player.serialIndex_);
				for (int eventIndex = 0; eventIndex < ap_.seEvent_.Length; eventIndex++)
				{
					script.SerialEvent seEvent = ap_.seEvent_[eventIndex];
					// An event qualifies while its run count is below exeNum_ and the hour lies in
					// exeTime_[0] to exeTime_[1], with both ends included.
					if (serialComic.serialEventCount_[eventIndex] < seEvent.exeNum_ && seEvent.exeTime_[0] <= hour && hour <= seEvent.exeTime_[1])
					{
						// exeRatio_[0] chooses the chance model: 0 compares the roll with the
						// fixed exeRatio_[1], and 1 uses the publisher's commodity ratio minus
						// exeRatio_[1], plus bonuses.
						if (seEvent.exeRatio_[0] == 0)
						{
							// The random roll is taken before dayRandCheck_ is tested, so a number
							// is drawn even for an event that is already spent for the day.
							if (CanvasEx.GetRandInt(this.gc_, 100) <= seEvent.exeRatio_[1] && seEvent.dayRandCheck_ == 1)
							{
								// The daily roll is used up even when TermAnalysis fails, so a
								// failed condition blocks this event until the next midnight.
								seEvent.dayRandCheck_ = 0;
								if (script.SerialEvent.TermAnalysis(seEvent.scrWindow_, seEvent.termScr_, seEvent.repParam_, serialComic, serialPublisher))
								{
									serialComic.serialEventCount_[eventIndex]++;
									ap_.subEvent.AddElement(EventWindow.CreateSerialEvent(-1, seEvent, serialComic, serialPublisher));
									// Only the first serial event that fires runs on a tick; later
									// events and all later checks wait.
									return true;
								}
							}
						}
						else if (seEvent.exeRatio_[0] == 1)
						{
							// Example: a commodity ratio of 60, exeRatio_[1] of 30, the room bonus
							// of 20 and serialEventUp_[0] of 5 give a rate of 55.
							int rate = serialPublisher.commodityRatio_ - seEvent.exeRatio_[1];
							// int.MinValue marks that no bonus slot applies. That is the case for
							// attribute values other than 0 and 1, and then no bonus is reset.
							int upType = int.MinValue;
							if (seEvent.attribute_ == 0)
							{
								if (eventIndex == 13)
								{
									rate += ap_.player.serialEventUp_[4];
									upType = 4;
								}
								else if (eventIndex == 11)
								{
									rate += ap_.player.serialEventUp_[2];
									upType = 2;
								}
								else if (eventIndex == 9)
								{
									rate += ap_.player.serialEventUp_[1];
									upType = 1;
								}
								else
								{
									int roomBonus = 0;
									Vector roomAllObj = ap_.GetRoomAllObj();
									for (int o = 0; o < roomAllObj.Size(); o++)
									{
										RoomObject roomObject = (RoomObject)roomAllObj.ElementAt(o);
										if (roomObject.defType == 4)
										{
											// A specific room name is compared both as stored and
											// through LT, so the object counts in either form.
											// Only a room object of defType 4 gives the bonus.
											if (ap_.objData_[roomObject.defType][roomObject.objType_].name.Equals("応接室") || ap_.objData_[roomObject.defType][roomObject.objType_].name.Equals(LT("応接室")))
											{
												roomBonus = 20;
											}
										}
									}
									// The room bonus is a fixed 20, however many matching objects
									// there are.
									rate += roomBonus;
									rate += ap_.player.serialEventUp_[0];
									upType = 0;
								}
							}
							if (seEvent.attribute_ == 1)
							{
								rate += ap_.player.serialEventUp_[3];
								upType = 3;
							}
							if (CanvasEx.GetRandInt(this.gc_, 100) <= rate && seEvent.dayRandCheck_ == 1)
							{
								seEvent.dayRandCheck_ = 0;
								if (script.SerialEvent.TermAnalysis(seEvent.scrWindow_, seEvent.termScr_, seEvent.repParam_, serialComic, serialPublisher))
								{
									if (upType != int.MinValue)
									{
										if (AppData.DEBUG_INFO)
										{
											Log.Info(string.Concat(new object[]
											{
												"up event type=",
												upType,
												"addRate=",
												this.ap_.player.serialEventUp_[upType]
											}), null);
										}
										// The bonus slot that helped this event fire is consumed,
										// so the next event of that type starts again from zero.
										ap_.player.serialEventUp_[upType] = 0;
									}
									serialComic.serialEventCount_[eventIndex]++;
									ap_.subEvent.AddElement(EventWindow.CreateSerialEvent(-1, seEvent, serialComic, serialPublisher));
									return true;
								}
							}
						}
					}
				}
			}
			// Assistant pay is deducted only on a tick that also forwards the month, summed over
			// humans of def type 1.
			if (ap_.player.forwardMonth_)
			{
				int totalPay = 0;
				for (int h = 0; h < ap_.human_.Size(); h++)
				{
					Human human = (Human)ap_.human_.ElementAt(h);
					if (human.GetDefType() == 1)
					{
						totalPay += ap_.assiData_[human.assistantID_].pay_;
					}
				}
				// When no assistants are paid, no message is shown and money is left unchanged.
				if (0 < totalPay)
				{
					ap_.popUpMessasge.AddElement(EventWindow.CreatePopUpMessage(-1, ap_.player.headID_, ap_.player.bodyID_, LT("今月のｱｼｽﾀﾝﾄの給料\n<0>万円が引かれました。", CanvasEx.CommaSeparate(totalPay)), 0, 0));
					ap_.player.haveMoney -= totalPay;
				}
			}
			for (int ci = 0; ci < ap_.comicList_.Size(); ci++)
			{
				Comic work = (Comic)ap_.comicList_.ElementAt(ci);
				if (work.comicState_ == 1)
				{
					// Comics in state 1 count their working days here, one per tick that reaches
					// this point. A tick that ended early above skips it.
					work.createDay_++;
				}
			}
			bool fanLetterDone = false;
			// Every pending fan letter waits one tick less on each tick that reaches this loop.
			for (int f = ap_.player.fanLetterStack_.Size() - 1; f >= 0; f--)
			{
				FanLetterEvent fanLetterEvent = (FanLetterEvent)ap_.player.fanLetterStack_.ElementAt(f);
				fanLetterEvent.wait_--;
			}
			// Letters are delivered only from 11 to 15 o'clock. The break limits delivery to one
			// per tick and also avoids reading past the element just removed.
			if (10 < hour && hour < 16)
			{
				for (int f = 0; f < ap_.player.fanLetterStack_.Size(); f++)
				{
					FanLetterEvent letter = (FanLetterEvent)ap_.player.fanLetterStack_.ElementAt(f);
					if (letter.wait_ <= 0)
					{
						fanLetterDone = true;
						letter.Execute();
						ap_.player.fanLetterStack_.RemoveElementAt(f);
						break;
					}
				}
			}
			// day % 14 == 4 matches days 4 and 18. Example: 18 % 14 = 4. The new letter is skipped
			// when a stored letter was already delivered this tick.
			if (!fanLetterDone && day % 14 == 4 && hour == 12 && (ap_.player.createType_ == 2 || ap_.player.createType_ == 3))
			{
				Comic letterComic = ap_.GetComic(ap_.player.serialIndex_);
				Publisher letterPublisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
				ap_.player.PublishFanLetter(1, letterComic, letterPublisher);
			}
			if (hour == 0)
			{
				for (int p = 0; p < ap_.publishData_[ap_.player.myRoad_].Length; p++)
				{
					Publisher deadlinePublisher = ap_.publishData_[ap_.player.myRoad_][p];
					// Every publisher on the current route moves one day closer to its deadline at
					// midnight; the deadline checks at 18 and 20 o'clock read this value.
					deadlinePublisher.deadLine_--;
				}
			}
			// The auto-save runs only when no sub-events are pending, no work window is open and
			// autoSaveCount_ is negative. After saving it is set to 10, so the next save waits
			// until it drops below zero again.
			if (hour == 6 && ap_.subEvent.Size() <= 0 && ap_.workWindow_ == null && autoSaveCount_ < 0)
			{
				ap_.Save(true);
				autoSaveCount_ = 10;
			}
			if (hour == 10)
			{
				if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
				{
					Publisher moviePublisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
					Comic movieComic = ap_.GetComic(ap_.player.serialIndex_);
					if (0L < movieComic.movieGuestNum_ && ap_.CheckExeEvent(88))
					{
						ap_.ExeFixedEvent(ap_.subEvent, 88, true, string.Empty, movieComic, moviePublisher);
					}
					if (movieComic.serialEventFlag_[9] == 0 && ap_.CheckExeEvent(89))
					{
						ap_.ExeFixedEvent(ap_.subEvent, 89, true, string.Empty, movieComic, moviePublisher);
					}
					if (moviePublisher.getTrophyFlag_[2] == 0 && ap_.CheckExeEvent(90))
					{
						ap_.ExeFixedEvent(ap_.subEvent, 90, true, string.Empty, movieComic, moviePublisher);
					}
				}
				// Each milestone below is checked on its own, so several of them can start on the
				// same 10 o'clock tick.
				if (ap_.CheckExeEvent(91) && ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT] != 0)
				{
					ap_.ExeFixedEvent(91);
				}
				if (ap_.CheckExeEvent(92))
				{
					// Event 92 needs no trophy left at 1 in openTrophy_; an empty trophy array
					// also counts.
					bool allTrophies = true;
					for (int t = 0; t < ap_.player.openTrophy_.Length; t++)
					{
						if (ap_.player.openTrophy_[t] == 1)
						{
							allTrophies = false;
						}
					}
					if (allTrophies)
					{
						ap_.ExeFixedEvent(92);
					}
				}
				// These thresholds are compared with gameAllDate_, and each event also depends on
				// CheckExeEvent, so each fires only while it is still allowed.
				if (5 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(8))
				{
					ap_.ExeFixedEvent(8);
				}
				if (182 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(77))
				{
					ap_.ExeFixedEvent(77);
				}
				if (365 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(78))
				{
					ap_.ExeFixedEvent(78);
				}
				if (547 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(79))
				{
					ap_.ExeFixedEvent(79);
				}
				if (730 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(80))
				{
					ap_.ExeFixedEvent(80);
				}
				if (1095 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(81))
				{
					ap_.ExeFixedEvent(81);
				}
				if (1460 <= ap_.player.gameAllDate_ && ap_.CheckExeEvent(82))
				{
					ap_.ExeFixedEvent(82);
				}
			}
			if (hour == 12)
			{
				for (int r = 0; r < ap_.rankData_.Length; r++)
				{
					RankData rankData = ap_.rankData_[r];
					// Only the rank entry for this route and the next rank, comicRank_ + 1, is
					// tested.
					if (rankData.mode_ == ap_.player.myRoad_ && rankData.rank_ == ap_.player.comicRank_ + 1)
					{
						bool[] cleared = new bool[rankData.termScr_.Length];
						for (int t = 0; t < rankData.termScr_.Length; t++)
						{
							cleared[t] = false;
							int[] term = rankData.termScr_[t];
							// Term type 0 is always met, type 1 needs any owned comic with total
							// sales of at least term[1], and type 2 needs any route publisher with
							// confidence of at least term[1]. Any other type stays false and
							// blocks the rank-up.
							if (term[0] == 0)
							{
								cleared[t] = true;
							}
							if (term[0] == 1)
							{
								for (int c = 0; c < ap_.comicList_.Size(); c++)
								{
									Comic owned = (Comic)ap_.comicList_.ElementAt(c);
									if (term[1] <= owned.comicSaleAllNum_)
									{
										cleared[t] = true;
									}
								}
							}
							if (term[0] == 2)
							{
								for (int p = 0; p < ap_.publishData_[ap_.player.myRoad_].Length; p++)
								{
									if (ap_.publishData_[ap_.player.myRoad_][p].confidence_ >= term[1])
									{
										cleared[t] = true;
									}
								}
							}
						}
						// All terms must be met. An entry with no terms ranks up at once.
						bool rankUp = true;
						for (int t = 0; t < cleared.Length; t++)
						{
							if (!cleared[t])
							{
								rankUp = false;
							}
						}
						if (rankUp)
						{
							ap_.ExeFixedEvent(7);
							ap_.subEvent.AddElement(EventWindow.CreateEventWindow(-1, 4, rankData.name_, "\n", 0, -1));
							ap_.player.comicRank_++;
							Vector findList = new Vector();
							for (int s = 0; s < rankData.moveScr_.Length; s++)
							{
								int[] move = rankData.moveScr_[s];
								// Only move entries of type 1 add an item to the new-find list.
								if (move[0] == 1)
								{
									findList.AddElement(new int[]
									{
										move[1]
									});
								}
							}
							ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, findList));
							if (ap_.CheckExeEvent(47))
							{
								ap_.ExeFixedEvent(47);
							}
							if (ap_.player.comicRank_ == 10)
							{
								ap_.ExeFixedEvent(57);
								int trophyId = 23;
								Vector trophyFind = new Vector();
								trophyFind.AddElement(new int[]
								{
									ap_.trophyList_[trophyId].effectScr_
								});
								ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, trophyFind));
								ap_.player.openTrophy_[trophyId] = 0;
								ap_.trophyList_[trophyId].getYear_ = ap_.player.stateList[Player.STATE_YEAR];
								ap_.trophyList_[trophyId].getMonth_ = ap_.player.stateList[Player.STATE_MONTH];
								ap_.trophyList_[trophyId].getDate_ = ap_.player.stateList[Player.STATE_DATE];
								ap_.subEvent.AddElement(EventWindow.CreateTrophy(-1, trophyId));
							}
							// Example: reaching rank 3 gives 50 + 2 × 100 = 250, and rank 9 gives
							// 850. Rank 10 is set straight to 999.
							int exp = 50 + (ap_.player.comicRank_ - 1) * 100;
							if (ap_.player.comicRank_ == 10)
							{
								exp = 999;
							}
							exp = AppData.ClampMax(exp, 999);
							// The report shows the old knowledge maximum next to the new one, so
							// it is built before STATE_KNOW_MAX is overwritten.
							ap_.subEvent.AddElement(EventWindow.CreateGeneralReport(-1, 1, new int[]
							{
								ap_.player.stateList[Player.STATE_KNOW_MAX],
								exp
							}));
							ap_.player.stateList[Player.STATE_KNOW_MAX] = exp;
							return true;
						}
					}
				}
			}
			if (hour == 13)
			{
				// The short-circuit tests requestIndex_ against int.MinValue before it is used as
				// an index.
				if (ap_.player.requestIndex_ == int.MinValue || ap_.player.requestState_[ap_.player.requestIndex_] == 0)
				{
					for (int p = 0; p < ap_.publishData_[ap_.player.myRoad_].Length; p++)
					{
						Publisher visitor = ap_.publishData_[ap_.player.myRoad_][p];
						// A publisher visits only when its first release date matches the current
						// week, its confidence is positive and its no-request mode flag is 1.
						if (visitor.releaseDate_[0] == ap_.player.stateList[Player.STATE_WEEK] && 0 < visitor.confidence_ && visitor.noRequestModeFlag_ == 1)
						{
							// Confidence above 3 selects the serial auto-denial flag, and lower
							// confidence selects the read-one flag. A flag value of 0 skips this
							// publisher.
							bool serialLevel = visitor.confidence_ > 3;
							if (serialLevel && visitor.serialAutoDenial_ == 0)
							{
								continue;
							}
							if (!serialLevel && visitor.readOneAutoDenial_ == 0)
							{
								continue;
							}
							visitor.visitCount_++;
							if (CanvasEx.GetRandInt(this.gc_, 4) == 0 || 1 <= visitor.visitCount_)
							{
								visitor.visitCount_ = 0;
								// visitWait_ counts the passes left before a visit. Example: a
								// value of 2 produces the visit on the third qualifying pass, when
								// it drops below zero.
								visitor.visitWait_--;
								if (visitor.visitWait_ < 0)
								{
									string greeting = LT("こんにちは\n<0>の者です。", visitor.name);
									ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, visitor.headID_, visitor.bodyID_, greeting, 1, 0));
									ap_.subEvent.AddElement(EventWindow.CreateRequest(-1, visitor));
									return true;
								}
							}
						}
					}
				}
			}
			if (hour == 14)
			{
				int readOneCount = 0;
				for (int c = 0; c < ap_.comicList_.Size(); c++)
				{
					Comic readOne = (Comic)ap_.comicList_.ElementAt(c);
					// Read-one comics (state 9) count down once a day at 14 o'clock. When one
					// reaches its result, later comics in the list are not counted down that day.
					if (readOne.comicState_ == 9)
					{
						readOneCount++;
						readOne.readOneWait_--;
						if (AppData.DEBUG_INFO)
						{
							Log.Info(c + ":読切結果まで=" + readOne.readOneWait_, null);
						}
						if (readOne.readOneWait_ < 0)
						{
							Publisher readOnePublisher = ap_.publishData_[ap_.player.myRoad_][readOne.publisherIndex_];
							string greeting = LT("こんにちは\n<0>の者です。", readOnePublisher.name);
							ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, readOnePublisher.headID_, readOnePublisher.bodyID_, greeting, 1, 0));
							ap_.subEvent.AddElement(EventWindow.CreateReadOneResult(-1, readOne));
							return true;
						}
					}
				}
				// The request index is checked against both bounds before use. A request in state
				// 3 is cleared only when no read-one comic is still waiting.
				if (readOneCount <= 0 && 0 <= ap_.player.requestIndex_ && ap_.player.requestIndex_ < ap_.player.requestState_.Length && ap_.player.requestState_[ap_.player.requestIndex_] == 3)
				{
					ap_.player.requestState_[ap_.player.requestIndex_] = 0;
				}
			}
			if (hour == 15)
			{
				for (int c = 0; c < ap_.comicList_.Size(); c++)
				{
					Comic entry = (Comic)ap_.comicList_.ElementAt(c);
					if (entry.comicState_ == 2 || entry.comicState_ == 19)
					{
						Publisher judge = ap_.publishData_[ap_.player.myRoad_][entry.publisherIndex_];
						// A submitted comic is judged on the day its publisher's first release
						// date equals the comic's judge day. State 19 is judged with type 0 and
						// state 2 with type 1.
						if (judge.releaseDate_[0] == entry.contributeJudgeDay_)
						{
							int judgeType = 1;
							if (entry.comicState_ == 19)
							{
								judgeType = 0;
							}
							// judgment[0] is the grade, where 2 to 4 are the passing grades used
							// below, and judgment[1] is the money paid out.
							int[] judgment = judge.GetPointJudgment(judgeType, judge.ColComicPoint(entry, false), entry);
							if (AppData.DEBUG_INFO && AppData.GetDebugFlag(40))
							{
								CanvasEx.ShowDialog(string.Empty, AppData.debugComicStr_);
								AppData.debugComicStr_ = string.Empty;
							}
							string greeting = LT("こんにちは\n<0>の者です。", judge.name);
							ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, judge.headID_, judge.bodyID_, greeting, 1, 0));
							// The newcomer-contest path applies while the publisher has no serials
							// run and its trophy flag 0 is still 1.
							if (judge.exeSerialNum_ == 0 && judge.getTrophyFlag_[0] == 1)
							{
								int oldConfidence = judge.confidence_;
								int award = int.MinValue;
								string[] awardLines = new string[]
								{
									LT("なんと…\n新人大賞を受賞しました!\nこのあと表彰式が行われます。\n\nおめでとうございます。"),
									LT("佳作を受賞しました!\nこちらが賞金になります。\n\nおめでとうございます。"),
									LT("最終候補賞を受賞しました!\nこちらが賞金になります。")
								};
								int awardExp = 0;
								if (judgment[0] == 4)
								{
									award = 0;
									// Confidence is assigned rather than added, so the change
									// window at the end appears only when the new value is higher
									// than the old one.
									judge.confidence_ = 3;
									entry.comicState_ = 17;
									awardExp = 15;
								}
								else if (judgment[0] == 3)
								{
									award = 1;
									judge.confidence_ = 2;
									entry.comicState_ = 16;
									awardExp = 9;
								}
								else if (judgment[0] == 2)
								{
									award = 2;
									judge.confidence_ = 1;
									entry.comicState_ = 15;
									awardExp = 6;
								}
								if (award != int.MinValue)
								{
									string[] talkLine = new string[]
									{
										LT("この度は、<0>に投稿ありがとうございます。", judge.magazineName),
										LT("今回の選考では<0>先生の作品が…", ap_.player.GetFamilyName(true)),
										awardLines[award]
									};
									ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, judge.headID_, judge.bodyID_, judge.GetName(), talkLine, string.Empty));
									if (award == 0)
									{
										string awardTitle = LT("<0>新人大賞を\n受賞しました", judge.magazineName);
										// The grand-prize trophy id is the publisher ID × 3, so
										// each publisher has its own trophy slot.
										ap_.subEvent.AddElement(EventWindow.CreateEventWindow(-1, 3, awardTitle, "\n", 4, ap_.trophyList_[judge.ID * 3].imgID_));
										EventWindow prizeWindow = EventWindow.CreateEventWindow(-1, 2, LT("賞金<0>万円を入手", judgment[1]), "\n", -1, -1);
										prizeWindow.eventPayPrice_ = judgment[1];
										// Prize money is added to eventAfterAddMoney_ as well as
										// shown in the window, rather than going straight into
										// haveMoney.
										ap_.eventAfterAddMoney_ += judgment[1];
										ap_.subEvent.AddElement(prizeWindow);
										ap_.player.stateList[Player.STATE_EXP_STOCK] += awardExp;
										// Clearing trophy flag 0 shuts the contest path for this
										// publisher, so the grand prize can be won once.
										judge.getTrophyFlag_[0] = 0;
										ap_.player.openTrophy_[judge.ID * 3] = 0;
										int trophyId = judge.ID * 3;
										ap_.trophyList_[trophyId].getYear_ = ap_.player.stateList[Player.STATE_YEAR];
										ap_.trophyList_[trophyId].getMonth_ = ap_.player.stateList[Player.STATE_MONTH];
										ap_.trophyList_[trophyId].getDate_ = ap_.player.stateList[Player.STATE_DATE];
										ap_.trophyList_[trophyId].getCompany_ = judge.ID;
										ap_.subEvent.AddElement(EventWindow.CreateTrophy(-1, trophyId));
										Vector findList = new Vector();
										findList.AddElement(new int[]
										{
											ap_.trophyList_[trophyId].effectScr_
										});
										ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, findList));
										ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, awardExp, string.Empty));
									}
									if (award == 1)
									{
										EventWindow prizeWindow = EventWindow.CreateEventWindow(-1, 2, LT("賞金<0>万円を入手", judgment[1]), "\n", -1, -1);
										prizeWindow.eventPayPrice_ = judgment[1];
										ap_.eventAfterAddMoney_ += judgment[1];
										ap_.subEvent.AddElement(prizeWindow);
										ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, awardExp, string.Empty));
										ap_.player.stateList[Player.STATE_EXP_STOCK] += awardExp;
									}
									if (award == 2)
									{
										EventWindow prizeWindow = EventWindow.CreateEventWindow(-1, 2, LT("賞金<0>万円を入手", judgment[1]), "\n", -1, -1);
										prizeWindow.eventPayPrice_ = judgment[1];
										ap_.eventAfterAddMoney_ += judgment[1];
										ap_.subEvent.AddElement(prizeWindow);
										ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, awardExp, string.Empty));
										ap_.player.stateList[Player.STATE_EXP_STOCK] += awardExp;
									}
									// knownCount counts route publishers with nonzero confidence
									// after this award. One or fewer runs the first-contact events
									// 16 and 9, and more runs event 17.
									int knownCount = 0;
									for (int p = 0; p < ap_.publishData_[ap_.player.myRoad_].Length; p++)
									{
										if (ap_.publishData_[ap_.player.myRoad_][p].confidence_ != 0)
										{
											knownCount++;
										}
									}
									if (knownCount <= 1)
									{
										if (ap_.CheckExeEvent(16))
										{
											ap_.ExeFixedEvent(ap_.subEvent, 16, true, string.Empty, entry, judge);
										}
										if (ap_.CheckExeEvent(9))
										{
											ap_.ExeFixedEvent(9);
										}
									}
									else
									{
										ap_.ExeFixedEvent(ap_.subEvent, 17, true, string.Empty, entry, judge);
									}
									if (award == 0)
									{
										int[] stateTypes = new int[]
										{
											3,
											4
										};
										// The grand prize also grants state type 3 or 4, chosen at
										// random. It gathers lists from every route rank entry the
										// player has already reached.
										int stateType = stateTypes[CanvasEx.GetRandInt(this.gc_, stateTypes.Length)];
										Vector gainList = new Vector();
										for (int r = 0; r < ap_.rankData_.Length; r++)
										{
											if (ap_.rankData_[r].mode_ == ap_.player.myRoad_ && ap_.player.comicRank_ >= ap_.rankData_[r].rank_)
											{
												ap_.rankData_[r].GetList(gainList, stateType);
											}
										}
										int getType = -1;
										if (stateType == 3)
										{
											getType = 1;
										}
										if (stateType == 4)
										{
											getType = 2;
										}
										// The gain window is queued only when at least one item
										// was gathered.
										if (0 < gainList.Size())
										{
											ap_.subEvent.AddElement(EventWindow.CreateGetState(-1, getType, gainList));
										}
									}
									if (oldConfidence < judge.confidence_)
									{
										ap_.subEvent.AddElement(EventWindow.CreateConfidenceChange(-1, judge, 1));
									}
								}
								else
								{
									entry.comicState_ = 18;
									string[] failLine = new string[]
									{
										LT("この度は、<0>に投稿ありがとうございます。", judge.magazineName),
										LT("今回の選考では<0>先生の作品は…", ap_.player.GetFamilyName(true)),
										LT("残念ながら最終候補賞にも残りませんでした…。\n才能はあると思いますので頑張ってください。")
									};
									ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, judge.headID_, judge.bodyID_, judge.GetName(), failLine, string.Empty));
								}
								// Only one comic is judged per tick, and all later checks are
								// skipped.
								return true;
							}
							// Outside the contest, the comic is reviewed as a published read-one.
							// Grades 4, 3 and 2 map to reviews 0, 1 and 2, and any other grade to
							// the rejection at index 3.
							int reviewIndex = 0;
							string[] reviewLines = new string[]
							{
								LT("とてつもなく好評でしたよ！\n\nこの人気は、本物かもしれません。\nこちらが原稿料になります。"),
								LT("なかなかの評判でしたよ。\n\nファンが少しずつ着いてきていますね。\nこちらが原稿料になります。"),
								LT("そうですね。\nまぁまぁな評判でした。\n可もなく不可もなくといった所でしょうか。\nこちらが原稿料になります。"),
								LT("出来が良くないので、不採用となりました。\nもう少し知識を入れてほしかったですね…。\nそれでは失礼します。")
							};
							int reviewExp = 0;
							if (judgment[0] == 4)
							{
								reviewIndex = 0;
								reviewExp = 15;
							}
							else if (judgment[0] == 3)
							{
								reviewIndex = 1;
								reviewExp = 9;
							}
							else if (judgment[0] == 2)
							{
								reviewIndex = 2;
								reviewExp = 6;
							}
							else
							{
								reviewIndex = 3;
								reviewExp = 3;
							}
							string[] reportLine = new string[]
							{
								LT("この間は原稿をありがとうございました。\n先生は新人ではないので読切作品として掲載しました。"),
								LT("その結果…"),
								reviewLines[reviewIndex]
							};
							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, judge.headID_, judge.bodyID_, judge.GetName(), reportLine, string.Empty));
							// A rejection pays no fee. Experience is granted only on the first
							// paid review for this publisher (addExpFirstFlag_), so the 3
							// experience for a rejection is never granted.
							if (reviewIndex != 3)
							{
								EventWindow feeWindow = EventWindow.CreateEventWindow(-1, 2, LT("原稿料<0>万円を入手", judgment[1]), "\n", -1, -1);
								feeWindow.eventPayPrice_ = judgment[1];
								ap_.eventAfterAddMoney_ += judgment[1];
								ap_.subEvent.AddElement(feeWindow);
								if (judge.addExpFirstFlag_ == 1)
								{
									judge.addExpFirstFlag_ = 0;
									ap_.player.stateList[Player.STATE_EXP_STOCK] += reviewExp;
									ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, reviewExp, string.Empty));
								}
							}
							entry.comicState_ = 20;
							ap_.subEvent.AddElement(EventWindow.CreateEvaluation(-1, entry, judge, judgment[0]));
							return true;
						}
					}
				}
			}
			if (hour == 16)
			{
				if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
				{
					Comic serialComic = ap_.GetComic(ap_.player.serialIndex_);
					// A new volume goes on sale when sold volumes fall below serialNum_ / 7 with
					// integer division. Example: 14 chapters allow 2 volumes, and with 6 chapters
					// the limit is 0.
					if (serialComic.comicSaleNum_ < serialComic.serialNum_ / 7)
					{
						ap_.subEvent.AddElement(EventWindow.CreateSaleComic(-1, serialComic));
						// readingProduction_ and readingProductionType_ are set alongside queuing
						// the sale window.
						readingProduction_ = 600;
						readingProductionType_ = AppData.Random(2);
						return true;
					}
				}
			}
			if (hour == 18 && (ap_.player.createType_ == 2 || ap_.player.createType_ == 3))
			{
				Publisher serialPublisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
				// The item is used only when the deadline has passed and the knowledge state is 0
				// or less.
				if (serialPublisher.deadLine_ <= 0 && ap_.player.stateList[Player.STATE_KNOW] <= 0)
				{
					Vector roomObjects = ap_.GetRoomAllObj();
					RoomObject cookObject = null;
					for (int o = 0; o < roomObjects.Size(); o++)
					{
						RoomObject candidate = (RoomObject)roomObjects.ElementAt(o);
						// The cookObject test keeps the first matching room object. The break
						// inside only leaves the inner effect loop.
						if (candidate.item_ != null && cookObject == null)
						{
							foreach (int[] effect in ap_.dataList_[candidate.item_.effectNum_])
							{
								if (effect[0] == 8)
								{
									cookObject = candidate;
									break;
								}
							}
						}
					}
					if (cookObject != null)
					{
						ap_.ExeFixedEvent(42);
						ap_.subEvent.AddElement(EventWindow.CreateUseItem(-1, cookObject, 2));
					}
				}
			}
			if (hour == 19)
			{
				if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
				{
					Publisher serialPublisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
					Comic serialComic = ap_.GetComic(ap_.player.serialIndex_);
					// The discovery check runs only while the comic has at least 6 chapters left
					// before the publisher's maximum and its serial state is 0.
					if (serialComic.serialNum_ <= serialPublisher.maxSerialNum_ - 6 && serialComic.serialState_ == 0)
					{
						if (AppData.DEBUG_INFO)
						{
							Log.Info("盗作wait=" + ap_.plagiarismWait_, null);
						}
						bool discovered = false;
						// discovered is true only on the tick where the wait drops from a positive
						// value to 0 or below. After that the wait stays at 0, so each countdown
						// gives one roll against the threshold of 5.
						if (0 < ap_.plagiarismWait_)
						{
							ap_.plagiarismWait_--;
							if (ap_.plagiarismWait_ <= 0)
							{
								discovered = true;
							}
						}
						int randInt = CanvasEx.GetRandInt(this.gc_, 100);
						if (discovered && AppData.DEBUG_INFO)
						{
							Log.Info("発覚確率=" + randInt + "<=5", null);
						}
						if (discovered && randInt <= 5)
						{
							TalkData talkData = ap_.talkList_[109];
							string name = serialPublisher.GetName();
							int headID_ = serialPublisher.headID_;
							int bodyID_ = serialPublisher.bodyID_;
							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, headID_, bodyID_, name, talkData.talkList, string.Empty));
							// Setting serialState_ to 1 stops this check on later days.
							serialComic.serialState_ = 1;
						}
					}
				}
				else
				{
					// Leaving serialization clears the countdown, so a new serial starts again
					// from 0.
					ap_.plagiarismWait_ = 0;
				}
			}
			if (hour == 20)
			{
				// DeadLineExe(false) decides whether the deadline handling ends this tick.
				bool deadLineHit = DeadLineExe(false);
				if (deadLineHit)
				{
					return true;
				}
			}
			if (hour == 21)
			{
				int openCount = 0;
				int noRequestCount = 0;
				for (int p = 0; p < ap_.player.openCompany_.Length; p++)
				{
					// openCompany_ supplies the loop bound and is also used as an index into the
					// route's publisher array, so both must be the same length.
					if (ap_.player.openCompany_[p] == 0 && 0 < ap_.publishData_[ap_.player.myRoad_][p].confidence_)
					{
						openCount++;
						if (ap_.publishData_[ap_.player.myRoad_][p].noRequestModeFlag_ == 0)
						{
							noRequestCount++;
						}
					}
				}
				// The counter grows only on days when every open company with positive confidence
				// has its no-request flag at 0; any other day resets it.
				if (0 < openCount && 0 < noRequestCount && openCount == noRequestCount)
				{
					ap_.noRequestModeCount_++;
					if (AppData.DEBUG_INFO)
					{
						Log.Info("依頼来ないｶｳﾝﾄ" + (120 - ap_.noRequestModeCount_), null);
					}
					// The advice appears on the 121st such day in a row, because the test is
					// strictly greater than 120, and the counter then starts over.
					if (120 < ap_.noRequestModeCount_)
					{
						ap_.noRequestModeCount_ = 0;
						string[] adviceLine = new string[]
						{
							LT("<0>先生。\n ここのところ読切や連載の依頼が来ないですが…", ap_.player.GetFamilyName(true)),
							LT("出版社に作品を持ちこんでみてはいかがでしょうか。"),
							LT("親密度が向上すれば、また依頼をもらえると思いますよ。")
						};
						ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, 8, 5, LT("落合川ひつじ"), adviceLine, string.Empty));
						return true;
					}
				}
				else
				{
					ap_.noRequestModeCount_ = 0;
				}
			}
			if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
			{
				Comic serialComic = ap_.GetComic(ap_.player.serialIndex_);
				// saleRate_ is refreshed on every tick while serializing, even when no volume has
				// sold.
				saleRate_ = serialComic.comicSaleRate_;
				if (0 < serialComic.comicSaleNum_)
				{
					if (0 < serialComic.comicSaleRate_)
					{
						serialComic.comicSaleAllNum_ += serialComic.comicSaleRate_;
						if (ap_.player.netRank_.maxSaleNum_ < serialComic.comicSaleAllNum_)
						{
							ap_.player.netRank_.maxSaleNum_ = serialComic.comicSaleAllNum_;
							int workCount = 0;
							for (int c = 0; c < ap_.comicList_.Size(); c++)
							{
								Comic work = (Comic)ap_.comicList_.ElementAt(c);
								if (work.comicState_ == 12 || work.comicState_ == 13)
								{
									workCount++;
								}
							}
							// The sales-record popup needs more than one comic in state 12 or 13
							// and the comic's update flag still at 1, so it shows once per comic.
							if (1 < workCount && serialComic.comicMaxSaleUpdataFlag_ == 1)
							{
								ap_.player.maxSaleUpdataAnimCount_ = 500;
								serialComic.comicMaxSaleUpdataFlag_ = 0;
								ap_.popUpMessasge.AddElement(EventWindow.CreatePopUpMessage(-1, 8, 5, LT("コミックス売上新記録を達成しました。"), 0, 0));
							}
						}
						int average = 0;
						// The average covers every rank history entry except the last. The last
						// rank and this average are passed to CanvasEx.GetRand to get the daily
						// drop in the sale rate.
						for (int r = 0; r < serialComic.rankHistory.Size() - 1; r++)
						{
							average += ((int[])serialComic.rankHistory.ElementAt(r))[0];
						}
						average /= serialComic.rankHistory.Size() - 1;
						int lastRank = ((int[])serialComic.rankHistory.LastElement())[0];
						subRate_ = CanvasEx.GetRand(this.gc_, lastRank, average);
						serialComic.comicSaleRate_ -= subRate_;
						saleRate_ = serialComic.comicSaleRate_;
						// Income is the sale rate divided by 220 with integer division. Example: a
						// rate of 1000 pays 4, and a rate below 220 falls back to a one-in-four
						// chance of a small payment.
						if (0 < serialComic.comicSaleRate_ / 220)
						{
							ap_.player.haveMoney += serialComic.comicSaleRate_ / 220;
						}
						else if (CanvasEx.GetRandInt(this.gc_, 4) == 0)
						{
							ap_.player.haveMoney += CanvasEx.GetRand(this.gc_, 1, 2);
						}
					}
					else
					{
						// Once the sale rate has run out, total sales still grow by a little each
						// tick, with a one-in-twenty chance of money.
						serialComic.comicSaleAllNum_ += CanvasEx.GetRand(this.gc_, 1, 2);
						if (CanvasEx.GetRandInt(this.gc_, 20) == 0)
						{
							ap_.player.haveMoney += CanvasEx.GetRand(this.gc_, 1, 2);
						}
					}
				}
				CheckComicAchieve(serialComic);
			}
			// A negative comicSaleAchieveCount_ means idle. A running count clears the shown
			// achievement value when it reaches zero.
			if (comicSaleAchieveCount_ >= 0)
			{
				comicSaleAchieveCount_--;
				if (comicSaleAchieveCount_ <= 0)
				{
					comicSaleAchieveValue_ = -1L;
					comicSaleAchieveCount_ = -1;
				}
			}
			// No rule ended the tick early, so the caller gets false.
			return false;
		}

	}
}
