/*
 * Renders the event window's current screen by checking winType_ against a long series of
 * independent if tests, one per window kind, and painting the matching branch onto the supplied
 * Graphics. Some branches draw inline: the main menu with its status panel and submenu (4), the
 * system menu (5), the conversation box with a portrait (0), the animated reward, award, rank-up
 * and level-up info windows (1), the paged news and fan-letter window (2), choice dialogs (3) and
 * a name panel (8). The rest are delegated to Draw* methods of the partial class. Animation comes
 * from counters such as eventAnimCount_, blinkCount_ and talkCharCount_. _draw raises drawEnd_
 * while it runs and ends by zeroing the shared GraphicsEx offset.
 */
namespace resource {

    /// <summary>
    /// 漫画家になろうメッセージ表示
    /// </summary>
    public partial class EventWindow {
        /// <summary>
        /// Because every window kind has its own if test rather than an else chain, the order of
        /// the tests is also the paint order should more than one ever match. Positions are
        /// absolute pixel coordinates within each window or the game view.
        /// </summary>
        public void _draw(bririlin.unity.ui.Graphics g) {
            // Stays 1 for the whole call and is cleared just before returning; if any draw call
            // throws, the flag is left at 1.
            drawEnd_ = 1; //描いてしまったフラグ

            // Main menu: a status panel in the bottom-right corner, a header image, the vertical
            // main menu and, when one is open, its submenu.
            if (winType_ == 4) {
                // Absolute Y positions in this branch have the current origin Y subtracted, so
                // that images land at fixed places in the game view once the origin is applied.
                int originalYPos = g.GetOriginY();
                int originalYPos2 = g.GetOriginY();
                // The explicit cast throws if the focused entry is not an int[][], and ElementAt
                // throws if menuMainFocus_ is outside the list.
                int[][] menuData = (int[][])menuExeList.ElementAt(menuMainFocus_);
                // Anchors image 108 to the bottom-right corner, one pixel past the edge: with a
                // game width of 240 and an image 100 wide, X is 240 + 1 - 100 = 141.
                int menuBgPosX = surface.GameView.GetInstance().GetGameWidth() + 1 - ap_.commonImg.GetImg(108).GetWidth();
                int menuBgPosY = (surface.GameView.GetInstance().GetGameHeight() + 1 - ap_.commonImg.GetImg(108).GetHeight()) - originalYPos;
                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(108), menuBgPosX, menuBgPosY);

                // Summed player parameters; index 0 is skipped by the loop below.
                int[] param = ap_.player.GetTotalParam();
                // お金
                main.AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + ap_.player.stateList[Player.STATE_YEAR], (menuBgPosX + 42) - 6, menuBgPosY + 5, 1, 80, 8, 12, 0, 4);

