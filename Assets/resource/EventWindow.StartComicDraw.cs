/*
 * Draws the comic-creation start window in one of four layouts chosen by winExeNum_. Mode 0 or 4
 * is the main form: title, setting, theme, stage, knowledge amount, a predicted result or
 * work-time line, a confirm button and corner arrows. Mode 1 is a grid of settings, modes 2 and 3
 * are paged theme and stage lists, and mode 6 hands off to dialog_. Every layout reads
 * createComic, ap_ data and the focus fields (winFocus_, createStartTmpFocus_), and registers tap
 * regions through AddTouchListEx with numeric IDs. GraphicsEx keeps a shared draw offset, so the
 * form saves it with GetOffSetPos, shifts it with AddOffSet and restores it with SetOffsetPos.
 */
using System;
using mySystem;
using mySystem.ui;
using script;
using java;
using java.util;
using main;
using bririlin.unity.ui;
using bririlin.unity.util;
using system;
using bririlin.unity.system;
using bririlin.unity.surface;

//SET NAME SPACE
namespace resource
{//10

	public partial class EventWindow
	{
		/**
	 * 描画処理
	 */
		private void DrawCreateStart (Graphics g)
		{//600
			//イベント開始設定
			if (winExeNum_ == 0 || winExeNum_ == 4) {//601
				// DISP_WITDH and BOX_Y are the window width and height passed to DrawWindow. They
				// are reused for the bottom button and the corner arrows at the end of this
				// branch.
				int DISP_WITDH = DISP_WINDOW_WITDH;
				int BOX_Y = 218;
				string title = KairoText.LT ("まんがを描く");
				if (createMode_ == 2) {//603
					title = KairoText.LT ("知識の追加");
					editComicName_ = true;
				}//603
				// The four row tap regions are registered only when createMode_ is 0. In other
				// modes the rows are drawn but cannot be tapped.
				bool addTouch = createMode_ == 0;
				main.AppData.DrawWindow (g, 0, title, DISP_WITDH, BOX_Y, 1, null, true, true);
				int[] pos = GraphicsEx.GetOffSetPos ();
				// Mode 1 skips the editable rows and draws the read-only serial summary in the
				// else branch.
				if (createMode_ != 1) {//603
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (142), 12, 28, 0, 0, 210, 27);
					g.SetColor (15, 55, 4);
					GraphicsEx.DrawAnchorString (g, "" + createComic.createID_, 38, 46, 4);
					g.SetColor (34, 108, 215);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("作目"), 40, 46, 1);
					g.SetColor (15, 55, 4);
					string nowNam = (editComicName_ ? createComic.name_ : KairoText.LT ("作品名をつける"));
					// winFocus_[0] chooses the highlighted item: 0 name, 1 setting, 2 theme, 3
					// stage, 4 knowledge amount, 5 confirm button.
					GraphicsEx.FillString (g, nowNam, 26 + 186, 46, Graphics.GetColorOfRGB (15, 55, 4), winFocus_ [0] == 0, GraphicsEx.DEFAULT_CURSOR_COLOR, 4, 0, 0);
					// GetFillStrArea reports the area of the most recent FillString. Each
					// DrawRectFinger must therefore come straight after its own FillString to mark
					// the right row.
					AppData.DrawRectFinger (g, winFocus_ [0] == 0, GraphicsEx.GetFillStrArea (g), 2);
					int[] endPos = GraphicsEx.GetFillStrArea (g);

					if (addTouch) {//604
						// Tap IDs 196608 to 196613 are consecutive: the four rows here, then the
						// knowledge row (196612) and the confirm button (196613).
						AddTouchListEx (3, 2, 28, 210, 27, 196608, TouchOption.Create ().Margin (0, 0, 0, 0));
					}//604


					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (142), 12, 55, 0, 0, 210, 27);
					g.SetColor (15, 55, 4);
					// The setting name is looked up per road: comSetting_ is indexed by
					// player.myRoad_, then settingName by createComic.setting_[0].
					GraphicsEx.FillString (g, ap_.comSetting_ [ap_.player.myRoad_].settingName [createComic.setting_ [0]], 26 + 52, 73, Graphics.GetColorOfRGB (15, 55, 4), winFocus_ [0] == 1, GraphicsEx.DEFAULT_CURSOR_COLOR, 1, 0, 0);
					AppData.DrawRectFinger (g, winFocus_ [0] == 1, GraphicsEx.GetFillStrArea (g), 3);

					endPos = GraphicsEx.GetFillStrArea (g);

					if (addTouch) {//604
						AddTouchListEx (3, 2, 55, 210, 27, 196609, TouchOption.Create ().Margin (0, 0, 0, 0));
					}//604



