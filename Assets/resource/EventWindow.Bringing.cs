/*
 * Runs the per-frame input step (Pro…) and drawing step (Draw…) for several event dialogs: a newly
 * found company, a work-rhythm change, a bringing-in cutscene, a comic evaluation, an auto-refusal
 * setting and a confidence change. Each dialog has a static Create… factory that builds an
 * EventWindow with its type constant and stores the data that dialog needs in window fields. The
 * Pro… methods advance counters and read keys, returning true when the dialog's exit key is
 * accepted. The Draw… methods only read that state and register touch areas with AddTouchListEx.
 * DrawBringing depends on GetEnvelopePos and DrawFukidashi, and on the step and counter that
 * ProBringing advances.
 */
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;
using script;
using objects;
using main;
using mySystem.ui;
using mySystem.lib;
using mySystem.lib.graphics;
using system;
using BririlinText = system.KairoText;

namespace resource
{
    public partial class EventWindow
    {
        /// <summary>
        /// Draws the first entry of findCompanyList_ as a publisher card, with its name in brackets
        /// under a centred title, a blinking mark and the player's face. The reveal clip height
        /// comes from newFindAnimCount_, so only that many pixel rows from y=29 appear.
        /// </summary>
        private void DrawFindCompany(Graphics g)
        {
            int WIN_WIDTH = DISP_DIALOG_WITDH;
            int WIN_HEIGHT = DISP_DIALOG_HEIGHT;

            AppData.DrawWindow(g, 0, BririlinText.LT("\u65b0\u767a\u898B"), WIN_WIDTH, WIN_HEIGHT, 1, null, true, false);

            blinkCount_.BlinkCount();
            // Everything up to ClearClipEx is limited to a 206-wide band starting at y=29, with
            // newFindAnimCount_ as its height; a count of 0 shows none of it.
            GraphicsEx.SetClipEx(g, 0, 29, 206, newFindAnimCount_);

            int i = 0;
            // Each list entry is an int[] whose element 0 indexes publishData_ for the player's
            // current road (myRoad_); that same record supplies both the name and the card
            // drawing.
            int findIndex = ((int[])findCompanyList_.ElementAt(i))[0];
            string name = ap_.publishData_[ap_.player.myRoad_][findIndex].name;

            ap_.publishData_[ap_.player.myRoad_][findIndex].Draw(g, 25, 34);

            g.SetColor(26, 121, 236);
            GraphicsEx.DrawAnchorString(g, BririlinText.LT("\u51fA\u7248\u793E"), 83, 49, 113, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
            int w = g.GetFont(null).StringWidth(BririlinText.LT("", name));
            // Centres the measured name width in the 113-px span starting at x=83, so the brackets
            // drawn around it sit on either side of a centred name.
            int[] pos = GraphicsEx.GetAnchorPos(w, 0, 83, 69, 113, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
            g.SetColor(26, 121, 236);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\uff62"), pos[0] - 3, 69, 1);
            int str2Width = g.GetFont(null).StringWidth(BririlinText.LT("\uff62"));
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            // With pos[0]=100, a bracket width of 10 and a name width of 40, the opening bracket
            // goes at x=97, the name at 112 and the closing bracket at 157.
            GraphicsEx.DrawStringEx(g, name, pos[0] + str2Width + 5 - 3, 69, 1);
            int str3Width = g.GetFont(null).StringWidth(name);
            g.SetColor(26, 121, 236);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\uff63"), pos[0] + str2Width + str3Width + 5 + 5 - 3, 69, 1);

            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\u3092\u65b0\u3057\u304f\u767a\u898B\u3057\u307e\u3057\u305f"), 55, 110, 1);

            if (blinkCount_.GetFlag())
            {
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 186, 109, 86, 21, 7, 5);
            }

            // The reveal clip is cleared before the face is drawn, so the face gets its own 26x29
            // clip and does not depend on newFindAnimCount_.
            GraphicsEx.ClearClipEx(g);

            GraphicsEx.SetClipEx(g, 12, 86, 26, 29);
            Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, 12, 104);
            GraphicsEx.ClearClipEx(g);

            if (blinkCount_.GetFlag())
            {
                DrawMark(g, 19, 76, 3);
            }

            // Registers a type-2 touch entry with an empty rectangle and no option, as
            // DrawBringing and DrawEvaluation also do.
            AddTouchListEx(2, 0, 0, 0, 0, 0, null);
        }

