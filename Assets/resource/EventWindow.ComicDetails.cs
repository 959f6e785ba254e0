/*
 * Draws the detail panel for one comic and builds title windows. DrawDetiles runs only when
 * winExeNum_ is 1. It takes the comic from winCom_ or from detailsComicList_ at detailsFocus_.x,
 * draws a shared header, then draws one of four pages chosen by detailsFocus_.y and registers the
 * touch regions that page needs. Drawing depends on GraphicsEx offset and font size state: the
 * results page saves the offset and restores it, and each temporary font change is undone before
 * the next block. CreateTitle is a static factory that seeds name and birthday fields, either with
 * defaults or, in mode 1, with a copy of the current player's data.
 */
using System;
using mySystem.ui;
using mySystem.lib.geom;
using java.util;
using java.lang;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.common.cfg;

namespace resource
{
    public partial class EventWindow
    {
    //------------------Method------------------

    /** 作品詳細表示　**/
    private void DrawDetiles(bririlin.unity.ui.Graphics g)
    {
        // Any other value of winExeNum_ leaves the frame without this panel and without its touch
        // regions.
        if(winExeNum_ != 1)
            return;

        // x is the window width, and y = 218 is the height passed to DrawWindow. y is also the
        // baseline for the stock row, so y - 12 = 206.
        int x = DISP_WINDOW_WITDH,
            y = 218;

        Comic c             = null;
        String title        = system.KairoText.LT("作品詳細");

        bool list = false;

        if(winCom_ != null)
        {
            c = winCom_;
        }
        else if(1 < detailsComicList_.Size())
        {
            list = true;
            c = (Comic)detailsComicList_.ElementAt(detailsFocus_.x);
            title += "　" + (detailsFocus_.x+1) + "/" + detailsComicList_.Size();
        }
        else if(0 < detailsComicList_.Size())
        {
            c = (Comic)detailsComicList_.ElementAt(detailsFocus_.x);
        }

        main.AppData.DrawWindow(g, -1, title, x, y, 1, null, true, false);

        main.AppData.DrawBox(g, 8, 26, 218, 166);

        //-----------MoveArrow
        if(list)
        {
            // Paging arrows and two touch halves are added only in list mode. The halves cover x
            // 0–120 and 120–240, are 48 high starting at -15, and carry separate codes so a touch
            // on the left can be told from one on the right.
            main.AppData.DrawMoveArrow(g,1,2,20,3, x - 40);

            AddTouchListEx(1, 0, -15, 120, 48,
                0x10010, TouchOption.Create().Margin(0,0,15,0));
            AddTouchListEx(1, 120, -15, 120, 48,
                0x10012, TouchOption.Create().Margin(0,0,15,0));
        }
        //-----------MoveArrow

        //---------------作品情報---------------
        String name = system.KairoText.LT("<co=3d64c8><0></co> × <co=3d64c8><1></co>  × <co=3d64c8><2></co>",
                ap_.comSetting_[ap_.player.myRoad_].settingName[c.setting_[0]] + "\t" +
                ap_.comTheme_[c.setting_[1]].name + "\t" +
                ap_.comStage_[c.setting_[2]].name );

        // The three setting names are joined with tabs and passed as one argument filling the <0>,
        // <1> and <2> slots of the header template.
        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        // The header is drawn one size smaller, and the size is restored two lines later so the
        // rest of the panel uses the default font.
        GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
        g.DrawString2(name, 120, 40 + GraphicsEx.GetOffSetPosY() + GraphicsEx.GetFontOffset(g), 2);
        GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);

        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(145), 15, 46);

