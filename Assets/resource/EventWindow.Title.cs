/*
 * Runs the new-game setup flow of EventWindow as a small state machine keyed by winExeNum_.
 * ProTitle reads keys on each call and moves between states, while DrawTitle draws whichever state
 * is current and registers its touch areas. State 0 chooses between a new character and the stored
 * next-game player. State 1 edits gender or face, names, birthday and outfit, states 2 and 3
 * adjust birth month and day, state 6 picks one of three roads, and state 7 holds a confirmation
 * dialog. titleMode_ switches state 1 between a full new-game edit (0) and a character-only edit
 * (1) that is saved into ap_, while CreatePlanWindow builds a plan window from a comic's theme and
 * stage volumes.
 */
using system;
using mySystem;
using main;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;
using script;
using mySystem.ui;
using resource;
using java.util;
using java.lang;
using objects;
using dalviren;
using dalviren.panel;

namespace resource
{
    public partial class EventWindow
    {
        /// <summary>
        /// Returns true when this flow is finished: soft key 2 in state 0, saving the character in
        /// titleMode_ 1, or accepting a road in state 6 or 7. Every other path returns false, so
        /// the window stays open and keeps processing input.
        /// </summary>
        private bool ProTitle()
        {
            // Soft key 2 in state 0 ends the whole flow at once rather than stepping back a state.
            if (winExeNum_ == 0) {
                gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) {
                    return true;
                }
                // The reuse option is focusable only when some game mode still has a zero clear
                // flag. Without one, FocusPro is never called and nextGameSelect_ keeps its value;
                // DrawTitle applies the same test to gray that option out.
                bool existsGameMode = false;
                for (int gm = 0; gm < ap_.systemGameModeClearFlag_.Length; gm++) {
                    if (ap_.systemGameModeClearFlag_[gm] == 0) {
                        existsGameMode = true;
                    }
                }
                if (existsGameMode) {
                    nextGameSelect_ = FocusPro(nextGameSelect_, 2, 0);
                }
                // Selection 0 goes to the edit rows with nextGameFlag_ false. Selection 1 jumps
                // straight to road choice in state 6 with nextGameFlag_ true, which later decides
                // where soft key 2 in state 6 returns to.
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER)) {
                    if (nextGameSelect_ == 0) {
                        nextGameFlag_ = false;
                        winExeNum_ = 1;
                    } else {
                        nextGameFlag_ = true;
                        winExeNum_ = 6;
                    }
                }
            } else if (winExeNum_ == 1) {
                // In titleMode_ 0 winFocus_[0] covers seven rows: 0 gender, 1 family name, 2 given
                // name, 3 month, 4 day, 5 outfit and 6 the next button. These match the rows
                // DrawTitle highlights.
                if (titleMode_ == 0) {
                    gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
                    if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) {
                        winExeNum_ = 0;
                    }
                    winFocus_[0] = FocusPro(winFocus_[0], 7, 0);
                }
                // titleMode_ 1 has no back key here and keeps its own index, titleEndingFocus_.
                // focuslist maps that index onto the shared row numbers and, as written, maps each
                // index to itself.
                if (titleMode_ == 1) {
                    int[] focuslist = {
                        0, 1, 2, 3, 4, 5, 6
                    };
                    titleEndingFocus_ = FocusPro(titleEndingFocus_, focuslist.Length, 0);
                    winFocus_[0] = focuslist[titleEndingFocus_];
                }
                // Row 0 edits gender in mode 0 and the head image index in mode 1.
                if (winFocus_[0] == 0) {
                    if (titleMode_ == 0) {
                        // OldNExtG holds the gender from before the change, so the default names
                        // below are reset only when the gender actually switches.
                        int OldNExtG = newGameGender_;
                        newGameGender_ = FocusPro(newGameGender_, 2, 1);
                        // Genders can have body lists of different lengths, so the outfit index is
                        // clamped to the new gender's last entry. For example, newGameImgType_ 4
                        // with a list of length 3 becomes 2.
                        if (Human.bodyImgID[newGameGender_].Length - 1 < newGameImgType_) {
                            newGameImgType_ = Human.bodyImgID[newGameGender_].Length - 1;
                        }
                        // A gender switch overwrites any names typed earlier with that gender's
                        // default pair.
                        if (OldNExtG != newGameGender_) {
                            if (newGameGender_ == 0) {
                                newGameFamilyName_ = KairoText.LT("藤山");
                                newGameName_ = KairoText.LT("ふじお");
                            } else {
                                newGameFamilyName_ = KairoText.LT("藤沢");
                                newGameName_ = KairoText.LT("ふじこ");
                            }
                        }
                    }
                    if (titleMode_ == 1) {
                        // The head index range is the length of exHeadImgID for the current
                        // gender, the same table DrawTitle indexes with titleHeadID_.
                        titleHeadID_ = FocusPro(titleHeadID_, Human.exHeadImgID[newGameGender_].Length, 1);
                    }
                }
                // Merely focusing row 3 or 4 moves into the month (2) or day (3) adjusting state.
                // Mode 1 skips this, so its birthday cannot change.
                if (titleMode_ != 1) {
                    if (winFocus_[0] == 3) {
                        winExeNum_ = 2;
                    }
                    if (winFocus_[0] == 4) {
                        winExeNum_ = 3;
                    }
                }
                // The outfit range comes from bodyImgID in mode 0 and exBodyImgID in mode 1, the
                // same tables DrawTitle uses for the body image.
                if (winFocus_[0] == 5) {
                    if (titleMode_ == 0) {
                        newGameImgType_ = FocusPro(newGameImgType_, Human.bodyImgID[newGameGender_].Length, 1);
                    } else {
                        newGameImgType_ = FocusPro(newGameImgType_, Human.exBodyImgID[newGameGender_].Length, 1);
                    }
                }
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER)) {
                    // Name rows open a MainPanel with a title and the current value, passing 6 for
                    // the family name and 8 for the given name. The new value arrives through the
                    // callback, a null result keeps the old name, and the family name cannot be
                    // edited in mode 1.
                    if (titleMode_ != 1 && winFocus_[0] == 1) {
                        MainPanel rename_panel = new MainPanel(KairoText.LT("名字"), newGameFamilyName_, 6);
                        rename_panel.Show(Canvas.GetInstance(), delegate(string ret) {
                            if (ret != null) { newGameFamilyName_ = ret; }
                        });
                        refreshBackImgFlag_ = true;
                    }
                    if (winFocus_[0] == 2) {
                        MainPanel rename_panel = new MainPanel(KairoText.LT("名前"), newGameName_, 8);
                        rename_panel.Show(Canvas.GetInstance(), delegate(string ret) {
                            if (ret != null) { newGameName_ = ret; }
                        });
                        refreshBackImgFlag_ = true;
                    }
                    // Row 6 is the next button. Mode 0 goes to road choice with nextGameFlag_
                    // still false. Mode 1 copies the edited character into ap_ as the stored
                    // next-game player, narrowing each index and birthday part to a byte, then
                    // saves settings and ends the flow.
                    if (winFocus_[0] == 6) {
                        if (titleMode_ == 0) {
                            winExeNum_ = 6;
                        } else {
                            ap_.nextGamePlayerName_ = newGameName_;
                            ap_.nextGamePlayerFamilyName_ = newGameFamilyName_;
                            ap_.nextGamePlayerGender_ = (byte)(newGameGender_);
                            ap_.nextGamePlayerHeadID_ = (byte)(titleHeadID_);
                            ap_.nextGamePlayerBodyID_ = (byte)(newGameImgType_);
                            ap_.nextGamePlayerBirthMonth_ = (byte)(newGameBirthMonth_);
                            ap_.nextGamePlayerBirthDay_ = (byte)(newGameBirthDay_);
                            ap_.SaveSettingData();
                            return true;
                        }
                    }
                }
            } else if (winExeNum_ == 2 || winExeNum_ == 3) {
                // TimeValue is a working copy of the birthday part being edited; it is written
                // back below after wrapping.
                int TimeValue = 0;
                if (winExeNum_ == 2) {
                    TimeValue = newGameBirthMonth_;
                }
                if (winExeNum_ == 3) {
                    TimeValue = newGameBirthDay_;
                }
                // newGameDataSelect_ is reset to 0 just before the test, so the step here is 1.
                newGameDataSelect_ = 0;
                int plusValue = 1;
                if (newGameDataSelect_ == 1) {
                    plusValue = 10;
                }
                if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_RIGHT)) {
                    if (winExeNum_ == 2) {
                        TimeValue += plusValue;
                        // The month wraps at both ends: 12 plus one gives 13, which is over 12 and
                        // resets to 1, and 1 minus one gives 0, which resets to 12.
                        if (12 < TimeValue) {
                            TimeValue = 1;
                        }
                    }
                    if (winExeNum_ == 3) {
                        TimeValue += plusValue;
                        // The day wraps against AppData.MonthMaxDay of the current birth month. If
                        // that returns 30, day 30 plus one becomes 1 and day 1 minus one becomes
                        // 30.
                        if (AppData.MonthMaxDay(newGameBirthMonth_) < TimeValue) {
                            TimeValue = 1;
                        }
                    }
                }
                if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_LEFT)) {
                    if (winExeNum_ == 2) {
                        TimeValue -= plusValue;
                        if (TimeValue < 1) {
                            TimeValue = 12;
                        }
                    }
                    if (winExeNum_ == 3) {
                        TimeValue -= plusValue;
                        if (TimeValue < 1) {
                            TimeValue = AppData.MonthMaxDay(newGameBirthMonth_);
                        }
                    }
                }
                if (winExeNum_ == 2) {
                    newGameBirthMonth_ = TimeValue;
                }
                if (winExeNum_ == 3) {
                    newGameBirthDay_ = TimeValue;
                }
                // Changing the month can leave the day past the new month's length, so it is
                // clamped. For example, day 31 becomes the new month's maximum.
                if (AppData.MonthMaxDay(newGameBirthMonth_) < newGameBirthDay_) {
                    newGameBirthDay_ = AppData.MonthMaxDay(newGameBirthMonth_);
                }
                // Enter or the other listed key goes back to the edit rows in state 1.
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || mySystem.ui.CanvasEx.GetKeyD(gc_,
                    4194304)) {
                    winExeNum_ = 1;
                }
            } else if (winExeNum_ == 4) {
                // State 4 only changes gender across two values; Enter or soft key 2 returns to
                // state 1.
                newGameGender_ = FocusPro(newGameGender_, 2, 1);
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) {
                    winExeNum_ = 1;
                }
            } else if (winExeNum_ == 5) {
                // State 5 only waits for Enter or the other listed key before returning to state
                // 1.
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || mySystem.ui.CanvasEx.GetKeyD(gc_,
                    4194304)) {
                    winExeNum_ = 1;
                }
            } else if (winExeNum_ == 6) {
                // Backing out of road choice returns to where it was entered: state 1 from the
                // edit screen, or state 0 when the stored player was chosen.
                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) {
                    if (!nextGameFlag_) {
                        winExeNum_ = 1;
                    } else {
                        winExeNum_ = 0;
                    }
                    return false;
                }
                // RoadClear counts game modes with a zero clear flag, capped at 2, but only
                // whether it is zero matters here. With any such mode the third road becomes
                // selectable, so focus covers three entries instead of two.
                int RoadClear = 0;
                for (int gm = 0; gm < ap_.systemGameModeClearFlag_.Length; gm++) {
                    if (ap_.systemGameModeClearFlag_[gm] == 0) {
                        RoadClear++;
                        if (2 <= RoadClear) {
                            RoadClear = 2;
                        }
                    }
                }
                if (RoadClear > 0) {
                    newGameRoadSelectFocus_ = FocusPro(newGameRoadSelectFocus_, 3, 0);
                } else {
                    newGameRoadSelectFocus_ = FocusPro(newGameRoadSelectFocus_, 2, 0);
                }

                if (mySystem.ui.CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER)) {
                    // When systemSettingInfo_[7] is 0, a confirmation dialog is shown first in
                    // state 7. Otherwise the road is accepted at once with titleSelectType_ 1.
                    if (ap_.systemSettingInfo_[7] == 0) {
                        dialog_ = CreateDialogWindow(-1, KairoText.LT("データが上書きされますが<br>よろしいですか"), 1);
                        winExeNum_ = 7;
                    } else {
                        titleSelectType_ = 1;
                        return true;
                    }
                }
            } else if (winExeNum_ == 7 && dialog_.Process()) {
                if (dialog_.dialogPushState == 0) {
                    titleSelectType_ = 1;
                    return true;
                } else {
                    winExeNum_ = 6;
                    dialog_ = null;
                }
            }
            return false;
        }
        /// <summary>
        /// Draws the current winExeNum_ state from the same fields ProTitle changes and registers
        /// touch regions through AddTouchListEx. Row and option numbering here must match the key
        /// handling in ProTitle.
        /// </summary>
        private void DrawTitle(bririlin.unity.ui.Graphics g)
        {
            if (winExeNum_ == 0) {
                int windowWitdh = DISP_WINDOW_WITDH;
                int windowHeight = 218;
                AppData.DrawWindow(g, 0, KairoText.LT("はじめから"), windowWitdh, windowHeight, 1, null, true, false);
                int witdh;
                // The button image is a strip of 40-pixel-tall frames. statuse picks frame 1
                // (source y 40) when option 0 is selected and frame 0 otherwise; the road buttons
                // in state 6 choose frames the same way.
                if (nextGameSelect_ == 0) {
                    witdh = 1;
                } else {
                    witdh = 0;
                }
                int statuse = witdh;
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(131), windowWitdh / 2 - 90, 56, 0, 40 * statuse, 180, 40);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawAnchorString(g, KairoText.LT("新しい漫画家を作成"), windowWitdh / 2, 80, 2);
                if (nextGameSelect_ == 0) {
                    AppData.DrawFingerSelectArrow(g, 2, true, 184, 70);
                }
                AddTouchListEx(3, windowWitdh / 2 - 90, 56, 180, 40, 786432, null);
                g.SetColor(156, 224, 169);
                GraphicsEx.DrawRectEx(g, 29, 125, 182, 77);
                g.SetColor(255, 255, 255);
                GraphicsEx.FillRectEx(g, 30, 126, 180, 75);
                // Same zero-flag test as ProTitle: when no mode has a zero flag, the reuse option
                // is drawn as gray text and gets no touch region.
                bool existsGameMode = false;
                for (int gm = 0; gm < ap_.systemGameModeClearFlag_.Length; gm++) {
                    if (ap_.systemGameModeClearFlag_[gm] == 0) {
                        existsGameMode = true;
                    }
                }
                if (!existsGameMode) {
                    g.SetColor(203, 203, 203);
                    GraphicsEx.DrawAnchorString(g, KairoText.LT("既存の漫画家を使用"), windowWitdh / 2, 142, 2);
                } else {
                    if (nextGameSelect_ == 1) {
                        AppData.DrawCurSor(g, 34, 128, 177, 71, true, 2);
                    }
                    AddTouchListEx(3, 29, 126, 180, 75, 786433, null);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    GraphicsEx.DrawStringEx(g, KairoText.LT("既存の漫画家を使用"), 58, 142, 1);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                    // Name order follows language: given name first in English and family name
                    // first otherwise, mirroring the swapped name cells in the edit form.
                    if (Language.English()) {
                        GraphicsEx.DrawAnchorString(g, ap_.nextGamePlayerName_ + " " + ap_.nextGamePlayerFamilyName_, 36, 170, 120, 12, GraphicsEx.ANCHOR_WIDTH_CENTER);
                    } else {
                        GraphicsEx.DrawAnchorString(g, ap_.nextGamePlayerFamilyName_ + ap_.nextGamePlayerName_, 36, 170, 120, 12, GraphicsEx.ANCHOR_WIDTH_CENTER);
                    }
                    GraphicsEx.DrawStringEx(g, KairoText.LT("<0>性  20歳", Player.genderStr[ap_.nextGamePlayerGender_]), 65, 186, 1);
                    // The stored player's portrait uses the ex head and body tables, indexed by
                    // the stored gender, head and body bytes.
                    Human.DrawHuman(g, 2, Human.exHeadImgID[ap_.nextGamePlayerGender_][ap_.nextGamePlayerHeadID_],
                        Human.exBodyImgID[ap_.nextGamePlayerGender_][ap_.nextGamePlayerBodyID_], 153, 166);
                }
            }
            // States 2, 3 and 4 reuse the edit form, so month, day and gender adjustment happens
            // with the form still visible.
            if (winExeNum_ == 1 || winExeNum_ == 2 || winExeNum_ == 3 || winExeNum_ == 4) {
                int windowWitdh = DISP_WINDOW_WITDH;
                int windowHeight = 218;
                string title = KairoText.LT("はじめから");
                if (titleMode_ == 1) {
                    title = KairoText.LT("キャラの作成");
                }
                AppData.DrawWindow(g, 0, title, windowWitdh, windowHeight, 1, null, true, true);
                // The current drawing offset is saved here and restored with SetOffsetPos after
                // the form, because the form is drawn shifted by titlereReSize_.
                int[] calltempxy = GraphicsEx.GetOffSetPos();
                GraphicsEx.AddOffSet(titlereReSize_.x, titlereReSize_.y - 8);
                string firstName = KairoText.LT("性別");
                if (titleMode_ == 1) {
                    firstName = KairoText.LT("顔");
                }
                string[] itemshead = {
                    firstName,
                    KairoText.LT("名前"),
                    KairoText.LT("誕生日"),
                    KairoText.LT("服装")
                };
                // English text uses a font one size smaller for the form; the default size is
                // restored after the offset.
                if (Language.English()) {
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
                }
                // Each header cell is 26 pixels tall, starting at y 76, so row i sits at 76 +
                // i*26. The birthday row (i 2) is at 128, where the month and day controls are
                // placed.
                for (int i = 0; i < itemshead.Length; i++) {
                    g.SetColor(Graphics.GetColorOfRGB(134, 164, 255));
                    GraphicsEx.FillRectEx(g, 6, 76 + i * 26, 56, 26);
                    g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                    GraphicsEx.DrawRectEx(g, 6, 76 + i * 26, 205, 26);
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                    GraphicsEx.DrawAnchorString(g, itemshead[i], 34, 94 + i * 26, 2);
                }
                // posx and posx2 are the x positions of the given-name and family-name cells.
                // English swaps them so the given name is on the left.
                int posx = 144;
                int posx2 = 64;
                if (Language.English()) {
                    posx = 64;
                    posx2 = 144;
                }
                // A row gets its select touch region only while it is not focused.
                if (winFocus_[0] != 0) {
                    AddTouchListEx(3, 64, 76, 160, 26, 196608, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                if (winFocus_[0] != 1) {
                    AddTouchListEx(3, posx2, 102, 80, 26, 196609, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                if (winFocus_[0] != 2) {
                    AddTouchListEx(3, posx, 102, 80, 26, 196610, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                if (winFocus_[0] != 3) {
                    AddTouchListEx(3, 64, 128, 80, 26, 196611, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                if (winFocus_[0] != 4) {
                    AddTouchListEx(3, 144, 128, 80, 26, 196612, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                if (winFocus_[0] != 5) {
                    AddTouchListEx(3, 64, 154, 160, 26, 196613, TouchOption.Create(5).Margin(0, 0, 1, 1));
                }
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                AppData.DrawMoveArrow(g, 1, 2, 84, 86, 86);
                AddTouchListEx(18, 64, 76, 80, 26, 16, null);
                AddTouchListEx(18, 144, 76, 80, 26, 18, null);
                // In mode 1 the family-name cell gets no region, matching ProTitle, which ignores
                // that row there.
                if (titleMode_ != 1) {
                    AddTouchListEx(4, posx2, 102, 80, 26, 65556, null);
                }
                AddTouchListEx(4, posx, 102, 80, 26, 65556, null);
                // The month and day arrows and their left and right regions exist only in mode 0,
                // since mode 1 keeps the birthday fixed.
                if (titleMode_ != 1) {
                    AppData.DrawMoveArrow(g, 1, 2, 69, 138, 50);
                    AddTouchListEx(18, 64, 128, 40, 26, 16, null);
                    AddTouchListEx(18, 104, 128, 40, 26, 18, null);
                }
                if (titleMode_ != 1) {
                    AppData.DrawMoveArrow(g, 1, 2, 140, 138, 50);
                    AddTouchListEx(18, 144, 128, 40, 26, 16, null);
                    AddTouchListEx(18, 184, 128, 40, 26, 18, null);
                }
                AppData.DrawMoveArrow(g, 1, 2, 84, 164, 86);
                AddTouchListEx(18, 64, 154, 80, 26, 16, null);
                AddTouchListEx(18, 144, 154, 80, 26, 18, null);
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 0) {
                    GraphicsEx.FillRectEx(g, 99, 82, 60, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                if (titleMode_ == 0) {
                    GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>性", Player.genderStr[newGameGender_]), 129, 94, 2);
                } else {
                    GraphicsEx.DrawAnchorString(g, "" + titleHeadID_, 129, 94, 2);
                }
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 1) {
                    GraphicsEx.FillRectEx(g, posx2 + 35 - 30, 108, 60, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                // Fields that mode 1 cannot edit (family name, month and day) are drawn gray.
                if (titleMode_ != 0) {
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                }
                GraphicsEx.DrawAnchorString(g, newGameFamilyName_, posx2 + 35, 120, 2);
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 2) {
                    GraphicsEx.FillRectEx(g, posx + 35 - 30, 108, 60, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawAnchorString(g, newGameName_, posx + 35, 120, 2);
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 3) {
                    GraphicsEx.FillRectEx(g, 79, 134, 40, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                if (titleMode_ != 0) {
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                }
                GraphicsEx.DrawAnchorString(g, KairoText.LT("", newGameBirthMonth_), 99, 146, 2);
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 4) {
                    GraphicsEx.FillRectEx(g, 150, 134, 40, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                if (titleMode_ != 0) {
                    g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                }
                GraphicsEx.DrawAnchorString(g, KairoText.LT("", newGameBirthDay_), 172, 146, 2);
                g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                if (winFocus_[0] == 5) {
                    GraphicsEx.FillRectEx(g, 99, 160, 60, 14);
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                // The outfit number is shown 1-based.
                GraphicsEx.DrawAnchorString(g, "" + (newGameImgType_ + 1), 129, 172, 2);
                int[] bunossss;
                int bnos1 = 0;
                int bnos2 = 0;
                // Mode 0 takes a fixed head image per gender from bunossss and the body from
                // bodyImgID. Mode 1 looks up both in the ex tables by titleHeadID_ and
                // newGameImgType_.
                if (titleMode_ == 0) {
                    bunossss = new[] {
                        0, 20
                    };
                    bnos1 = bunossss[newGameGender_];
                    int[] itemsarray = Human.bodyImgID[newGameGender_];
                    bnos2 = itemsarray[newGameImgType_];
                } else {
                    bunossss = Human.exHeadImgID[newGameGender_];
                    bnos1 = bunossss[titleHeadID_];
                    int[] itemsarray = Human.exBodyImgID[newGameGender_];
                    bnos2 = itemsarray[newGameImgType_];
                }
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(132), 6, 26);
                Human.DrawHuman(g, 2, bnos1, bnos2, 97, 42);
                GraphicsEx.SetOffsetPos(calltempxy[0], calltempxy[1]);
                if (Language.English()) {
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
                }
                // The bottom button is highlighted while row 6 is focused, the row whose Enter
                // ProTitle treats as next.
                DrawWindowBottom(g, windowWitdh, windowHeight - 14, KairoText.LT("次へ"), winFocus_[0] == 6, 196614, -1, -1);
            }
            if (winExeNum_ == 6) {
                int windowWitdh = DISP_WINDOW_WITDH;
                int windowHeight = 218;
                AppData.DrawWindow(g, -1, KairoText.LT("はじめから"), windowWitdh, windowHeight, 1, null, true, false);
                AppData.DrawBox(g, 8, 42, 218, 164);
                string[] gameName = {
                    KairoText.LT("ｽﾄｰﾘｰﾏﾝｶﾞ家の道"),
                    KairoText.LT("少女ﾏﾝｶﾞ家の道"),
                    KairoText.LT("ｷﾞｬｸﾞﾏﾝｶﾞ家の道")
                };
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawAnchorString(g, KairoText.LT("目指す道の選択"), 119, 38, 2);
                // Same capped count as ProTitle. When it is zero, the third road is drawn as
                // question marks and gets no touch region.
                int RoadClear = 0;
                for (int gm = 0; gm < ap_.systemGameModeClearFlag_.Length; gm++) {
                    if (ap_.systemGameModeClearFlag_[gm] == 0) {
                        RoadClear++;
                        if (2 <= RoadClear) {
                            RoadClear = 2;
                        }
                    }
                }
                for (int i = 0; i < gameName.Length; i++) {
                    int select;
                    if (newGameRoadSelectFocus_ == i) {
                        select = 1;
                    } else {
                        select = 0;
                    }
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(131), 28, 55 + i * 40, 0, 40 * select, 180, 40);
                    if (RoadClear == 0 && i == 2) {
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                        GraphicsEx.DrawStringEx(g, "?   ?   ?   ?   ? ", 72, 62 + i * 40 + 18, 1);
                    } else {
                        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(133), 33, 55 + i * 40 + 5, 30 * i, 0, 30, 30);
                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                        GraphicsEx.DrawStringEx(g, gameName[i], 72, 55 + i * 40 + 18, 1);
                        // Clear flag 1 prints one status label in red; any other value prints the
                        // other label in blue.
                        if (ap_.systemGameModeClearFlag_[i] == 1) {
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
                            GraphicsEx.DrawStringEx(g, KairoText.LT("未ｸﾘｱ"), 169, 55 + i * 40 + 34, 1);
                        } else {
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                            GraphicsEx.DrawStringEx(g, KairoText.LT("ｸﾘｱ済"), 169, 55 + i * 40 + 34, 1);
                        }
                    }
                    // Each road button's touch code ORs its index i into the low bits.
                    if (i != 2 || i == 2 && RoadClear > 0) {
                        AddTouchListEx(10, 28, 55 + (i * 40), 180, 40, 851968 | i, TouchOption.Create(16).Margin(0, 0, 0, 0));
                    }
                }
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                string[] gameName2 = {
                    KairoText.LT("一般的でﾊﾞﾗﾝｽの取れた道"),
                    KairoText.LT("やさしめな少女ﾏﾝｶﾞの道"),
                    KairoText.LT("ｷﾞｬｸﾞｾﾝｽを求める険しい道")
                };
                // The offset is moved left by titlereReSize_.x so the description is centered
                // across the full window width.
                GraphicsEx.AddOffSet(-titlereReSize_.x, 0);
                GraphicsEx.DrawAnchorString(g, gameName2[newGameRoadSelectFocus_], 0, 192, windowWitdh, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
            }
            // The dialog is drawn only in state 7 while it has not been cleared.
            if (winExeNum_ == 7 && dialog_ != null) {
                dialog_.Draw(g);
            }
        }

        /// <summary>
        /// Builds a plan window for com. The summed volume of its theme and stage sets the number
        /// of plan slots, and then the open-plan list and the comic's plan history are prepared
        /// together.
        /// </summary>
        public static EventWindow CreatePlanWindow(int after, Comic com)
        {
            EventWindow ew = new EventWindow(TYPE_PLAN, after, 4);
            ew.openPlanList_ = new Vector();
            ew.planComic_ = com;
            int themestage = ew.ap_.comTheme_[com.setting_[1]].volume
                  + ew.ap_.comStage_[com.setting_[2]].volume;
            // Thresholds 120, 90 and 50 give 4, 3, 2 or 1 slots. For example, volumes 40 and 35
            // sum to 75, which gives 2.
            if (120 <= themestage) {
                ew.planSetSize_ = 4;
            } else if (90 <= themestage) {
                ew.planSetSize_ = 3;
            } else if (50 <= themestage) {
                ew.planSetSize_ = 2;
            } else {
                ew.planSetSize_ = 1;
            }
            int requestPlanID = int.MinValue;
            // For createType_ 2 or 3, the first queued request, if any, is consumed: its first int
            // goes into the last slot of planHistory_ and is remembered so the clearing pass below
            // keeps it. Without a request, a plan of attribute 2 left in that slot is reset to 0.
            if (ew.ap_.player.createType_ == 2
                 || ew.ap_.player.createType_ == 3) {
                if (0 < ew.ap_.player.requestPlanList_.Size()) {
                    int plan = ((int[])(ew.ap_.player.requestPlanList_.ElementAt(0)))[0];
                    com.planHistory_[ew.planSetSize_ - 1] = plan;
                    requestPlanID = plan;
                    ew.ap_.player.requestPlanList_.RemoveElementAt(0);
                } else {
                    if (ew.ap_.planData_[com.planHistory_[ew.planSetSize_ - 1]].attribute_
                        == 2) {
                        com.planHistory_[ew.planSetSize_ - 1] = 0;
                    }
                }
            }
            // planFocus_ gets one entry per slot, and only afterwards is planSetSize_ raised by
            // one. With 2 slots, planFocus_ has length 2 and planSetSize_ ends at 3.
            ew.planFocus_ = new int[ew.planSetSize_];
            ew.planSetSize_++;
            // Plan 0 is always listed; other plans are listed only when their openPlan_ flag is 0.
            for (int i = 0; i < ew.ap_.planData_.Length; i++) {
                if (i == 0 || ew.ap_.player.openPlan_[i] == 0) {
                    ew.openPlanList_.AddElement(ew.ap_.planData_[i]);
                }
            }
            // planSize_ is recorded before plans already in the history are removed, so it counts
            // every listed plan.
            ew.planSize_ = ew.openPlanList_.Size();
            // Each nonzero history entry from index 1 on removes plans with a matching ID from the
            // list. Scanning backwards keeps the remaining indices valid as elements are removed.
            for (int i = 1; i < ew.planComic_.planHistory_.Length; i++) {
                if (ew.planComic_.planHistory_[i] != 0) {
                    for (int il = ew.openPlanList_.Size() - 1; 0 <= il; il--) {
                        PlanData openPlan = (PlanData)ew.openPlanList_.ElementAt(il);
                        if (openPlan.ID == ew.planComic_.planHistory_[i]) {
                            ew.openPlanList_.RemoveElement(openPlan);
                        }
                    }
                }
            }
            // Each history entry whose plan has openPlan_ flag 1 is reset to 0, except the
            // requested plan, which stays. With no request, requestPlanID is int.MinValue and
            // matches no entry.
            for (int i = 0; i < ew.planComic_.planHistory_.Length; i++) {
                int nextPlan = ew.planComic_.planHistory_[i];
                if (requestPlanID != nextPlan && ew.ap_.player.openPlan_[nextPlan] == 1) {
                    ew.planComic_.planHistory_[i] = 0;
                }
            }
            return ew;
        }
    }
}