        /// <summary>
        /// Records the life-rhythm state at the moment the dialog opens; ProChangeRhythm compares
        /// the final state against this value to decide whether to show the finishing-time popup.
        /// </summary>
        public static EventWindow CreateChangeRhythm(int after)
        {
            EventWindow rhythm = new EventWindow(TYPE_CHANGE_RHYTHM, after, 1);

            rhythm.changeRhythmOldState_ = rhythm.ap_.player.stateList[Player.STATE_LIFE_RHYTHM];

            return rhythm;
        }

        /// <summary>
        /// Lets the player move between two rows and change the three-way setting of the focused
        /// row. Row 0 changes stateList[STATE_LIFE_RHYTHM] and row 1 changes lifeRyhthm_. Soft key
        /// 2 applies the result and returns true.
        /// </summary>
        private bool ProChangeRhythm()
        {
            // The row focus is updated before the value change, so a key press in the same frame
            // acts on the row that is focused after this update.
            winFocus_[0] = FocusPro(winFocus_[0], 2, 0);
            int beforeState = ap_.player.stateList[Player.STATE_LIFE_RHYTHM];
            if (winFocus_[0] == 0)
            {
                ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = FocusPro(ap_.player.stateList[Player.STATE_LIFE_RHYTHM], 3, 1);//状態変更
            }
            else
            {
                ap_.lifeRyhthm_ = FocusPro(ap_.lifeRyhthm_, 3, 1);
            }
            gc_.SetSoftLabel("", BririlinText.LT("\u623B\u308B"));

            // All follow-up work happens only when the dialog is left, so intermediate values
            // stepped through while browsing trigger no events.
            if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
            {
                // Each of the three rhythm values has its own fixed event id (0→34, 1→33, 2→35),
                // fired only if CheckExeEvent allows it.
                if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 0 && ap_.CheckExeEvent(34))
                {
                    ap_.ExeFixedEvent(34);
                }
                if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 1 && ap_.CheckExeEvent(33))
                {
                    ap_.ExeFixedEvent(33);
                }
                if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 2 && ap_.CheckExeEvent(35))
                {
                    ap_.ExeFixedEvent(35);
                }
                // The estimate popup appears only when the rhythm really changed from the value
                // captured in CreateChangeRhythm and actionState[1] is 0.
                if (changeRhythmOldState_ != ap_.player.stateList[Player.STATE_LIFE_RHYTHM] && ap_.player.actionState[1] == 0)
                {
                    Comic comic = null;
                    // Creation types 2 and 3 look up the comic through serialIndex_; every other
                    // type uses the last comic in comicList_.
                    if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
                    {
                        comic = ap_.GetComic(ap_.player.serialIndex_);
                    }
                    else
                    {
                        comic = (Comic)ap_.comicList_.LastElement();
                    }

                    string[] str = new string[] { BririlinText.LT("\u904E\u9177"), BririlinText.LT("\u3075\u3064\u3046"), BririlinText.LT("\u3086\u3063\u304F\u308A") };
                    // periodNum is the number of working periods per day for the selected rhythm:
                    // 19 for value 0, 15 for 1 and 12 for 2. The remaining 24 - periodNum periods
                    // are treated as off time.
                    int periodNum = 15;
                    if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 0)
                    {
                        periodNum = 19;
                    }
                    if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 1)
                    {
                        periodNum = 15;
                    }
                    if (ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 2)
                    {
                        periodNum = 12;
                    }
                    // Example with rhythm 1 (periodNum 15), createSpeed 2 and 100 periods left:
                    // periodLax=30, subDay=3, margin=(100%30)/2=5, then 5+9*2=23, subDay stays 3,
                    // margin 23 exceeds 15 so subDay becomes 4.
                    int gapPeriod = comic.createEndPeriod_ - comic.createNowPeriod_;
                    int createSpeed = ap_.player.GetCreateSpeed();
                    int periodLax = createSpeed * periodNum;
                    int subDay = gapPeriod / periodLax;
                    int margin = (gapPeriod % periodLax) / createSpeed;
                    // Off-time periods are added for every full day after the first. When subDay
                    // is 0, this adds a negative amount: 20 periods left at speed 2 give margin
                    // 10-9=1 and subDay 0, which shows the "soon" message.
                    margin += (24 - periodNum) * (subDay - 1);//2日目以降の分
                    subDay += margin / 24;
                    margin %= 24;
                    // A remainder longer than one day's working periods counts as one more day.
                    if (0 < margin - periodNum)
                    {
                        subDay++;//１日分を降りかける
                    }

                    string text = "";
                    if (subDay <= 0)
                    {
                        text = BririlinText.LT("\u307E\u3082\u306A\u304F\u7D42\u308F\u308A\u305D\u3046\u3067\u3059\u3002");
                    }
                    else
                    {
                        // The rhythm label and the day count are passed as one tab-joined
                        // argument, one value for each of the <0> and <1> placeholders in the
                        // format.
                        text = BririlinText.LT("<0>\uFF98\uFF7D\uFF9E\uFF91\u3067 <1>\u65E5\u304F\u3089\u3044\u3067\n\u7D42\u308F\u308A\u305D\u3046\u3067\u3059\u3002", str[ap_.player.stateList[Player.STATE_LIFE_RHYTHM]] + "\t" + subDay);
                    }
                    ap_.AddPopup(CreatePopUpMessage(-1, ap_.player.headID_, ap_.player.bodyID_, text, 0, 1));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws two 44-px rows spaced 47 px apart, each with three option buttons. The focused row
        /// gets a different outline colour, and the button matching the row's current value uses
        /// the second image frame.
        /// </summary>
        private void DrawChangeRhythm(Graphics g)
        {
            int WIN_WIDTH = DISP_DIALOG_WITDH;
            int WIN_HEIGHT = DISP_DIALOG_HEIGHT;

            AppData.DrawWindow(g, 0, BririlinText.LT("\u30EA\u30BA\u30E0\u5909\u66F4"), WIN_WIDTH, WIN_HEIGHT, 1, null, true, false);

            string[] period = new string[] {
														BririlinText.LT("9：00～4：00"),
														BririlinText.LT("9：00～23：00"),
														BririlinText.LT("9：00～18：00"),
														};
            string[] str = new string[] {
														BririlinText.LT("過酷"),
														BririlinText.LT("ふつう"),
														BririlinText.LT("ゆったり"),
                                            };
            // Row 0 shows the period text for stateList[STATE_LIFE_RHYTHM] and row 1 shows it for
            // lifeRyhthm_, so both values must stay in 0..2 to index period.
            for(int i = 0; i < 2; i++)
            {
                g.SetColor(96, 128, 160);
                GraphicsEx.FillRectEx(g, 12, 26 + 47 * i, 205, 44);
                g.SetColor(160, 160, 160);
                if (winFocus_[0] == i)
                {
                    g.SetColor(223, 160, 160);
                }
                GraphicsEx.DrawRectEx(g, 12, 26 + 47 * i, 205, 44);
                // ORing the row index into the same base code gives each row its own touch code.
                AddTouchListEx(3, 12, 28 + 47 * i, 206, 42, 196608 | i, TouchOption.Create(5).Margin(0, 0, 0, 0));

                g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_WHITE);
                if(i == 0)
                {
					GraphicsEx.DrawStringEx(g, BririlinText.LT("\u4F5C\u696D\u4E2D"), 34, 41, 1);
                    GraphicsEx.DrawStringBoldEx(g, period[ap_.player.stateList[Player.STATE_LIFE_RHYTHM]], 100, 41, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
                }
                else if (i == 1)
                {
					GraphicsEx.DrawStringEx(g, BririlinText.LT("\u5275\u4F5C\u306A\u3057"), 34, 88, 1);
                    GraphicsEx.DrawStringBoldEx(g, period[ap_.lifeRyhthm_], 100, 88, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
                }
            
                for(int j = 0; j < str.Length; j++)
                {
                    bool focus = false;
                    if (i == 0 && j == ap_.player.stateList[Player.STATE_LIFE_RHYTHM])
                    {
                        focus = true;
                    }
                    if (i == 1 && j == ap_.lifeRyhthm_)
                    {
                        focus = true;
                    }
                    // Buttons are 55 px wide and placed 56 px apart (offsets 0, 56, 112), leaving
                    // a 1-px gap.
                    int add = 0;
                    if(j == 1)
                    {
                        add = 56;
                    }
                    if(j == 2)
                    {
                        add = 112;
                    }
                    int focusNum = focus ? 1 : 0;
                    // The source x of 55*focusNum picks the first 55x24 frame of image 140 for an
                    // unselected option and the second frame for the selected one.
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(140), 34 + add, 61 + i * 47 - 16, 55 * focusNum, 0, 55, 24);
          	        g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                    // Centres each label near x = 62+add, which is roughly the middle of the
                    // button spanning 34+add to 89+add.
                    GraphicsEx.DrawStringBoldEx(g, str[j], 40 + add + 22 - g.GetFont(null).StringWidth(str[j]) / 2, 61 + i * 47, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);

                    if (i == 0)
                    {
                        // Row 0 and row 1 buttons use different base codes, and the option index j
                        // is ORed into the low bits.
                        AddTouchListEx(3, 34 + add, 61 + i * 47 - 16, 55, 24, 1638400 | j, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                    if (i == 1)
                    {
                        AddTouchListEx(3, 34 + add, 61 + i * 47 - 16, 55, 24, 1703936 | j, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// Stores the publisher and draws one random balloon from each of three sets. Index 0 is
        /// shown while walking in step 0, index 1 in step 3 and index 2 in step 4 of DrawBringing.
        /// </summary>
        public static EventWindow CreateBringing(int after, script.Publisher pub)
        {
            EventWindow window = new EventWindow(TYPE_BRINGING, after, 0);
            window.winPub_ = pub;
            
            ObjectBase.BALLOON[] comicBalloons = new ObjectBase.BALLOON[] 
												{
													ObjectBase.BALLOON.DOKI_DOKI,
													ObjectBase.BALLOON.GANBARUZO,
													ObjectBase.BALLOON.RIRAKKUSU,
                                                };
            ObjectBase.BALLOON[] queryBalloon = new ObjectBase.BALLOON[] 
													{
														ObjectBase.BALLOON.KONNITIWA,
														ObjectBase.BALLOON.YOROSHIKU,
                                                };
            ObjectBase.BALLOON[] answerBalloon = new ObjectBase.BALLOON[] 
													{
														ObjectBase.BALLOON.DOREDORE,
														ObjectBase.BALLOON.MUMUMU,
                                                };
            // bringingComment_ is assigned from a static method without an instance, so it is
            // static; a later CreateBringing call replaces the balloons for every bringing window.
            bringingComment_ = new ObjectBase.BALLOON[3];
            bringingComment_[0] = comicBalloons[CanvasEx.GetRandInt(Canvas.GetInstance(), comicBalloons.Length)];
            bringingComment_[1] = queryBalloon[CanvasEx.GetRandInt(Canvas.GetInstance(), queryBalloon.Length)];
            bringingComment_[2] = answerBalloon[CanvasEx.GetRandInt(Canvas.GetInstance(), answerBalloon.Length)];

            return window;
        }

        /// <summary>
        /// Advances the cutscene one frame. bringingCount_ counts frames within the current step
        /// and restarts at 0 when the step advances. Enter closes the dialog only in the last step,
        /// while soft key 2 closes it at any step.
        /// </summary>
        private bool ProBringing()
        {
            bringingCount_++;

            // Frame lengths per step: step 0 lasts 60 calls, step 1 lasts 40, step 2 lasts 10 and
            // step 3 lasts 20. The last entry never causes an advance, so in step 4 the counter
            // keeps rising.
            int[] time = new int[]{60, 40, 10, 20, 30};
			if(bringingCount_ >= time[bringingStep_])
            {
				// Because the count resets in the same call that reaches the limit, DrawBringing
				// sees at most 59 in step 0 and 39 in step 1.
				if(bringingStep_ < time.Length-1)
                {
                    bringingStep_++;
                    bringingCount_ = 0;
                }
            }
            gc_.SetSoftLabel("", BririlinText.LT("\uFF7D\uFF77\uFF6F\uFF8C\uFF9F"));
            // Enter is accepted once step 4 has run for more than 10 calls, so a key press carried
            // over from the previous step is ignored.
            if(CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) && bringingCount_ > 10 && bringingStep_ >= time.Length-1)
            {
                return true;
            }
            if(CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the scene for bringingStep_. Step 0 shows the player walking right over image 162
        /// and fading to black. Steps 1 and later use image 161 with the publisher standing at
        /// x=146. Step 1 fades in while the player walks. Steps 2 to 4 show the player standing, a
        /// greeting pose and the publisher's reply balloon.
        /// </summary>
        private void DrawBringing(Graphics g)
        {
            int WIN_WIDTH = DISP_DIALOG_WITDH;
            int WIN_HEIGHT = DISP_DIALOG_HEIGHT;

            AppData.DrawWindow(g, 0, BririlinText.LT("\u6301\u3061\u8FBC\u307F"), WIN_WIDTH, WIN_HEIGHT, 1, null, true, false);

            int baseX = 30;
            int baseY = 28;
            if (bringingStep_ == 0)
            {
                // The player moves 2 px per frame from baseX, reaching x=148 at count 59.
                int humanX = bringingCount_ * 2 + baseX;
                GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(162), baseX, baseY);
                GraphicsEx.SetClipEx(g, baseX + 1, baseY + 1, 166, 68);
                if (bringingCount_ < 30)
                {
                    DrawFukidashi(g, humanX, baseY + 54, bringingComment_[0]);
                }

                Human.DrawHuman(g, 1, ap_.player.headID_, ap_.player.bodyID_, humanX, baseY + 50);

                int[] ePos = GetEnvelopePos(1, Human.counter_.GetPassCount(), humanX, baseY + 50);
                if (ePos != null)
                {
                    GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(163), ePos[0], ePos[1]);
                }

                // Fades out over the last frames of step 0: at count 50 the alpha is
                // (50-40)*12=120, and at count 59 it is 228. The clamp keeps it within 0..255.
                if (bringingCount_ > 40)
                {
                    int status = (bringingCount_ - 40) * 12;
                    status = AppData.Clamp(status, 0, 255);
                    ap_.FillScreen2(g, GraphicsEx.DEFAULT_COLOR_BLACK, status);
                }

                GraphicsEx.ClearClipEx(g);
            }

            if (bringingStep_ >= 1)
            {
                GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(161), 30, baseY);
                GraphicsEx.SetClipEx(g, baseX + 1, baseY + 1, 166, 68);

                int humanX = bringingCount_ * 2 + baseX;
                // In step 1 the player walks in again from baseX at 2 px per frame while the
                // screen fades in.
                if (bringingStep_ == 1)
                {
                    Human.DrawHuman(g, 1, ap_.player.headID_, ap_.player.bodyID_, humanX, baseY + 50);

                    int[] ePos = GetEnvelopePos(1, Human.counter_.GetPassCount(), humanX, baseY + 50);
                    if (ePos != null)
                    {
                        GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(163), ePos[0], ePos[1]);
                    }
                }

                if (bringingStep_ == 2)
                {
                    humanX = 80 + baseX;
                    Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, humanX, baseY + 50);

                    int[] ePos = GetEnvelopePos(0, Human.counter_.GetPassCount(), humanX, baseY + 50);
                    if (ePos != null)
                    {
                        GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(163), ePos[0], ePos[1]);
                    }
                }

                // Pose 15 is drawn 8 px lower than the other poses, but its envelope position is
                // computed from the unshifted y.
                if (bringingStep_ == 3)
                {
                    humanX = 80 + baseX + 2;
                    if (bringingCount_ < 30)
                    {
                        DrawFukidashi(g, humanX, baseY + 50, bringingComment_[1]);
                    }

                    Human.DrawHuman(g, 15, ap_.player.headID_, ap_.player.bodyID_, humanX, baseY + 50 + 8);

                    int[] ePos = GetEnvelopePos(15, Human.counter_.GetPassCount(), humanX, baseY + 50);
                    if (ePos != null)
                    {
                        GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(163), ePos[0], ePos[1]);
                    }
                }

                if (bringingStep_ == 4)
                {
                    humanX = 80 + baseX;
                    Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, humanX, baseY + 50);
                }

                // The step-4 balloon is anchored at x=148, next to the publisher, instead of at
                // the player.
                if (bringingStep_ == 4)
                {
                    humanX = bringingCount_ * 2 + baseX;
                    if (bringingCount_ < 30)
                    {
                        DrawFukidashi(g, 148, baseY + 50, bringingComment_[2]);
                    }
                }
				
                // The publisher's animation frame changes every 6 counts and wraps at the length
                // of animList[2]. For example, count 25 gives frame 4 mod that length.
                int id = (bringingCount_ / 6) % Human.animList[2].Length;
                Human.DrawHuman(g, 2, id, winPub_.headID_, winPub_.bodyID_, 146, baseY + 50);

                // Fades in from black at the start of step 1: alpha is 255 at count 0, 135 at
                // count 10 and 27 at count 19, and the fill stops from count 20.
                if (bringingStep_ == 1 && bringingCount_ < 20)
                {
					int status = 255 - bringingCount_ * 12;
                    status = AppData.Clamp(status, 0, 255);
                    ap_.FillScreen2(g, GraphicsEx.DEFAULT_COLOR_BLACK, status);
                }
                GraphicsEx.ClearClipEx(g);
            }
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            // Drawn outside the scene clip, so the publisher line appears in every step.
            GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>\u306B\u6301\u3061\u8FBC\u307F\u306B\u304D\u307E\u3057\u305F", winPub_.name), 120, baseY + 86, 2);
            AddTouchListEx(2, 0, 0, 0, 0, 0, null);
        }

        /// <summary>
        /// Balloon types numbered below 100 are drawn at the given point. Other types are shifted
        /// by x-26 and y-40 (-10-20+10-6 and -20-20), so one caller point works for both kinds.
        /// </summary>
        public void DrawFukidashi(Graphics g, int x, int y, ObjectBase.BALLOON type)
        {
            if ((int)type < 100)
            {
                ObjectBase.DrawFukidashi(g, x, y, type);
            }
            else
            {
                int orgX = x - 10 - 20 + 10/*妥協値（ふきだしの位置）*/ - 6/*妥協値（しっぽの位置）*/;
                int orgY = y - 20 - 20;
                ObjectBase.DrawFukidashi(g, orgX, orgY, type);
            }
        }

        /// <summary>
        /// Returns the screen point for the envelope image, or null. It looks in
        /// Human.animList[state][count] for a sprite with imageID 1, but only in frames with more
        /// than one sprite. It then adds that sprite's offset plus a per-frame correction to x and
        /// y.
        /// </summary>
        public int[] GetEnvelopePos(int state, int count, int x, int y)
        {
            //波紋である矩形座標
            MySprite hamon = null;

            for (int j = 0; j < Human.animList[state].Length; j++)
            {
                // count selects both the animation frame and the row of the correction table, so
                // it must stay below that table's length: two rows for states 0 and 15, four for
                // the others.
                MySprite[] sLists = Human.animList[state][count];
                if (1 < sLists.Length)
                {
                    for (int k = 0; k < sLists.Length; k++)
                    {
                        if (sLists[k].imageID == 1)
                        {//波紋
                            hamon = sLists[k];
                            break;
                        }
                    }
                }
                if (hamon != null)
                {
                    break;
                }
            }

            if (hamon != null)
            {
                int[][] ePos;
                if (state == 0)
                {
                    ePos = new int[][]{new int[]{-3, 10},//左
                                       new int[]{-3, 10} //右
                    };
                }
                else if (state == 15)
                {   //発見
                    ePos = new int[][]{new int[]{21, 0},//左
                                       new int[]{21, 0} //右
                    };
                }
                else
                {
                    ePos = new int[][]{new int[]{-3, 10},//左
                                       new int[]{4, 9},  //上
                                       new int[]{-3, 10},//右
                                       new int[]{-6, 8}  //下
                    };
                }
                // Example for state 1, count 1, a sprite at (5,6) and a base of (50,78):
                // x=50+5+4=59 and y=78+6+9=93.
                return new int[]{ x + hamon.x + ePos[count][0], y + hamon.y + ePos[count][1] };
            }
            return null;
        }

        /// <summary>
        /// judg is stored in winExeNum_, which DrawEvaluation uses to pick the comment line.
        /// </summary>
        public static EventWindow CreateEvaluation(int after, Comic com, script.Publisher pub, int judg)
        {
            EventWindow window = new EventWindow(TYPE_EVALUATION, after, 0);
            window.winPub_ = pub;
            window.winCom_ = com;
            window.winExeNum_ = judg;

            return window;
        }

        /// <summary>
        /// The evaluation closes only on Enter; no soft label is set here.
        /// </summary>
        private bool ProEvaluation()
        {
            if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Shows the comic's evaluation: a comment chosen by winExeNum_, the publisher's clipped
        /// face, four category icons and one grade icon per entry of gradePoint_.
        /// </summary>
        private void DrawEvaluation(Graphics g)
        {
            int WIN_WIDTH = DISP_DIALOG_WITDH;
            int WIN_HEIGHT = DISP_DIALOG_HEIGHT;

            AppData.DrawWindow(g, 0, BririlinText.LT("<0>\u306E\u8A55\u4FA1", winCom_.name_), WIN_WIDTH, WIN_HEIGHT, 1, null, true, false);

            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(165), 14, 24);

            string eComment = BririlinText.LT("\u307E\u3042\u307E\u3042\u3058\u3083\u306A\u3044\u304B\u306A");
            // winExeNum_ values 1 to 4 choose specific comments; any other value keeps the default
            // set above.
            if (winExeNum_ == 1)
            {
                eComment = BririlinText.LT("\u30A6\u30C1\u306E\u96D1\u8A8C\u3067\u306E\u63B2\u8F09\u306F\u96E3\u3057\u3044\n\u3067\u3059");
            }
            else if (winExeNum_ == 2)
            {
                eComment = BririlinText.LT("\u307E\u3042\u307E\u3042\u9762\u767D\u304B\u3063\u305F\u3067\u3059");
            }
            else if (winExeNum_ == 3)
            {
                eComment = BririlinText.LT("\u306A\u304B\u306A\u304B\u8AAD\u307F\u5FDC\u3048\u306E\u3042\u308B\u4F5C\u54C1\n\u3067\u3057\u305F");
            }
            else if (winExeNum_ == 4)
            {
                eComment = BririlinText.LT("\u7D20\u6674\u3089\u3057\u3044\u5185\u5BB9\u3067\u3057\u305F!!");
            }
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            GraphicsEx.DrawStringEx(g, eComment, 20, 39, 1);

            int adjust = 0;
            if (winPub_.headID_ == winPub_.bodyID_)
            {//顔が大人
                if(winPub_.headID_ == 37 || winPub_.headID_ == 38 || winPub_.headID_ == 39)
                {//老人、しわ
                    adjust = -15;
                }
            }

            // Only a 30x34 area at (196,24) is shown, so the -15 adjustment moves those faces up
            // inside the visible window.
            GraphicsEx.SetClipEx(g, 196, 24, 30, 34);
            Human.DrawHuman(g, 2, winPub_.headID_, winPub_.bodyID_, 196, 46 + adjust);
            GraphicsEx.ClearClipEx(g);

            int set_x = 29;
            int set_y = 61;
            //英語の時の調整
            int adjustLa = Language.English() ? -5 : 0;
            // adjustLa moves the four smaller labels and the category icons 5 px left when English
            // is active; the first label and the grade icons do not move.
            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(148), set_x - 15, set_y);
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\u7DCF\u5408\u8A55\u4FA1"), set_x + 5 + 2, set_y + 15, 1);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\u753B\u529B"), set_x + 5 + 16 + adjustLa, set_y + 15 + 16 + 1, 1);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\uFF7D\uFF84\uFF70\uFF98\uFF70"), set_x + 5 + 16 + adjustLa, set_y + 15 + 16 + 16 + 2 + 1, 1);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\uFF77\uFF6C\uFF97\uFF78\uFF80\uFF70"), set_x + 104 + 16 - 4 - 4 + adjustLa, set_y + 15 + 16 + 1, 1);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("\u500B\u6027"), set_x + 92 + 16 - 4 - 1 + 10 + adjustLa, set_y + 15 + 16 + 16 + 2 + 1, 1);

            // pos[0] sits to the right of the first label. pos[1] and pos[2] form the left column
            // and pos[3] and pos[4] the right column, matching the rows of the four smaller
            // labels. There are five entries, so gradePoint_ can have at most five values.
            int[][] pos = new int[][]{new int[] {set_x + 118, set_y + 4 - 1},
              new int[] {set_x + 57 + 8, set_y + 20},
              new int[] {set_x + 57 + 8, set_y + 37 + 1},
              new int[] {set_x + 165, set_y + 20},
              new int[] {set_x + 165, set_y + 37 + 1},
            };

            int[][] sPos = new int[][]{new int[2],
             new int[]{0, 15},
             new int[]{0, 30},
             new int[]{0, 45},
            };

            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Draws a 2x2 grid of 15x15 icons 94 px apart horizontally and 18 px apart
                    // vertically; j*2+i selects icons 0 to 3 down the source image.
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(39), set_x - 3 + i * 94 + 2 + adjustLa, set_y + 19 + j * 18,
                      0, 15 * ((j*2)+i), 15, 15);
                }
            }

            for (int i = 0; i < winCom_.gradePoint_.Length; i++)
            {
                if (winCom_.gradePoint_[i] < 0)
                {
                    // Any negative grade uses the first 14-px cell of the row at source y=28.
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(23), pos[i][0] + 1, pos[i][1]-1+1,
                        0, 28, 14, 14);
                }
                else
                {
                    // Zero and above use cell grade+1; for example grade 2 reads source x=42.
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(23), pos[i][0] + 1, pos[i][1]-1+1,
                      (winCom_.gradePoint_[i]+1) * 14, 28, 14, 14);
                }
            }
            AddTouchListEx(2, 0, 0, 0, 0, 0, null);
        }

        /// <summary>
        /// denialType chooses which publisher flag ProAutoDenial writes: 0 for readOneAutoDenial_
        /// and 1 for serialAutoDenial_.
        /// </summary>
        public static EventWindow CreateAutoDenial(int after, script.Publisher pub, int type)
        {
            EventWindow autoDenial = new EventWindow(TYPE_AUTO_DENIAL, after, 1);
            autoDenial.winPub_ = pub;
            autoDenial.denialType = type;
            return autoDenial;
        }

        /// <summary>
        /// Soft key 2 is checked before the focus update, so backing out changes neither the focus
        /// nor the publisher's flags.
        /// </summary>
        private bool ProAutoDenial()
        {
            gc_.SetSoftLabel("", BririlinText.LT("\u623B\u308B"));
            if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
            {
                return true;
            }
            winFocus_[0] = FocusPro(winFocus_[0], 2, 1);

            if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
            {
                // Focus 1 writes 0 and focus 0 writes 1 into the chosen flag. For a denialType
                // other than 0 or 1, Enter still returns true but no flag changes.
                if (denialType == 0)
                {
                    if (winFocus_[0] == 1)
                    {
                        winPub_.readOneAutoDenial_ = 0;
                    }
                    else
                    {
                        winPub_.readOneAutoDenial_ = 1;
                    }
                }
                else if (denialType == 1)
                {
                    if (winFocus_[0] == 1)
                    {
                        winPub_.serialAutoDenial_ = 0;
                    }
                    else
                    {
                        winPub_.serialAutoDenial_ = 1;
                    }
                }
                return true;
            }
            return false;
        }
        private void DrawAutoDenial(Graphics g)
        {
            int WIN_WIDTH = DISP_DIALOG_WITDH;
            int WIN_HEIGHT = DISP_DIALOG_HEIGHT;
            // Any denialType other than 0 shows the second label.
            string type = denialType == 0 ? BririlinText.LT("\u8AAD\u5207") : BririlinText.LT("\u9023\u8F09");
            AppData.DrawWindow(g, 0, BririlinText.LT("", type), WIN_WIDTH, WIN_HEIGHT, 1, null, true, true);
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>\u306e", winPub_.name), 120, 47, 2);
            GraphicsEx.DrawAnchorString(g, BririlinText.LT("", type), 120, 63, 2);

            DrawGeneralBottom(g, 132, WIN_HEIGHT - 17, BririlinText.LT("\u624B\u52D5\u3067\u5224\u65AD"), winFocus_[0] == 0);
            // The right button at x=132 is focus 0 with code 196608, and the left button at x=24
            // is focus 1 with 196609. The low bit of each code matches its focus value.
            AddTouchListEx(3, 132, 90, 80, 24, 196608, null);

            DrawGeneralBottom(g, 24, WIN_HEIGHT - 17, BririlinText.LT("\u5E38\u306B\u65AD\u308B"), winFocus_[0] == 1);
            AddTouchListEx(3, 24, 90, 80, 24, 196609, null);
        }

        /// <summary>
        /// Resets the frame counter and places six stars around a point near (41,58), each moving
        /// outward by 1 px per axis, or along one axis for the side stars. They go into
        /// growUpStar_, which ProConfidenceChange runs down.
        /// </summary>
        public static EventWindow CreateConfidenceChange(int after, script.Publisher pub, int type)
        {
            EventWindow confidenceChange = new EventWindow(TYPE_CONFIDENCE_CHANGE, after, 1);
            confidenceChange.winPub_ = pub;
            confidenceChange.confidenceChangeType = type;
            confidenceChange.confidenceChangeCount_ = 0;

            ObjectBase[] stars = new ObjectBase[6];
            int dy = 1;
            stars[0] = ObjectBase.CreateGrowStar(28, 43, -dy, -dy, 3);
            stars[1] = ObjectBase.CreateGrowStar(52, 44, dy, -dy, 3);
            stars[2] = ObjectBase.CreateGrowStar(58, 54, dy, 0, 3);
            stars[3] = ObjectBase.CreateGrowStar(53, 71, dy, dy, 3);
            stars[4] = ObjectBase.CreateGrowStar(33, 76, -dy, dy, 3);
            stars[5] = ObjectBase.CreateGrowStar(25, 57, -dy, 0, 3);

            confidenceChange.growUpStar_ = new java.util.Vector();
            for (int i = 0; i < stars.Length; i++)
            {
                confidenceChange.growUpStar_.AddElement(stars[i]);
            }

            return confidenceChange;
        }

        /// <summary>
        /// Counts frames, plays a sound once at frame 5 for types 1 and 2, and animates the stars
        /// only for type 1. Input is ignored until after frame 20.
        /// </summary>
        private bool ProConfidenceChange()
        {
            confidenceChangeCount_++;

            if (confidenceChangeCount_ == 5)
            {
                if (confidenceChangeType == 1)
                {
                    ap_.sndMana_.PlaySe(7);
                }
                if (confidenceChangeType == 2)
                {
                    ap_.sndMana_.PlaySe(8);
                }
            }
            if (confidenceChangeType == 1)
            {
                // Iterates from the end so that RemoveElementAt does not shift stars that have not
                // been processed yet; a star is dropped as soon as its Process returns true.
                for (int i = growUpStar_.Size() - 1; 0 <= i; i--)
                {
                    ObjectBase star = (ObjectBase)growUpStar_.ElementAt(i);
                    if (star.Process())
                    {
                        growUpStar_.RemoveElementAt(i);
                    }
                }
            }

            // The soft label is cleared every frame and is set again only after frame 20, so it
            // appears together with the point where Enter or soft key 2 starts to close the
            // dialog.
            gc_.SetSoftLabel("", "");

            if (confidenceChangeCount_ > 20)
            {
                gc_.SetSoftLabel("", BririlinText.LT("\u623B\u308B"));
                if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