                // Finds the rankData_ entry whose mode and rank match the player. When several
                // entries match, the last one wins. When none match, index 0 is used. An empty
                // rankData_ makes the read below throw.
                int rankingPointListNum = 0;
                for (int s = 0; s < ap_.rankData_.Length; s++) {
                    if (ap_.rankData_[s].mode_ == ap_.player.myRoad_ && ap_.rankData_[s].rank_ == ap_.player.comicRank_) {
                        rankingPointListNum = s;
                    }
                }
                // 順位
                main.AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + ap_.rankData_[rankingPointListNum].rank_, (menuBgPosX + 80) - 6, menuBgPosY + 24, 1, 80, 8, 12, 0, 4);
                //請求保留数
                main.AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + ap_.player.stateList[Player.STATE_EXP_STOCK], menuBgPosX + (80 - 6), (menuBgPosY + 48), 1, 137, 7, 9, 0, 4);
                // レベル
                for (int k = 1; k < param.Length; k++) {
                    main.AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + param[k], (menuBgPosX + (80 - 6)), (menuBgPosY + 64) + ((k - 1) * 13), 1, 137, 7, 9, 0, 4);
                }
                // Header image at the top of the view, placed 24 px down in view terms.
                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(50), 0, 24 - originalYPos);

                int surfaceH = surface.GameView.GetInstance().GetGameHeight();

                int startX = 0;
                int startY = 0;
                int itemW = 80;
                int itemH = 40;
                // Centres the main menu vertically in the space below the 24 px header. With a
                // surface height of 320 and 5 items of 40 px, this gives 24 + (320 - 24 - 200) / 2
                // = 72.
                startY = (24 + (surfaceH - 24 - (menuMainList.Length * itemH))/2);
                // Clears any offset left by earlier drawing so the menu coordinates are absolute.
                mySystem.ui.GraphicsEx.SetOffsetPos(0, 0);
                // メインメニュー
                if (surfaceH <= (startY + (menuMainList.Length * itemH))) {
                    startY = surfaceH - (menuMainList.Length * itemH);
                }
                // The last argument is true only while no submenu is open.
                DrawMenu(g, menuMainList, startX, startY - originalYPos, menuMainFocus_, menuOpenTime_, subMenuList == null);
                if (subMenuList != null) {
                    // The submenu starts level with the focused main item, 11 px lower. With
                    // startY 72 and focus 2, it starts at 72 + 80 + 11 = 163.
                    int subStartY = startY + (menuMainFocus_ * itemH) + 11;
                    int menuAreaY = startY + (menuMainList.Length * itemH);
                    // When the submenu would reach or pass the bottom of the main menu, it is
                    // lifted so that it ends 11 px below that bottom. With menuAreaY 272, focus 4
                    // and 3 entries, 243 + 120 ≥ 272 gives 272 - 120 + 11 = 163.
                    if ((subStartY + (subMenuList.Length * itemH)) >= menuAreaY) { 
                        subStartY = menuAreaY - (subMenuList.Length * itemH) + 11;
                    }
                    // The X of itemW - 1 = 79 makes the submenu overlap the main menu's right
                    // column by one pixel.
                    DrawSubMenu(g, subMenuList, startX + (itemW - 1), subStartY - originalYPos, winFocus_[0], subMenuOpenTime_, menuOpenTime_);

                }
            }
            // システムメニュー
            if (winType_ == 5) {
                // Save progress: winExeNum_ 0 shows the saving message and 1 shows the completion
                // message. Any other value draws nothing.
                if(systemMenuType_ == 0){
                    if(winExeNum_==0){
                        DrawDialog(g, new string[]{system.KairoText.LT("ゲームセーブ中")}, 0, -1);
                    }
                    if(winExeNum_==1){
                        DrawDialog(g, new string[]{system.KairoText.LT("ゲームセーブ完了")}, 0, -1);
                    }
                }
                if(systemMenuType_ == 1){
                    DrawSystemSetteng(g);
                }
                if(systemMenuType_ == 2){
                    DrawSystemHelp(g);
                }
                // Online ranking. The ranking view is drawn first and any error dialog is drawn
                // over it.
                if(systemMenuType_ == 3){
                    netRank_.Draw(g);
                    if(netRank_.errState != 0){
                        // The default error message is the current HTTP error text, split into
                        // dialog lines at each newline.
                        string[] msgList = mySystem.ui.CanvasEx.Split(mySystem.io.MyConnection.GetHttpErrorText(), "\n");
                        // errState 1 replaces that text with the fixed message that 0P cannot be
                        // registered.
                        if(netRank_.errState == 1){
                            msgList = new string[]{system.KairoText.LT("0Pは登録できません。")};
                        }
                        DrawDialog(g, msgList, 0, 0);
                    }
                }
                // Types 4 and 5 both hand drawing to the same dialog_ object.
                if(systemMenuType_ == 4){
                    dialog_.Draw(g);
                }
                if(systemMenuType_ == 5){
                    dialog_.Draw(g);
                }
            }
            // 会話
            {
                // Conversation box: the text, a continue marker, the speaker's name and a small
                // clipped portrait.
                if (winType_ == 0) {
                    int w = DISP_DIALOG_WITDH;
                    int h = DISP_DIALOG_HEIGHT;
                    main.AppData.DrawWindow(g, 1, "", w, h, 1, null, true, false);
                    g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                    // English text goes through the layout renderer. Otherwise the current page in
                    // talkStr_ draws itself, and only when that call returns true and the blink
                    // counter is in its on phase is a 7×5 cell from image 1 drawn as a marker.
                    if (bririlin.unity.util.Language.English()) {
                        DrawTextLayout(g, 16, 24);
                    } else {
                        if(talkStr_[winFocus_[0]].DrawString(g,20,34,1) && ((blinkCount_.BlinkCount()))) {
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 205, 81, 86, 21, 7, 5);
                        }
                    }
                    {
                        g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                        // The speaker's name is centred across the box width, 22 px above its
                        // bottom edge.
                        mySystem.ui.GraphicsEx.DrawAnchorString(g,talkCharName_, -4, h - 22, w, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                    }
                    // Portrait area, 16×21 px at (184, 96). Everything drawn until the clip is
                    // cleared is cut to this box.
                    mySystem.ui.GraphicsEx.SetClipEx(g, 184, 96, 16, 21);
                    int diffY = 0;
                    // Portrait IDs 37, 38 and 39 are raised 15 px, but only when the head and body
                    // IDs are equal.
                    if((talkHeadID_==talkBodyID_)){
                        if(talkHeadID_==37 || talkHeadID_==38 || talkHeadID_==39){
                            diffY = -15;
                        }
                    }
                    // int.MinValue in either ID draws the fallback image 29 instead of a figure.
                    // -1 in either ID (with neither being MinValue) draws nothing. Any other pair
                    // draws the character, turned by the talk counter's elapsed count.
                    if(talkHeadID_ != int.MinValue && talkBodyID_ != int.MinValue) {
                        if(talkHeadID_!=-1 && talkBodyID_ != -1){
                            int headRotation = talkCharCount_.GetPassCount();
                            objects.Human.DrawHuman(g, 2, headRotation, talkHeadID_, talkBodyID_, 178, 111 + diffY);
                        }
                    } else {
                        mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(29), 182, 96, 0, 0, 15, 21);
                    }
                    // Removes the portrait clip so later drawing is not cut to 16×21.
                    mySystem.ui.GraphicsEx.ClearClipEx(g);
                    AddTouchList(2,0,0,0,0,0,null);
                }
            }
            // 情報ウィンドウ
            {
                // Info window. Event types 2–6 share a titled 218 px high window, with per-type
                // artwork and a text area revealed from the top. Types 0 and 1 use a separate
                // animated window further down.
                if(winType_ == 1){
                    if (
                            eventType == 2
                            || eventType == 3
                            || eventType == 4
                            || eventType == 5
                            || eventType == 6
                            ) {
                        int w = DISP_WINDOW_WITDH;
                        int h = 218;
                        string t = string.Empty;
                        // The title depends on eventType: 3 award ceremony, 2 reward, 4 rank up, 6
                        // event, 5 level up.
                        if(eventType == 3) t = system.KairoText.LT("表彰式");
                        if(eventType == 2) t = system.KairoText.LT("報酬");
                        if(eventType == 4) t = system.KairoText.LT("ﾗﾝｸｱｯﾌﾟ");
                        if(eventType == 6) t = system.KairoText.LT("イベント");
                        if(eventType == 5) t = system.KairoText.LT("ﾚﾍﾞﾙｱｯﾌﾟ");
                        main.AppData.DrawWindow(g, -1, t, w, h, 0, null, true, false);
                        // Origin and offsets are captured so that the award backdrop below can
                        // cancel them and sit at fixed view positions.
                        int originalYPos = g.GetOriginY();
                        int offsetX = mySystem.ui.GraphicsEx.GetOffSetPosX();
                        int offsetY = mySystem.ui.GraphicsEx.GetOffSetPosY();
                        if(eventType == 3){
                            // Repeats image 120 at 40 px steps from the left edge along the top of
                            // the view. The loop bound is the view width.
                            for (int s = 0; s < surface.GameView.GetInstance().GetWidth(); s++) {
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(120), s * 40 - offsetX, -originalYPos - offsetY);
                            }
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(121), -offsetX, 10 - offsetY);
                        }
                        // Reward frame. The inner clip is one pixel inside the 180×80 outline,
                        // from X 28 to 207. Image 16 is drawn twice, 120 px apart, and the second
                        // copy (148 to 268) is cut at X 207 by that clip.
                        if(eventType == 2){
                            main.AppData.DrawBox(g, 8, 24, 218, 180);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(117), 8,24);
                            g.SetColor(121,151,183);
                            mySystem.ui.GraphicsEx.DrawRectEx(g, 27, 29, 180, 80);
                            mySystem.ui.GraphicsEx.SetClipEx(g, 28, 30, 179, 79);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(16), 28, 30, 0,0, 120,80);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(16), 148, 30, 0,0, 120,80);
                            mySystem.ui.GraphicsEx.ClearClipEx(g);
                        }
                        if(eventType == 4){
                            main.AppData.DrawBox(g, 8, 27, 218, 178);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(139), 23, 32);
                        }
                        if(eventType == 6){
                            main.AppData.DrawBox(g, 8, 27, 218, 168);
                        }
                        if(eventType == 5){
                            main.AppData.DrawBox(g, 8, 27, 218, 178);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(139), 23, 32);
                        }
                        if(eventType == 6){
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(36), 28, 36);
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                        }
                        if(eventType == 2){
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(15), 45, 36);
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                            // The payment amount is formatted with thousands separators and
                            // substituted into the <0> slot of the 万円 (ten-thousand-yen) label,
                            // right-aligned near X 178.
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0>万円", mySystem.ui.CanvasEx.CommaSeparate(eventPayPrice_)), 178, 71, 4);
                        }
                        if(eventType == 3){
                            // Award ceremony: the player figure, an animated trophy, the title
                            // image, falling particles, then an overlay after 30 ticks.
                            objects.Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, 78, 101);
                            
                            // The trophy frame advances every 10 ticks through 0–3 and then
                            // alternates between 2 and 3. At 47 ticks, 47 / 10 = 4, which is even
                            // and gives frame 3 - 1 = 2; at 50 ticks it gives frame 3.
                            int passCount = eventAnimCount_.GetPassCount();
                            int trpyPass = passCount / 10;
                            if(trpyPass > 3){
                                int testSt = 3;
                                int cnd = ((trpyPass % 2) == 0 ? 1 : 0);
                                trpyPass = testSt - cnd;
                            }
                            // Each trophy frame is a 30×40 cell taken at X = 30 × frame.
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(126), 117,89, 30*trpyPass, 0,30,40);
                            if(eventTitleID_ != -1){
                                bririlin.unity.ui.Image img = ap_.trophyImg_.GetImg(eventTitleID_);
                                // The per-frame nudges keep the title image moving with the
                                // trophy. The image is drawn at half size. For a 40×40 image on
                                // frame 2, X = 117 - 3 + 10 - 10 = 114, Y = 89 - 5 + 37 - 20 =
                                // 101, and the size is 20×20.
                                int[] diffPX = {0,-2,-3,-3};
                                int[] diffPY = {0,-4,-5,-4};
                                g.DrawScaledImage(ap_.trophyImg_.GetImg(eventTitleID_), 117 + diffPX[trpyPass] + 10 - (img.GetWidth() / 2)/2, 89 + diffPY[trpyPass] + 37 - (img.GetHeight() / 2),img.GetWidth() / 2,img.GetHeight() / 2,0,0,img.GetWidth(),img.GetHeight());
                            }
                            // The particle band runs from 10 to 149 in view terms, because offsetY
                            // is subtracted here.
                            mySystem.ui.GraphicsEx.SetClipEx(g,0,10 - offsetY,240, 139);
                            // Each obj_list entry holds boxed ints in this order: life, x, y,
                            // speed, state, size. A non-int element makes the cast throw. The 7×6
                            // sprite cell is chosen by size (column) and life (row).
                            if(obj_list != null){
                                for (int s = 0; s < obj_list.Length; s++) {
                                    object[] data = obj_list[s];
                                    int life = (int)data[0];
                                    int pivotX = (int)data[1];
                                    int pivotY = (int)data[2];
                                    int spd = (int)data[3];
                                    int stat = (int)data[4];
                                    int size = (int)data[5];
                                    mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(125),(int)data[1],(int)data[2],7 * size, 6 * life, 7, 6);
                                }
                            }
                            mySystem.ui.GraphicsEx.ClearClipEx(g);
                            // From tick 31 on, image 122 is drawn over the scene.
                            if(passCount > 30){
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(122),102, 64);
                            }
                        }
                        if(eventType == 4){
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 93, 38, 162, 114, 54, 14);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 111, 53, 146, 114, 15, 14);
                            objects.Human.DrawHuman(g, 2, ap_.player.headID_, ap_.player.bodyID_, 104, 81);
                        }
                        // Level-up artwork. How the object is looked up depends on its definition
                        // type.
                        if(eventType == 5){
                            script.ObjectData objData = ap_.objData_[eventLvUpObjDefType_][eventLvUpObjType_];
                            mySystem.lib.graphics.MySprite drawInfo = null;
                            // Definition type 2 takes the item sprite for the object's imgID_
                            // (entry 1) and anchors it inside the 81 px band starting at Y 49.
                            if (eventLvUpObjDefType_ == 2) {
                                drawInfo = objects.RoomObject.itemDrawInfo[ap_.objData_[eventLvUpObjDefType_][eventLvUpObjType_].imgID_][1];
                                int[] anchor = mySystem.ui.GraphicsEx.GetAnchorPos(drawInfo.w, drawInfo.h, 0 , 49, w, 81, 2);
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.objImg.GetImg(drawInfo.imageID), anchor[0], anchor[1],drawInfo.u, drawInfo.v, drawInfo.w, drawInfo.h);
                            }
                            else if(eventLvUpObjDefType_ == 4){
                              drawInfo = objects.RoomObject.roomDrawInfo[eventLvUpObjDefType_];
                              int[] anchor = mySystem.ui.GraphicsEx.GetAnchorPos(drawInfo.w, drawInfo.h, 0 , 0, w, h, 2);
                              mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.roomImg.GetImg(drawInfo.imageID), drawInfo, anchor[0], anchor[1]); 
                            }else{
                                drawInfo = objects.RoomObject.objList[eventLvUpObjDefType_][eventLvUpObjType_][1];
                                int[] anchor = mySystem.ui.GraphicsEx.GetAnchorPos(drawInfo.w, drawInfo.h, 0 , 0, w, h, 2);
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(drawInfo.imageID), drawInfo, anchor[0], anchor[1]);
                            }
                        }
                        // The text area's visible height grows 2 px per tick and is capped at 64,
                        // which is reached from tick 33 on. Only once the cap is reached does the
                        // blinking marker appear, plus, for level-ups, a centred 54×13 banner cell
                        // from image 14 at Y 48.
                        int clipH = eventAnimCount_.GetPassCount()*2;
                        if(64 < clipH){
                            clipH = 64;
                            if(blinkCount_.BlinkCount()){
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 196, 186, 86, 21, 7, 5);
                                if(eventType == 5)
                                {
                                    int[] pos = mySystem.ui.GraphicsEx.GetAnchorPos(54,0, 0, 48, w, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                                    mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14),pos[0],pos[1],162,156,54,13);
                                }
                            }
                        }
                        // The reveal clip starts at (13, 134) and is 204 px wide. Text outside it
                        // stays hidden until clipH grows.
                        mySystem.ui.GraphicsEx.SetClipEx(g, 13, 134, 208-4, clipH);
                        if(eventType == 5){
                            script.ObjectData objData = ap_.objData_[eventLvUpObjDefType_][eventLvUpObjType_];
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("機材「<0>」の", objData.name), w / 2, 171, 2);
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("レベルがあがりました"), w / 2, 187, 2);
                        } else if(eventType == 2) {
                            // The Y of line s works out to 122 + 15s + font height - 6 × (line
                            // count - 1). With a 12 px font and 2 lines, that is 128 and 143, so
                            // each extra line lifts the whole block 6 px.
                            for (int s = 0; s < eventText_.Length; s++) {
                                mySystem.ui.GraphicsEx.DrawAnchorString(g, eventText_[s], 0, 102 + (s*15) + g.GetFont(null).GetHeight() - (6*(eventText_.Length - 1)) - 4 + 20 + 8 - 4, w, 68, 2);
                            }
                        }else if (eventType == 3) {
                            // The award text clears the reveal clip first, so the plaque and the
                            // player's name show at once. A narrower reveal clip is set again
                            // afterwards for the white award lines.
                            mySystem.ui.GraphicsEx.ClearClipEx(g);
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(124), 60, 120);
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                            // English puts the given name before the family name and Japanese the
                            // reverse. The two names are joined by a tab into one argument for the
                            // <0> and <1> slots.
                            if (bririlin.unity.util.Language.English()) {
                                mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0> <1>さん", ap_.player.name_ + "\t" + ap_.player.familyName_), 120, 134, 2);
                            } else {
                                mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0> <1>さん", ap_.player.familyName_ + "\t" + ap_.player.name_), 120, 134, 2);
                            }
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(123), 35, 151);
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_WHITE);
                            mySystem.ui.GraphicsEx.SetClipEx(g, 38, 141, 164, clipH);
                            // The award lines use a font one size smaller, restored to the default
                            // after the loop.
                            mySystem.ui.GraphicsEx.SetFontSize(g, mySystem.ui.GraphicsEx.DEFUALT_FONT_SIZE - 1);
                            for (int s = 0; s < eventText_.Length; s++) {
                                mySystem.ui.GraphicsEx.DrawAnchorString(g, eventText_[s], 35, 171 + (s * 16), 170, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                            }
                            mySystem.ui.GraphicsEx.SetFontSize(g, mySystem.ui.GraphicsEx.DEFUALT_FONT_SIZE);
                        } else if(eventType != 4){
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                            for (int s = 0; s < eventText_.Length; s++) {
                                mySystem.ui.GraphicsEx.DrawAnchorString(g, eventText_[s], 0, 146 + (s*16), w, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                            }
                        } else if(eventType == 4){
                            g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("漫画家ランクが上がり"), w / 2, 161, 2);
                            int textW = g.GetFont(null).StringWidth(system.KairoText.LT("「<0>」", eventText_[0]));
                            int subW = g.GetFont(null).StringWidth(system.KairoText.LT("「"));
                            int[] drawPos = mySystem.ui.GraphicsEx.GetAnchorPos(textW,0 , 0, 177, w, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                            // Both paths show the rank name in the same blue. English uses inline
                            // colour markup in a single string, while the other path draws the
                            // opening bracket, the name and the closing bracket as three separate
                            // calls.
                            if (bririlin.unity.util.Language.English()) {
                                g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                                g.DrawString2(system.KairoText.LT("「") + "<co=1769ff> " + system.KairoText.LT(eventText_[0]) + " </co>" + system.KairoText.LT("」"), drawPos[0] + subW, drawPos[1]);
                            } else {
                                mySystem.ui.GraphicsEx.DrawStringEx(g, system.KairoText.LT("「") , drawPos[0], drawPos[1], 1);
                                g.SetColor(23,105, 255);
                                mySystem.ui.GraphicsEx.DrawStringEx(g, eventText_[0] , drawPos[0] + subW, drawPos[1], 1);
                                g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                                // The closing bracket is placed at textW - subW, which treats both
                                // brackets as having the opening bracket's width.
                                mySystem.ui.GraphicsEx.DrawStringEx(g, system.KairoText.LT("」"), drawPos[0] + textW - subW, drawPos[1], 1);
                            }
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, system.KairoText.LT("になりました"), w / 2, 193, 2);
                        }
                        // Clears the reveal clip before the rest of the frame is drawn.
                        mySystem.ui.GraphicsEx.ClearClipEx(g);
                    }
                    // Event types 0 and 1: a background picture (4 or 6) with three sprites cut
                    // from image atsu that bounce along a per-type height table, followed by text
                    // revealed from the top.
                    if(eventType == 0 || eventType == 1){
                        int w = DISP_WINDOW_WITDH;
                        int h = 218;
                        main.AppData.DrawWindow(g, 0, system.KairoText.LT("イベント"), w, h, 0, null, true, false);
                        int atsu = 0;
                        
                        mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(117), 8,24);
                        if(eventType == 0){
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(4), 27, 29);
                            atsu = 3;
                        }
                        if(eventType == 1){
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(6), 27, 29);
                            atsu = 5;
                        }
                        // The offset is zeroed so the sprite positions below are absolute.
                        int[] oldOffset = mySystem.ui.GraphicsEx.GetOffSetPos();
                        mySystem.ui.GraphicsEx.SetOffsetPos(0,0);
                        
                        int flatPY = 56;
                        // For each event type there are three source rectangles {x, y, w, h} in
                        // image atsu, one per sprite. The outer index is eventType, which is 0 or
                        // 1 here.
                        int[][][] rainDrop = new int[][][] {
                            new int[][] {
                                new int[] {0, 0, 43, 41}
                                ,new int[] {43, 0, 42, 41}
                                ,new int[] {85, 0, 43, 41}
                            }
                            ,new int[][] {
                                new int[] {0, 0, 23, 37}
                                ,new int[] {23, 0, 23, 37}
                                ,new int[] {46, 0, 22, 37}
                            }
                        };
                        int patH = 0;
                        int patW = 0;
                        int wiH = 46;
                        int[] patH2 = null;
                        // patH2 gives the Y displacement for each animation step. patH shifts the
                        // sprites' X and patW shifts their Y.
                        if(eventType == 0){
                            patH2 = new int[]{10,9,8,7,6,5,4,3,2,1,0,0,0,0,0,0,1,2,3,4,4,3,2,1,0};
                            patH = -21;
                            patW = -7;
                        }

                        if(eventType == 1){
                            patH2 = new int[]{0,0,1,1,2,2,3,4,4,5,5,6,6,7,7,6,5,4,3,2,1,1,1,2,3};
                            patH = -21 + 9;
                            patW = -7 + 4;
                        }
                        mySystem.ui.GraphicsEx.SetClipEx(g, 30, 40, 180, 63);
                        // Each sprite starts 2 steps (4 ticks) after the previous one. It sits at
                        // patH2[0] before its start and holds the last entry after the table ends.
                        // At 10 ticks, sprite 1 uses step 10 / 2 - 2 = 3, which for type 0 is 7.
                        for (int s = 0; s < rainDrop[eventType].Length; s++) {
                            int setPY = patH2[0];
                            int count = eventAnimCount_.GetPassCount()/2 - 2 * s;
                            if(0 <= count){
                                if(count < patH2.Length){
                                    setPY = patH2[count];
                                }
                                else{
                                    setPY = patH2[patH2.Length - 1];
                                }
                            }
                            // The sprites are 46 px apart. For type 0, X is 53, 99 and 145, and Y
                            // is 64 + the step's displacement.
                            mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(atsu), 120 + (patH - wiH) + (s*wiH), flatPY+15+setPY+patW, rainDrop[eventType][s]);
                        }
                        mySystem.ui.GraphicsEx.ClearClipEx(g);
                        // Same reveal as above, but capped at 54 px (from tick 28). The blinking
                        // marker appears only once the cap is reached.
                        int clipH = eventAnimCount_.GetPassCount()*2;
                        if(54 < clipH){
                            clipH = 54;
                            if(blinkCount_.BlinkCount()){
                                
                                mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 206,203, 86, 21, 7, 5);
                            }
                        }
                        mySystem.ui.GraphicsEx.SetClipEx(g, 16, 145, 208, clipH);
                        g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                        for (int s = 0; s < eventText_.Length; s++) {
                            mySystem.ui.GraphicsEx.DrawAnchorString(g, eventText_[s], 0, 161 + (s*16), 240, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
                        }
                        mySystem.ui.GraphicsEx.ClearClipEx(g);
                    }
                    AddTouchListEx(2,0,0,0,0,0,null);
                }
            }
            // 情報小ウィンドウ
            {
                // Paged newspaper or fan-letter window. newsAttribute_ 0 selects the newspaper
                // title and image 31, and 1 selects the fan-letter title and image 34. Any other
                // value leaves the title empty and the header image null.
                if(winType_ == 2){
                    int w = DISP_WINDOW_WITDH;
                    int h = 218;
                    string t = string.Empty;
                    bririlin.unity.ui.Image imgCocks = null;
                    if(newsAttribute_ == 0){
                        t = system.KairoText.LT("新聞");
                        imgCocks = ap_.commonImg.GetImg(31);
                    }
                    if(newsAttribute_ == 1){
                        t = system.KairoText.LT("ファンレター");
                        imgCocks = ap_.commonImg.GetImg(34);
                    }
                    // With more than one page, the title gets a page counter. On page index 1 of 3
                    // it reads " 2/3". English counts textLays_ and the other path counts
                    // newsText_.
                    if (bririlin.unity.util.Language.English()) {
                        if(1 < textLays_.Length) {
                            t += " " + ((winFocus_[0] + 1)) + "/" + textLays_.Length;
                        }
                    } else {
                        if(1 < newsText_.Length) {
                            t += " " + ((winFocus_[0] + 1)) + "/" + newsText_.Length;
                        }
                    }
                    main.AppData.DrawWindow(g, -1, t, w, h, 0, null, true, false);
                    bool Moved = false;
                    if (bririlin.unity.util.Language.English()) {
                        Moved = textLays_.Length > 1;
                    } else {
                        Moved = newsText_.Length > 1;
                    }
                    // With more than one page, move arrows are drawn and the left and right 120 px
                    // halves of the top 64 px are registered as two separate touch areas with
                    // different codes.
                    if(Moved){
                        main.AppData.DrawMoveArrow(g, 1, 2, 20, 5, DISP_PAGE_ARRORW_SPACE);
                        AddTouchListEx(1, 0, 0, 120, 64, 65552, bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 15, 0));
                        AddTouchListEx(1, 120, 0, 120, 64, 65554, bririlin.unity.surface.TouchOption.Create(4).Margin(0, 0, 15, 0));
                    }
                    mySystem.ui.GraphicsEx.DrawImageEx(g, imgCocks, 57, 27);
                    // Only the newspaper gets the pink rule under its header image.
                    if(newsAttribute_ == 0){
                        g.SetColor(246,185,181);
                        mySystem.ui.GraphicsEx.DrawLineEx(g,57,48,180,48);
                    }
                    main.AppData.DrawBox(g, 8, 52, 218, 152);
                    g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                    if (bririlin.unity.util.Language.English()) {
                        // English draws the current page only when the focus index is inside
                        // textLays_, shifted by the current offset. The other path indexes
                        // newsText_ without a bounds check.
                        if (textLays_.Length > winFocus_[0])
                        {
                            
                            textLays_[winFocus_[0]].Draw(g,13 + mySystem.ui.GraphicsEx.GetOffSetPosX(),56 + mySystem.ui.GraphicsEx.GetOffSetPosY());
                        }
                    } else {
                        // Lines are 19 px apart, starting at Y 78 and X 22.
                        for (int s = 0; s < newsText_[winFocus_[0]].Length; s++) {
                            mySystem.ui.GraphicsEx.DrawStringEx(g, newsText_[winFocus_[0]][s], 13 + 9, 84 + (s*19) - 4 - 2, 1);
                        }
                    }
                    AddTouchListEx(2,0,0,0,0,0,null);
                }
			}
            // 選択ウィンドウ
            {
                // Choice dialogs. Types 0 and 1 both go to DrawDialog with the type passed
                // through, and type 2 is the purchase dialog with its price and event ID.
                if(winType_ == 3){
                    if(dialogType_ == 0){
                        DrawDialog(g, dialogText_, dialogType_, winFocus_[0]);
                    }
                    else if (dialogType_ == 1)
                    {
                        DrawDialog(g, dialogText_, dialogType_, winFocus_[0]);
                    }
                    else if (dialogType_ == 2)
                    {
                        DrawCommodityDialog(g, dialogText_, winFocus_[0], dialogPay_, dialogEvId_);
                    }
                }
            }
            // プロフィール表示
            {
                if(winType_ == 7){
                    DrawProfile(g);
                }
            }
            {
                // Small 231×155 information window showing the assistant's name under a label.
                if(winType_ == 8){
                    int w = 231;
                    int h = 155;
                    main.AppData.DrawWindow(g, 0, system.KairoText.LT("情報"), w, h, 0, null, true, false);
                    g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
                    mySystem.ui.GraphicsEx.DrawStringEx(g, system.KairoText.LT("名前"), 100, 55, 1);
                    mySystem.ui.GraphicsEx.DrawStringEx(g, assiState_.name_, 100, 70, 1);          
                }
            }
            // デバッグ
            {
                if(winType_ == 11){
                    DrawDebug(g);
                }
            }
            // アサインするオブジェクト
            {
                if(winType_ == 12){
                    DrawObjSelect(g);
                }
            }
            // スタジオのキャラのコマンド設定
            {
                if(winType_ == 13){
                    DrawHumanCommand(g);
                }
            }
            // ポップアップのメッセージ
            {
                if(winType_ == 14){
                    DrawPopUpMessage(g);
                }
            }
            {
                if(winType_ == 17){
                    DrawProblem(g);
                }
            }
            // 部屋に必要な設備の確認
            {
                if(winType_ == 19){
                    DrawAddRoomSelect(g);
                }
            }
            // 再務担当を採用する
            {
                if(winType_ == 20){
                    DrawAddAssistant(g);
                }
            }
            // アシスタントの解雇
            {
                if(winType_ == 21){
                    DrawDismissAssistant(g);
                }
            }
            // 原稿が完成しました
            {
                if(winType_ == 22){
                    DrawWritingComplete(g);
                }
            }
            // 出版社はどこに持ち込みますか
            {
                if(winType_ == 23){
                    DrawSelectPublisher(g);
                }
            }
            // グローアップで一望
            {
                if(winType_ == 24){
                    DrawGrowUp(g);
                }
            }
            // ゲームスタート時の設定
            {
                if(winType_ == 25){
                    DrawCreateStart(g);
                }
            }
            // HumanDraw確認用
            {
                // From here on, each window kind is matched against a named constant and drawn by
                // its own method.
                if(winType_ == TYPE_DEBUG_HUMAN_ANIME){
                    DrawDebugHumanAnime(g);
                }
            }
            if (winType_ == TYPE_BIG_EVENT) {
                DrawBigEvent(g);
            }
            if (winType_ == TYPE_DETAILS) {
                DrawDetiles(g);
            }
            if (winType_ == TYPE_TITLE) {
                DrawTitle(g);
            }
            if (winType_ == TYPE_PLAN) {
                DrawPlan(g);
            }
            if (winType_ == TYPE_GO_OUT_HOME) {
                DrawGoOutHome(g);
            }
            if (winType_ == TYPE_GROW_ASSI) {
                DrawGrowAssi(g);
            }
            if (winType_ == TYPE_USE_ITEM) {
                DrawUseItem(g);
            }
            if (winType_ == TYPE_PARAM_UP) {
                DrawParamUp(g);
            }
            if (winType_ == TYPE_FAN_LIST) {
                DrawFunList(g);
            }
            if (winType_ == TYPE_TROPHY) {
                DrawTrophy(g);
            }
            if (winType_ == TYPE_REQUEST) {
                DrawRequest(g);
            }
            if (winType_ == TYPE_DEAD_LINE) {
                DrawDeadLine(g);
            }
            if (winType_ == TYPE_READ_ONE_RESULT) {
                DrawReadOneResult(g);
            }
            if (winType_ == TYPE_MOVE) {
                DrawMove(g);
            }
            if (winType_ == TYPE_NEXT_SERIAL) {
                DrawNextSerial(g);
            }
            if (winType_ == TYPE_SELIAL_BALLOON) {
                DrawSerialBalloon(g);
            }
            if (winType_ == TYPE_SALE_COMIC) {
                DrawSaleComic(g);
            }
            if (winType_ == TYPE_EXE_PLAN) {
                DrawExePlan(g);
            }
            if (winType_ == TYPE_NEW_FIND) {
                DrawNewFind(g);
            }
            if (winType_ == TYPE_SERIAL_EVENT) {
                DrawSerialEvent(g);
            }
            if (winType_ == TYPE_FIND_ASSI) {
                DrawFindAssi(g);
            }
            if (winType_ == TYPE_WINNING) {
                DrawWinning(g);
            }
            if (winType_ == TYPE_RANKING) {
                DrawRanking(g);
            }
            if (winType_ == TYPE_GET_STATE) {
                DrawGetState(g);
            }
            if (winType_ == TYPE_GET_EXP) {
                DrawGetExp(g);
            }
            if (winType_ == TYPE_KNOW_EVENT) {
                DrawKnowEvent(g);
            }
            if (winType_ == TYPE_PLAY_POINT) {
                DrawPlayPoint(g);
            }
            if (winType_ == TYPE_COMIC_PARAM_INFO) {
                DrawComicParamInfo(g);
            }
            if (winType_ == TYPE_FIND_COMPANY) {
                DrawFindCompany(g);
            }
            if (winType_ == TYPE_FANLETTER_EVENT) {
                DrawFanLetterEvent(g);
            }
            if (winType_ == TYPE_CHANGE_RHYTHM) {
                DrawChangeRhythm(g);
            }
            if (winType_ == TYPE_BRINGING) {
                DrawBringing(g);
            }
            if (winType_ == TYPE_EVALUATION) {
                DrawEvaluation(g);
            }
            if (winType_ == TYPE_AUTO_DENIAL) {
                DrawAutoDenial(g);
            }
            if (winType_ == TYPE_CONFIDENCE_CHANGE) {
                DrawConfidenceChange(g);
            }
            if (winType_ == TYPE_RECIEVE_SERIAL) {
                DrawRecieveSerial(g);
            }
            if (winType_ == TYPE_FIRST_STAGE_THEME) {
                DrawFirstStageTheme(g);
            }
            if (winType_ == TYPE_GENERAL_REPORT) {
                DrawGeneralReport(g);
            }
            if (winType_ == TYPE_CIRCULATION) {
                DrawCirculation(g);
            }
            if (winType_ == TYPE_DELIVERY) {
                DrawDelivery(g);
            }
            if (winType_ == TYPE_AWARD_RACE) {
                DrawAwardRace(g);
            }
            if (winType_ == TYPE_PROBLEM_TRANS) {
                DrawProblemTrans(g);
            }
            // The debug variant reuses the same drawing as TYPE_GO_OUT_HOME.
            if (winType_ == TYPE_GO_OUT_HOME_DEBUG) {
                DrawGoOutHome(g);
            }

            // Drawing is finished, so the flag set at entry is cleared.
            drawEnd_ = 0;
            // Clears any offset left by a branch, such as the zeroing before the menu or the rain
            // sprites, so the next draw starts from an unshifted position.
            mySystem.ui.GraphicsEx.SetOffsetPos(0, 0); 
        }
    }
}
