/*
 * Runs the outing screen of the event window as a state machine keyed on winExeNum_, advancing one
 * step per call. State 0 picks a destination and checks money and stamina, state 1 runs the clock
 * while away and rolls for finds, state 2 animates and applies a find, state 3 either resumes the
 * outing or offers to go home, and state 4 queues discovery events and returns true. When
 * highSpeed is set, only state 1 runs. Dialogs, focus, animation counters and the goOut fields are
 * shared across calls, so each state relies on values left by the one before.
 */
using System;
namespace resource
{
	using Vector = java.util.Vector;

	using GoOutData = script.GoOutData;
	using ComicData = script.ComicData;

	using Human = objects.Human;
	using RoomObject = objects.RoomObject;

	using AppData = main.AppData;

	using CanvasEx = mySystem.ui.CanvasEx;

	using BririlinText = system.KairoText;

	public partial class EventWindow
	{
		/// <summary>外出の進捗処理(外出後の帰宅時間呼び出し用)</summary>
		/// <returns>外出終わったならtrue</returns>
		private bool ProGoOutHome(bool highSpeed)
		{
			// State 0 is the destination menu. It is skipped during high speed.
			if (winExeNum_ == 0 && !highSpeed)
			{
				// 自身のﾀﾞｲｱﾛｸﾞが存在しているなら進捗させる
				bool dialogFlag = false;
				// A dialog that finishes with pushState 0 sets dialogFlag, which the Enter check
				// below treats like a key press. This lets a yes answer to the knowledge question
				// carry straight on to departure.
				if (dialog_ != null && dialog_.Process())
				{
					// 何があってるか把握しておく (0:終了　1:中断)
					if (dialog_.dialogPushState == 0)
					{
						dialogFlag = true;
					}
					else
					{
						dialogFlag = false;
					}

					// 終了したなら消しておく
					dialog_ = null;
				}

				// ボタンの設定
				gc_.SetSoftLabel("", BririlinText.LT("戻る"));

				// 戻る
				if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT2))
				{
					// Leaving through the soft key goes to state 4, which finishes the window
					// without starting an outing.
					winExeNum_ = 4;
					return false;
				}

