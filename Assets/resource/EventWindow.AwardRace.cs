/*
 * Draws several EventWindow popups: the award-race status panel, a floating number popup for a
 * problem change, yes/no and notice dialogs, a commodity offer, an assistant page and a comic
 * parameter page. The instance methods read shared state (ap_, winPub_, winCom_,
 * problemTransCount_, winBlinkCount_). The static ones take everything they draw as arguments.
 * Most drawing goes through GraphicsEx, whose offset is shifted by some methods and reset to 0,0
 * by the two static dialogs. Buttons register touch regions with AddTouchListEx/AddTouchList, and
 * each region carries a numeric code for the selected action.
 */
using System;
using mySystem;
using mySystem.lib;
using mySystem.ui;
using Math = System.Math;
using resource;
using objects;
using script;
using main;
using bririlin;
using system;
using BririlinText = system.KairoText;

namespace resource
{


	//ウィンドウメッセージ作成クラス
	public partial class EventWindow
	{


		//ウィンドウ機能
		//各値をセットするとメッセージ関連のウィンドウが出現する言わば汎用ウィンドウ処理utilクラス

        //大賞発表
        private void DrawAwardRace(bririlin.unity.ui.Graphics g)
        {
            // un and hn come from the class constants; hn also places the small footer line at hn
            // - 17.
            int un = DISP_DIALOG_WITDH;
            int hn = DISP_DIALOG_HEIGHT;
            AppData.DrawWindow(g, 0, BririlinText.LT("<0> 賞レースの状況", winPub_.name), un, hn, 1, null, true, false);

            // The locals keep their names as they stand: year holds STATE_MONTH, month holds
            // STATE_DATE and day holds STATE_HOUR, and year is then recomputed as the period
            // number shown beside the label.
            int year = ap_.player.stateList[Player.STATE_MONTH];
            int month = ap_.player.stateList[Player.STATE_DATE];
            int day = ap_.player.stateList[Player.STATE_HOUR];
            bool nextAn = false;
            // The parity of STATE_MONTH picks the branch, and every result wraps into 1..12
            // through % 12 + 1; for example, STATE_MONTH 3 gives year 4, and if the date threshold
            // is passed and nominatFlag_ is 1, it becomes (4 + 1) % 12 + 1 = 6, while STATE_MONTH
            // 11 gives 12 and then 2.
            if (ap_.player.stateList[Player.STATE_MONTH] % 2 == 1)//奇数なら大賞.
            {
                //直近の賞発表.
                year = ap_.player.stateList[Player.STATE_MONTH] % 12 + 1;
                // The threshold is a STATE_DATE past 15, or exactly 15 with STATE_HOUR at least
                // 11; the same test appears in the even branch.
                if (month > 15 || (month == 15 && day >= 11))//ノミネート発表.
                {
                    // nextAn records that the shown announcement is the one after the nearest;
                    // together with nominatFlag_ 1 it suppresses the candidate title and selects
                    // the not-nominated message below.
                    nextAn = true;
                    if (winPub_.nominatFlag_ == 1)//大賞ならさらに次の年.
                        year = (year + 1) % 12 + 1;
                }
            }
            else
            {
                //ノミネート発表だった.
                if (month > 15 || (month == 15 && day >= 11))//大賞発表.
                {
                    // Even case past the threshold: STATE_MONTH 4 gives (4 + 1) % 12 + 1 = 6,
                    // skipping one step ahead without consulting nominatFlag_.
                    year = (ap_.player.stateList[Player.STATE_MONTH] + 1) % 12 + 1;
                }
                else
                {
                    nextAn = true;
                    if (winPub_.nominatFlag_ == 1)//大賞ならさらに次の年.
                        year = (year + 1) % 12 + 1;
                }
            }

            //次の大賞発表.
            g.SetColor(220, 200, 172);
            GraphicsEx.DrawRectEx(g,35, 24, 220 - 60, 16 + 4);
            g.SetColor(255,255,128);
            GraphicsEx.FillRectEx(g,36, 25, 220 - 61, 16 + 3);
            g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("次の大賞発表"), 46, 39, 1);
            GraphicsEx.DrawStringEx(g, BririlinText.LT("",year), 186, 39, 4);
            GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(165), 14, 64);

            // The two lines are filled by exactly one branch below and drawn together by the loop
            // further down, 16 pixels apart.
            string[] txt = new string[] { string.Empty, string.Empty };

