/*
 * Runs three EventWindow modes: a debug viewer for human animation frames with selectable head and
 * body images, a "big event" screen that animates either a comic's sales or a film's audience with
 * a crowd of mini humans, and a picker that swaps a placed room object for another owned item and
 * animates the resulting parameter changes. Each mode has a static Create method that fills the
 * window's mode-specific fields. A Pro method runs each frame, reads keys and updates that state,
 * and returns true when the window should close. A Draw method renders from the same fields. The
 * modes share instance fields such as winExeNum_, winFocus_ and bigEventHumans_, and the app
 * object ap_, so Pro's per-frame updates are what Draw shows.
 */
using System.Linq;
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.resource;
using mySystem.ui;
using java.lang;
using java.util;
using script;
using java;
using main;
using mySystem;
using objects;
using bririlin.unity.ui;
using system;
using bririlin.unity;

namespace resource
{
	public partial class EventWindow
	{
        /// <summary>
        /// Returns null unless AppData.DEBUG_INFO is set, so callers get no window outside debug
        /// mode. It keeps one Counter per entry of Human.animList, and ProDebugHumanAnime and
        /// DrawDebugHumanAnime both index these counters by animation number.
        /// </summary>
        public static EventWindow CreateDebugHumanAnime()
        {
            EventWindow winData = null;
            if (AppData.DEBUG_INFO)
            {
                winData = new EventWindow(TYPE_DEBUG_HUMAN_ANIME, -1, 0);
                winData.debugHumanAnime_ = new Counter[Human.animList.Length];
                for (int n = 0; n < winData.debugHumanAnime_.Length; n++)
                {
                    // Animations 1, 3, 5 and 7 get a Counter built with 3 and all the others get
                    // one built with 2; the counters are later driven per animation by
                    // CountTypePassCountLoop.
                    if (n == 1 || n == 3 || n == 5 || n == 7)
                    {
                        winData.debugHumanAnime_[n] = new Counter(3);
                    }
                    else
                    {
                        winData.debugHumanAnime_[n] = new Counter(2);
                    }
                }
                // The scroll vector is applied as the drawing offset in DrawDebugHumanAnime and is
                // moved 4 units per frame while the scroll keys are held.
                winData.debugHumanAnimeScroll_ = new Vector2D();
            }
            return winData;
        }