					int ENDPOS = GraphicsEx.GetFillStrArea (g) [0] + GraphicsEx.GetFillStrArea (g) [2];
					// In English, the mark and level number for the setting row move 17 pixels to
					// the right.
					int PLUS_OFF_SIZE = (Language.English () ? 17 : 0);
					// A settingFirstFlag_ of 0 draws mark kind 1 with no level. Otherwise mark
					// kind 0 is drawn with settingLv + 1, so a stored level 0 shows as 1.
					if (ap_.player.settingFirstFlag_ [createComic.setting_ [0]] == 0) {//604
						DrawMark (g, 163 + PLUS_OFF_SIZE, 63, 1);
					} else {//604
						DrawMark (g, 158 + PLUS_OFF_SIZE, 63, 0);
						//数値
						main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + (ap_.comSetting_ [ap_.player.myRoad_].settingLv [createComic.setting_ [0]] + 1), 174 + PLUS_OFF_SIZE, 61, 1, 80, 8, 12, 0, 1);
					}//604
					//テーマ
					GraphicsEx.AddOffSet (0, -4);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (142), 12, 86, 0, 0, 210, 27);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (22), 16, 90, 16, 0, 16, 16);
					//舞台
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (142), 12, 122, 0, 0, 210, 27);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (22), 16, 126, 0, 0, 16, 16);

					g.SetColor (53, 123, 224);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("テーマ"), 34, 90 + 14, 1);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("舞台"), 39, 90 + 14 + 36, 1);

					GraphicsEx.FillString (g, ap_.comTheme_ [createComic.setting_ [1]].name, 26 + 52, 104, Graphics.GetColorOfRGB (15, 55, 4), winFocus_ [0] == 2, GraphicsEx.DEFAULT_CURSOR_COLOR, 1, 0, 0);
					AppData.DrawRectFinger (g, winFocus_ [0] == 2, GraphicsEx.GetFillStrArea (g), 3);

					//Lv表示
					if (ap_.comTheme_ [createComic.setting_ [1]].Lv == 0) {//604
						DrawMark (g, 163, 94, 1);
					} else {//604
						DrawMark (g, 158, 94, 0);
						//数値
						main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + ap_.comTheme_ [createComic.setting_ [1]].Lv, 174, 92, 1, 80, 8, 12, 0, 1);
					}

					// Popularity is bucketed in steps of 12 into icons 0 to 9. For example,
					// GetPopular(0) = 50 gives 50 / 12 = 4, which is source x 56. Values of 108 or
					// more clamp to icon 9, and negative values clamp to 0.
					int popuNum = ap_.comTheme_ [createComic.setting_ [1]].GetPopular (0) / 12;
					popuNum = main.AppData.Clamp (popuNum, 0, 9);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (23), 26 + 170, 86 + 6, popuNum * 14, 0, 14, 14);

					endPos = GraphicsEx.GetFillStrArea (g);

					if (addTouch) {//604
						AddTouchListEx (3, 2, 86, 210, 27, 196610, TouchOption.Create ().Margin (0, 0, 0, 0));
					}//604

					//グラデーション
					g.SetColor (128, 128, 128);
					// A grey strip overlaid with image 141 sits between the theme and stage rows.
					// The compatibility label below is drawn over it.
					GraphicsEx.FillRectEx (g, 12, 110, 210, 14);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (141), 12, 110);
					//グラデーション終わり


					//相性(知識表示)
					int idCombination = 0;
					// The quality of the theme and stage pairing is shown only while
					// comicCombiFirstFlag_ for that pair is 0. Otherwise idCombination becomes
					// int.MinValue, which selects the first-attempt label.
					if (ap_.player.comicCombiFirstFlag_ [ap_.comTheme_ [createComic.setting_ [1]].ID] [createComic.setting_ [2]] == 0) {//604
						idCombination = script.ComicData.combiList [ap_.comTheme_ [createComic.setting_ [1]].ID] [createComic.setting_ [2]];
					} else {//604
						idCombination = int.MinValue;
					}//604

					// Index 0 is the first-attempt label. Combination values -2 to 2 map to
					// indices 1 to 5 through idCombination + 2 + 1, so -2 gives 1, 0 gives 3 and 2
					// gives 5.
					string[] tellerStr = {
						KairoText.LT ("初挑戦"),//0
						KairoText.LT ("最悪"),
						KairoText.LT ("微妙"),
						KairoText.LT ("普通"),
						KairoText.LT ("良作"),
						KairoText.LT ("傑作")
					};
					if (idCombination != int.MinValue) {//604
						int colorPlus = GraphicsEx.DEFAULT_COLOR_WHITE;
						// The switch uses the same index as the label, so each label 1 to 5 gets
						// its own text color.
						switch (idCombination + 2 + 1) {//605
							case 1:
							colorPlus = Graphics.GetColorOfRGB (64, 64, 160);
							break;
						case 2:
							colorPlus = Graphics.GetColorOfRGB (128, 128, 160);
							break;
						case 3:
							colorPlus = Graphics.GetColorOfRGB (255, 255, 255);
							break;
						case 4:
							colorPlus = Graphics.GetColorOfRGB (255, 160, 96);
							break;
						case 5:
							colorPlus = Graphics.GetColorOfRGB (255, 255, 128);
							break;
						}//605

						GraphicsEx.DrawStringBoldEx (g, tellerStr [idCombination + 2 + 1], 55, 122, colorPlus, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					} else {//604
						GraphicsEx.DrawStringBoldEx (g, tellerStr [0], 55, 122, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					}//604

					// The stage row (focus 3) repeats the theme row's pattern: name, level mark
					// and popularity icon, taken from comStage_[setting_[2]].
					GraphicsEx.FillString (g, ap_.comStage_ [createComic.setting_ [2]].name, 26 + 52, 140, Graphics.GetColorOfRGB (15, 55, 4), winFocus_ [0] == 3, GraphicsEx.DEFAULT_CURSOR_COLOR, 1, 0, 0);
					AppData.DrawRectFinger (g, winFocus_ [0] == 3, GraphicsEx.GetFillStrArea (g), 3);

					//Lv表示
					if (ap_.comStage_ [createComic.setting_ [2]].Lv == 0) {//604
						DrawMark (g, 163, 130, 1);
					} else {//604
						DrawMark (g, 158, 130, 0);
						//数値
						main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + ap_.comStage_ [createComic.setting_ [2]].Lv, 174, 128, 1, 80, 8, 12, 0, 1);
					}

					// Stage popularity uses the same divide-by-12 and clamp-to-0..9 bucketing as
					// the theme.
					popuNum = ap_.comStage_ [createComic.setting_ [2]].GetPopular (0) / 12;
					popuNum = main.AppData.Clamp (popuNum, 0, 9);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (23), 26 + 170, 122 + 6, popuNum * 14, 0, 14, 14);

					endPos = GraphicsEx.GetFillStrArea (g);

					if (addTouch) {//604
						AddTouchListEx (3, 2, 122, 210, 27, 196611, TouchOption.Create ().Margin (0, 0, 0, 0));
					}//604
					// Restores the saved offset before the knowledge section, which both
					// createMode_ branches share.
					GraphicsEx.SetOffsetPos (pos [0], pos [1]);
				}//603
				else {//603
					String nowSetString = KairoText.LT ("<co=3d64c8><0></co> × <co=3d64c8><1></co>  × <co=3d64c8><2></co>", ap_.comSetting_ [ap_.player.myRoad_].settingName [createComic.setting_ [0]] + "\t" + ap_.comTheme_ [createComic.setting_ [1]].name + "\t" + ap_.comStage_ [createComic.setting_ [2]].name);
					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					// The font shrinks by one for the summary line and is reset straight after, so
					// later text uses the default size.
					GraphicsEx.SetFontSize (g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
					g.DrawString2 (nowSetString, 120, 40 + GraphicsEx.GetOffSetPosY () + GraphicsEx.GetFontOffset (g), 2);
					GraphicsEx.SetFontSize (g, GraphicsEx.DEFUALT_FONT_SIZE);
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (145), 15, 46);
					g.SetColor (GraphicsEx.DEFAULT_COLOR_WHITE);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("<0>話", createComic.serialNum_), 28, 62, 1);
					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString (g, createComic.name_, 20, 62, DISP_WITDH, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);

					int drawY = 86;

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (146), 19, drawY);

					g.SetColor (Graphics.GetColorOfRGB (212, 230, 255));
					GraphicsEx.DrawRectEx (g, 19, 69, 197, 15);

					g.SetColor (GraphicsEx.DEFAULT_COLOR_WHITE);
					GraphicsEx.FillRectEx (g, 20, 70, 195, 13);


					g.SetColor (GraphicsEx.DEFAULT_COLOR_GRAY);
					GraphicsEx.DrawAnchorString (g, KairoText.LT ("前回の数値"), 118, 82, 2);

					String[] paramNameStr = Comic.paramNameStr;

					// This loop runs over param_ except its last entry, in two columns 99 px apart
					// and rows 29 px apart. For i = 3: x = 114 + 99 = 213 and y = 86 + 6 + 29 =
					// 121. Previous values are shown divided by 100 (2550 shows 25), and only when
					// oldSerialParam_ is not null.
					for (int i = 0; i < createComic.param_.Length - 1; i++) {
						int drawX = 114 + (i % 2) * 99;
						int drawY1 = drawY + 6 + (i / 2) * 29;
						if (oldSerialParam_ != null) {
							main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + (oldSerialParam_ [i] / 100), drawX, drawY1 + 10, 1, 54, 10, 12, 0, 4);
						}
					}
				}//603
				//行動力消費
				GraphicsEx.AddOffSet (0, -16);
				// useActionNum is the large number on the knowledge row. addNum is the cap shown
				// after the colon: the smaller of STATE_KNOW and STATE_USE_KNOW_MAX. For example,
				// 30 known with a max of 20 shows ":20".
				int useActionNum = 0;
				int addNum = ap_.player.stateList[Player.STATE_KNOW] > ap_.player.stateList[Player.STATE_USE_KNOW_MAX] ? ap_.player.stateList[Player.STATE_USE_KNOW_MAX] : ap_.player.stateList[Player.STATE_KNOW];
				// In mode 2 the row shows setting_[3] + addKnowPoint_ as the current knowledge,
				// and the number shown is addKnowPoint_. The cap subtracts knowledge already used:
				// with a max of 20, setting_[3] of 12 and 30 known, addNum is 8.
				if (createMode_ == 2) {//603
					g.SetColor (255, 123, 53);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("現在の知識"), 16, 178, 1);
					main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + (createComic.setting_ [3] + addKnowPoint_), 102, 167, 1, 80, 8, 12, 0, 4);
					useActionNum = addKnowPoint_;
					addNum = ap_.player.stateList[Player.STATE_KNOW] > ap_.player.stateList[Player.STATE_USE_KNOW_MAX] - createComic.setting_ [3] ? ap_.player.stateList[Player.STATE_USE_KNOW_MAX] - createComic.setting_ [3] : ap_.player.stateList[Player.STATE_KNOW];
				} else {//603
					g.SetColor (53, 123, 224);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("使う知識"), 16, 178, 1);
					useActionNum = createComic.setting_ [3];
				}//603
				if (winFocus_ [0] == 4) {
					g.SetColor (GraphicsEx.DEFAULT_CURSOR_COLOR);
					GraphicsEx.FillRectEx (g, 146, 166, 62, 14);
				}

				AppData.DrawMoveArrow (g, 1, 2, 130, 168, 80);
				main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + useActionNum, 167, 167, 1, 80, 8, 12, 0, 4);

				main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), ":" + addNum, 170, 167, 1, 106, 8, 12, 0, 1);
				// Once setting_[3] reaches STATE_USE_KNOW_MAX, image 187 is drawn over the row.
				if (createComic.setting_ [3] >= ap_.player.stateList[Player.STATE_USE_KNOW_MAX]) {//604
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (187), 140 + 1, 145);
				}//604


				// The whole-row tap region (196612) is registered only while the row lacks focus.
				// The left (65552) and right (65554) arrow regions are always registered.
				if (winFocus_ [0] != 4) {
					AddTouchListEx (3, 106, 161, 128, 24, 196612, null);
				}


				AddTouchListEx (1 , 106, 161,	48, 24, 65552, TouchOption.Create (5).Margin (5, 5, 2, 6));
				AddTouchListEx (1 , 190, 161,	48, 24, 65554, TouchOption.Create (5).Margin (5, 5, 2, 6));

				// Undoes the AddOffSet(0, -16) applied to the knowledge section.
				GraphicsEx.SetOffsetPos (pos [0], pos [1]);


				int tmpPeriod = 0;
				g.SetColor (GraphicsEx.DEFAULT_COLOR_WHITE);
				g.FillRect (13, 176, 212, 16);
				// The bottom line shows the predicted knowledge effect for createType_ 2 or 3, or
				// in mode 2. Otherwise it shows volume and estimated work time.
				if (ap_.player.createType_ == 2 || ap_.player.createType_ == 3 || createMode_ == 2) {//603
					int knowEffectIndex = int.MinValue;
					// Picks the first knowEffect_ whose CheckExEffect passes. The loop has no
					// break, but the int.MinValue guard stops later matches from overwriting the
					// first.
					for (int i = 0; i < ap_.knowEffect_.Length; i++) {//604
						if (knowEffectIndex == int.MinValue) {//605
							if (ap_.knowEffect_ [i].CheckExEffect (createComic)) {//606
								knowEffectIndex = i;
							}//606
						}//605
					}//604
					string prestr = String.Empty;
					// With no extra-effect match, it falls back to the first effect whose
					// CheckUseKnowCheck passes for addKnowPoint_.
					if (knowEffectIndex != int.MinValue) {//604
						prestr = ap_.knowEffect_ [knowEffectIndex].name_;
					} else {//604
						for (int i = 0; i < ap_.knowEffect_.Length; i++) {//605
							if (knowEffectIndex == int.MinValue) {//606
								if (ap_.knowEffect_ [i].CheckUseKnowCheck (createComic, addKnowPoint_)) {//607
									knowEffectIndex = i;
									prestr = ap_.knowEffect_ [i].name_;
								}//607
							}//606
						}//605
					}//604
					// Mode 2 overrides the choice with the last entry of knowEffectHistory_. If
					// that effect's attribute_ is 0, the first CheckUseKnowCheck match replaces
					// it. If the last entry is int.MinValue, prestr keeps the earlier result.
					if (createMode_ == 2) {//604
						knowEffectIndex = createComic.knowEffectHistory_ [createComic.knowEffectHistory_.Length - 1];
						if (knowEffectIndex != int.MinValue) {//605
							if (ap_.knowEffect_ [knowEffectIndex].attribute_ == 0) {//606
								knowEffectIndex = int.MinValue;
								for (int i = 0; i < ap_.knowEffect_.Length; i++) {//607
									if (knowEffectIndex == int.MinValue) {//608
										if (ap_.knowEffect_ [i].CheckUseKnowCheck (createComic, addKnowPoint_)) {//609
											knowEffectIndex = i;
											prestr = ap_.knowEffect_ [i].name_;
										}//609
									}//608
								}//607
							} else {//606
								prestr = ap_.knowEffect_ [knowEffectIndex].name_;
							}//606
						}//605
					}//604
					g.SetColor (34, 108, 215);
					// The effect name is centered across DISP_WITDH using this measured width. The
					// suffix text starts right after the name's own drawn width (nameLength).
					int strWidth = g.GetFont (null).StringWidth (KairoText.LT ("", prestr));

					int[] strSwitch = GraphicsEx.GetAnchorPos (strWidth, 0, 0, 179, DISP_WITDH, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
					GraphicsEx.DrawStringEx (g, prestr, strSwitch [0], 179, 1);//描画
					int nameLength = g.GetFont (null).StringWidth (prestr);

					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx (g, KairoText.LT (" になりそうです。"), strSwitch [0] + nameLength, 179, 1);
				} else {
					g.SetColor (34, 108, 215);
					// Theme and stage volumes are each multiplied by 10, summed and doubled, and
					// the display divides by 200. For volumes 10 and 10: (100 + 100) * 2 = 400,
					// shown as volume 2.
					int volChange = ap_.comTheme_ [createComic.setting_ [1]].volume * 10;
					int volStage = ap_.comStage_ [createComic.setting_ [2]].volume * 10;
					int volConfidence = (createComic.setting_ [3] + 1) / 5;
					tmpPeriod = (volChange + volStage) * 2;

					GraphicsEx.DrawStringEx (g, KairoText.LT ("ﾎﾞﾘｭｰﾑ <0>", tmpPeriod / (100 * 2)), 35, 179, 1);
					// In mode 2 the volume is drawn first. Only after that is tmpPeriod replaced
					// by the remaining createEndPeriod_ - createNowPeriod_.
					if (createMode_ == 2) {
						tmpPeriod = (createComic.createEndPeriod_ - createComic.createNowPeriod_);
					}
					int speedBase = ap_.player.GetCreateSpeed ();

					// The period is split into blocks of speedBase * 15 plus leftover units of
					// speedBase. Each block after the first adds 9, the total carries into days at
					// 24, and a remainder over 15 adds one more day. With speedBase 10 and
					// tmpPeriod 400: addDay 2, addTime 10 + 9 = 19, 19 > 15, so 3 days.
					int timeAdd = speedBase * 15;
					int addDay = tmpPeriod / timeAdd;
					int addTime = tmpPeriod % timeAdd / speedBase;
					addTime += 9 * (addDay - 1);
					addDay += (addTime / 24);
					addTime = addTime % 24;
					if (0 < (addTime - 15)) {
						addDay += 1;
					}
					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					string pdString = String.Empty;
					// A result of zero or fewer days is shown as finishing today instead of a day
					// count.
					if (addDay <= 0) {
						pdString = KairoText.LT ("本日中");
					} else {
						pdString = KairoText.LT ("<0>日", addDay);
					}

					GraphicsEx.DrawStringEx (g, KairoText.LT ("作業 "), 129, 179, 1);
					GraphicsEx.DrawAnchorString (g, pdString, 193, 179, 4);
				}

				//行動力不足
				if (ap_.player.stateList[Player.STATE_KNOW] <= 0) {//604
					DrawWindowBottom (g, DISP_WITDH, BOX_Y-14, KairoText.LT ("知識不足"), winFocus_ [0] == 5, 196613, GraphicsEx.DEFAULT_COLOR_RED, -1);
				} else {//604
					DrawWindowBottom (g, DISP_WITDH, BOX_Y - 14, KairoText.LT ("決定"), winFocus_ [0] == 5, 196613, -1, -1);
				}//604
				GraphicsEx.SetOffsetPos(0,0);
				// The corner arrows are drawn from the two halves of image 144 after the offset is
				// reset to 0, so the positions are absolute. Tap IDs are 26 for the left arrow and
				// 25 for the right.
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(144),10,BOX_Y-22,0,0,34,24);
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(144),206-8,BOX_Y-22,34,0,34,24);
				AddTouchListEx(4,11,BOX_Y-22,34,24,26,TouchOption.Create().Margin(5,5,5,5));
				AddTouchListEx(4,198,BOX_Y-22,34,24,25,TouchOption.Create().Margin(5,5,5,5));
				//擬似的に編集が反映される所の作業時間と知識人気
				if(main.AppData.DEBUG_INFO && main.AppData.GetDebugFlag(21))//
				{
					// The debug overlay runs only when DEBUG_INFO and debug flag 21 are both set.
					// It requests a background redraw on every frame it draws.
					refreshBackImgFlag_ = true;
					g.SetColor(255, 255, 255);
					GraphicsEx.FillRectEx(g,05,100,80,140);
					g.SetColor(255, 0, 0);
					GraphicsEx.DrawStringEx(g,KairoText.LT("人気基本=<0>", ap_.comTheme_[createComic.setting_[1]].GetPopular(0) + ap_.comStage_[createComic.setting_[2]].GetPopular(0)), 10,120,1);
					GraphicsEx.DrawStringEx(g,KairoText.LT("人気加工=<0>", ap_.GetColPopular(createComic)), 10, 140, 1);
					GraphicsEx.DrawStringEx(g,KairoText.LT("速度=<0>", ap_.player.GetCreateSpeed()), 10,160, 1);
					GraphicsEx.DrawStringEx(g,KairoText.LT("<0>", tmpPeriod), 10, 180, 1);

					// combiD maps to a percentage bonus: 2 to 40, 1 to 20, -1 to -20, -2 to -40,
					// and anything else to 0. With GetColPopular 150 and combiD 1, addpopu = 150 *
					// 20 / 100 = 30, so the final value is 180.
					int combiD = script.ComicData.combiList[createComic.setting_[1]][createComic.setting_[2]];
					int popuBase = 0;
					if(combiD == 2){
						popuBase = 40;
					}
					if(combiD == 1){
						popuBase = 20;
					}
					if(combiD == -1){
						popuBase = -20;
					}
					if(combiD == -2){
						popuBase = -40;
					}
					int addpopu = ap_.GetColPopular(createComic)*popuBase/100;
					GraphicsEx.DrawStringEx(g,KairoText.LT("<0>",addpopu), 10, 200, 1);
					GraphicsEx.DrawStringEx(g,KairoText.LT("最終人気=<0>", ap_.GetColPopular(createComic) + addpopu), 10,216, 1);

				}

			}//601
			//イベント設定選択
			if (winExeNum_ == 1) {//601
				// Mode 1 is the setting picker. It draws a grid of createSettingList_ slots and
				// the explanation of the focused slot.
				int DISP_WITDH = DISP_WINDOW_WITDH;
				int BOX_Y = 218;
				main.AppData.DrawWindow (g, -1, KairoText.LT ("まんがの設定"), DISP_WITDH, BOX_Y, 1, null, true, false);
				main.AppData.DrawBox (g, 8, 28, 218, 132);

				int numSet = 0;
				for (int i = 0; i < createSettingList_.Length; i++) {//605
					// The grid has three columns 70 px wide and rows 60 px tall. For i = 4: x = 14
					// + 70 = 84 and y = 36 + 60 = 96.
					int dnX = 14 + (i % 3) * 70;
					int dnY = 36 + (i / 3) * 60;

					// A slot holding int.MinValue draws the locked tile (source x 70) and gets no
					// tap region.
					if (createSettingList_ [i] != int.MinValue) {//606
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (143), dnX, dnY, 0, 0, 70, 60);
						g.SetColor (15, 55, 4);
						if (Language.English ()) {
							GraphicsEx.SetFontSize (g, GraphicsEx.DEFUALT_FONT_SIZE - 3);
						}
						GraphicsEx.DrawAnchorString (g, ap_.comSetting_ [ap_.player.myRoad_].settingName [createSettingList_ [i]], dnX + 34, dnY + 20, 2);
						if (Language.English ()) {
							GraphicsEx.SetFontSize (g, GraphicsEx.DEFUALT_FONT_SIZE);
						}

						if (ap_.player.settingFirstFlag_ [createSettingList_ [i]] == 1) {//607
							DrawMark (g, dnX + 25, dnY + 30, 0);
							main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + (ap_.comSetting_ [ap_.player.myRoad_].settingLv [createSettingList_ [i]] + 1), dnX + 40, dnY + 28, 1, 80, 8, 12, 0, 1);
						} else {//607
							DrawMark (g, dnX + 30, dnY + 30, 1);
							
						}//607
						// The tap ID is 1048576 ORed with the slot index, so slot 4 registers as
						// 1048580 and the handler can recover i.
						AddTouchListEx (3, dnX, dnY, 70, 60, 1048576 | i, TouchOption.Create (16).Margin (0, 0, 0, 0));
						numSet++;
					} else {//606
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (143), dnX, dnY, 70, 0, 70, 60);
					}//606

					if ((winFocus_ [1] == i)) {//606
						g.SetColor (200, 168, 15);
						GraphicsEx.DrawRectEx (g, dnX, dnY, 69, 59);
					}//606
				}//605

				//説明
				main.AppData.DrawBox (g, 8, 163, 218, 44);
				// The explanation comes from the focused slot winFocus_[1] and is split on
				// newlines. Every line starts at the x that centers the first line, with 16 px
				// between lines.
				string[] splitExp = CanvasEx.Split (ap_.comSetting_ [ap_.player.myRoad_].explain [createSettingList_ [winFocus_ [1]]], "\n");

				int[] tmpS = GraphicsEx.GetAnchorPos (g.GetFont (null).StringWidth (splitExp [0]), 0, 0, 0, DISP_WITDH, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
				g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);

				for (int i = 0; i < splitExp.Length; i++) {//605
					GraphicsEx.DrawStringEx (g, splitExp [i], tmpS [0], 182 + i * 16, 1);
				}//605
			}//601
			//テーマ設定
			if (winExeNum_ == 2 || winExeNum_ == 3) {//601
				// Modes 2 and 3 list themes or stages respectively, five per page, and show how
				// each pairs with the current other choice.
				int DISP_WITDH = DISP_WINDOW_WITDH;
				int BOX_Y = 218;
				int DATA_MAX = 0;
				string Str = string.Empty;
				int Line = 5;
				Vector vList = null;
				if (winExeNum_ == 2) {//603
					vList = createThemeList_;
					// The page count is size / 5, rounded up: 12 items gives 3 pages and 10 gives
					// 2. The title shows createStartTmpFocus_.x + 1 out of that count.
					DATA_MAX = ((vList.Size () / Line)) + (vList.Size () % Line == 0 ? 0 : 1);
					Str = KairoText.LT ("テーマの設定　<0>/<1>", (createStartTmpFocus_.x + 1) + "\t" + DATA_MAX);
				}//603
				if (winExeNum_ == 3) {//603
					vList = createStageList_;
					DATA_MAX = ((vList.Size () / Line)) + (vList.Size () % Line == 0 ? 0 : 1);
					Str = KairoText.LT ("舞台の設定　<0>/<1>", (createStartTmpFocus_.x + 1) + "\t" +  DATA_MAX);
				}//603

				main.AppData.DrawWindow (g, -1, Str, DISP_WITDH, BOX_Y, 1, null, true, false);


				main.AppData.DrawMoveArrow(g,1,2,20,Line,DISP_WITDH - 40);
				// The top 48 px is split into left and right page-turn regions. They reuse IDs
				// 65552 and 65554, the same as the knowledge arrows.
				AddTouchListEx (1 , 0, 0 ,	120, 48, 65552, TouchOption.Create (4).Margin (0, 0, 0, 0));
				AddTouchListEx (1 , 120, 0, 120, 48, 65554, TouchOption.Create (4).Margin (0, 0, 0, 0));


				g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
				if (winExeNum_ == 2) {//603

					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (22), 14, 25, 16, 0, 16, 16);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("テーマ"), 34, 38, 1);

				}//603
				if (winExeNum_ == 3) {//603
					GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (22), 14, 25, 0, 0, 16, 16);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("舞台"), 34, 38, 1);

				}//603


				// The three column-header images are cut 36 px wide in English and 32 px
				// otherwise.
				int separateX = Language.English () ? 36 : 32;
				GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (90), 92, 27, 0, 0, separateX, 14);
				GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (90), 143, 27, 0, 14, separateX, 14);
				GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (90), 188, 27, 0, 28, separateX, 14);

				main.AppData.DrawBox (g, 8, 43, 218, 148);
				int idline = 0;
				int adBino = 27;

				g.SetColor (GraphicsEx.DEFAULT_CURSOR_COLOR);
				g.SetColor (15, 55, 4);
				// createStartTmpFocus_.x is the page and .y is the row within it. The loop covers
				// indices x * 5 to x * 5 + 4 and stops at the list size, so page 2 of 12 items
				// draws only indices 10 and 11.
				for (int i = createStartTmpFocus_.x * Line; i < (createStartTmpFocus_.x * Line) + Line; i++) {//605
					if (i < vList.Size ()) {//606
						ComicData cd = (ComicData)vList.ElementAt (i);
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (142), 13, 68 + idline * adBino - 18, 0, 27, 210, 27);
						GraphicsEx.DrawStringEx (g, cd.name, 23, 68 + idline * adBino, 1);
						if (cd.Lv == 0) {//607
							DrawMark (g, 104, 57 + idline * adBino, 1);
						} else {//607
							DrawMark (g, 99, 59 + idline * adBino, 0);
							main.AppData.DrawNumImage (g, ap_.commonImg.GetImg (1), "" + cd.Lv, 115, 59 + idline * adBino - 2, 1, 80, 8, 12, 0, 1);

							//優良読者
							if (createStartTmpFocus_.y == i - createStartTmpFocus_.x * Line) {
								GraphicsEx.DrawImageEx ( g , ap_.commonImg.GetImg( 172 ) , 
								         13 + 4 , 68 + idline * adBino - 18 - 9 , 0 , 18 * cd.goodFan_ , 66 , 18 ) ;
							}
						}//607

						// One bar is drawn for each full 10 of volume, so volume 35 draws 3 bars.
						for (int j = 0; j < cd.volume / 10; j++) {//607
							GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (1), 133  + j * 6, 55 + idline * adBino + 2, 65, 38, 6, 13);

						}//607

						//人気
						int popuNum = cd.GetPopular (0) / 12;
						popuNum = main.AppData.Clamp (popuNum, 0, 9);
						GraphicsEx.DrawImageEx (g, ap_.commonImg.GetImg (23), 200, 56 + idline * adBino + 1, popuNum * 14, 0, 14, 14);

						// The tap ID is 1179648 ORed with the row within the page (0 to 4), not
						// the absolute list index.
						AddTouchListEx (10, 13, 68 + idline * adBino - 18 + 1, 210, 23, 1179648 | (i % Line), TouchOption.Create (16).Margin (0, 0, 0, 0));


						idline++;
					}//606
				}//605

				string prestr = string.Empty;
				int idCombination = 0;
				// touchNum is page * 5 + row. Past the end of the list, both checks below fail,
				// prestr stays empty and the compatibility line is not drawn.
				int touchNum = createStartTmpFocus_.x * Line + createStartTmpFocus_.y;
				// On the theme list, the candidate theme's ID is paired with the current stage
				// setting_[2]. On the stage list, setting_[1] is paired with the candidate stage's
				// ID.
				if (winExeNum_ == 2 && touchNum < createThemeList_.Size ()) {//603
					ComicData cd = (ComicData)createThemeList_.ElementAt (touchNum);
					prestr = ap_.comStage_ [createComic.setting_ [2]].name;
					if (ap_.player.comicCombiFirstFlag_ [cd.ID] [createComic.setting_ [2]] == 0) {//605
						idCombination = script.ComicData.combiList [cd.ID] [createComic.setting_ [2]];
					} else {//605
						idCombination = int.MinValue;
					}//605
				}//603
				if (winExeNum_ == 3 && touchNum < createStageList_.Size ()) {//603
					ComicData cd = (ComicData)createStageList_.ElementAt (touchNum);
					prestr = ap_.comTheme_ [createComic.setting_ [1]].name;
					if (ap_.player.comicCombiFirstFlag_ [createComic.setting_ [1]] [cd.ID] == 0) {//605
						idCombination = script.ComicData.combiList [createComic.setting_ [1]] [cd.ID];
					} else {//605
						idCombination = int.MinValue;
					}//605
				}//603

				g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);


				string[] tellerStr = {
					KairoText.LT ("初挑戦"),//0
					KairoText.LT ("最悪"),
					KairoText.LT ("微妙"),
					KairoText.LT ("普通"),
					KairoText.LT ("良作"),
					KairoText.LT ("傑作"),
				};
				// The other choice's name is centered on x 49 and the quality label on x 182, on
				// the same line at y 208.
				if ((0 < prestr.Length)) {//603
					GraphicsEx.DrawStringBoldEx (g, prestr, 49 - (g.GetFont (null).StringWidth (prestr) / 2), 208, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					g.SetColor (GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx (g, KairoText.LT ("との相性"), 36 + 55, 208, 1);

					if (idCombination != int.MinValue) {//604
						int colorPlus = GraphicsEx.DEFAULT_COLOR_WHITE;
						switch (idCombination + 2 + 1) {//605
							case 1:
							colorPlus = Graphics.GetColorOfRGB (64, 64, 160);
							break;
						case 2:
							colorPlus = Graphics.GetColorOfRGB (128, 128, 160);
							break;
						case 3:
							colorPlus = Graphics.GetColorOfRGB (255, 255, 255);
							break;
						case 4:
							colorPlus = Graphics.GetColorOfRGB (255, 160, 96);
							break;
						case 5:
							colorPlus = Graphics.GetColorOfRGB (255, 255, 128);
							break;
						}//605
						GraphicsEx.DrawStringBoldEx (g, tellerStr [idCombination + 2 + 1], 182 - (g.GetFont (null).StringWidth (tellerStr [idCombination + 2 + 1]) / 2), 208, colorPlus, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					} else {//604
						GraphicsEx.DrawStringBoldEx (g, tellerStr [0], 182 - (g.GetFont (null).StringWidth (tellerStr [0]) / 2), 208, GraphicsEx.DEFAULT_COLOR_WHITE, GraphicsEx.DEFAULT_COLOR_BLACK, 1);
					}//604
				}//603
			}//601
			// Mode 6 draws only dialog_, and only when one exists.
			if (winExeNum_ == 6) {//601
				if (dialog_ != null) {//602
					dialog_.Draw(g);
				}//602
			}//601
		}//600
  }//10
}