            //BAD文を追加する.
            if (winPub_.getTrophyFlag_[2] == 1)
            {
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
                if (nextAn == true && winPub_.nominatFlag_ == 1)
                {
                    ;
                }
                else
                {
                    GraphicsEx.DrawStringEx(g, BririlinText.LT("候補作品 「<0>」", winCom_.name_), 42, 59, 1);
                }


                // The messages are tried in a fixed order: not nominated, then the winning terms,
                // then the nomination terms, then the fallback, so a work that meets both term
                // sets gets the winning-terms text.
                if (nextAn == true && winPub_.nominatFlag_ == 1)
                {
                    txt[0] = BririlinText.LT("今回はノミネートされませんで");
                    txt[1] = BririlinText.LT("したが次回は頑張りましょう!");
                }
                else if (SerialEvent.TermAnalysis(ap_.subEvent, winPub_.winnigTerm_, winPub_.winnigTermStr_, winCom_, winPub_))
                {
                    txt[0] = BririlinText.LT("いい調子です!今の人気を落と");
                    txt[1] = BririlinText.LT("さないようにしましょう。");
                }
                else if (SerialEvent.TermAnalysis(ap_.subEvent, winPub_.nominatTerm_, winPub_.nominatTermStr_, winCom_, winPub_))
                {
                    txt[0] = BririlinText.LT("大賞を狙うには少し人気が");
                    txt[1] = BririlinText.LT("足りないかもしれません。");
                }
                else
                {
                    txt[0] = BririlinText.LT("今のままでは厳しいです。");
                    txt[1] = BririlinText.LT("人気上位を目指しましょう。");
                }
            }
            else
            {
                g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
                txt[0] = BririlinText.LT("既に大賞を受賞済です。");
                txt[1] = BririlinText.LT("おめでとうございます。");
            }

            //説明文
            for (int i = 0; i < txt.Length; ++i)
            {
                GraphicsEx.DrawStringEx(g, txt[i], 22, 79 + i * 16, 1);
            }

            // moveH lifts the figure 10 pixels, but only when head and body share one of the IDs
            // 37, 38 or 39.
            int moveH = 0;
            if (winPub_.headID_ == winPub_.bodyID_)
            {
                if (winPub_.headID_ == 37 || winPub_.headID_ == 38 || winPub_.headID_ == 39)
                {
                    moveH = -10;
                }
            }

            // The clip limits the figure to a 30x34 box, and clearing it afterwards keeps later
            // drawing in this method unclipped.
            GraphicsEx.SetClipEx(g, 196, 64, 30, 34);
            Human.DrawHuman(g, 2, winPub_.headID_, winPub_.bodyID_, 196, 86 + moveH);
            GraphicsEx.ClearClipEx(g);

            // The footer is drawn one size smaller, and the default size is restored right after
            // so later text is unaffected.
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
            GraphicsEx.DrawStringBoldEx(g, BririlinText.LT("発表1ヶ月前まで連載する必要があります"), 14, hn - 16 - 1, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
            GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);