        //-----------作品名
        g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);

        GraphicsEx.DrawStringEx(g,
            system.KairoText.LT("作品名"),
            22, 62, 1);

        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawAnchorString(g, c.name_, 70, 62,
            150, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);


        // Counts every STATE_FIXED comic in detailsComicList_, not just the one shown. The count
        // is shown even when the comic came from winCom_.
        int sendCount = 0;

        //発送している数を調べる
        for(int i = 0; i < detailsComicList_.Size();i++)
        {
            Comic cc = (Comic)detailsComicList_.ElementAt(i);
            if(cc.comicState_ == Comic.STATE_FIXED)
                sendCount++;
        }

        //----------ｽﾄｯｸ原稿数
        int addHeight = 1;

        // Network adoption and network-over comics use addHeight 3, and every other state uses 1.
        // The touch option below receives addHeight + 1, so 4 or 2. That scroll-bar touch region
        // is skipped entirely for STATE_FIXED comics.
        if(c.comicState_ == Comic.STATE_NK_NET_ADOPTION || c.comicState_ == Comic.STATE_NK_NET_OVER)//networkの場合2+1
        {
            addHeight = 3;
        }

        //発送完了してるとき以外は発送ボタンを押せるようにする
        if(c.comicState_ != Comic.STATE_FIXED)
            AddTouchListEx(12, DISP_SCROLL_BAR_X, 26,
                3, 167, 0x150000,
                TouchOption.Create(new int[]{addHeight+1 , 1}, 4)
                .Margin(20,40,-15,0));

        // Stock label in blue, with the fixed-comic count right-anchored beside it at x 161.
        g.SetColor(22, 110, 255);
        GraphicsEx.DrawStringEx(g,
             system.KairoText.LT("ｽﾄｯｸ原稿数"),
             60, y - 12, 1);

        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
        GraphicsEx.DrawAnchorString
            (g, system.KairoText.LT("", sendCount), 154 + 7, y - 12, 4);

    //----------各項目の表示--------


        //状態
        if(detailsFocus_.y == 0 )
        {
            // Page 0 hands the whole body to DrawComicState.
            DrawComicState(g, c, 0, x, y,true);
        }

        //結果
        if(detailsFocus_.y == 1)
        {
            int offset_ex = 0;

            // Page 1 saves the global offset here. The branches below shift it with AddOffSet, and
            // it is restored after the branches so those shifts do not carry into later pages or
            // frames.
            int[] offsetPos = GraphicsEx.GetOffSetPos();

            // Serialized network comics get a full results layout: magazine, episode count and
            // state, run dates, comics sales and a rank chart.
            if(c.comicState_ == Comic.STATE_NK_NET_ADOPTION || c.comicState_ == Comic.STATE_NK_NET_OVER)
            {
                String magazineName = ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_].magazineName;

                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawStringBoldEx(g, magazineName, 24, 90,
                                            GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);

                String dispState = string.Empty;
                // The "全" prefix is added only when the run is over, so a finished series reads as
                // a total episode count.
                if(c.comicState_ == Comic.STATE_NK_NET_OVER)
                    dispState = system.KairoText.LT("全");

                // English text starts at 117 instead of 124 so the longer wording fits.
                int space = bririlin.unity.util.Language.English() ? 117 : 124;
                GraphicsEx.DrawStringBoldEx(g, system.KairoText.LT("<0><1>話<2>", dispState + "\t" + c.serialNum_ + "\t" + Comic.stateStrList[c.comicState_]), space, 90,
                                            GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);

                // Shifts every later draw down 16 pixels relative to the saved origin.
                GraphicsEx.AddOffSet(0, 16);

                offset_ex = 22;
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);

                GraphicsEx.DrawStringEx(g, system.KairoText.LT("掲載"), 24, 95, 1);
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);

                int l_width = bririlin.unity.util.Language.English() ? -12 : 0;
                // Shows the run from createDate_ to serialEndDay_; English moves it 12 pixels
                // left.
                GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0> ～ <1>", c.createDate_ + "\t" + c.serialEndDay_), 72 + l_width, 95, 1);

                g.SetColor(GraphicsEx.DEFAULT_COLOR_GRAY);
                // A gray frame with a filled pale box one pixel inside it forms the sales row
                // background.
                GraphicsEx.DrawRectEx(g, 11, 104, 215, 24);

                g.SetColor(Graphics.GetColorOfRGB(230, 240, 192));
                GraphicsEx.FillRectEx(g, 12, 105, 214, 23);

                //英語版だと入らないので小さくする
                if(bririlin.unity.util.Language.English())
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);

                // English moves the two sales labels apart (-6 and +12) to make room for wider
                // text.
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                int l_width1 = bririlin.unity.util.Language.English() ? -6 : 0;
                int l_width2 = bririlin.unity.util.Language.English() ? 12 : 0;
                GraphicsEx.DrawStringEx(g,  system.KairoText.LT("ｺﾐｯｸｽ"), 24 + l_width1, 122, 1);
                GraphicsEx.DrawStringEx(g,  system.KairoText.LT("売上"), 98 + l_width2, 122, 1);

                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);

                // English left-anchors the volume count at 54, while other languages right-anchor
                // it at 94.
                if(bririlin.unity.util.Language.English())
                    GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0>巻", c.comicSaleNum_), 54, 122, 1);
                else
                    GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0>巻", c.comicSaleNum_), 94, 122, 4);

                // Total copies sold, with comma separators, right-anchored at the box edge.
                GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0>冊", CanvasEx.CommaSeparate(c.comicSaleAllNum_)), 221, 122, 4);

                //英語版だと入らないので小さくする
                if(bririlin.unity.util.Language.English())
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);

                // Adds 32 + 22 + 2 = 56 more, so the chart sits 72 pixels below the saved origin.
                GraphicsEx.AddOffSet(0, 32+offset_ex+2);

                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), 23, 76, 60, 51, 178, 41);

                if(1 < c.rankHistory.Size())
                {
                    int start = 0;
                    if(c.rankHistory.Size() > 22)
                        start = c.rankHistory.Size() - 22;

                    int drawIndex = 0;

                    for(int i = start; i < c.rankHistory.Size() - 1;i++)
                    {
                        if( drawIndex < 22)
                        {
                            int[] history1 = (int[])c.rankHistory.ElementAt(i);
                            int[] history2 = (int[])c.rankHistory.ElementAt(i+1);
                            int height1 = history1[0] * 2;

                            int drawstart1 = 112 + drawIndex * 4;
                            int drawstart2 = 112 + drawIndex * 4 + 4;

                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                            GraphicsEx.DrawLineEx(g, drawstart1 + 1 ,77 + history1[0] * 2,drawstart2 + 1, 77 + history2[0] * 2);

                            // On the final segment only the newest point gets the yellow-and-red
                            // marker. Every other segment draws a small blue dot at its starting
                            // point.
                            if(i+1 == c.rankHistory.Size() - 1)
                            {
                                g.SetColor(255, 240, 135);
                                GraphicsEx.FillRectEx(g,112 + drawIndex * 4 + 4, 76 + history2[0] * 2, 4, 4);

                                g.SetColor(255, 41, 41);
                                GraphicsEx.FillRectEx(g, 113 + drawIndex * 4 + 4, 77 + history2[0] * 2, 2, 2);
                            }
                            else
                            {
                                g.SetColor(97, 175, 255);
                                GraphicsEx.FillRectEx(g, 113 + drawIndex * 4, 77 + height1, 2, 2);
                            }

                            drawIndex++;
                        }
                    }
                }
                else if(c.rankHistory.Size() == 1)
                {
                    // A single entry has no line, only the newest-point marker at x 116, which is
                    // where drawIndex 0 would put its end point.
                    int[] history1 = (int[])c.rankHistory.ElementAt(0);
                    g.SetColor(255, 240, 135);
                    GraphicsEx.FillRectEx(g,116, 76 + history1[0] * 2, 4, 4);

                    g.SetColor(255, 41, 41);
                    GraphicsEx.FillRectEx(g,117, 77 + history1[0] * 2, 2, 2);
                }

                //英語版だと入らないので小さくする
                if(bririlin.unity.util.Language.English())
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 2);

                g.SetColor(41, 58, 252);
                // The current rank is labelled out of 20, with the previous rank in parentheses
                // below it.
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("人気"), 28, 95, 1);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("(前回　　 )"), 33, 112, 1);

                g.SetColor(39, 87, 18);

                int l_widht = 0;
                if(bririlin.unity.util.Language.English())
                    l_widht = 4;

                // The latest rank is the last history entry, or "--" when there is no history.
                if(0 < c.rankHistory.Size())
                {
                    int[] history = (int[])c.rankHistory.LastElement();
                    GraphicsEx.DrawAnchorString(g, "" + history[0], 69 + l_widht, 95, 4);
                }
                else
                    GraphicsEx.DrawAnchorString(g, "--", 69 + l_widht, 95, 4);

                GraphicsEx.DrawStringEx(g, system.KairoText.LT("/20位"), 71 + l_widht, 95, 1);

                l_widht = 0;
                if(bririlin.unity.util.Language.English())
                    l_widht = 13;

                // The previous rank is the second-to-last entry, so it needs at least two entries.
                if(2 <= c.rankHistory.Size())
                {
                    int[] old = (int[])c.rankHistory.ElementAt(c.rankHistory.Size() - 2);
                    GraphicsEx.DrawAnchorString(g, system.KairoText.LT("<0>位", old[0]), 92 + l_widht, 112, 4);
                }
                else
                {
                    GraphicsEx.DrawAnchorString(g, system.KairoText.LT("--位"), 92 + l_widht, 112, 4);
                }

                //英語版だと入らないので小さくする
                if(bririlin.unity.util.Language.English())
                    GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
            }
            else if(c.comicState_ == Comic.STATE_WRITING || c.comicState_ == Comic.STATE_FIXED
                    || c.comicState_ == Comic.STATE_NK_NET_REJECTION || c.comicState_ == Comic.STATE_NK_NET)
            {
                // Writing, fixed, rejected and plain network comics show only the state text and
                // creation date, centred across the window width.
                GraphicsEx.DrawAnchorString(g, Comic.stateStrList[c.comicState_] , 0, 84,
                                            x, y, GraphicsEx.ANCHOR_WIDTH_CENTER);
                GraphicsEx.DrawAnchorString(g, c.createDate_ , 0, 100,
                                            x, y, GraphicsEx.ANCHOR_WIDTH_CENTER);
            }
            else
            {
                // Every remaining state gets the submission result: target magazine, state text,
                // four criterion icons and five grade marks.
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(147), 16, 70);

                script.Publisher  pp = ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_];

                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawAnchorString(g, system.KairoText.LT("投稿先　<0>", pp.magazineName),
                                            x/2 + 20, 93, 2);

                GraphicsEx.DrawAnchorString(g, Comic.stateStrList[c.comicState_] , 20, 114,
                                            x, y, GraphicsEx.ANCHOR_WIDTH_CENTER);

                GraphicsEx.AddOffSet(0, 16);
                GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(148), 19, 115);

                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("総合評価"), 39, 130, 1);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("画力"), 53, 147, 1);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("ｽﾄｰﾘｰ"), 53, 165, 1);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("ｷｬﾗｸﾀｰ"), 144, 147, 1);
                GraphicsEx.DrawStringEx(g, system.KairoText.LT("個性"), 145, 165, 1);

                // One draw position per gradePoint_ entry. The first, at 151,118, sits beside the
                // overall label; the other four form a 2x2 grid matching the four criterion labels
                // above.
                int[][] grade_point_draw = {
                        new int[] {151,118},new int[] {99,135},new int[] {99,153},
                        new int[] {199,135},new int[] {199,153}
                    };

                int[][] grade_point_imgPos = { new int[2], new int[] { 0, 15 }, new int[] { 0, 30 }, new int[] { 0, 45 } };

                // Draws four 15x15 icons from one strip. Slice row sa*2+sb (0–3) picks each icon,
                // and the icons are placed 94 px apart across and 18 px apart down.
                for(int sa = 0; sa < 2 ;sa++)
                {
                    for(int sb = 0; sb < 2 ;sb++)
                    {
                        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(39),
                                            29 + sb * 94 + 2, 134 + sa * 18, 0, 15 * (sa * 2 + sb), 15, 15);
                    }
                }

                // Each grade mark is a 14x14 slice taken from row y 28 of image 23. A negative
                // grade uses slice x 0, and grade g uses x (g + 1) * 14; for example, grade 2
                // gives x 42.
                for(int i = 0; i < c.gradePoint_.Length; i++)
                {
                    if(c.gradePoint_[i] < 0)
                    {
                        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(23),
                                             grade_point_draw[i][0] + 1, grade_point_draw[i][1] - 1 + 1,
                                             0, 28, 14, 14);
                     }
                    else
                    {
                        GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(23),
                                             grade_point_draw[i][0] + 1, grade_point_draw[i][1] - 1 + 1,
                                             (c.gradePoint_[i] + 1) * 14, 28, 14, 14);
                    }
                }

            }

            // Restores the offset saved before the branches, so the send button below uses the
            // unshifted origin.
            GraphicsEx.SetOffsetPos(offsetPos[0], offsetPos[1]);
            // Only a fixed comic shows the send button. It gets a finger marker around the filled
            // text and a 100x32 touch region at 60,143.
            if(c.comicState_ == Comic.STATE_FIXED)
            {
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                GraphicsEx.FillString(g, system.KairoText.LT("作品を送る"), x/2, 167,
                        GraphicsEx.DEFAULT_COLOR_BLACK, true, GraphicsEx.DEFAULT_CURSOR_COLOR, 2, 4, 1);

                main.AppData.DrawRectFinger(g, true, GraphicsEx.GetFillStrArea(g), 2);

                AddTouchListEx(4, 60, 143, 100, 32, 0x10014, null);
            }

        }

        // Page 2 is a grid of two columns and seven rows, with dataIndex = i * 7 + j; for example,
        // column 1, row 2 is index 9. Page 2 is drawn 8 pixels lower, and that shift is not undone
        // before the later blocks.
        if(detailsFocus_.y == 2)
        {
            GraphicsEx.AddOffSet(0, 8);

            for(int i = 0; i < 2; i++)
            {

                for(int j = 0; j < 7; j++)
                {
                    g.SetColor(195, 218, 235);
                    GraphicsEx.DrawRectEx(g, 18 + i * 104, 66 + j * 16, 94, 16);
                    int dataIndex = i * 7 + j;
                    // A cell shows the event name and a circle only when the event happened
                    // (eventHistory_ > 0) and serialEventFlag_ is 0. Any other cell is filled
                    // gray.
                    if(0 < c.eventHistory_[dataIndex] && c.serialEventFlag_[dataIndex] == 0)
                    {
                        // English uses a smaller font and moves the name 1 px left and the circle
                        // 4 px right.
                        if(bririlin.unity.util.Language.English())
                        {
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-1);
                            GraphicsEx.DrawStringEx(g, ap_.seEvent_[dataIndex].name_, 21 + i * 104 , 80 + j * 16, 1);
                            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                            GraphicsEx.DrawStringEx(g, system.KairoText.LT("○"), 107 + i * 104 - 4 - 2, 80 + j * 16, 1);
                        }
                        else
                        {
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                            GraphicsEx.DrawStringEx(g, ap_.seEvent_[dataIndex].name_, 22 + i * 104 , 80 + j * 16, 1);
                            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                            GraphicsEx.DrawStringEx(g, system.KairoText.LT("○"), 103 + i * 104 - 4 - 2, 80 + j * 16, 1);
                        }
                    }
                    else
                    {
                        g.SetColor(165, 187, 186);
                        GraphicsEx.FillRectEx(g, 18 + i * 104 + 1, 66 + j * 16 + 1, 93, 15);
                    }
                }
            }
        }

        //--------内容
        if(detailsFocus_.y == 3)
        {
            g.SetColor(185,185,185);
            // Page 3 lists content history only after the first episode. Otherwise it shows a "no
            // history" message.
            if(1 < c.serialNum_)
            {
                GraphicsEx.DrawAnchorString(g, system.KairoText.LT("内容の履歴"), x/2, 84, 2);

                // Numbering starts at serialNum_ - 5, but never below 2; for example, serial 10
                // starts at 5 and serial 4 starts at 2.
                int seNum = c.serialNum_ - 5;
                if( seNum <= 2 )
                    seNum = 2;

                int draw = 0;
                // Index 0 is skipped. Entries holding int.MinValue are empty: they use no row and
                // do not advance the number.
                for(int i = 1 ; i < c.knowEffectHistory_.Length; i ++)
                {
                    if(c.knowEffectHistory_[i] != int.MinValue)
                    {
                        g.SetColor(22, 110, 255);
                        GraphicsEx.DrawAnchorString(g ,system.KairoText.LT("", seNum),
                                                    79, 102 + draw * 16 , 4);

                        g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                        GraphicsEx.DrawStringEx(g,system.KairoText.LT("｢"), 92, 102 + draw * 16, 1);
                        GraphicsEx.DrawStringEx(g,system.KairoText.LT("｣"), 176, 102 + draw * 16, 1);

                        // The history value is an index into ap_.knowEffect_.
                        script.KnowEffect effect = ap_.knowEffect_[c.knowEffectHistory_[i]];

                        GraphicsEx.DrawAnchorString(g, effect.name_,92, 102 + draw * 16,
                                                    90, 0,
                                                    GraphicsEx.ANCHOR_WIDTH_CENTER);

                        // Effects with attribute 1 get an extra icon to the left of the row,
                        // placed at x 28 in English and 38 otherwise.
                        if( effect.attribute_ == 1)
                        {
                            int l_width = bririlin.unity.util.Language.English() ? 28 : 38;
                            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7),
                                                  l_width, 86 + draw * 16, 4, 150, 13, 13);
                        }
                        seNum++;

                        draw++;
                    }
                }
            }
            else
            {
                GraphicsEx.DrawAnchorString(g, system.KairoText.LT("内容の履歴がありません"),
                                            x/2, 88,
                                            2);
            }
        }

        // The debug overlay appears only in DEBUG builds, when the gamepad is not hidden and PTW
        // is off.
        if(Config.DEBUG && !surface.GamePad.GetInstance().hide_ && !Config.PTW)
        {
            int ap_debugX = 10;
            int ap_debugY = surface.GameView.GetInstance().GetGameHeight() - 135;

            // The offset is reset to 0,0 so the overlay is placed against the whole game view
            // rather than the window.
            GraphicsEx.SetOffsetPos(0,0);

            g.SetColor(Graphics.GetColorOfRGB(100, 100, 255, 160));
            g.FillRect(0, ap_debugY - 15, 240, 20 * 7 + 5);

            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-2);

            // Cleared right before ColComicPoint, so the text split below holds only what is
            // written to it after this point in the frame.
            main.AppData.debugComicStr_ = string.Empty;

            // The point calculation is told whether the comic is in a serialized network state.
            bool con = c.comicState_ == Comic.STATE_NK_NET_ADOPTION || c.comicState_ == Comic.STATE_NK_NET_OVER;
            int sum = ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_].ColComicPoint(c, con);

            string[] policy_desc = new string[]{
                system.KairoText.LT("画力重視"),
                system.KairoText.LT("演出重視"),
                system.KairoText.LT("展開力重視"),
                system.KairoText.LT("個性重視"),
                system.KairoText.LT("人気重視")
            };

            GraphicsEx.DrawShadowString(g, system.KairoText.LT("", sum), ap_debugX, ap_debugY);
            // policy_ indexes this five-entry list, so it must be in the range 0–4.
            GraphicsEx.DrawShadowString(g, system.KairoText.LT("採点重視=<0>",policy_desc[ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_].policy_] ), ap_debugX, ap_debugY + 16);
            GraphicsEx.DrawShadowString(g, system.KairoText.LT("採点会社=<0>", ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_].name), ap_debugX, ap_debugY + 16 * 2);
            GraphicsEx.DrawShadowString(g, system.KairoText.LT("合格基準点=<0>", ap_.publishData_[ap_.player.myRoad_][c.publisherIndex_].passingDefPoint_), ap_debugX, ap_debugY + 16 * 3);

            //文字列を分割して表示する
            string[] debugList = bririlin.unity.util.StringUtil.Split(main.AppData.debugComicStr_, "\n");

            for(int i = 0; i < debugList.Length; i++)
            {
                // Debug lines are laid out in columns of five. i / 5 picks a column 80 px apart
                // starting at x + 95, and i % 5 picks a row 12 px apart; for example, i = 7 lands
                // in column 1, row 2.
                GraphicsEx.DrawShadowString(g, debugList[i], ap_debugX + 95 + 80 * (i / 5), ap_debugY + 12 * (i % 5),
                                            GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK);
            }

            g.SetColor(GraphicsEx.DEFAULT_COLOR_RED);
            GraphicsEx.DrawStringEx(g, system.KairoText.LT("重視項目は1/2  その他は1/3 "), ap_debugX, ap_debugY + 64, 1);

            // Restores the default font after the overlay's smaller text.
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
        }
    }

