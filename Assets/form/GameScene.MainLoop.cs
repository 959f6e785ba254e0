/*
 * Runs one frame of the main office scene and returns the scene number from GetMyNum. Event
 * windows queued in ap_.subEvent come first: the front one is processed and, while any are queued,
 * nothing else runs that frame. Otherwise, in the normal state the frame updates music, moon,
 * clock animation and cursor hit tests, then handles input when no work window is open. It then
 * advances the simulation one or more steps per frame and copies totals into the player's net
 * ranking. mainErrLine_ is raised as each stage is reached, so the catch block can log how far the
 * frame got.
 */
using System;
using java.lang;
using java.util;
using main;
using bririlin.common.cfg;
using bririlin.unity.util;
using script;
using resource;
using mySystem.ui;
using mySystem.lib.geom;
using mySystem.lib.counter;
using objects;

namespace form
{
	public partial class GameScene : MyFormBase
	{
		public int Main(int count)
		{
			try {
				// Reset each frame so a logged value always refers to the current frame.
				mainErrLine_ = 0;
				// Debug key opens a debug window (type 11) at the front of the queue, but only if
				// none is already queued, so holding the key cannot stack copies.
				if(AppData.DEBUG_INFO && CanvasEx.GetKeyD(gc_, 1024)) {
					bool openDebugWindow = false;
					if(ap_.subEvent.Size() == 0) {
						openDebugWindow = true;
					} else {
						int debugWindowCount = 0;
						for(int i = 0; i < ap_.subEvent.Size(); i++) {
							EventWindow eventWindow = (EventWindow) ap_.subEvent.ElementAt(i);
							if(eventWindow.GetWindowType() == 11) {
								debugWindowCount++;
							}
						}
						openDebugWindow = (debugWindowCount == 0);
					}
					if(openDebugWindow) {
						ap_.subEvent.InsertElementAt(EventWindow.CreateDebugWindow(-1), 0);
					}
				}
				mainErrLine_ = 1;
				// Only the front event runs per frame, and returning here freezes the rest of the
				// scene until the queue is empty.
				if(0 < ap_.subEvent.Size()) {
					EventWindow topEvent = (EventWindow) ap_.subEvent.ElementAt(0);
					bool finished = topEvent.Process();
					if(finished) {
						// Each positive entry in the finished event's problemNewWait_ marks the
						// problem at the same index as new in problemFirstFlag_.
						if(topEvent.problemNewWait_ != null) {
							for(int j = 0; j < topEvent.problemNewWait_.Length; j++) {
								if(0 < topEvent.problemNewWait_[j]) {
									ap_.problemFirstFlag_[j] = 1;
								}
							}
						}
						// -1 means the event leaves the scene state alone; any other value
						// switches proState_, e.g. 1 starts the ProQualityUp branch below.
						if(topEvent.afterExeNum != -1) {
							proState_ = topEvent.afterExeNum;
						}
						refreshFlag_ = true;
						ap_.subEvent.RemoveElement(topEvent);
					}
					return GetMyNum();
				}
				if(AppData.DEBUG_INFO && 0L < ap_.eventAfterAddMoney_) {
					Log.Info("eventAfterAddMoney=" + ap_.eventAfterAddMoney_, null);
				}
				// Money earned during events is added only once the queue has drained, then zeroed
				// so it is applied exactly once.
				ap_.player.haveMoney += ap_.eventAfterAddMoney_;
				ap_.eventAfterAddMoney_ = 0L;
				mainErrLine_ = 2;
				// While walk-point debug mode is on, it replaces the whole frame until
				// ProAdjustWalkPoint reports it is finished.
				if(AppData.DEBUG_INFO && debugWalkPointMode) {
					if(ProAdjustWalkPoint()) {
						debugWalkPointMode = false;
					}
					return GetMyNum();
				} else {
					if(AppData.DEBUG_INFO && CanvasEx.GetKeyD(gc_, 64)) {
						if(debugWalkPointMode) {
							debugWalkPointMode = false;
						} else {
							debugWalkPointMode = true;
						}
					}
					mainErrLine_ = 3;
					// State 0 is normal play; state 1 runs ProQualityUp each frame until it
					// returns true.
					if(proState_ == 0) {
						mainErrLine_ = 4;
						// Music 1 plays only when there is an active request whose state is 2;
						// every other case, including no request (int.MinValue), plays music 2.
						if(ap_.player.requestIndex_ != int.MinValue && ap_.player.requestState_[ap_.player.requestIndex_] != 0) {
							if(ap_.player.requestState_[ap_.player.requestIndex_] == 2) {
								ap_.sndMana_.PlayBgm(1, true);
							} else {
								ap_.sndMana_.PlayBgm(2, true);
							}
						} else {
							ap_.sndMana_.PlayBgm(2, true);
						}
						mainErrLine_ = 5;
						if(ap_.player.stateList[Player.STATE_ROOM_LV] == 2) {
							if(ap_.player.createType_ == 2 || ap_.player.createType_ == 3) {
								Publisher publisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
								Comic comic = ap_.GetComic(ap_.player.serialIndex_);
								// addRoomFlag_ makes this a one-shot per publisher. The fixed
								// event number is offset by the room-add count, e.g. count 1 runs
								// event 25.
								if(publisher.addRoomFlag_ == 0) {
									publisher.addRoomFlag_ = 1;
									ap_.ExeFixedEvent(ap_.subEvent, 24 + ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT], true, string.Empty, comic, publisher);
								}
							}
						}
						mainErrLine_ = 6;
						int hour = ap_.player.stateList[Player.STATE_HOUR];
						// Positions are fixed point with 4096 units per pixel. At night (0-5 or
						// from 18) the moon eases up toward 110592 by a sixth of the gap each
						// frame. By day it eases toward -204800 by a twelfth. Example: y = 0 at
						// night moves by 110592 / 6 = 18432.
						if((0 <= hour && hour <= 5) || 18 <= hour) {
							int moonDiffUp = 110592 - moonPos_.y;
							// Integer division truncates toward zero, so this snaps once the gap
							// is under one pixel (|diff| < 4096), ending the easing.
							if(java.lang.JMath.Abs(moonDiffUp / 4096) < 1) {
								moonPos_.y = 110592;
							} else {
								moonPos_.y += moonDiffUp / 6;
							}
						} else {
							int moonDiffDown = -204800 - moonPos_.y;
							if(java.lang.JMath.Abs(moonDiffDown / 4096) < 1) {
								moonPos_.y = -204800;
							} else {
								moonPos_.y += moonDiffDown / 12;
							}
						}
						mainErrLine_ = 7;
						// A new day or month restarts the clock animation counter. A new month
						// also starts the month-flip animation, which monthMoveFlag_ keeps alive
						// until the counter has passed TJump.Length frames.
						if(oldDate_ != ap_.player.stateList[Player.STATE_DATE]) {
							oldDate_ = ap_.player.stateList[Player.STATE_DATE];
							clockMoveCount_.Reset();
						}
						if(oldMonth_ != ap_.player.stateList[Player.STATE_MONTH]) {
							oldMonth_ = ap_.player.stateList[Player.STATE_MONTH];
							clockMoveCount_.Reset();
							monthMoveFlag_ = true;
						}
						if(monthMoveFlag_ && TJump.Length <= clockMoveCount_.GetPassCount()) {
							monthMoveFlag_ = false;
						}
						clockMoveCount_.Count();
						mainErrLine_ = 8;
						mainErrLine_ = 9;
						// Hit tests are redone from scratch every frame. The loop does not break,
						// so with overlapping objects the last one in the list wins.
						selectObject_ = null;
						selectDesk_ = null;
						Vector roomObjects = ap_.GetRoomAllObj();
						for(int k = 0; k < roomObjects.Size(); k++) {
							RoomObject roomObject = (RoomObject) roomObjects.ElementAt(k);
							// defType 2 and 4 are selectable objects (they lead to select-command
							// windows below), and defType 0 is a desk.
							if(roomObject.defType == 2 || roomObject.defType == 4) {
								if(roomObject.HitCheck(ap_.mainCurPos_.x / 4096, ap_.mainCurPos_.y / 4096)) {
									selectObject_ = roomObject;
								}
							} else {
								if(roomObject.defType == 0) {
									if(roomObject.HitCheck(ap_.mainCurPos_.x / 4096, ap_.mainCurPos_.y / 4096)) {
										selectDesk_ = roomObject;
									}
								}
							}
						}
						mainErrLine_ = 10;
						// Input is read only while no work window is open; the simulation loop
						// further down still runs either way.
						if(ap_.workWindow_ == null) {
							// Counts the sale-update animation down one per frame, clamped at
							// zero.
							ap_.player.maxSaleUpdataAnimCount_--;
							if(ap_.player.maxSaleUpdataAnimCount_ < 0) {
								ap_.player.maxSaleUpdataAnimCount_ = 0;
							}
							ap_.player.actionState[2] = 1;
							gc_.SetSoftLabel(LT("ｾｰﾌﾞ"), LT("ﾒﾆｭｰ"), null, null);
							if(CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT2)) {
								Vector menuItems = new Vector();
								menuItems.AddElement(EventWindow.menuCreate);
								menuItems.AddElement(EventWindow.menuGoingOut);
								menuItems.AddElement(EventWindow.menuProblem);
								// The assistant entry is offered only if some room cell has
								// attribute 4. The ENTER handler below builds the same list, so
								// the two must be kept in step.
								bool hasAssistantRoom = false;
								for(int l = 0; l < ap_.room_.Length; l++) {
									for(int m = 0; m < ap_.room_[l].Length; m++) {
										if(ap_.room_[l][m].attribute_ == 4) {
											hasAssistantRoom = true;
										}
									}
								}
								if(hasAssistantRoom) {
									menuItems.AddElement(EventWindow.menuAssistant);
								}
								menuItems.AddElement(EventWindow.menuInfo);
								menuItems.AddElement(EventWindow.menuSystem);
								ap_.subEvent.AddElement(EventWindow.CreateMainMenu(-1, menuItems));
								return GetMyNum();
							} else {
								if(CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT1)) {
									ap_.subEvent.AddElement(EventWindow.CreateSystemMenuWindow(-1, 0));
									return GetMyNum();
								}
								mainErrLine_ = 11;
								// Cycles 0 to 39 and wraps.
								arrowMoveCount2_ = (arrowMoveCount2_ + 1) % 40;
								bool cursorMoved = CursorPro();
								// At room level 0 cursor movement is ignored for camera purposes.
								if(ap_.player.stateList[Player.STATE_ROOM_LV] == 0) {
									cursorMoved = false;
								}
								// Moving the cursor drops back to free camera and clears any lock.
								// A human under the cursor is locked again only when
								// actionState[3] and [2] are 1, it is not in action state 4 and it
								// is not waiting; the last match wins.
								if(cursorMoved) {
									ap_.cameraMode_ = 0;
									ap_.subCurPos_.SetPos(int.MinValue, int.MinValue);
									ap_.curLockHumanIndex_ = int.MinValue;
									for(int n = 0; n < ap_.human_.Size(); n++) {
										Human human = (Human) ap_.human_.ElementAt(n);
										if(ap_.player.actionState[3] == 1 && ap_.player.actionState[2] == 1 && human.actionState != 4 && human.moveWait_ <= 0 && human.HitCheck(ap_.mainCurPos_.x / 4096, ap_.mainCurPos_.y / 4096)) {
											ap_.subCurPos_.Copy(human.GetPos());
											ap_.curLockHumanIndex_ = n;
										}
									}
								} else {
									// In free camera a hovered human takes the lock. With none
									// hovered, the existing lock is kept and subCurPos_ follows
									// that human.
									if(ap_.cameraMode_ == 0) {
										int hitIndex = int.MinValue;
										for(int humanNo = 0; humanNo < ap_.human_.Size(); humanNo++) {
											Human human2 = (Human) ap_.human_.ElementAt(humanNo);
											if(human2.moveWait_ <= 0 && human2.HitCheck(ap_.mainCurPos_.x / 4096, ap_.mainCurPos_.y / 4096)) {
												ap_.subCurPos_.Copy(human2.GetPos());
												hitIndex = humanNo;
											}
										}
										if(hitIndex != int.MinValue) {
											ap_.curLockHumanIndex_ = hitIndex;
											Human human3 = (Human) ap_.human_.ElementAt(hitIndex);
											ap_.subCurPos_.Copy(human3.GetPos());
										} else {
											if(ap_.curLockHumanIndex_ != int.MinValue) {
												Human human4 = (Human) ap_.human_.ElementAt(ap_.curLockHumanIndex_);
												ap_.subCurPos_.Copy(human4.GetPos());
											}
										}
									}
									// In follow mode both cursors track the locked human, so the
									// view moves with them.
									if(ap_.cameraMode_ == 1) {
										Human human5 = (Human) ap_.human_.ElementAt(ap_.curLockHumanIndex_);
										ap_.subCurPos_.Copy(human5.GetPos());
										ap_.mainCurPos_.Copy(ap_.subCurPos_);
									}
								}
								mainErrLine_ = 12;
								// Steps the lock to the next human, wrapping with %. From no lock,
								// (int.MinValue + 1) % n is zero or negative, so the clamp starts
								// at human 0.
								if(ap_.player.stateList[Player.STATE_ROOM_LV] != 0 && CanvasEx.GetKeyD(gc_, 1)) {
									ap_.cameraMode_ = 1;
									ap_.curLockHumanIndex_ = (ap_.curLockHumanIndex_ + 1) % ap_.human_.Size();
									if(ap_.curLockHumanIndex_ < 0) {
										ap_.curLockHumanIndex_ = 0;
									}
								}
								mainErrLine_ = 13;
								if(CanvasEx.GetKeyD(gc_, 33554432)) {
									ap_.subEvent.AddElement(EventWindow.CreateChangeRhythm(-1));
								}
								if(CanvasEx.GetKeyD(gc_, 67108864) && ap_.player.actionState[1] == 1 && ap_.player.createType_ != 2 && ap_.player.createType_ != 3) {
									EventWindow menuWindow = EventWindow.GetMenuWindow(0);
									if(menuWindow != null) {
										ap_.subEvent.AddElement(menuWindow);
									}
								}
								// Choosing a desk locks onto its owner. deskRegistNum_ of
								// int.MaxValue maps to human 0; otherwise the human whose
								// assistantID_ matches, last match winning. The camera follows
								// only if an owner was found.
								if(CanvasEx.GetKeyD(gc_, 134217728) && selectDesk_ != null) {
									ap_.curLockHumanIndex_ = int.MinValue;
									if(selectDesk_.deskRegistNum_ == 2147483647) {
										ap_.curLockHumanIndex_ = 0;
									} else {
										for(int deskHumanNo = 0; deskHumanNo < ap_.human_.Size(); deskHumanNo++) {
											Human human6 = (Human) ap_.human_.ElementAt(deskHumanNo);
											if(human6.assistantID_ == selectDesk_.deskRegistNum_) {
												ap_.curLockHumanIndex_ = deskHumanNo;
											}
										}
									}
									if(ap_.curLockHumanIndex_ != int.MinValue && ap_.cameraMode_ == 0) {
										ap_.cameraMode_ = 1;
									}
								}
								// Sends the player human to sleep and every defType 1 human to
								// rest.
								if(CanvasEx.GetKeyD(gc_, 268435456)) {
									Human playerHuman = ap_.GetPlayerHuman();
									if(!playerHuman.GetSleepDown()) {
										playerHuman.SetSleepDown(true);
									}
									for(int restHumanNo = 0; restHumanNo < ap_.human_.Size(); restHumanNo++) {
										Human human7 = (Human) ap_.human_.ElementAt(restHumanNo);
										if(human7.GetDefType() == 1) {
											human7.SetRestDown(true);
										}
									}
								}
								// Delivery and award-race windows are inserted at the front, so
								// they run next frame before any other queued event.
								if(CanvasEx.GetKeyD(gc_, 536870912) && CheckDeliveryOK()) {
									ap_.subEvent.InsertElementAt(EventWindow.CreateDelivery(-1), 0);
									return GetMyNum();
								}
								if(CanvasEx.GetKeyD(gc_, 1073741824)) {
									if(ap_.player.createType_ == 2 || ap_.player.createType_ == 3) {
										Publisher publisher2 = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
										Comic comic2 = ap_.GetComic(ap_.player.serialIndex_);
										ap_.subEvent.InsertElementAt(EventWindow.CreateAwardRace(-1, publisher2, comic2), 0);
										return GetMyNum();
									}
								}
								if(CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)) {
									// A touch selection builds the main menu, applies the chosen
									// entry at once, and removes the menu if MainMenuDecide
									// returns true. touchSelectValue_ is reset so it fires once.
									if(0 <= touchSelectValue_) {
										Vector v3 = new Vector();
										v3.AddElement(EventWindow.menuCreate);
										v3.AddElement(EventWindow.menuGoingOut);
										v3.AddElement(EventWindow.menuProblem);
										bool hasAssistantRoom2 = false;
										for(int row = 0; row < ap_.room_.Length; row++) {
											for(int col = 0; col < ap_.room_[row].Length; col++) {
												if(ap_.room_[row][col].attribute_ == 4) {
													hasAssistantRoom2 = true;
												}
											}
										}
										if(hasAssistantRoom2) {
											v3.AddElement(EventWindow.menuAssistant);
										}
										v3.AddElement(EventWindow.menuInfo);
										v3.AddElement(EventWindow.menuSystem);
										EventWindow eventWindow3 = EventWindow.CreateMainMenu(-1, v3);
										ap_.subEvent.AddElement(eventWindow3);
										if(eventWindow3.MainMenuDecide(touchSelectValue_)) {
											ap_.subEvent.Remove(eventWindow3);
										}
										touchSelectValue_ = -1;
										return GetMyNum();
									} else {
										if(ap_.player.stateList[Player.STATE_ROOM_LV] == 0) {
										} else {
											// With a locked human in follow mode, ENTER does
											// nothing for defType 0. For anyone else under the
											// cursor it offers to dismiss them, using their
											// assistantID_.
											if(ap_.curLockHumanIndex_ != int.MinValue && ap_.cameraMode_ == 1) {
												Human human8 = (Human) ap_.human_.ElementAt(ap_.curLockHumanIndex_);
												if(human8.GetDefType() == 0) {
													return GetMyNum();
												}
												if(human8.HitCheck(ap_.mainCurPos_.x / 4096, ap_.mainCurPos_.y / 4096)) {
													ap_.subEvent.AddElement(EventWindow.CreateDismissAssistant(-1, human8.assistantID_));
												}
												return GetMyNum();
											} else {
												if(selectObject_ != null) {
													// Fixed event 55 is run first if allowed; the
													// select-command kind is 1 for defType 2 and 2 for
													// defType 4.
													if(ap_.CheckExeEvent(55)) {
														ap_.ExeFixedEvent(55);
													}
													if(selectObject_.defType == 2) {
														ap_.subEvent.AddElement(EventWindow.CreateSelectCommand(-1, 1, null, selectObject_));
														return GetMyNum();
													}
													if(selectObject_.defType == 4) {
														ap_.subEvent.AddElement(EventWindow.CreateSelectCommand(-1, 2, null, selectObject_));
														return GetMyNum();
													}
												} else {
												}
											}
										}
									}
								} else {
									// Without ENTER, the camera is centred. In follow mode it
									// tracks subCurPos_ with the larger numeric arguments. In free
									// mode it re-centres on the cursor only while
									// forcusCameraFlag_ is set and the idle count is under 100.
									bool cameraSettled = false;
									if(ap_.cameraMode_ == 1) {
										curLockHumanTime_++;
										cameraSettled = GraphicsEx.CenterCamera(ap_.mainCamera_, ap_.subCurPos_, 240, 240, 1000, 10);
									} else {
										curLockHumanTime_ = 0;
										if(cursorInvisibleCount_ < 100) {
											if(forcusCameraFlag_) {
												cameraSettled = GraphicsEx.CenterCamera(ap_.mainCamera_, ap_.mainCurPos_, 240, 240, 200, 1);
											}
										} else {
											cameraSettled = true;
										}
									}
									// Counts idle frames while the camera is settled and the
									// cursor still; once it reaches 100 in free mode, recentring
									// stops and the camera counts as settled. A touch drag forces
									// 999.
									if(cameraSettled && !cursorMoved) {
										cursorInvisibleCount_++;
									} else {
										cursorInvisibleCount_ = 0;
									}
									if(touchDragCamera_) {
										cursorInvisibleCount_ = 999;
									}
								}
								mainErrLine_ = 14;
								mainErrLine_ = 15;
								// Only the front pop-up message is processed per frame, so pop-ups
								// show one after another.
								if(0 < ap_.popUpMessasge.Size()) {
									EventWindow eventWindow4 = (EventWindow) ap_.popUpMessasge.ElementAt(0);
									if(eventWindow4.Process()) {
										ap_.popUpMessasge.RemoveElement(eventWindow4);
									}
								}
								mainErrLine_ = 16;
								// Walks backwards so removing a finished icon does not skip the
								// next one.
								for(int iconNo = ap_.moveIcon_.Size() - 1; 0 <= iconNo; iconNo--) {
									ObjectBase objectBase = (ObjectBase) ap_.moveIcon_.ElementAt(iconNo);
									if(objectBase.Process()) {
										ap_.moveIcon_.RemoveElement(objectBase);
									}
								}
								mainErrLine_ = 17;
								// When actionState[3] is 0 the rescue car moves 3 pixels per frame
								// from -60 and wraps on reaching 290. Its animation frame cycles 0
								// to 5.
								if(ap_.player.actionState[3] == 0) {
									rescueCarPos_x_ += 3;
									if(290 <= rescueCarPos_x_) {
										rescueCarPos_x_ = -60;
									}
									rescueCarAnimeCount_++;
									if(5 < rescueCarAnimeCount_) {
										rescueCarAnimeCount_ = 0;
									}
								}
								mainErrLine_ = 18;
								Vector roomAllObj = ap_.GetRoomAllObj();
								for(int objNo = 0; objNo < roomAllObj.Size(); objNo++) {
									RoomObject roomObject2 = (RoomObject) roomAllObj.ElementAt(objNo);
									if(roomObject2.item_ != null) {
										roomObject2.item_.Process();
									}
								}
								mainErrLine_ = 19;
								mainErrLine_ = 20;
								// lifeRhythmCount_ counts consecutive frames in which
								// actionState[1] is 0, the life rhythm is 0 or 2, and the player
								// shows animation state 8 to 11. Any other frame resets it to 0.
								if(ap_.player.actionState[1] == 0) {
									if(ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 0 || ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 2) {
										Human playerHuman2 = ap_.GetPlayerHuman();
										if(playerHuman2.animState_ == 8 || playerHuman2.animState_ == 9 || playerHuman2.animState_ == 10 || playerHuman2.animState_ == 11) {
											lifeRhythmCount_++;
										} else {
											lifeRhythmCount_ = 0;
										}
									} else {
										lifeRhythmCount_ = 0;
									}
								} else {
									lifeRhythmCount_ = 0;
								}
								mainErrLine_ = 21;
								// If there are defType 1 humans and none has a non-zero assiMode_,
								// the on-paper state is entered once. A random human other than
								// index 0 is given assiMode_ 1. The retry loop skips index 0 and
								// is guarded by needing at least two humans.
								if(ap_.player.actionState[1] == 0 && ap_.player.stateList[Player.STATE_ON_PAPER] == 0) {
									bool hasActiveAssistant = false;
									int assistantCount = 0;
									for(int assistantNo = 1; assistantNo < ap_.human_.Size(); assistantNo++) {
										Human human9 = (Human) ap_.human_.ElementAt(assistantNo);
										if(human9.GetDefType() == 1) {
											assistantCount++;
											if(human9.assiMode_ != 0) {
												hasActiveAssistant = true;
											}
										}
									}
									if(!hasActiveAssistant && assistantCount != 0) {
										ap_.player.stateList[Player.STATE_ON_PAPER] = 1;
										if(1 < ap_.human_.Size()) {
											Human human10 = null;
											while(human10 == null) {
												int randInt = CanvasEx.GetRandInt(gc_, ap_.human_.Size());
												if(randInt != 0) {
													human10 = (Human) ap_.human_.ElementAt(randInt);
												}
											}
											human10.assiMode_ = 1;
										}
									}
								}
								mainErrLine_ = 22;
							}
						}
						// Number of simulation steps per frame: 2 when system setting 0 is 1, or 6
						// in debug fast mode.
						int loopCount = 1;
						if(ap_.systemSettingInfo_[0] == 1) {
							loopCount = 2;
						}
						if(Config.DEBUG_FAST && canvas_.CheckKeyState(16)) {
							loopCount = 6;
						}
						if(Config.DEBUG) {
							if(canvas_.CheckKeyState(2)) {
								SetScale(ap_.scale_ + 1);
							}
							if(canvas_.CheckKeyState(8)) {
								SetScale(ap_.scale_ - 1);
							}
						}
						for(int step = 0; step < loopCount; step++) {
							// The forward flags are cleared at each step, so they describe only
							// that step's clock advance.
							ap_.player.forwardMinuteFlag_ = false;
							ap_.player.forwardHourFlag_ = false;
							ap_.player.forwardMinuteFlag2_ = false;
							int forwardMinuteFlag = 1;
							bool sleepTime = false;
							mainErrLine_ = 23;
							// An open work window sets the hour width to 4. Outside it the width
							// is 10, or 4 during sleep time.
							if(ap_.workWindow_ != null) {
								Player.TimeHourWidth = 4;
								if(ap_.player.actionState[2] == 0) {
									mainErrLine_ = 24;
									mainErrLine_ = 26;
								}
								mainErrLine_ = 27;
								// A type 31 work window is processed once and closed while
								// actionState[3] is 0, and the clock is restarted.
								if(ap_.workWindow_.GetWindowType() == 31) {
									mainErrLine_ = 28;
									if(ap_.player.actionState[3] == 0) {
										ap_.workWindow_.Process();
										ap_.workWindow_ = null;
										mainErrLine_ = 29;
										ap_.player.forwardClockFlag = true;
									}
									mainErrLine_ = 30;
								}
							} else {
								mainErrLine_ = 31;
								Player.TimeHourWidth = 10;
								if(ap_.player.CheckSleepTime()) {
									Player.TimeHourWidth = 4;
									sleepTime = true;
								}
								if(AppData.DEBUG_INFO && AppData.GetDebugFlag(26) && ap_.player.actionState[1] == 0) {
									Player.TimeHourWidth = 3;
								}
								mainErrLine_ = 32;
							}
							// Parameter objects on humans run until their Process returns true and
							// are then cleared. Comics in state 1 or 12 gain parameters only while
							// actionState[1] is 0.
							if(ap_.workWindow_ == null) {
								for(int paramHumanNo = 0; paramHumanNo < ap_.human_.Size(); paramHumanNo++) {
									Human human11 = (Human) ap_.human_.ElementAt(paramHumanNo);
									if(human11.comicAddParamObj_ != null) {
										if(human11.comicAddParamObj_.Process()) {
											human11.comicAddParamObj_ = null;
										}
									}
								}
								if(ap_.player.actionState[1] == 0) {
									for(int comicNo = 0; comicNo < ap_.comicList_.Size(); comicNo++) {
										Comic comic3 = (Comic) ap_.comicList_.ElementAt(comicNo);
										if(comic3.comicState_ == 1 || comic3.comicState_ == 12) {
											comic3.ParamPro();
										}
									}
								}
							}
							// While the clock is enabled, every human animates and moves each
							// step. The result of the defType 0 human's move is kept to hold the
							// clock while that human is still walking.
							if(ap_.player.forwardClockFlag) {
								mainErrLine_ = 33;
								bool playerMoving = false;
								for(int moveHumanNo = 0; moveHumanNo < ap_.human_.Size(); moveHumanNo++) {
									Human human12 = (Human) ap_.human_.ElementAt(moveHumanNo);
									mainErrLine_ = 34;
									human12.FrmProcess();
									mainErrLine_ = 35;
									if(human12.GetDefType() == 0) {
										playerMoving = human12.MoveProcess();
									} else {
										human12.MoveProcess();
									}
								}
								mainErrLine_ = 36;
								Vector roomAllObj2 = ap_.GetRoomAllObj();
								for(int roomObjNo = 0; roomObjNo < roomAllObj2.Size(); roomObjNo++) {
									RoomObject roomObject3 = (RoomObject) roomAllObj2.ElementAt(roomObjNo);
									roomObject3.Process();
								}
								mainErrLine_ = 37;
								// The clock is held when the last comic in state 1 or 12 has
								// reached its end period while any human still has a parameter
								// object running. Example: now 30 of end 30 gives 100.
								bool canForward = true;
								if(ap_.workWindow_ == null && ap_.player.actionState[1] == 0) {
									Comic comic4 = null;
									for(int creatingNo = 0; creatingNo < ap_.comicList_.Size(); creatingNo++) {
										Comic comic5 = (Comic) ap_.comicList_.ElementAt(creatingNo);
										if(comic5.comicState_ == 1 || comic5.comicState_ == 12) {
											comic4 = comic5;
										}
									}
									if(comic4 != null) {
										int createNowPeriod_ = comic4.createNowPeriod_;
										int createEndPeriod_ = comic4.createEndPeriod_;
										int progress = createNowPeriod_ * 100 / createEndPeriod_;
										if(100 <= progress) {
											for(int busyHumanNo = 0; busyHumanNo < ap_.human_.Size(); busyHumanNo++) {
												Human human13 = (Human) ap_.human_.ElementAt(busyHumanNo);
												if(human13.comicAddParamObj_ != null) {
													canForward = false;
												}
											}
										}
									}
								}
								mainErrLine_ = 38;
								// A successful advance first runs the player human's per-clock
								// processing, then the scene's own ForwardClockProcess for this
								// step.
								if(!playerMoving && canForward && ap_.player.ForwardClock()) {
									mainErrLine_ = 39;
									Human playerHuman3 = ap_.GetPlayerHuman();
									playerHuman3.ForwardClockProcess();
									if(ForwardClockProcess(step)) {
										GetMyNum();
									}
									mainErrLine_ = 40;
								}
								mainErrLine_ = 41;
								// Assistants' per-clock processing runs on every step while the
								// clock is enabled and no work window is open.
								if(ap_.workWindow_ == null) {
									for(int clockHumanNo = 0; clockHumanNo < ap_.human_.Size(); clockHumanNo++) {
										Human human14 = (Human) ap_.human_.ElementAt(clockHumanNo);
										if(human14.GetDefType() == 1) {
											human14.ForwardClockProcess();
										}
									}
								}
								mainErrLine_ = 42;
							}
							mainErrLine_ = 43;
							// The flag passed to Process is true only on the second step. A
							// finished work window is closed and the clock is restarted.
							if(ap_.workWindow_ != null && ap_.workWindow_.Process(step == 1)) {
								ap_.workWindow_ = null;
								ap_.player.forwardClockFlag = true;
							}
						}
						mainErrLine_ = 44;
						// Copies lifetime records into the net ranking after the steps, so they
						// reflect this frame's result.
						if(ap_.player.netRank_.maxMoney_ < ap_.player.haveMoney) {
							ap_.player.netRank_.maxMoney_ = ap_.player.haveMoney;
						}
						if(0 < ap_.comicList_.Size()) {
							for(int saleComicNo = 0; saleComicNo < ap_.comicList_.Size(); saleComicNo++) {
								Comic comic6 = (Comic) ap_.comicList_.ElementAt(saleComicNo);
								if(ap_.player.netRank_.maxSaleNum_ < comic6.comicSaleAllNum_) {
									ap_.player.netRank_.maxSaleNum_ = comic6.comicSaleAllNum_;
								}
							}
						}
						ap_.player.netRank_.comicRank_ = ap_.player.comicRank_;
						// Counts plans other than index 0 whose openPlan_ is 0 and whose plan
						// attribute is 0.
						int openPlanCount = 0;
						for(int planNo = 0; planNo < ap_.player.openPlan_.Length; planNo++) {
							if(planNo != 0 && ap_.player.openPlan_[planNo] == 0 && ap_.planData_[planNo].attribute_ == 0) {
								openPlanCount++;
							}
						}
						ap_.player.netRank_.openPlanNum_ = openPlanCount;
						if(0 < ap_.comicList_.Size()) {
							// The comic count taken is the createID_ of the last comic in the
							// list.
							Comic comic7 = (Comic) ap_.comicList_.LastElement();
							ap_.player.netRank_.createComicNum_ = comic7.createID_;
						} else {
							ap_.player.netRank_.createComicNum_ = 0;
						}
						// Counts openTrophy_ entries equal to 0.
						int trophyCount = 0;
						for(int trophyNo = 0; trophyNo < ap_.player.openTrophy_.Length; trophyNo++) {
							if(ap_.player.openTrophy_[trophyNo] == 0) {
								trophyCount++;
							}
						}
						ap_.player.netRank_.winningBonus_ = trophyCount;
						if(ap_.player.maxHaveMoney_ < ap_.player.haveMoney) {
							ap_.player.maxHaveMoney_ = ap_.player.haveMoney;
						}
						mainErrLine_ = 45;
						// Reset each frame, so ProMeeting runs only in frames where some comic is
						// in state 2, 19 or 9. The first such comic's index is recorded, and any
						// reading animation is cancelled.
						meetingProduction_ = -1;
						for(int meetingComicNo = 0; meetingComicNo < ap_.comicList_.Size(); meetingComicNo++) {
							Comic comic8 = (Comic) ap_.comicList_.ElementAt(meetingComicNo);
							if(comic8.comicState_ == 2 || comic8.comicState_ == 19 || comic8.comicState_ == 9) {
								meetingProduction_ = 2;
								meetingProductionType_ = meetingComicNo;
								readingProduction_ = -1;
								break;
							}
						}
						if(meetingProduction_ >= 0) {
							meetingProduction_--;
							ProMeeting();
						}
						// readingProduction_ persists across frames; ProReader runs each frame
						// while it counts down from its value to 0.
						if(readingProduction_ >= 0) {
							readingProduction_--;
							ProReader();
						}
						mainErrLine_ = 46;
					} else {
						if(proState_ == 1) {
							if(ProQualityUp()) {
								proState_ = 0;
							}
						}
					}
				}
			} catch(System.Exception ee) {
				// The last stage marker is logged before the exception, and the frame still
				// returns the scene number.
				Log.Info("main err=" + mainErrLine_, null);
				Log.Info(ee);
			}
			return GetMyNum();
		}
	}
}