            //範囲登録
            AddTouchListEx(2, 0, 0, 0, 0, 0, null);
        }


        //問題変化ポップアップの生成.
        public static EventWindow CreateProblemTrans(int after, int point)
        {
            // The point value is kept on the window for DrawProblemTrans, which prints it.
            EventWindow win = new EventWindow(EventWindow.TYPE_PROBLEM_TRANS, after, 0);
            win.problemTransPoint_ = 0;
            win.problemTransPoint_ = point;
            return win;
        }

        //問題変化ポップアップ処理.
        private bool ProProblemTrans()
        {
            // The counter advances once per call and the method returns true whenever it exceeds
            // 10; the same counter drives the rising y position in DrawProblemTrans.
            problemTransCount_++;
            if(problemTransCount_ > 10)
            {
                return true;
            }
            return false;
        }


        //問題変化ポップアップ描画.
        private void DrawProblemTrans(bririlin.unity.ui.Graphics g)
        {

            //base下ウィンドウ.
            int wt = DISP_WINDOW_WITDH;
            int ht = 218;

            // The anchor position for a wt x 218 box inside 240x240 becomes the GraphicsEx offset
            // applied to the number drawn next.
            int[] pos = mySystem.ui.GraphicsEx.GetAnchorPos(wt,ht,0,0,240,240,2);
            mySystem.ui.GraphicsEx.SetOffsetPos(pos[0],pos[1]);

            // The y of 29 - problemTransCount_ moves the number up one pixel per processing step;
            // after 5 steps it is drawn at y 24.
            main.AppData.DrawNumImage(g,
                                        ap_.commonImg.GetImg(1),
                                        "" + problemTransPoint_,
                                        218, 29 - problemTransCount_, 1,
                                        80, 8, 12, 0, 4);
        }






		//会話ダイアログ ver2009
		public static void DrawDialog(bririlin.unity.ui.Graphics g, String[] text, int type, int focus)
		{
			// These locals shadow the class constants, so this static dialog always uses 230x132.
			int DISP_DIALOG_WITDH = 230;
			int DISP_DIALOG_HEIGHT = 132;
			//上部メッセージ表示ウィンドウ
			AppData.DrawWindow(g, 0, BririlinText.LT("メッセージ"), DISP_DIALOG_WITDH, DISP_DIALOG_HEIGHT, 1);

			bririlin.unity.ui.Canvas c = bririlin.unity.ui.Canvas.GetInstance();
			// The current offset is read before the text is drawn and subtracted from the
			// DrawAnchorString positions.
			int[] offpos = GraphicsEx.GetOffSetPos();

			//上部ウィンドウ(初期)
			if (type == 1)
			{
				DrawGeneralBottom(g, 20, DISP_DIALOG_HEIGHT - 17, BririlinText.LT("はい"), false);
				DrawGeneralBottom(g, DISP_DIALOG_WITDH / 2 + 10, DISP_DIALOG_HEIGHT - 17, BririlinText.LT("いいえ"), false);
                // Type 1 gives two buttons, with code 196608 for the left half and 196609 for the
                // right; the else branch gives one button whose touch region covers the whole game
                // view with 196608, so a tap anywhere confirms.
                AddTouchListEx(3, 20, DISP_DIALOG_HEIGHT - 34, DISP_DIALOG_WITDH / 2 - 20, 18, 196608, bririlin.unity.surface.TouchOption.Create().Margin(10, 0, 20, 20));
                AddTouchListEx(3, DISP_DIALOG_WITDH / 2, DISP_DIALOG_HEIGHT - 34, DISP_DIALOG_WITDH / 2 - 20, 18, 196609, bririlin.unity.surface.TouchOption.Create().Margin(0, 10, 20, 20));
			}
			else
			{
				DrawGeneralBottom(g, DISP_DIALOG_WITDH / 2 - 40, DISP_DIALOG_HEIGHT - 17, BririlinText.LT("了解"), false);
                AddTouchList(3, 0, 0, surface.GameView.GetInstance().GetGameWidth(), surface.GameView.GetInstance().GetGameHeight(), 196608, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 10, 10));
			}

			//ダイアログ本文
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);

			// In English the lines are joined with newlines and wrapped by TextLayout inside a
			// 204x68 area; otherwise each line is anchored on its own.
			if (bririlin.unity.util.Language.English())
			{
				String tt = "";
				for (int i = 0; i < text.Length; ++i)
				{
					if (i > 0)
					{
						tt += "\n";
					}
					tt += text[i];
				}
				bririlin.unity.ui.TextLayout.Draw(g, tt, 14 + GraphicsEx.getDrawOffsetPosX(), 24 + GraphicsEx.getDrawOffsetPosY(), 204f, 68f, GraphicsEx.DEFAULT_COLOR_BLACK, 6, 34);
			}
			else
			{
				for (int i = 0; i < text.Length; ++i)
				{
					// The base y shifts up 6 pixels per extra line; with 3 lines, line i sits at
					// 87 + 15i + fontHeight - 12 - offsetY - 4.
					GraphicsEx.DrawAnchorString(g, text[i], 27 - offpos[0],
												87 + i * 15 + g.GetFont().GetHeight() - 6 * (text.Length - 1) - offpos[1] - 4, 187, 58, 2);
				}
			}

            // The offset is reset to 0,0 so callers draw without the window shift.
            GraphicsEx.SetOffsetPos(0, 0);

		}

		//汎用説明ウィンドウ
		public static void DrawExDialog(bririlin.unity.ui.Graphics g, String title, String[] text, String button)
		{

			int DISP_DIALOG_WITDH = 230;
			int DISP_DIALOG_HEIGHT = 132;
			AppData.DrawWindow(g, 0, title, DISP_DIALOG_WITDH, DISP_DIALOG_HEIGHT, 1);

			bririlin.unity.ui.Canvas c = bririlin.unity.ui.Canvas.GetInstance();
			int[] offpos = GraphicsEx.GetOffSetPos();
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);

			for (int i = 0; i < text.Length; ++i)
			{
				// This uses the same vertical centring formula as DrawDialog, from base 84 and
				// without the extra -4.
				GraphicsEx.DrawAnchorString(g, text[i], 27 - offpos[0],
											84 + i * 15 + g.GetFont().GetHeight() - 6 * (text.Length - 1) - offpos[1], 187, 58, 2);
			}
			DrawWindowBottom(g, DISP_DIALOG_WITDH, DISP_DIALOG_HEIGHT - 14, button, true);

			// The offset is reset to 0,0 after drawing, as in DrawDialog.
			GraphicsEx.SetOffsetPos(0, 0);

		}

		//商品化
		public static void DrawCommodityDialog(bririlin.unity.ui.Graphics g, String[] text, int focus, int pay, int evId)
		{

			int wt = DISP_WINDOW_WITDH;
			int ht = 218;

			AppData.DrawWindow(g, 0, BririlinText.LT("商品化"), wt, ht, 1);

			AppData ap = AppData.GetInstance();

			GraphicsEx.DrawImageEx(g, ap.commonImg.GetImg(117), 9, 25);
			GraphicsEx.DrawImageEx(g, ap.commonImg.GetImg(35), 30, 31);

			Human.DrawHuman(g, 2, ap.player.headID_, ap.player.bodyID_, 134, 54);

			int x = 16;

			if (evId != -1)
			{
				// pttn maps evId 11..23 onto a sheet of 48x48 cells, 7 per row; evId 20 gives pttn
				// 9, the cell at (96, 48), and other IDs draw no picture.
				int pttn = evId - 11;
				if (pttn >= 0 && pttn < 13)
				{
					GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(166), x, 124, 48 * (pttn % 7), 48 * (pttn / 7), 48, 48);
				}
			}

			x += 60;
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			// The English layout uses a smaller font and 14-pixel line spacing and puts the reward
			// at y 174; the other layout uses 16 pixels and y 168.
			if (bririlin.unity.util.Language.English())
			{
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
				for (int i = 0; i < text.Length; ++i)
				{
					GraphicsEx.DrawAnchorString(g, text[i], x, 130 + 14 * i, 1);
				}
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				GraphicsEx.DrawStringEx(g, BririlinText.LT("報酬"), x, 174, 1);
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万円", CanvasEx.CommaSeparate(pay)), x + 85, 174, 4);
			}
			else
			{
				for (int i = 0; i < text.Length; ++i)
				{
					GraphicsEx.DrawAnchorString(g, text[i], x, 136 + 16 * i, 1);
				}
				GraphicsEx.DrawStringEx(g, BririlinText.LT("報酬"), x, 168, 1);
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万円", CanvasEx.CommaSeparate(pay)), x + 85, 168, 4);
			}
			// focus 0 highlights accept and 1 highlights refuse; the touch codes 196608 and 196609
			// match DrawDialog's left and right buttons.
			DrawGeneralBottom(g, 24, ht - 17, BririlinText.LT("受ける"), focus == 0);
			AddTouchListEx(3, 24, 180, 80, 24, 196608, null);
			DrawGeneralBottom(g, 132, ht - 17, BririlinText.LT("断る"), focus == 1);
			AddTouchListEx(3, 132, 180, 80, 24, 196609, null);
		}

		//アシスタント
		private void DrawAssistantPage(bririlin.unity.ui.Graphics g, int mode, int index, int size, int focus)
		{
			int wt = DISP_WINDOW_WITDH;
			int ht = 218;
			String name = BririlinText.LT("アシスタント");
			int page = 0;
			String sp = "";
			// The mode (0 to 3) selects the title suffix, its side of the name in English, and the
			// bottom label; any other mode leaves page 0 and an empty label.
			if (mode == 0)
			{
				//雇う
				page = 0;
				if (bririlin.unity.util.Language.English()) { name = BririlinText.LT("の採用") + " " + name; }
				else { name += BririlinText.LT("の採用"); }
				sp = BririlinText.LT("雇用する");
			}
			if (mode == 1)
			{
				//解雇
				page = 2;
				if (bririlin.unity.util.Language.English()) { name = name + " " + BririlinText.LT("の情報"); }
				else { name += BririlinText.LT("の情報"); }
				sp = BririlinText.LT("解雇する");
			}
			if (mode == 2)
			{
				//成長時
				page = 0;
				if (bririlin.unity.util.Language.English()) { name = name + " " + BririlinText.LT("の成長"); }
				else { name += BririlinText.LT("の成長"); }
				sp = BririlinText.LT("決定");
			}
			if (mode == 3)
			{
				//お手伝いするよ
				page = 0;
				if (bririlin.unity.util.Language.English()) { name = BririlinText.LT("を発見") + " " + name; }
				else { name += BririlinText.LT("を発見"); }
				sp = BririlinText.LT("閉じる");
			}

			bool touch = false;
			//背景矢印つきの場合
			if (1 < size && size != int.MinValue && focus != int.MinValue)
			{
				//マウスオーバパス番号追加
				name = name + "　" + (focus + 1) + "/" + size;
				touch = true;
			}

			AppData.DrawWindow(g, -1, name, wt, ht, 1, null, true, false);


			AppData.DrawBox(g, 8, 45, 218, 137);

			if (touch)
			{
				AppData.DrawMoveArrow(g, 1, 2, 20, 5, 186);
				AddTouchListEx(1, 0, 0, 120, 48, 65552, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
				AddTouchListEx(1, 120, 0, 120, 48, 65554, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
			}

			// index must be a valid position in assiData_.
			AssistantData a = ap_.assiData_[index];
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, a.name, 0, 38, wt, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(127), 10, 45);

			g.SetColor(59, 112, 112);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("月給"), 96, 76, 1);
			GraphicsEx.DrawStringEx(g, BririlinText.LT("所持ﾌﾟﾗﾝ"), 84, 102, 1);

			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, BririlinText.LT("<0>万円", CanvasEx.CommaSeparate(a.pay_)), 185, 76, 2);
			// A havePlan_ of 0 means no plan; any other value indexes planData_ for the name.
			if (a.havePlan_ != 0)
			{
				GraphicsEx.DrawAnchorString(g, ap_.planData_[a.havePlan_].name, 185, 102, 2);
			}
			else
			{
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("なし"), 185, 102, 2);
			}
			//描画
			if (mode == 0 || mode == 1 || mode == 3)
			{
				Human.DrawHuman(g, page, a.headID, a.bodyID, 38, 89);
			}
			if (mode == 2)
			{
				Human.DrawHuman(g, page, a.headID, a.bodyID, 38, 89);
			}

			//右枠線.
			g.SetColor(101, 188, 255);
			GraphicsEx.DrawRectEx(g,24, 127, 189, 32);
			g.SetColor(249, 249, 249);
			GraphicsEx.FillRectEx(g,25, 128, 187, 30);

			g.SetColor(59, 112, 112);
			// Skill labels 1 and 2 are paired with param_[0] and param_[1] respectively.
			GraphicsEx.DrawStringEx(g, Player.skillStrList[1], 41, 148, 1);
			AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								"" + a.param_[0], 108, 137, 1,
								80, 8, 12, 0, 4);
			GraphicsEx.DrawStringEx(g, Player.skillStrList[2], 136, 148, 1);
			AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
								"" + a.param_[1], 202, 137, 1,
								80, 8, 12, 0, 4);

			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, a.introduce, wt / 2, 176, 2);

			int col = GraphicsEx.DEFAULT_COLOR_BLACK;
			if (mode == 1) col = GraphicsEx.DEFAULT_COLOR_RED;

			DrawWindowBottom(g, wt, ht - 14, sp, true);
		}

		//予定通りページ
		private void DrawComicState(bririlin.unity.ui.Graphics g, Comic com, int type, int win_w, int win_h, bool space = true)
		{
			//概要画像
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(146), 19, 71);

			String[] st = Comic.paramNameStr;
			// The blinker advances on every draw, and its flag gates the marker drawn over raised
			// parameters.
			winBlinkCount_.SetInterval(12);
			winBlinkCount_.BlinkCount();
			// The last parameter is skipped. The rest go in two columns 99 pixels apart and rows
			// 29 pixels apart, so i = 3 is placed at x 213, y 106.
			for (int i = 0; i < com.param_.Length - 1; ++i)
			{
				int x = 114 + (i % 2) * 99;
				int y = 77 + (i / 2) * 29;
				//更新途中の下がる数字は表示しない誤魔化し処理
				if (com.comicState_ == 12 || com.comicState_ == 13)
				{
					// In states 12 and 13 the shown value is the accumulated average divided by
					// 100 and by the history size plus restCount_; for example, 60000 with cnt 4
					// shows 150.
					int cnt = com.rankHistory.Size() + com.restCount_;
					int param = com.serialAveParam_[i] / 100 / cnt;
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
											"" + param, x, y + 10, 1,
											54, 10, 12, 0, 4);
				}
				else
				{
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(1),
											"" + com.param_[i] / 100, x, y + 10, 1,
											54, 10, 12, 0, 4);
				}
				//param5は主に未開示項であるため表示しない。
				if (com.createID_ != 1 && ap_.player.comicMaxParam_[i] < com.param_[i] && winBlinkCount_.GetFlag())
				{
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(14), x - 38, y - 5, 111, 147, 38, 14);
				}
			}

			//概要画像(投稿以外)
			if (com.comicState_ != 4 || type != 0)
			{
				if (space)
				{
					// The +5 offset is paired with the -5 at the end of this branch so the offset
					// returns to its prior value.
					GraphicsEx.AddOffSet(0, +5);
				}

				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(132), 14, 139);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 26, 133, 1, 66, 182, 42);
				//人画像
				Human hm = ap_.GetPlayerHuman();

				GraphicsEx.SetClipEx(g, 176, 157, 21, 24);
				Human.DrawHuman(g, 2, hm.headID_, hm.bodyID_, 173, 174);
				GraphicsEx.ClearClipEx(g);
				//スキル項目
				AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), "" + com.setting_[3], 99, 137, 1, 54, 10, 12, 0, 2);
				ap_.Draw_MenuList1_20_KNOW(g, 43, 151);
				GraphicsEx.DrawAnchorString(g, BririlinText.LT("を使った"), 140, 149, 2);

				String[] combiLabels = new String[] { BririlinText.LT("初挑戦"), BririlinText.LT("最悪"), BririlinText.LT("微妙"), BririlinText.LT("普通"), BririlinText.LT("良作"), BririlinText.LT("傑作") };
				//今作品の組合せから追加
				int combi = 0;
				// The compatibility is looked up only while the comicCombiFirstFlag_ entry for
				// this theme and item is 0; otherwise int.MinValue skips the label.
				if (ap_.player.comicCombiFirstFlag_[ap_.comTheme_[com.setting_[1]].ID][com.setting_[2]] == 0)
				{
					combi = ComicData.combiList[ap_.comTheme_[com.setting_[1]].ID][com.setting_[2]];
				}
				else
				{
					combi = int.MinValue;
				}
				if (combi != int.MinValue)
				{
					int col = GraphicsEx.DEFAULT_COLOR_WHITE;
					// combi + 3 indexes both the colour and the label: -2 maps to 1 and 2 maps to
					// 5, while index 0 has no case and keeps white.
					switch (combi + 2 + 1)
					{
						case 1://悪相性
							col = bririlin.unity.ui.Graphics.GetColorOfRGB(64, 64, 160);
							break;
						case 2://中相性
							col = bririlin.unity.ui.Graphics.GetColorOfRGB(128, 128, 160);
							break;
						case 3://良相性
							col = bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 255);
							break;
						case 4://大相性
							col = bririlin.unity.ui.Graphics.GetColorOfRGB(255, 160, 96);
							break;
						case 5://最大相性
							col = bririlin.unity.ui.Graphics.GetColorOfRGB(255, 255, 128);
							break;
					}
					GraphicsEx.DrawStringBoldEx(g, combiLabels[combi + 2 + 1], 66, 166, col, GraphicsEx.DEFAULT_COLOR_BLACK, 4);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, BririlinText.LT("な組合せ"), 69, 166, 1);
				}

				if (space)
				{
					GraphicsEx.AddOffSet(0, -5);
				}
			}
			else
			{
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				DrawGeneralBottom(g, win_w / 2 - 40, 168, BririlinText.LT("作品を送る"), false);
				AddTouchListEx(4, 60, 144, 100, 32, 65556, null);
			}


			// For types other than 1 the vertical offset grows by 7 and is not undone here; type 1
			// instead draws the decision bar.
			if (type != 1)
			{
				GraphicsEx.AddOffSet(0, 7);
			}

			if (type == 1)
			{
				DrawWindowBottom(g, win_w, win_h - 14, BririlinText.LT("決定"), true);
			}
		}

	}

}