/** 作品読み切りタイトル　**/

    public static EventWindow CreateTitle(int after, int mode) //mode 0 NEWGAME 1 PLAYSTATE
    {
        // Both modes start from default name strings. Mode 1 then replaces them with copies of the
        // player's names, gender and birth month and day, and sets winExeNum_ to 1. Any mode other
        // than 1 keeps the defaults.
        EventWindow e = new EventWindow(TYPE_TITLE, after, 1);
        e.newGameFamilyName_ = system.KairoText.LT("藤山");  //NEW GAME用
        e.newGameName_ = system.KairoText.LT("ふじお");      //NEW GAME用
        e.titleMode_ = mode;

        if(mode == 1)
        {
            e.newGameFamilyName_ = JString.New(e.ap_.player.familyName_);  //NEW GAME用
            e.newGameName_ = JString.New(e.ap_.player.name_);      //NEW GAME用
            e.newGameGender_ = e.ap_.player.gender_;      //NEW GAME用
            e.newGameBirthMonth_ = e.ap_.player.stateList[Player.STATE_BIRTH_MONTH];      //NEW GAME用
            e.newGameBirthDay_ = e.ap_.player.stateList[Player.STATE_BIRTH_DAY];      //NEW GAME用

            e.winExeNum_ = 1;
        }

        // Integer division makes both resize components 8.
        e.titlereReSize_ = new Vector2D(48 / 6, 48 / 6);

        return e;
    }
}

}