        /// <summary>
        /// Returns true, closing the window, only when key code 2048 is pressed. Otherwise it
        /// updates the focus, the head and body image ids and the scroll, advances every animation
        /// counter, and returns false.
        /// </summary>
        private bool ProDebugHumanAnime()
        {
            if (AppData.DEBUG_INFO)
            {
                if (CanvasEx.GetKeyD(gc_, 2048) )
                {
                    return true;
                }
                if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_UP) )
                {
                    // Focus toggles between 0 (head id) and 1 (body id). Adding 2 before the
                    // modulo keeps the result non-negative: from 0, (0 - 1 + 2) % 2 = 1.
                    debugHumanAnimeFocus_ = (debugHumanAnimeFocus_ - 1 + 2) % 2;
                }
                if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_DOWN) )
                {
                    debugHumanAnimeFocus_ = (debugHumanAnimeFocus_ + 1) % 2;
                }
                if (debugHumanAnimeFocus_ == 0 )
                {
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_LEFT) )
                    {
                        // Wraps the head id through the head image list. With 4 images, pressing
                        // left at id 0 gives (0 - 1 + 4) % 4 = 3, and pressing right at 3 gives 0.
                        // The modulo needs at least one head image.
                        debugHumanAnimeHeadID_ = (debugHumanAnimeHeadID_ - 1 + ap_.headImg_.GetImg().Length) % ap_.headImg_.GetImg().Length;
                    }
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_RIGHT) )
                    {
                        debugHumanAnimeHeadID_ = (debugHumanAnimeHeadID_ + 1) % ap_.headImg_.GetImg().Length;
                    }
                }
                if (debugHumanAnimeFocus_ == 1)
                {
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_LEFT))
                    {
                        // Same wrap-around as the head id, but over the body image list.
                        debugHumanAnimeBodyID_ = (debugHumanAnimeBodyID_ - 1 + ap_.bodyImg_.GetImg().Length) % ap_.bodyImg_.GetImg().Length;
                    }
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_RIGHT))
                    {
                        debugHumanAnimeBodyID_ = (debugHumanAnimeBodyID_ + 1) % ap_.bodyImg_.GetImg().Length;
                    }
                }
                gc_.SetSoftLabel(KairoText.LT("←"), KairoText.LT("→"), null, null);
                // GetKeyA is checked each frame while the key is held, unlike the GetKeyDtoA
                // checks above, so the view scrolls continuously by 4 per frame.
                if (CanvasEx.GetKeyA(gc_, 64))
                {
                    debugHumanAnimeScroll_.y -= 4;
                }
                if (CanvasEx.GetKeyA(gc_, 512))
                {
                    debugHumanAnimeScroll_.y += 4;
                }
                if (CanvasEx.GetKeyA(gc_, Canvas.KEY_SOFT1))
                {
                    debugHumanAnimeScroll_.x += 4;
                }
                if (CanvasEx.GetKeyA(gc_, Canvas.KEY_SOFT2))
                {
                    debugHumanAnimeScroll_.x -= 4;
                }
                // Each animation's counter is stepped with its last frame index as the limit.
                // DrawDebugHumanAnime uses GetPassCount as an index into animList[n], so the
                // counter must stay within that animation's frame count.
                for (int n = 0; n < debugHumanAnime_.Length; n++)
                {
                    debugHumanAnime_[n].CountTypePassCountLoop(false, Human.animList[n].Length - 1);
                }
            }
            return false;
        }

        /// <summary>
        /// Draws in two passes after a magenta background and the id and focus header. The first
        /// pass shows the current frame of every animation at x = 50, one row per animation 47
        /// units apart. The second pass lays out every frame of every animation side by side from x
        /// = 100, 34 units apart.
        /// </summary>
        private void DrawDebugHumanAnime(Graphics g)
        {
            if (AppData.DEBUG_INFO)
            {
                g.SetColor(255, 0, 255);
                GraphicsEx.FillRectEx(g, 0, 0, 240, 240);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawStringEx(g, KairoText.LT("", debugHumanAnimeHeadID_), 10, 20, 1);
                GraphicsEx.DrawStringEx(g, KairoText.LT("", debugHumanAnimeBodyID_), 10, 34, 1);
                GraphicsEx.DrawStringEx(g, KairoText.LT("#ｷｰで戻ります"), 10, 48, 1);
                // The focus arrow sits 14 units lower per focus step, matching the head id line at
                // y = 20 and the body id line at y = 34.
                AppData.DrawMoveArrow(g, 1, 2, 2, 10 + debugHumanAnimeFocus_ * 14, 34);
                GraphicsEx.SetOffsetPos(debugHumanAnimeScroll_.x, debugHumanAnimeScroll_.y);
                // The image set stays from the previous sprite; only sprites whose imageID is 0
                // (head) or 1 (body) switch it.
                ImageManager image = null;
                for (int n = 0; n < Human.animList.Length; n++)
                {
                    MySprite[] sp = Human.animList[n][debugHumanAnime_[n].GetPassCount()];
                    GraphicsEx.DrawStringEx(g, "i=" + debugHumanAnime_[n].GetPassCount(), 10, 20 + n * 47, 1);
                    // Only frames made of more than one sprite are drawn in this pass;
                    // single-sprite frames get just their "i=" frame label.
                    if (1 < sp.Length)
                    {
                        for (int m = 0; m < sp.Length; m++)
                        {
                            int id = 0;
                            // Row position: animation 2, for example, draws at y = 20 + 2 * 47 =
                            // 114.
                            int y = 20 + n * 47;
                            if (sp[m].imageID == 0)
                            {
                                id = debugHumanAnimeHeadID_;
                                image = ap_.headImg_;
                                // Head sprites get a y adjusted by Human.GetExHumanHead from the
                                // head id, the animation and the current frame, so the head lines
                                // up with the body for that frame.
                                y = Human.GetExHumanHead(id, n, debugHumanAnime_[n].GetPassCount(), y);
                            }
                            if (sp[m].imageID == 1)
                            {
                                id = debugHumanAnimeBodyID_;
                                image = ap_.bodyImg_;
                            }
                            GraphicsEx.DrawImageEx(g, image.GetImg(id), sp[m], 50, y);
                        }
                    }
                }
                // Second pass: m is the animation, i is the frame and n walks that frame's
                // sprites. Frame 3, for example, is placed at x = 100 + 3 * 34 = 202.
                for (int m = 0; m < Human.animList.Length; m++)
                {
                    for (int i = 0; i < Human.animList[m].Length; i++)
                    {
                        for (int n = 0; n < Human.animList[m][i].Length; n++)
                        {
                            MySprite[] sp = Human.animList[m][i] ;
                            if (1 < sp.Length)
                            {
                                for (int j = 0; j < sp.Length; j++)
                                {
                                    int id = 0;
                                    int x = 100 + i * 34;
                                    int y = 20 + m * 47;
                                    if (sp[j].imageID == 0)
                                    {
                                        id = debugHumanAnimeHeadID_;
                                        image = ap_.headImg_;
                                        // Uses frame index i rather than the counter, so each
                                        // frame in the strip gets its own head offset.
                                        y = Human.GetExHumanHead(id, m, i, y);
                                    }
                                    if (sp[j].imageID == 1)
                                    {
                                        id = debugHumanAnimeBodyID_;
                                        image = ap_.bodyImg_;
                                    }
                                    GraphicsEx.DrawImageEx(g, image.GetImg(id), sp[j], x, y);
                                }
                            }
                            else
                            {
                                // A frame with a single sprite is drawn with the head image at x =
                                // i, not at the strip position used for multi-sprite frames.
                                GraphicsEx.DrawImageEx(g, ap_.headImg_.GetImg(debugHumanAnimeHeadID_), sp[n], i, 20 + m * 47);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Type 0 runs the comic sales animation and type 1 runs the film audience animation in
        /// ProBigEvent and DrawBigEvent. bigEventEndWait_ caps the sales phase at 300 frames. The
        /// film total is total sales divided by serialNum_, then scaled by a random percent from
        /// GetRand(120, 150). For example, 60000 sold with serialNum_ 10 and a roll of 130 gives
        /// 60000 / 10 * 130 / 100 = 7800.
        /// </summary>
        public static EventWindow CreateBigEvent(int after, int type, Comic com, Publisher pub)
        {
            EventWindow winData = new EventWindow(TYPE_BIG_EVENT, -1, 0);
            winData.winCom_ = com;
            winData.winPub_ = pub;
            winData.bigEventHumans_ = new Vector();
            winData.bigEventWindowType_ = type;
            winData.bigEventEndWait_ = 300;
            int salePerBook = com.serialNum_;
            // A zero or negative serial number is treated as 1, which avoids dividing by zero in
            // the film total.
            if (salePerBook <= 0 )
            {
                salePerBook = 1;
            }
            winData.bigEventMovieCount_ = com.comicSaleAllNum_ / salePerBook * CanvasEx.GetRand(winData.gc_,120,150)/100L;
            // bigEventMovieSubRate_ keeps the starting total. ProBigEvent derives the per-step
            // decrement and the half-way spawning cutoff from it while bigEventMovieCount_ drains.
            winData.bigEventMovieSubRate_ = winData.bigEventMovieCount_;
            return winData;
        }

        private bool ProBigEvent()
        {
            // The flag makes the BGM switch happen only on the first processed frame of the
            // window.
            if (!bigEventBgmFlag_ )
            {
                bigEventBgmFlag_ = true;
                ap_.sndMana_.StopBgm();
                ap_.sndMana_.PlayBgm(3, true);
            }
            if (bigEventWindowType_ == 0)
            {
                // Phase 0 runs the sales animation; phase 1 hands every frame to dialog_ and
                // closes when it returns true.
                if (winExeNum_ == 0)
                {
                    // Counts down every frame in phase 0, so sales keep running until either this
                    // reaches 0 or comicSaleRate_ drops below 0.
                    bigEventEndWait_--;
                    if (0 <= winCom_.comicSaleRate_ && 0 < bigEventEndWait_)
                    {
                        gc_.SetSoftLabel(KairoText.TN, KairoText.TN, null, null);
                        bigEventSaleAddWait_++;
                        // Every 5th frame applies five sales ticks. Each tick adds the current
                        // rate to the total sold, then lowers the rate by a random amount between
                        // the latest rank and the average of the earlier ranks, so sales slow down
                        // as the event goes on.
                        if (bigEventSaleAddWait_ % 5 == 0)
                        {
                            for (int n = 0; n < 5; n++)
                            {
                                winCom_.comicSaleAllNum_ += winCom_.comicSaleRate_;
                                int rate = 0;
                                // Averages element [0] of every rankHistory entry except the last.
                                // For history 8, 6, 3: rate = (8 + 6) / 2 = 7, lastRank = 3, and
                                // the rate drops by GetRand(3, 7). The division needs at least two
                                // history entries.
                                for (int m = 0; m < winCom_.rankHistory.Size() - 1; m++)
                                {
                                    rate += ((int[])winCom_.rankHistory.ElementAt(m))[0];
                                }
                                rate /= winCom_.rankHistory.Size() - 1;
                                int lastRank = ((int[])winCom_.rankHistory.LastElement())[0];
                                bigEventSubRate_ = CanvasEx.GetRand(gc_, lastRank, rate);
                                winCom_.comicSaleRate_ -= bigEventSubRate_;
                                // Pays the player rate / 160 per tick when that is at least 1; a
                                // rate of 800 pays 5. Below that, ticks where GetRandInt(gc_, 4)
                                // is 0 pay 1 to 2.
                                if (0 < winCom_.comicSaleRate_ / 160)
                                {
                                    ap_.player.haveMoney += winCom_.comicSaleRate_ / 160;
                                }
                                else if (CanvasEx.GetRandInt(gc_, 4) == 0)
                                {
                                    ap_.player.haveMoney += CanvasEx.GetRand(gc_, 1, 2);
                                }
                            }
                        }
                        // Each frame adds the current rate to bigEventNextWait_, and every 1000
                        // banked allows one spawn. The loop decrements bigEventHumanWait_ and
                        // spawns only when it goes negative. It then resets the wait to 5 to 20,
                        // and the next pass cannot go negative, so at most one human is added per
                        // frame while the surplus keeps growing.
                        bigEventNextWait_ += winCom_.comicSaleRate_;
                        while (1000 < bigEventNextWait_)
                        {
                            bigEventHumanWait_--;
                            if (bigEventHumanWait_ < 0)
                            {
                                bigEventHumanWait_ = CanvasEx.GetRand(gc_, 5, 20);
                                if (0 < bigEventNextWait_ - 1000)
                                {
                                    bigEventNextWait_ -= 1000;
                                }
                                int[] anmNo = new int[] { 2, 3 };//ドア、逃げる
                                ComicData cdTheme = ap_.comTheme_[winCom_.setting_[1]];
                                ComicData cdStage = ap_.comStage_[winCom_.setting_[2]];
                                int mcID = 0;
                                // When GetRandInt(gc_, 100) is at most 50, the mini character
                                // comes from the fan list of either the comic's theme or its
                                // stage, chosen evenly. Otherwise any guest image index is used.
                                if (CanvasEx.GetRandInt(gc_, 100) <= 50)
                                {
                                    if (CanvasEx.GetRandInt(gc_, 2) == 0)
                                    {
                                        mcID = Publisher.miniCharList_[cdTheme.goodFan_][CanvasEx.GetRandInt(gc_, Publisher.miniCharList_[cdTheme.goodFan_].Length)];
                                    }
                                    else
                                    {
                                        mcID = Publisher.miniCharList_[cdStage.goodFan_][CanvasEx.GetRandInt(gc_, Publisher.miniCharList_[cdStage.goodFan_].Length)];
                                    }
                                }
                                else
                                {
                                    mcID = CanvasEx.GetRandInt(gc_, ap_.guestImage.GetImg().Length);
                                }
                                // Animation 2 or 3 is picked at random; the last argument 0
                                // distinguishes these sales-phase humans from the film-phase ones
                                // created with 1.
                                ObjectBase human = ObjectBase.CreateMiniHuman(mcID, anmNo[CanvasEx.GetRandInt(gc_, anmNo.Length)], 0);
                                bigEventHumans_.AddElement(human);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else if (bigEventHumans_.Size() <= 0 && CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
                    {
                        // Reached only after sales have stopped (rate below 0 or wait expired) and
                        // every human has left. Enter then starts fixed event 36 and closes the
                        // window.
                        ap_.ExeFixedEvent(ap_.subEvent, 36, true, KairoText.TN, winCom_, winPub_);
                        return true;
                    }
                    // The loop walks backwards so that removing a finished human does not shift
                    // the unvisited elements; Process returning true marks that human for removal.
                    for (int n = bigEventHumans_.Size() - 1; 0 <= n; n--)
                    {
                        ObjectBase human = (ObjectBase)bigEventHumans_.ElementAt(n);
                        if (human.Process())
                        {
                            bigEventHumans_.RemoveElement(human);
                        }
                    }
                }
                else if (winExeNum_ == 1)
                {
                    return dialog_.Process();
                }
            }
            // Film mode is checked separately from type 0, not as an else branch, but the two
            // types never overlap because bigEventWindowType_ holds one value.
            if (bigEventWindowType_ == 1)
            {
                // The step is the starting total divided by a random 45 to 50, so the count drains
                // in about that many steps, one every 5 frames. A starting total of 7800 with a
                // roll of 48 gives steps of 162. The last step can push the count below 0, which
                // the end checks accept with <= 0.
                long bigSubRate = bigEventMovieSubRate_ / CanvasEx.GetRand(gc_,45,50);
                bigEventMovieColWait_++;
                if (0 < bigEventMovieCount_ && bigEventMovieColWait_ % 5 == 0)
                {
                    // bigEventSubRate_ is stored only for the debug readout in DrawBigEvent.
                    bigEventSubRate_ = (int)bigSubRate;
                    bigEventMovieColWait_ = 0;
                    bigEventMovieCount_ -= bigSubRate;
                    bigEventMovieHumanNum_ += bigSubRate;
                }
                // Humans are spawned while at least half the starting total remains; with 7800
                // that means while the count is at least 3900. Here bigEventNextWait_ is reused as
                // a countdown of 4 to 6 frames between spawns.
                if ( bigEventMovieSubRate_ * 50 / 100 <= bigEventMovieCount_)
                {
                    bigEventNextWait_--;
                    if (bigEventNextWait_ < 0)
                    {
                        bigEventNextWait_ = CanvasEx.GetRand(gc_,4,6);
                        int[] anmNo = new int[] { 2, 3 };//ドア、逃げる
                        ComicData cdTheme = ap_.comTheme_[winCom_.setting_[1]];
                        ComicData cdStage = ap_.comStage_[winCom_.setting_[2]];
                        int mcID = 0;
                        if (CanvasEx.GetRandInt(gc_, 100) <= 50)
                        {
                            if (CanvasEx.GetRandInt(gc_, 2) == 0)
                            {
                                mcID = Publisher.miniCharList_[cdTheme.goodFan_][CanvasEx.GetRandInt(gc_, Publisher.miniCharList_[cdTheme.goodFan_].Length)];
                            }
                            else
                            {
                                mcID = Publisher.miniCharList_[cdStage.goodFan_][CanvasEx.GetRandInt(gc_, Publisher.miniCharList_[cdStage.goodFan_].Length)];
                            }
                        }
                        else
                        {
                            mcID = CanvasEx.GetRandInt(gc_, ap_.guestImage.GetImg().Length);
                        }
                        ObjectBase human = ObjectBase.CreateMiniHuman(mcID, anmNo[CanvasEx.GetRandInt(gc_, anmNo.Length)], 1);
                        // Each new human waits 5 frames longer per human already present before
                        // heading home, so the crowd leaves in arrival order.
                        human.miniHumanGoHomeWait_ = bigEventHumans_.Size() * 5;
                        bigEventHumans_.AddElement(human);
                    }
                }
                else
                {
                    // Once the count drops below half, this counts frames; after 80 frames every
                    // human's go-home flag is set to 0 on each frame.
                    bigEventMovieWaitCount_++;
                    if (80 < bigEventMovieWaitCount_)
                    {
                        for (int n = bigEventHumans_.Size() - 1; 0 <= n; n--)
                        {
                            ObjectBase human = (ObjectBase)bigEventHumans_.ElementAt(n);
                            human.miniHumanGoHomeFlag_ = 0;
                        }
                    }
                }

                for (int n = bigEventHumans_.Size() - 1; 0 <= n; n--)
                {
                    ObjectBase human = (ObjectBase)bigEventHumans_.ElementAt(n);
                    if (human.Process())
                    {
                        bigEventHumans_.RemoveElement(human);
                    }
                }
                // Ends only when the crowd is gone, the count is drained and Enter is pressed.
                if (bigEventHumans_.Size() <= 0 && bigEventMovieCount_ <= 0 && CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
                {
                    // The audience is saved on the comic. A new best audience updates the player's
                    // record, adds 20000 to eventAfterAddMoney_ and runs fixed event 60; otherwise
                    // fixed event 61 runs.
                    winCom_.movieGuestNum_ = bigEventMovieHumanNum_;
                    if (ap_.player.netRank_.movieGuest_ < bigEventMovieHumanNum_)
                    {
                        ap_.player.netRank_.movieGuest_ = bigEventMovieHumanNum_;
                        ap_.eventAfterAddMoney_ += 20000;
                        ap_.ExeFixedEvent( 60 );
                    }
                    else
                    {
                        ap_.ExeFixedEvent( 61 );
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws in layers: background rectangles, header image, mode texts, back image 26 or 27,
        /// the humans in depth order, then front image 153 or 154. The crowd therefore appears
        /// between the two centred layers. It also draws the blinking prompts and any dialog.
        /// </summary>
        private void DrawBigEvent(Graphics g)
        {
            g.SetColor(18, 71, 106);
            GraphicsEx.FillRectEx(g, 0, 0, 240, 240);
            g.SetColor(36, 138, 194);
            GraphicsEx.FillRectEx(g, 0, 23, 240, 196);
            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(10), 0, 0);
            if (bigEventWindowType_ == 0)
            {
                g.SetColor(255, 255, 255);
                GraphicsEx.DrawAnchorString(g, winCom_.name_, 120, 43, 2);
                GraphicsEx.DrawAnchorString(g, KairoText.LT("ｺﾐｯｸｽ発売開始"), 120, 60, 2);
                GraphicsEx.DrawStringEx(g, KairoText.LT("売上冊数"), 56, 202, 1);
                // The total sold is drawn comma-separated and anchored at x = 183, and grows as
                // ProBigEvent adds the rate each tick.
                GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>冊", CanvasEx.CommaSeparate(winCom_.comicSaleAllNum_)), 183, 202, 4);
                if (AppData.DEBUG_INFO && AppData.GetDebugFlag(39))
                {
                    GraphicsEx.DrawStringEx(g, "rate=" + winCom_.comicSaleRate_ + "sub=" + bigEventSubRate_, 56, 218, 1);
                    GraphicsEx.DrawStringEx(g, "human num=" + bigEventHumans_.Size(), 56, 234, 1);
                }
            }
            if (bigEventWindowType_ == 1)
            {
                g.SetColor(255, 255, 255);
                GraphicsEx.DrawAnchorString(g, winCom_.name_, 120, 43, 2);
                GraphicsEx.DrawAnchorString(g, KairoText.LT("映画化"), 120, 60, 2);
                GraphicsEx.DrawStringEx(g, KairoText.LT("観客動員数"), 56, 202, 1);
                GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>人", CanvasEx.CommaSeparate(bigEventMovieHumanNum_)), 203, 202, 4);
                if (AppData.DEBUG_INFO && AppData.GetDebugFlag(39))
                {
                    GraphicsEx.DrawStringEx(g, "org=" + CanvasEx.CommaSeparate(winCom_.comicSaleAllNum_) + "rate=" + bigEventMovieCount_ + "sub=" + bigEventSubRate_, 6, 218, 1);
                    GraphicsEx.DrawStringEx(g, "human num=" + bigEventHumans_.Size(), 56, 234, 1);
                }
                // The blink counter is advanced here during drawing. The record badge blinks while
                // this run's audience exceeds the stored best, which ProBigEvent only updates when
                // the window closes.
                blinkCount_.BlinkCount();
                if (ap_.player.netRank_.movieGuest_ < bigEventMovieHumanNum_ && blinkCount_.GetFlag())
                {
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 143, 174, 111, 147, 38, 14);
                }
                // The Enter prompt blinks once the film phase meets the same conditions
                // ProBigEvent needs to close.
                if (bigEventHumans_.Size() <= 0 && bigEventMovieCount_ <= 0 && blinkCount_.GetFlag())
                {
                    GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 175, 207, 102, 21, 7, 6);
                }
            }
            if (bigEventWindowType_ == 0)
            {
                int w = ap_.commonImg.GetImg(26).GetWidth();
                int[] pos = GraphicsEx.GetAnchorPos(w, 0, 0, 0, 240, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(26), pos[0], 94);
            }
            if (bigEventWindowType_ == 1)
            {
                int w = ap_.commonImg.GetImg(27).GetWidth();
                int[] pos = GraphicsEx.GetAnchorPos(w, 0, 0, 0, 240, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(27), pos[0], 80);
            }
            // Each human is inserted into the shared z-sort list with tag 7 and its index, using
            // its position with a fixed y offset as the sort input. After sorting, only tag-7
            // entries are drawn, by looking the index back up in bigEventHumans_.
            ap_.ZSrotListClear();
            if (0 < bigEventHumans_.Size())
            {
                for (int n = 0; n < bigEventHumans_.Size(); n++)
                {
                    ObjectBase human = (ObjectBase)bigEventHumans_.ElementAt(n);
                    ap_.InsertGameObject(7, n, human.pos_.x, human.pos_.y + 86016);
                }
                ap_.Zsort();
                for (int m = 0; m < ap_.ZSrotList.Length; m++)
                {
                    int[] zOrder = ap_.ZSrotList[m];
                    if (zOrder[0] == 7)
                    {
                        ObjectBase human = (ObjectBase)bigEventHumans_.ElementAt(zOrder[1]);
                        human.Draw(g);
                    }
                }
            }
            if (bigEventWindowType_ == 0)
            {
                int w = ap_.commonImg.GetImg(26).GetWidth();
                int[] pos = GraphicsEx.GetAnchorPos(w, 0, 0, 0, 240, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                // The front image is placed with the width of image 26, so it takes the same x as
                // the back layer drawn before the crowd.
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(153), pos[0], 94);
            }
            if (bigEventWindowType_ == 1)
            {
                int w = ap_.commonImg.GetImg(27).GetWidth();
                int[] pos = GraphicsEx.GetAnchorPos(w, 0, 0, 0, 240, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(154), pos[0], 80);
            }
            // The empty branch skips the prompt while sales are still running. Afterwards the
            // prompt blinks once no humans remain, which mirrors the close condition in
            // ProBigEvent.
            if (0 <= winCom_.comicSaleRate_ && 0 < bigEventEndWait_)
            {
            }
            else if (bigEventHumans_.Size() <= 0 && blinkCount_.BlinkCount())
            {
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 175, 207, 102, 21, 7, 6);
            }
            if (dialog_ != null)
            {
                dialog_.Draw(g);
            }
            AddTouchListEx(2, 0, 0, 0, 0, 0, null);
        }
        /// <summary>
        /// Builds the swap picker for a placed room object. It records the current object's name
        /// and type, where winFocus_[0] holds the type now placed. It then packs the indices of the
        /// player's items of the same category whose entry [1] is 0 into the front of
        /// selectObjList_. The six-slot arrays later hold per-parameter differences and their slide
        /// offsets.
        /// </summary>
        public static EventWindow CreateObjSelectWindow(int after, RoomObject obj)
        {
            EventWindow winData = new EventWindow(12, after, 2);
            winData.roomObj_ = obj;
            winData.orgObjName_ = JString.New(winData.ap_.objData_[obj.defType][obj.objType_].name);
            winData.winFocus_[0] = obj.objType_;
            winData.selectObjDefType_ = obj.defType;
            winData.selectObjList_ = new int[winData.ap_.player.itemList[winData.selectObjDefType_].Length];
            for (int n = 0; n < winData.selectObjList_.Length; n++)
            {
                // int.MinValue marks unused slots; ProObjSelect counts the slots that are not this
                // value to get the list length.
                winData.selectObjList_[n] = int.MinValue;
            }
            int i = 0;
            for (int n = 0; n < winData.ap_.player.itemList[winData.selectObjDefType_].Length; n++)
            {
                if (winData.ap_.player.itemList[winData.selectObjDefType_][n][1] == 0)
                {
                    winData.selectObjList_[i] = n;
                    i++;
                }
            }
            winData.selectObjPointPos_ = new int[6];
            winData.selectObjTmpPoint_ = new int[6];
            return winData;
        }

        /// <summary>
        /// Phase 0 handles selection and swapping, phase 1 is a short blink pause, and phase 2
        /// slides the parameter changes back to rest and waits for Enter. Back in phase 0 closes at
        /// once, and the detail key opens a parameter window at the front of subEvent without
        /// closing this one.
        /// </summary>
        private bool ProObjSelect()
        {
            if (winExeNum_ == 0)
            {
                if (winFocus_[1] == 0)
                {
                    gc_.SetSoftLabel(KairoText.TN, KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
                    {
                        return true;
                    }
                }
                else
                {
                    gc_.SetSoftLabel(KairoText.LT("詳細"), KairoText.LT("戻る"), null, null);
                    if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
                    {
                        return true;
                    }
                    if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT1))
                    {
                        ObjectData od = ap_.objData_[selectObjDefType_][selectObjList_[winFocus_[1]]];
                        ap_.subEvent.InsertElementAt(CreateParamUp(-1, od.param, KairoText.LT("機材の詳細"), od.name, false, od.effectWord_, selectObjDefType_, selectObjList_[winFocus_[1]], false), 0);
                        return false;
                    }
                }
                // Because CreateObjSelectWindow packs the valid indices from slot 0, slots 0 to
                // listNum - 1 are the selectable rows.
                int listNum = 0;
                for (int i = 0; i < selectObjList_.Length; i++)
                {
                    if (selectObjList_[i] != int.MinValue)
                    {
                        listNum++;
                    }
                }
                if (0 < listNum)
                {
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_UP))
                    {
                        // Moves up with wrap-around in a five-row view whose first row is
                        // selectObjWorkFocus_. With 8 entries, pressing up at row 0 wraps to row 7
                        // and the view starts at 8 - 5 = 3, showing rows 3 to 7.
                        winFocus_[1] = (winFocus_[1] - 1 + listNum) % listNum;
                        if (4 < listNum)
                        {
                            if (winFocus_[1] < selectObjWorkFocus_)
                            {
                                selectObjWorkFocus_--;
                            }
                            if (winFocus_[1] == listNum - 1)
                            {
                                selectObjWorkFocus_ = listNum - 5;
                            }
                        }
                        if (winFocus_[1] == 0)
                        {
                            selectObjWorkFocus_ = 0;
                        }
                    }
                    if (CanvasEx.GetKeyDtoA(gc_, Canvas.KEY_DOWN))
                    {
                        winFocus_[1] = (winFocus_[1] + 1) % listNum;
                        // When the focus moves past the last visible row (start + 4), the view
                        // shifts down one. For example, start 0 and focus 4 going to 5 makes the
                        // start 1. Wrapping to 0 resets the view to the top.
                        if (4 < listNum && selectObjWorkFocus_ + 5 - 1 < winFocus_[1])
                        {
                            selectObjWorkFocus_++;
                        }
                        if (winFocus_[1] == 0)
                        {
                            selectObjWorkFocus_ = 0;
                        }
                    }
                }
                // Enter does nothing when the highlighted item is the type already placed. A swap
                // also needs a stock count above 0, except for index 0, which is allowed at any
                // count.
                if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) && winFocus_[0] != selectObjList_[winFocus_[1]])
                {
                    if (0 < ap_.player.itemList[selectObjDefType_][selectObjList_[winFocus_[1]]][0] || selectObjList_[winFocus_[1]] == 0)
                    {
                        // Takes a snapshot of the first six totals before the swap, so the
                        // difference after UpdateEquip shows what this change did to each
                        // parameter.
                        int[] bp = new int[6];
                        int[] param = ap_.player.GetTotalParam();
                        for (int j = 0; j < bp.Length; j++)
                        {
                            bp[j] = param[j];
                        }
                        if (0 <= ap_.player.itemList[selectObjDefType_][selectObjList_[winFocus_[1]]][0] - 1 || selectObjList_[winFocus_[1]] == 0)
                        {
                            // Moves one unit of stock from the chosen item back to the previously
                            // placed one. The room object is rebuilt as the new type with its
                            // category and angle unchanged, and winFocus_[0] is updated to the new
                            // type.
                            ap_.player.itemList[selectObjDefType_][selectObjList_[winFocus_[1]]][0]--;
                            ap_.player.itemList[selectObjDefType_][winFocus_[0]][0]++;
                            roomObj_.Init(roomObj_.defType, selectObjList_[winFocus_[1]], roomObj_.angle_);
                            winFocus_[0] = selectObjList_[winFocus_[1]];
                        }
                        refreshBackImgFlag_ = true;
                        // Defaults to phase 2. The loop below switches to the blink phase 1 only
                        // if some parameter changed; each changed slot starts its slide at +65536
                        // or -65536 depending on the sign of the change.
                        winExeNum_ = 2;
                        ap_.player.UpdateEquip();
                        int[] ap = ap_.player.GetTotalParam();
                        for (int j = 0; j < selectObjTmpPoint_.Length; j++)
                        {
                            selectObjTmpPoint_[j] = ap[j] - bp[j];
                            if (selectObjTmpPoint_[j] != 0)
                            {
                                if (0 < selectObjTmpPoint_[j])
                                {
                                    selectObjPointPos_[j] = 65536;
                                }
                                else
                                {
                                    selectObjPointPos_[j] = -65536;
                                }
                            }
                        }
                        for (int j = 0; j < selectObjTmpPoint_.Length; j++)
                        {
                            if (selectObjTmpPoint_[j] != 0)
                            {
                                winExeNum_ = 1;
                            }
                        }
                    }
                }
            }
            else if (winExeNum_ == 1)
            {
                gc_.SetSoftLabel(KairoText.TN, KairoText.TN, null, null);
                winBlinkCount_.BlinkCount();
                // Leaves the blink pause once the blink counter's pass count exceeds 8.
                if (8 < winBlinkCount_.GetPassCount())
                {
                    winExeNum_ = 2;
                }
            }
            else if (winExeNum_ == 2)
            {
                // Each frame moves every offset 6144 toward zero and clamps it at zero, so a slide
                // starting at 65536 reaches 4096 after 10 frames and 0 on the 11th. flag stays
                // true only when every offset was already zero, and only then does Enter close the
                // window.
                bool flag = true;
                for (int j = 0; j < selectObjPointPos_.Length; j++)
                {
                    if (selectObjPointPos_[j] < 0)
                    {
                        flag = false;
                        selectObjPointPos_[j] += 6144;
                        if (0 < selectObjPointPos_[j])
                        {
                            selectObjPointPos_[j] = 0;
                        }
                    }
                    if (0 < selectObjPointPos_[j])
                    {
                        flag = false;
                        selectObjPointPos_[j] -= 6144;
                        if (selectObjPointPos_[j] < 0)
                        {
                            selectObjPointPos_[j] = 0;
                        }
                    }
                }
                gc_.SetSoftLabel(KairoText.TN, KairoText.TN, null, null);
                if (flag && CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER))
                {
                    return true;
                }
            }
            return false;
        }
	}
}
