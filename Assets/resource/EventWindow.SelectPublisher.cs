/*
 * Draws the stages of the finished-manuscript event and builds, runs and draws the
 * publisher-selection window, and it also prepares the data for the growth window. The stage is
 * read from winExeNum_, and the cursor and page are read from winFocus_. The draw methods register
 * touch areas through AddTouchListEx on every frame they draw. ProSelectPublisher reads keys and
 * returns true when the window should close. The static factories create an EventWindow with a
 * numeric type and then fill in the fields that the draw and process code later reads.
 */
using System;
using main;
using system;
using mySystem.ui;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;

namespace resource {
	public partial class EventWindow {
		/// <summary>
		/// Draws one frame of the finished-manuscript event, choosing the screen by winExeNum_.
		/// Stage 0 is an intro dialog, stages 1 and 2 show the result, stage 3 offers the stock,
		/// bring-in or contest choice, stages 4 and 5 hand off to dialog_, and stage 8 plays the
		/// sending animation and then a confirmation.
		/// </summary>
		private void DrawWritingComplete(Graphics g) {
			Comic comic;
			// A stocked comic set in writingCompStockComic_ takes priority. Otherwise the newest
			// comic, the last element of comicList_, is shown.
			if(writingCompStockComic_ == null) {
				comic = (Comic)ap_.comicList_.LastElement();
			} else {
				comic = writingCompStockComic_;
			}
			if (winExeNum_ == 0) {
				DrawExDialog(g, KairoText.LT("原稿の完成"), new string[] { KairoText.LT("まんが原稿が完成しました") }, KairoText.LT("次へ"));
			}
			if (winExeNum_ == 1 || winExeNum_ == 2) {
				int width = DISP_WINDOW_WITDH;
				int height = 218;
				AppData.DrawWindow(g, 0, KairoText.LT("原稿の完成"), width, height, 1, null, true, true);
				// The setting, theme and stage names are joined with tabs and fill the three
				// placeholders of the title template.
				string titleStr = KairoText.LT("<co=3d64c8><0></co> × <co=3d64c8><1></co>  × <co=3d64c8><2></co>",
					ap_.comSetting_[ap_.player.myRoad_].settingName[comic.setting_[0]] + "\t" + ap_.comTheme_[comic.setting_[1]].name + "\t" + ap_.comStage_[comic.setting_[2]].name);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
				g.DrawString2(titleStr, 120, 40 + GraphicsEx.GetOffSetPosY() + GraphicsEx.GetFontOffset(g), 2);
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(145), 15, 46);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
				GraphicsEx.DrawStringEx(g, KairoText.LT("作品名"), 22, 62, 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawAnchorString(g, comic.name_,70, 62, 150, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(146), 19, 71);
				string[] paramName = Comic.paramNameStr;
				winBlinkCount_.SetInterval(12);
				winBlinkCount_.BlinkCount();
				// The loop stops one short, so the last param_ entry is never shown. The positions
				// form two columns of 29-pixel rows: i=3 gives column 1 and row 1.
				for (int i = 0; i < comic.param_.Length - 1; i++) {
					int posX = 113+ 001 + (i % 2) * (97 + 001 + 001);
					int posY = 77 + (i / 2) * 29;
					// Parameters are stored scaled by 100 and shown as whole numbers, so a stored
					// 4250 is displayed as 42.
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(01), "" + (comic.param_[i]/100), posX, posY + 10, 1, 54, 10, 12, 0, 4);
					// When a parameter beats the player's best recorded value, a highlight is
					// drawn on alternate blink phases. Comics whose createID_ is 1 never get this
					// highlight.
					if (comic.createID_ != 1) {
						if (ap_.player.comicMaxParam_[i] < comic.param_[i]) {
							if(winBlinkCount_.GetFlag()) GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(014), posX-38, posY-5, 111, 147, 38, 14);
						}
					}
				}
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(132), 14, 138);
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 26, 132, 1, 66, 182, 42);

				// The English layout draws a prepared text layout in place of the word object used
				// for other languages.
				if (Language.English()) {
					textLays_[0].Draw(g, 34 + GraphicsEx.getDrawOffsetPosX(), 136 + GraphicsEx.getDrawOffsetPosY());
				} else {
					writingCompWord_.DrawString(g, 41, 147, 1);
				}

				objects.Human player = ap_.GetPlayerHuman();
				// The clip keeps only a 21×24 patch of the player figure, so just its head area
				// shows beside the message.
				GraphicsEx.SetClipEx(g, 176, 156, 21, 24);
				objects.Human.DrawHuman(g, 2, player.headID_, player.bodyID_, 173, 171);
				GraphicsEx.ClearClipEx(g);
				string[] softLabelWord = { KairoText.LT("作品名変更"), KairoText.LT("次へ")};
				for(int i=0; i<softLabelWord.Length ; i++) {
					DrawGeneralBottom(g, 30 + 95 * i, height - 17, softLabelWord[i],false);
					// Padding centres the touch area on each button's label. The x step is 130 for
					// the touch area but 95 for the drawn button, so the two do not line up column
					// for column. The ids are 0x130000 plus the button index.
					int paddingX = (80 - g.GetFont().StringWidth(softLabelWord[i]))/2;
					int paddingY = (24 - GraphicsEx.GetFontOffset(g)) / 2;
					AddTouchListEx(3,30 + 130 * i - paddingX, height-17 - paddingY + 3 , 80, 16, 0x130000 | i, null);
				}
			}
			if (winExeNum_ == 3) {	// ストックか持ち込みか応募か
				int width = DISP_DIALOG_WITDH;
				int height = DISP_DIALOG_HEIGHT;
				AppData.DrawWindow(g, 0, comic.name_, width, height, 1, null, true, true);
				string[] typeWord = { KairoText.LT("ストック"), KairoText.LT("持ち込み"), KairoText.LT("賞に応募") };
				// A request counts as active when requestIndex_ is not the int.MinValue sentinel
				// and that request's state is 1 or 2.
				bool yousei = ap_.player.requestIndex_ != int.MinValue && (ap_.player.requestState_[ap_.player.requestIndex_] == 1 
					|| ap_.player.requestState_[ap_.player.requestIndex_] == 2);
				if(Language.English()) GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
				for (int i = 0; i < typeWord.Length; i++) {
					int n = (i == winFocus_[0]) ? 0 : 1;
					if (yousei) {	// 依頼を受けてたら！
						// The request marker bobs by one pixel as requestIcon_'s pass count
						// alternates between even and odd.
						GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(188), 20, 16 + requestIcon_.GetPassCount() % 2);
					}
					// The focused option takes the first 64-pixel frame of the sheet and the
					// others take the second. Touch ids are 0x030000 plus the option index 0–2.
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(129), 15 + 69 * i, 29, 64 * n +0, 0, 64, 64);
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(128), 15 + 69 * i + 14, 35, 32 * i + 0, 0, 32, 32);
					g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, typeWord[i], 15 + 69 * i, 87, 64, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
					AddTouchListEx(10,15 + 69 * i, 29, 64, 64, 0x030000 |i ,TouchOption.Create().Margin(0,0,0,0));
				}
				if(Language.English()) GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				// ストック数確認
				int stockCount = 0;
				// Only comics whose comicState_ is 4 are counted as stock.
				for (int i = 0; i < ap_.comicList_.Size(); i++) {
					Comic com = (Comic)ap_.comicList_.ElementAt(i);
					if (com.comicState_ == 4) {
						stockCount += 1;
					}
				}
				// With no stock and an active request, a red warning naming the requesting
				// publisher replaces the stock count. Every other case shows the count.
				if(stockCount == 0 && ap_.player.requestIndex_ != int.MinValue) {
					if(ap_.player.requestState_[ap_.player.requestIndex_] == 1 || ap_.player.requestState_[ap_.player.requestIndex_] == 2) {
						script.Publisher pub = (ap_.publishData_[ap_.player.myRoad_])[ap_.player.requestIndex_];
						g.SetColor(255, 0, 0);
						GraphicsEx.DrawAnchorString(g,  KairoText.LT("<0>依頼のｽﾄｯｸ作品がありません", pub.name), width / 2, height - 16, 2);
					} else {
						g.SetColor(22, 110, 255);
						GraphicsEx.DrawStringEx(g, KairoText.LT("ｽﾄｯｸ原稿数"), 60, 116, 1);
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
						GraphicsEx.DrawAnchorString(g, KairoText.LT("", stockCount), 161, 116,4);
					}
				} else {
					g.SetColor(22, 110, 255);
					GraphicsEx.DrawStringEx(g, KairoText.LT("ｽﾄｯｸ原稿数"), 60, 116, 1);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, KairoText.LT("",stockCount), 161, 116,4);
				}
			}
			// Stages 4 and 5 delegate drawing entirely to the dialog created elsewhere.
			if (winExeNum_ == 4) {
				dialog_.Draw(g);
			}
			if (winExeNum_ == 5) {
				dialog_.Draw(g);
			}
			if (winExeNum_ == 8) {
				// Until writingCompFlyingPos_ reaches 280, the sending animation is drawn; from
				// then on, the confirmation dialog is drawn.
				if (writingCompFlyingPos_ < 280) {
					int width = DISP_DIALOG_WITDH;
					int height = DISP_DIALOG_HEIGHT;
					AppData.DrawWindow(g, 0, KairoText.LT("原稿を投稿"), width, height, 1, null, true, false);
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(025), 18, 33, 0, 0, 58, 58);
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(118), 40, 70);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, "" + ap_.player.name_, 47, 105, 2);
					ap_.publishData_[ap_.player.myRoad_][writingCompPublishIndex_].Draw(g, 148, 33);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, "" + ap_.publishData_[ap_.player.myRoad_][writingCompPublishIndex_].name, 177, 105, 2);
					// The clip confines the moving manuscript image to the strip between the
					// player and the publisher.
					GraphicsEx.SetClipEx(g, 26, 32, 151, 62);
					GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(13), writingCompFlyingPos_, 59);
					GraphicsEx.ClearClipEx(g);
					// The sound fires while the position is 200 to 203, which gives a four-unit
					// window so the cue is not missed if the position advances by more than one
					// per frame.
					if (writingCompFlyingPos_ - 200 < 4 && writingCompFlyingPos_ - 200 >= 0) {
						// まんが飛ぶ音
						ap_.sndMana_.PlaySe(07);
					}
					// Past 200, a four-frame effect plays at 10 units per frame. Position 225
					// gives cnt 2, which is source x 96. From 240 onward, cnt reaches 4 and
					// nothing is drawn.
					if (writingCompFlyingPos_ > 200) {
						int cnt = (writingCompFlyingPos_ - 200) / 10;
						if (cnt < 4) {
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(119), 154, 49, 48 * cnt, 0, 48, 48);
						}
					}
				} else {
					string[] word = { KairoText.LT("原稿を賞に応募しました。"),KairoText.LT("しばらくしたら返事が来ます。") };
					DrawExDialog(g, KairoText.LT("原稿を投稿"), word, KairoText.LT("了解"));
				}
			}
		}

		#region 投稿編集者選択
		/// <summary>
		/// Creates window type 23 and lists only the publishers whose openCompany_ entry is 0 for
		/// the player's current road. List positions therefore differ from publisher IDs.
		/// </summary>
		public static EventWindow CreateSelectPublisherWindow(int after, int mode) {
			EventWindow win = new EventWindow(23, after, 2);
			win.selectPubMode_ = mode;
			// 開放している出版社を探す
			win.openPublisherList_ = new java.util.Vector();
			for (int i = 0; i < win.ap_.player.openCompany_.Length; i++) {
				if (win.ap_.player.openCompany_[i] == 0) {
					win.openPublisherList_.AddElement(win.ap_.publishData_[win.ap_.player.myRoad_][i]);
				}
			}
			return win;
		}

		// プロセス
		private bool ProSelectPublisher() {
			// The main stage handles cancel, paging, confirm and the two auto-denial toggles. The
			// denial stage runs the dialog until it finishes.
			if (winExeNum_ == SELECT_PUBLISHER_MAIN) {
				gc_.SetSoftLabel("", KairoText.LT("戻る"), null, null);
				// On cancel, winFocus_[0] is set to int.MinValue so the caller can tell that
				// nothing was chosen.
				if (CanvasEx.GetKeyD(gc_, 0x400000)) {
					winFocus_[0] = int.MinValue;
					return true;
				}
				// winFocus_[0] moves over the open-publisher list, and winFocus_[1] switches
				// between page 0 (details) and page 1 (the list drawn by DrawFunList).
				winFocus_[0] = FocusPro(winFocus_[0], openPublisherList_.Size(), 1);
				winFocus_[1] = FocusPro(winFocus_[1], 2, 0);
				if (winFocus_[1] == 0) {
					// Actions act only on the details page, on the publisher under the cursor.
					script.Publisher pub = (script.Publisher)openPublisherList_.ElementAt(winFocus_[0]);
					if (CanvasEx.GetKeyD(gc_, 0x100000)) {
						// On confirm, winFocus_[0] is overwritten with the publisher's ID rather
						// than its list position, and the caller reads that ID after the true
						// return.
						winFocus_[0] = pub.ID;
						return true;
					}
					if (CanvasEx.GetKeyD(gc_, 0x02000000)) {
						// Both keys open the same auto-denial dialog, differing only in the last
						// argument, 0 or 1.
						dialog_ = CreateAutoDenial(-1, pub, 0);
						winExeNum_ = SELECT_PUBLISHER_DENIAL;
					}
					if (CanvasEx.GetKeyD(gc_, 0x04000000)) {
						dialog_ = CreateAutoDenial(-1, pub, 1);
						winExeNum_ = SELECT_PUBLISHER_DENIAL;
					}
				}
			} else if (winExeNum_ == SELECT_PUBLISHER_DENIAL) {
				// When the dialog finishes, dialog_ must be cleared, because DrawSelectPublisher
				// draws only the dialog while dialog_ is set.
				if (dialog_.Process()) {
					winExeNum_ = SELECT_PUBLISHER_MAIN;
					dialog_ = null;
				}
			}
			return false;
		}

		// 描画
		private void DrawSelectPublisher(Graphics g) {
			if (dialog_ != null) {
				dialog_.Draw(g);
				return;
			}
			int width = DISP_WINDOW_WITDH;
			int height = 218;
			string title = "";
			if (selectPubMode_ == 0) {
				title = KairoText.LT("原稿の送付先");
			} else {
				title = KairoText.LT("出版社");
			}
			// The title shows a 1-based position, so focus 2 in a list of 5 reads "3/5". The left
			// and right halves of the header are touch areas 0x010010 and 0x010012.
			AppData.DrawWindow(g, -1, title + "　" + (winFocus_[0] + 1) + "/" + openPublisherList_.Size(), width, height, 1, null, true, false);
			AppData.DrawMoveArrow(g, 1, 2, 20, 5, DISP_PAGE_ARRORW_SPACE);
			AddTouchListEx(1,0,0,120, 48, 0x010010, TouchOption.Create(4).Margin(0,0,0,0));
			AddTouchListEx(1,120,0, 120, 48, 0x010012, TouchOption.Create(4).Margin(0,0,0,0));
			AppData.DrawBox(g, 8, 43, 218, 139);
			DrawVerticalScroll(g, DISP_SCROLL_BAR_X, 43, 3, 140, 0x100000, 2, 1);
			if (winFocus_[1] == 0) {
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(135), 8, 44);
				script.Publisher pub = (script.Publisher)openPublisherList_.ElementAt(winFocus_[0]);
				g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawAnchorString(g, pub.name, 0, 38, width, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
				// flag stays true only if no entry of getTrophyFlag_ equals 1, and in that case an
				// extra marker is drawn at a position that depends on the language.
				bool flag = true;
				for (int i = 0; i < pub.getTrophyFlag_.Length; i++) {
					if (pub.getTrophyFlag_[i] == 1) {
						flag = false;
					}
				}
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
				GraphicsEx.DrawStringEx(g, KairoText.LT("親密度"), 60, 63, 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				// With a nonzero confidence_, five empty slots are drawn. Filled slots up to
				// confidence_ are overlaid only when noRequestModeFlag_ is 1. A zero value shows
				// the "none" text instead.
				if (pub.confidence_ != 0) {
					for (int i = 0; i < 5; i++) {
						GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 103 + i * 14, 49, 18, 150, 13, 13);
					}
					if (pub.noRequestModeFlag_ == 1) {
						for (int i = 0; i < pub.confidence_; i++) {
							GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 103 + i * 14, 49, 4, 150, 13, 13);
						}
					}
				} else {
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g, KairoText.LT("なし"), 113, 63, 1);
				}
				if (flag) {
					if (Language.English()) {
						GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 83, 73, 33, 151, 13, 11);
					} else {
						GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), 112, 86, 33, 151, 13, 11);
					}
				}
				pub.Draw(g, 14, 71);
				if (Language.English()) GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
				GraphicsEx.DrawStringEx(g, KairoText.LT("雑誌"), 83, 94, 1);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				int plusPosX = Language.English() ? 6 : 0;
				GraphicsEx.DrawAnchorString(g, pub.magazineName, 161 + plusPosX, 94, 2);
				if (Language.English()) GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
				GraphicsEx.DrawStringBoldEx(g, KairoText.LT("<0>万部発行", CanvasEx.CommaSeparate(pub.GetCirculation())), 199, 115,GraphicsEx.DEFAULT_COLOR_WHITE,GraphicsEx.DEFAULT_COLOR_BLACK, 4);
				string[] strArr = CanvasEx.Split(pub.explain, "\n");
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				if (strArr.Length > 0) {
					// Every line of the explanation starts at the x that centres the first line,
					// and the lines are 16 pixels apart.
					int dposx = 120 - g.GetFont().StringWidth(strArr[0]) / 2 -2;
					for (int i = 0; i < strArr.Length; i++) {
						GraphicsEx.DrawStringEx(g, strArr[i], dposx, 152 + i * 16, 1);
					}
				}
				// Mode 0 is the send-to choice and shows a confirm bar. Any other mode shows two
				// toggle buttons, one for one-shots and one for serials. Each button shows refusal
				// in red when its auto-denial value is 0 and manual otherwise, with touch ids 25
				// and 26.
				if(selectPubMode_ == 0) {
					DrawWindowBottom(g, width, height - 14, KairoText.LT("決定"), true, -1, -1, -1);
				} else { 
					int offsetX = 0;
					g.SetColor(Graphics.GetColorOfRGB(72, 128, 186));
					GraphicsEx.DrawRectEx(g, offsetX + 8, height - 32, 104, 24);
					g.SetColor(Graphics.GetColorOfRGB(160, 192, 255));
					GraphicsEx.FillRectEx(g, offsetX + 8+1, height - 32+1, 103, 23);
					g.SetColor(Graphics.GetColorOfRGB(192, 212, 255));
					GraphicsEx.FillRectEx(g, offsetX + 8+1+50, height - 32+2, 51, 21);
					GraphicsEx.DrawStringBoldEx(g, KairoText.LT("読切"), offsetX + 8+10, height - 32+2+16, GraphicsEx.DEFAULT_COLOR_WHITE,GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					GraphicsEx.DrawStringBoldEx(g, pub.readOneAutoDenial_ == 0 ? KairoText.LT("拒否") : KairoText.LT("手動"), offsetX + 8+10 + 67, height - 32+2+16,
						pub.readOneAutoDenial_ == 0 ? GraphicsEx.DEFAULT_COLOR_RED : GraphicsEx.DEFAULT_COLOR_BLACK, GraphicsEx.DEFAULT_COLOR_WHITE, 2);
					AddTouchListEx(4,offsetX + 8, height - 32, 104, 24 ,25, TouchOption.Create().Margin(5,5,5,5));
					offsetX += 115;
					g.SetColor(Graphics.GetColorOfRGB(72, 128, 186));
					GraphicsEx.DrawRectEx(g, offsetX + 8, height - 32, 104, 24);
					g.SetColor(Graphics.GetColorOfRGB(160, 192, 255));
					GraphicsEx.FillRectEx(g, offsetX + 8 + 1, height - 32 + 1, 103, 23);
					g.SetColor(Graphics.GetColorOfRGB(192, 212, 255));
					GraphicsEx.FillRectEx(g, offsetX + 8 + 1 + 50, height - 32 + 2, 51, 21);
					GraphicsEx.DrawStringBoldEx(g, KairoText.LT("連載"), offsetX + 8 + 10, height - 32 + 2 + 16, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					GraphicsEx.DrawStringBoldEx(g, pub.serialAutoDenial_ == 0 ? KairoText.LT("拒否") : KairoText.LT("手動"), offsetX + 8 + 10 + 67, height - 32 + 2 + 16,
						pub.serialAutoDenial_ == 0 ? GraphicsEx.DEFAULT_COLOR_RED : GraphicsEx.DEFAULT_COLOR_BLACK, GraphicsEx.DEFAULT_COLOR_WHITE, 2);
					AddTouchListEx(4, offsetX + 8, height - 32, 104, 24,26, TouchOption.Create().Margin(5,5,5,5));
				}
			}
			if (winFocus_[1] == 1) {
				script.Publisher pub = (script.Publisher)openPublisherList_.ElementAt(winFocus_[0]);
				DrawFunList(g, pub,false ,null,null,0);
			}
		}
		#endregion

		#region 作品成長
		/// <summary>
		/// Creates window type 24 and computes growth points. With problem data, the points come
		/// from each move-script entry and an optional sub-event is rolled. Without it, the
		/// assistant's self-study gain is derived. The growth room uses layout 19 below room level
		/// 2 and layout 15 otherwise, and growUpAssiIndex_ stays int.MinValue unless an assistant
		/// is given.
		/// </summary>
		public static EventWindow CreateGrowUpWindow(int after,script.ProblemData pd, int assiIndex,bool superUp) {
			EventWindow eventWin = new EventWindow(24, after, 0);
			if (eventWin.ap_.player.stateList[Player.STATE_ROOM_LV] < 2) {
				eventWin.growUpRoom_ = new objects.Room(19, 0, 0);
			} else {
				eventWin.growUpRoom_ = new objects.Room(15, 0, 0);
			}
			eventWin.growSuperUp_ = superUp;
			eventWin.growUpBalloonType_ = objects.ObjectBase.BALLOON.GANBARUZO;
			eventWin.growUpCount_ = new mySystem.lib.counter.Counter(3);
			eventWin.growUpBlinkCount_ = new mySystem.lib.counter.Counter(7);
			eventWin.growUpPoint_ = new int[6];
			eventWin.growUpPointPos_ = new int[6];
			eventWin.growUpAssiIndex_ = int.MinValue;
			eventWin.growSubScriptData_ = null;
			if (pd != null) {
				eventWin.growUpData_ = pd;
				int[][] moveScript = pd.GetMoveScript();
				// After each GetDataList call, growUpParam_ is read as pairs of skill index and
				// points. A later move-script entry overwrites the points of any skill that an
				// earlier entry set.
				for (int i = 0; i < moveScript.Length; i++) {
					// アシスタントデータを読み込み
					eventWin.ap_.GetDataList(moveScript[i][1]);

					int bonusRate = 1;
					for (int j = 0; j < eventWin.ap_.growUpParam_.Length; j++) {
						int[] growUpParam = eventWin.ap_.growUpParam_[j];
						eventWin.growUpPoint_[growUpParam[0]] = growUpParam[1] * bonusRate;
						// In super mode, the listed points are replaced by a random value from
						// GetRand with bounds 8 and 12.
						if(superUp) {	// 毎回チャンス！の時は大成長
							eventWin.growUpPoint_[growUpParam[0]] = CanvasEx.GetRand(eventWin.gc_, 8, 12);
						}
						// Growth is capped at 200. Skill 195 plus 10 points gives 205, so the gain
						// becomes 1, and super mode is turned off for the whole window.
						if (200 < eventWin.ap_.player.skillState[growUpParam[0]] + eventWin.growUpPoint_[growUpParam[0]]) {
							eventWin.growUpPoint_[growUpParam[0]] = 1;
							eventWin.growSuperUp_ = false;
						}
					}
				}
				// Columns of a subScript entry: [0] is the chance, [1] the type, [2] and [3] the
				// bounds of the point roll, and [4] a stage or theme index. Type 1 entries are
				// skipped at once. A type 0 entry also needs its stage's createNum to be nonzero.
				// The first entry whose chance beats AppData.Random(100) is chosen, so a chance of
				// 30 triggers when the draw is below 30.
				if (pd.subScript.Length > 0) {
					for (int i = 0; i < pd.subScript.Length; i++) {
						int type = pd.subScript[i][1];
						if (type == 0) {
							// ストーリー
						} else if (type == 1) {
							// チャンス
							continue;
						}
						if (type == 0 && AppData.GetInstance().comStage_[pd.subScript[i][4]].createNum == 0) {
							// ストーリーで、まだ作っていないストーリー
							continue;
						}
						if (type == 1 && AppData.GetInstance().comTheme_[pd.subScript[i][4]].createNum == 0) {
							// チャンスで、まだ作っていない設定
							continue;
						}
						// そのサブ発生
						if (pd.subScript[i][0] > AppData.Random(100)) {
							eventWin.growSubScriptData_ = pd.subScript[i];
							eventWin.growSubScriptPoint_ = CanvasEx.GetRand(Canvas.GetInstance(),pd.subScript[i][2], pd.subScript[i][3]);
							break;
						}
					}
				}
			} else {
				// 本屋自習時
				java.util.Vector objVec = eventWin.ap_.GetRoomAllObj();
				// Study points double when any room object of defType 4 carries the lecture-room
				// name, matched against both the raw and the localized text.
				bool ganbaruFlag = false;
				for (int i = 0; i < objVec.Size(); i++) {
					objects.RoomObject obj = (objects.RoomObject)objVec.ElementAt(i);
					if (obj.defType == 4) {
						if (eventWin.ap_.objData_[obj.defType][obj.objType_].name.Equals("まんが講義室") || eventWin.ap_.objData_[obj.defType][obj.objType_].name.Equals(KairoText.LT("まんが講義室"))) {
							ganbaruFlag = true;
						}
					}
				}
				eventWin.growUpAssiIndex_ = assiIndex;
				script.AssistantData assi = eventWin.ap_.assiData_[assiIndex];
				eventWin.growUpPoint_ = new int[assi.param_.Length];
				for (int i = 0; i < eventWin.growUpPoint_.Length; i++) {
					// Stats with maxParam under 10 get 0 points and the rest get 1, or 2 with the
					// lecture room. The gain is then trimmed to the remaining room. maxParam 35
					// with param_ 34 leaves 1, so a doubled 2 becomes 1.
					int sa = assi.maxParam[i] / 10;
					if (sa == 0) {
						eventWin.growUpPoint_[i] = sa;
					} else {
						eventWin.growUpPoint_[i] = 1;
						if (ganbaruFlag) {
							eventWin.growUpPoint_[i] *= 2;
						}
					}
					if (assi.maxParam[i] - assi.param_[i] != 0) {
						int sa2 = assi.maxParam[i] - assi.param_[i];
						if (sa2 <= eventWin.growUpPoint_[i]) {
							eventWin.growUpPoint_[i] = sa2;
						}
					}
					// If param_ already exceeds maxParam, any gain would overshoot, so it is set
					// to 0.
					if (assi.maxParam[i] < assi.param_[i] + eventWin.growUpPoint_[i]) {
						eventWin.growUpPoint_[i] = 0;
					}
				}
			}
			// Each nonzero gain gets a starting position of plus or minus 65536 by its sign. Zero
			// gains keep position 0.
			for (int i = 0; i < eventWin.growUpPoint_.Length; i++) {
				if (eventWin.growUpPoint_[i] != 0) {
					if (eventWin.growUpPoint_[i] < 0) {
						eventWin.growUpPointPos_[i] = -65536;
					} else {
						eventWin.growUpPointPos_[i] = 65536;
					}
				}
			}
			// Six stars start around a centre near (52, 67) and move outward at speed 1 in six
			// directions, with lifetime argument 3.
			objects.ObjectBase[] objArr = new objects.ObjectBase[6];
			int bowSpeed = 1;
			objArr[0] = objects.ObjectBase.CreateGrowStar(38, 53, -bowSpeed, -bowSpeed, 3);
			objArr[1] = objects.ObjectBase.CreateGrowStar(62, 54, bowSpeed, -bowSpeed, 3);
			objArr[2] = objects.ObjectBase.CreateGrowStar(68, 64, bowSpeed, 0, 3);
			objArr[3] = objects.ObjectBase.CreateGrowStar(63, 81, bowSpeed, bowSpeed, 3);
			objArr[4] = objects.ObjectBase.CreateGrowStar(43, 86, -bowSpeed, bowSpeed, 3);
			objArr[5] = objects.ObjectBase.CreateGrowStar(35, 67, -bowSpeed, 0, 3);
			eventWin.growUpStar_ = new java.util.Vector();
			for (int i = 0; i < objArr.Length; i++) {
				eventWin.growUpStar_.AddElement(objArr[i]);
			}
			return eventWin;
		}
		#endregion
	}
}