				// ﾌｫｰｶｽの進捗
				int maxNum = 4;
				bool leftPush = CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_UP);
				bool rightPush = CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_DOWN);
				// The focus is clamped to the list size, and the list scrolls with four visible
				// rows. The up and down keys drive the scroll even though the locals are named
				// leftPush and rightPush.
				winFocus_[0] = FocusPro(winFocus_[0], goOutList_.Size(), 0);
				ScrollPro(winFocus_[0], goOutList_.Size(), maxNum, leftPush, rightPush);

				GoOutData nowGoOut = (GoOutData)goOutList_.ElementAt(winFocus_[0]);
				// The focused entry's counter rises once per call, and after 11 calls (past 10)
				// the place is flagged as seen. Any other entry that has started counting is reset
				// to 1, so it must be focused again to reach the threshold.
				for (int i = 0; i < goOutNewWait_.Length; i++)
				{
					if (i == nowGoOut.ID)
					{
						goOutNewWait_[nowGoOut.ID]++;
						if (10 < goOutNewWait_[nowGoOut.ID])
						{
							ap_.goOutFirstFlag_[nowGoOut.ID] = 1;
						}
					}
					else if (0 < goOutNewWait_[i])
					{
						goOutNewWait_[i] = 1;
					}
				}


				// 知識が最大の時は問いかけをする
				bool knowMaxFlag = ap_.player.stateList[Player.STATE_KNOW] >= ap_.player.stateList[Player.STATE_KNOW_MAX];



				// 待ち合わせ
				if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) || dialogFlag)
				{
					// 知識が最大の時は問いかけをするが、前の処理で問答無用に進む　ないときは終了する
					if (knowMaxFlag && dialog_ == null && !dialogFlag)
					{
						// With knowledge at maximum, the first Enter only opens a yes/no dialog
						// and returns. A yes answer comes back through dialogFlag on a later call
						// and skips this question.
						dialog_ = CreateDialogWindow(-1, BririlinText.LT("知識が最大です。出かけますか?"), 1);
						return false;
					}

					// 選択中のですとする
					GoOutData goData = (GoOutData)goOutList_.ElementAt(winFocus_[0]);

					// 外出場所を必ず見つけている状態にする
					ap_.goOutFirstFlag_[goData.ID] = 1;

					// 家賃チェック
					if (ap_.player.haveMoney - goData.cost_ < 0 && goData.ID != 0)
					{
						// ID 0 is exempt from the money check. For example, cost 500 with 300 held
						// shows the warning. Inserting at index 0 puts the message ahead of other
						// queued sub-events.
						refreshBackImgFlag_ = true;
						ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, BririlinText.LT("お金が足りません"), 0), 0);
					}
					// 体力チェック
					else if (ap_.player.physicalPoint_ / 10 <= goData.costTime_)
					{
						// Stamina is held in tenths of an hour and must exceed the time cost. For
						// example, 45 points gives 4, so a 4-hour outing is refused.
						refreshBackImgFlag_ = true;
						ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, BririlinText.LT("体力が足りません"), 0), 0);
					}
					else
					{
						// ｷｬﾗの移動状態を移動なしにしておく
						for (int i = 0; i < ap_.human_.Size(); i++)
						{
							// Clearing every character's movement before departure keeps them from
							// moving while the player is away.
							Human hum = (Human)ap_.human_.ElementAt(i);
							hum.MoveStateInit();
						}

						ap_.curLockHumanIndex_ = int.MinValue;
						ap_.cameraMode_ = 0;
						ap_.player.actionState[2] = 0;

						// 外出した回数を増やしておく
						goData.playNum++;

						// お金を減らす
						ap_.player.haveMoney -= goData.cost_;

						// 時間を進める
						int endTime = goData.costTime_;

						// 駐車場チェック
						goOutHaveCarFlag_ = false;
						// Every parking object found halves endTime with integer division, so two
						// matches turn 5 into 1. The raw name and the localized name are both
						// compared.
						Vector vec = ap_.GetRoomAllObj();
						for (int i = 0; i < vec.Size(); i++)
						{
							RoomObject ro_ = (RoomObject)vec.ElementAt(i);
							// 家具であるか判断する
							if (ro_.defType == 4)
							{
								// 駐車場と設置してるか
								if (ap_.objData_[ro_.defType][ro_.objType_].name.Equals("駐車場") || ap_.objData_[ro_.defType][ro_.objType_].name.Equals(BririlinText.LT("駐車場")))
								{
									endTime /= 2;
									goOutHaveCarFlag_ = true;
								}
							}
						}

						// 分を指定する
						goOutAllMinute_ = endTime * Player.TimeHourWidth + (Player.TimeHourWidth - ap_.player.stateList[Player.STATE_MINUTE]) + endTime;
						// The total minutes are the hours times TimeHourWidth, plus what is left
						// of the current hour, plus endTime. If the width were 60, with endTime 2
						// and minute 15, this gives 120 + 45 + 2 = 167. goOutNowMinute_ counts
						// down from this total by one each call in state 1.
						goOutNowMinute_ = goOutAllMinute_;

						// 外出に入る
						goOutExeFlag_ = true;
						goOutTime_ = endTime;
						// goOutTime_ holds the remaining hours. State 1 decrements it as the
						// player clock advances.
						winExeNum_ = 1;
					}

				}
			}
			else if (winExeNum_ == 1)
			{
				// The dialog here is the early-return question. A yes answer zeroes the remaining
				// time and enters the result animation with the current goOutExe values, so state
				// 3 then sees no time left and offers to go home.
				if (dialog_ != null)
				{
					// 進捗処理
					if (dialog_.Process())
					{
						// 終了したなら

						// 外出に行くならはい
						if (dialog_.dialogPushState == 0)
						{
							goOutTime_ = 0;
							goOutExeEventFlag_ = true;
							goOutExeFlag_ = true;

							// 情報の初期化
							goOutAnimCount_.SetInterval(2);
							goOutAnimPos_[0] = -16;
							goOutAnimPos_[1] = -32;

							goOutAnimStep_ = 0;
							goOutAnimCount_.Reset();

							ap_.player.forwardClockFlag = false;


							// ﾌｫｰｶｽの処理する番号を移動する
							winFocus_[1] = 0;

							winExeNum_ = 2;
							return true;
						}
						// 消しておく
						dialog_ = null;
					}
					// While the dialog is open, the clock is not advanced.
					return false;
				}
				// ボタンの設定
				gc_.SetSoftLabel("", "");

				// 進捗処理
				ap_.player.forwardClockFlag = true;
				// The hours the player clock reports for this call are subtracted, and the result
				// is clamped at 0 just below.
				goOutTime_ -= ap_.player.GetForwardHour();

				goOutNowMinute_--;


				if (goOutTime_ < 0)
				{
					goOutTime_ = 0;
				}
				// Hourly effects run only on calls where the clock crossed an hour. Each such hour
				// costs 10 stamina points, clamped at 0.
				if (ap_.player.GetForwardHour() != 0)
				{
					// 時間イベント
					GoOutData goData = (GoOutData)goOutList_.ElementAt(winFocus_[0]);

					// 体力を消滅させる
					ap_.player.physicalPoint_ -= 10;
					if (ap_.player.physicalPoint_ < 0)
					{
						ap_.player.physicalPoint_ = 0;
					}

					// 体力0で倒れた
					if (ap_.player.actionState[3] == 0)
					{
						// If actionState[3] is 0 after the stamina drain, the outing ends through
						// state 4.
						winExeNum_ = 4;
						return false;
					}


					// 一時間ごとをすぎたなら通知する
					if (goOutTime_ % 2 == 0 || goOutHaveCarFlag_)
					{
						// 乱数による発見
						if (CanvasEx.GetRandInt(gc_, 100) <= goData.exeRatio_ || goOutTime_ <= 0)
						{
							// 採用した会場、素材のｲﾍﾞﾝﾄをおこすための番号
							int selective = 0;

							// 対象が見つかる、または素材が失敗したなら選びなおし
							for (int i = 0; i < 300; i++)
							{
								// A find is rolled only on even remaining hours, or on every hour
								// when a parking lot is owned. It succeeds against exeRatio_, or
								// always once time has run out. Each effectScr_ row holds a
								// chance, a type, a point range, and for types 3 and 4 a stage or
								// theme index. Up to 300 random rows are tried.
								int useIndex = main.AppData.Random(goData.effectScr_.Length);

								// 書類、原稿の場合は見つかっている場合のみ成功とする
								if (goData.effectScr_[useIndex][1] == 3)
								{
									// Stage and theme rows are retried unless that target already
									// has a nonzero createNum.
									if (ap_.comStage_[goData.effectScr_[useIndex][4]].createNum == 0)
									{
										continue;
									}
								}
								else if (goData.effectScr_[useIndex][1] == 4)
								{
									if (ap_.comTheme_[goData.effectScr_[useIndex][4]].createNum == 0)
									{
										continue;
									}
								}

								// A row is kept only if its own chance roll passes as well.
								if (CanvasEx.GetRandInt(gc_, 100) <= goData.effectScr_[useIndex][0])
								{
									// 対象が見つかったのでﾙｰﾌﾟを抜ける
									selective = useIndex;
									break;
								}
							}
							// If all 300 tries fail, selective stays 0, so the first row is used.
							goOutExeStr_ = goData.effectName_[selective];
							goOutExeType_ = goData.effectScr_[selective][1];
							// The gained or lost amount is drawn between columns 2 and 3 of the
							// chosen row.
							goOutExePoint_ = AppData.Random(goData.effectScr_[selective][2], goData.effectScr_[selective][3]);
							if (goOutExeType_ == 3 || goOutExeType_ == 4)
							{
								goOutExeTypeId_ = goData.effectScr_[selective][4];
							}
							else
							{
								goOutExeTypeId_ = 0;
							}

							// 機器による値の増減
							bool videoFlag = false;
							bool digitalFlag = false;
							// Equipment objects (defType 2) are scanned for the two cameras,
							// matching by raw or localized name.
							Vector vec = ap_.GetRoomAllObj();
							for (int i = 0; i < vec.Size(); i++)
							{
								RoomObject ro_ = (RoomObject)vec.ElementAt(i);
								if (ro_.defType == 2)
								{
									// ﾋﾞﾃﾞｵｶﾒﾗ
									if (ap_.objData_[ro_.defType][ro_.objType_].name.Equals("ﾋﾞﾃﾞｵｶﾒﾗ") || ap_.objData_[ro_.defType][ro_.objType_].name.Equals(BririlinText.LT("ﾋﾞﾃﾞｵｶﾒﾗ")))
									{
										videoFlag = true;
									}
									// ﾃﾞｼﾞﾀﾙｶﾒﾗ
									if (ap_.objData_[ro_.defType][ro_.objType_].name.Equals("ﾃﾞｼﾞﾀﾙｶﾒﾗ") || ap_.objData_[ro_.defType][ro_.objType_].name.Equals(BririlinText.LT("ﾃﾞｼﾞﾀﾙｶﾒﾗ")))
									{
										digitalFlag = true;
									}
								}
							}
							// ﾌﾟﾗｽ成功のみ
							if (0 < goOutExePoint_)
							{
								// The boosts apply only to gains and stack in order. For example,
								// 10 becomes 12 with the digital camera, then 16 with the video
								// camera (168/10).
								if (digitalFlag)
								{
									goOutExePoint_ = goOutExePoint_ * 12 / 10;
								}
								if (videoFlag)
								{
									goOutExePoint_ = goOutExePoint_ * 14 / 10;
								}
							}

							// A money find is reduced to 1 when the player already holds 1000 or
							// more.
							if (goOutExeType_ == 0 && 1000 <= ap_.player.haveMoney)
							{
								goOutExePoint_ = 1;
							}

							goOutExeEventFlag_ = true;
							goOutExeFlag_ = true;

							// 情報の初期化
							goOutAnimCount_.SetInterval(2);
							goOutAnimPos_[0] = -16;
							goOutAnimPos_[1] = -32;

							goOutAnimStep_ = 0;
							goOutAnimCount_.Reset();

							ap_.player.forwardClockFlag = false;

							// ﾌｫｰｶｽの処理する番号を移動する
							winFocus_[1] = 0;

							// The clock is stopped and the result animation in state 2 begins.
							winExeNum_ = 2;
						}
					}
				}
				else
				{
					// 終了問いかけ
					if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER))
					{
						dialog_ = CreateDialogWindow(-1, BririlinText.LT("途中ですが帰宅しますか?"), 1);
						ap_.player.forwardClockFlag = false;
					}
				}
			}
			else if (winExeNum_ == 2 && !highSpeed)
			{
				// 行動のｱﾆﾒｰｼｮﾝ
				if (goOutAnimStep_ == 0)
				{
					// 相手が表示めいっぱい下に来る待ち
					goOutAnimCount_.BlinkCount();
					// Step 0 waits for seven blink passes with interval 2.
					if (goOutAnimCount_.GetPassCount() >= 7)
					{
						goOutAnimCount_.Reset();
						goOutAnimStep_++;
					}
				}
				if (goOutAnimStep_ == 1)
				{
					// 全体を上げる
					int total = 0;
					// Step 1 slides every position entry up by 2 until it clamps at 0. Starting
					// from -32, this takes 16 calls, and the step ends when the entries sum to 0.
					for (int i = 0; i < goOutAnimPos_.Length; i++)
					{
						goOutAnimPos_[i] += 2;
						if (goOutAnimPos_[i] > 0)
						{
							goOutAnimPos_[i] = 0;
						}
						total += goOutAnimPos_[i];
					}

					// 全て0になったら進
					if (total == 0)
					{
						if (goOutExePoint_ > 0)
						{
							// The sign of the result decides whether the number slides in from
							// above or from below.
							goOutAnimPos_[2] = 20;	// 増減値を上から
						}
						else
						{
							goOutAnimPos_[2] = -20;	// 増減値を下から
						}

						goOutAnimStep_++;
						goOutAnimCount_.SetInterval(2);
						goOutAnimCount_.SetFlag(false);

						// The wait is decremented until it drops below 0, which takes six calls.
						goOutAnimWait_ = 5;	// ちょい待たせる
					}
				}
				if (goOutAnimStep_ == 2)
				{
					// 一クッション待たしてから処理
					goOutAnimWait_--;
					if (goOutAnimWait_ < 0)
					{
						// 像を点滅させる
						goOutAnimCount_.BlinkCount();
						if (goOutAnimCount_.GetPassCount() >= 7)
						{
							// 結果処理
							if (goOutExeType_ == 0)
							{
								// Money finds also add to goOutExeAllMoney_, which keeps a running
								// total across finds.
								ap_.player.haveMoney += goOutExePoint_;
								goOutExeAllMoney_ += goOutExePoint_;
							}
							if (goOutExeType_ == 1)
							{
								// Stamina finds are scaled by 10 and clamped between 0 and
								// total[0] * 10.
								ap_.player.physicalPoint_ += goOutExePoint_ * 10;

								int[] total = ap_.player.GetTotalParam();

								// 0を下回ったら0にする
								if (ap_.player.physicalPoint_ < 0)
								{
									ap_.player.physicalPoint_ = 0;
								}
								// 体力が持久力を超えたら修正する
								if ((total[0]) * 10 < ap_.player.physicalPoint_)
								{
									ap_.player.physicalPoint_ = (total[0]) * 10;
								}
							}
							if (goOutExeType_ == 2)
							{
								ap_.AddKnowPoint(goOutExePoint_);
							}
							if (goOutExeType_ == 3)
							{
								// The old count is saved for display before the find is added.
								goOutExeDispOldPoint_ = ap_.comStage_[goOutExeTypeId_].createNum;
								ap_.comStage_[goOutExeTypeId_].createNum += goOutExePoint_;
								// Levels rise when the count reaches LvUpTable[Lv], and the count
								// then resets to 0, discarding any excess. For example, Lv 1 with
								// a table value of 10, count 8, and a gain of 5 gives Lv 2 with
								// count 0. No level-up happens once Lv reaches the end of the
								// table.
								if (ap_.comStage_[goOutExeTypeId_].Lv < ComicData.LvUpTable.Length && ComicData.LvUpTable[ap_.comStage_[goOutExeTypeId_].Lv] <= ap_.comStage_[goOutExeTypeId_].createNum)
								{
									ap_.comStage_[goOutExeTypeId_].Lv++;
									ap_.comStage_[goOutExeTypeId_].createNum = 0;
								}
							}
							if (goOutExeType_ == 4)
							{
								goOutExeDispOldPoint_ = ap_.comTheme_[goOutExeTypeId_].createNum;
								ap_.comTheme_[goOutExeTypeId_].createNum += goOutExePoint_;
								if (ap_.comTheme_[goOutExeTypeId_].Lv < ComicData.LvUpTable.Length && ComicData.LvUpTable[ap_.comTheme_[goOutExeTypeId_].Lv] <= ap_.comTheme_[goOutExeTypeId_].createNum)
								{
									ap_.comTheme_[goOutExeTypeId_].Lv++;
									ap_.comTheme_[goOutExeTypeId_].createNum = 0;
								}
							}

							// 音を鳴らす
							ap_.sndMana_.PlaySe(7);

							goOutAnimCount_.Reset();
							goOutAnimStep_++;
						}
					}
				}
				if (goOutAnimStep_ == 3)
				{
					// 増減値を片付ける
					if (goOutAnimPos_[2] != 0)
					{
						// Step 3 slides the number back to 0 in steps of 2, then holds it. Stage
						// and theme finds hold for more than 5 passes; the others for more than 2.
						if (goOutAnimPos_[2] > 0)
						{
							goOutAnimPos_[2] -= 2;
							if (goOutAnimPos_[2] < 0)
							{
								goOutAnimPos_[2] = 0;
							}
						}
						else
						{
							goOutAnimPos_[2] += 2;
							if (goOutAnimPos_[2] > 0)
							{
								goOutAnimPos_[2] = 0;
							}
						}
					}
					else
					{
						goOutAnimCount_.Count();

						// 素材獲得の時間
						int flashTime = (goOutExeType_ == 3 || goOutExeType_ == 4) ? 5 : 2;

						if (goOutAnimCount_.GetPassCount() > flashTime)
						{
							winExeNum_ = 3;
						}
					}
				}
			}
			else if (winExeNum_ == 3 && !highSpeed)
			{
				// 宅までの時間がすくなければ終了
				if (goOutTime_ <= 0)
				{
					// With no time left, Enter or the soft key returns to the destination menu in
					// state 0.
					gc_.SetSoftLabel("", BririlinText.LT("帰宅"));
					if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT2))
					{
						winExeNum_ = 0;
					}
					if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER))
					{
						winExeNum_ = 0;
					}
				}
				else
				{
					// Otherwise the event flag is cleared and the outing resumes in state 1.
					goOutExeEventFlag_ = false;
					gc_.SetSoftLabel("", "");
					winExeNum_ = 1;
				}
			}
			else if (winExeNum_ == 4 && !highSpeed)
			{
				// The characters are given staggered wait times of i * 5 so they start moving
				// again one after another.
				if (goOutExeFlag_)
				{
					// ｷｬﾗの移動情報を即時反映する
					for (int i = 0; i < ap_.human_.Size(); i++)
					{
						Human hum = (Human)ap_.human_.ElementAt(i);
						hum.moveWait_ = i * 5;	// 即時反映
					}

					// 発見数の配列
					Vector findNum = new Vector();
					// Every destination's eventScr_ rows are checked, not just the one visited.
					// Each row whose required play count has been reached adds its second value to
					// findNum, and rows shorter than two are ignored.
					for (int k = 0; k < ap_.goOutData_.Length; k++)
					{
						GoOutData goData = ap_.goOutData_[k];
						for (int j = 0; j < goData.eventScr_.Length; j++)
						{
							int[] sc = goData.eventScr_[j];
							if (sc.Length > 1)
							{
								if (sc[0] <= goData.playNum)
								{
									findNum.AddElement(new int[] { sc[1] });
								}
							}
						}
					}

					// 発見数から登場人物の発見処理
					if (findNum.Size() > 0)
					{
						ap_.subEvent.AddElement(CreateNewFind(-1, findNum));
					}
				}
				// Any place whose seen counter started during the menu is marked as found on exit.
				for (int i = 0; i < goOutNewWait_.Length; i++)
				{
					if (0 < goOutNewWait_[i])
					{
						ap_.goOutFirstFlag_[i] = 1;
					}
				}


				return true;
			}
			return false;
		}
	}
}
