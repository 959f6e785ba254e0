/*
 * Runs a debug overlay and two system menus. DrawDebug lists debug items fifteen to a page, with
 * each row's value taken from AppData.debugFlag, winFocus_ or player state, and it registers touch
 * areas for the arrow and decide buttons. MenuSystemGameSetting handles input for the settings
 * screen, and DrawSystemSetteng draws that screen from ap_.systemSettingInfo_. The touch values it
 * registers carry a row tag in the upper 16 bits and a target value in the lower bits, and the
 * help line shown follows winFocus_[0]. MenuSystemHelp switches on winExeNum_ between a grid of
 * help entries, seven per column, and a reading view that scrolls helpTxt_ and can step to
 * neighbouring entries.
 */
using bririlin.unity.ui;
using main;
using mySystem.lib;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using mySystem.ui;
using objects;
using script;
using system;
using System;


namespace resource
{
	//イベントウィンドウクラス
	//イベントウィンドウ描画、操作クラス
	public partial class EventWindow {
		//[メソッド]警告表示描画を行います
		//引数:描画用CanvasEx(描画オブジェクト)
		private void DrawDebug(Graphics g) {
			//DEBUG_INFOがときだけ反映
			if (AppData.DEBUG_INFO) {
				//黒板を描く
				g.SetColor(0, 0, 0);
				// Fills a 240x300 black backdrop first, so the list drawn in white over it stays
				// readable.
				GraphicsEx.FillRectEx(g, 0, 0, 240, 300);
				g.SetColor(255, 255, 255);
				// cnt counts rows drawn on the current page, giving each row y = 20 + cnt * 15.
				// The loop covers indices debugPageFocus_ * 15 up to fifteen items, so page 2
				// shows indices 30 to 44.
				int cnt = 0;
				//debugpage値*15
				for (int i = debugPageFocus_ * 15; i < debugPageFocus_ * 15 + 15; i++) {
					//警告ビジュアルデバッグ表示
					if (i < debugStr_.Length) {
						//項目の付加文字表示部分
						//0:アップデート報告ウィンドウ許可
						if (i == 0) {
							// For this toggle a flag of 0 is shown as ○ and any other value as ×.
							if (AppData.debugFlag[0] == 0) {
								//○表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								//×表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
							//1:デバッグカメラ許可
						} else if (i == 1) {
							if (AppData.debugFlag[1] == 0) {
								//○表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								//×表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
							//新刊順報告変更
						} else if (i == 3) {
							// winFocus_[1] indexes this two-entry array, so it must stay 0 or 1.
							string[] prm = new string[] { KairoText.LT("コミックス発売"), KairoText.LT("映画化") };
							GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>→", prm[winFocus_[1]]), 140, 20 + cnt * 15);
							//月
						} else if (i == 4) {
							// Values are right-anchored at x = 212 so numbers of different widths
							// line up on their right edge.
							GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>月", ap_.player.stateList[Player.STATE_MONTH]), 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//日
						} else if (i == 5) {
							GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>日", ap_.player.stateList[Player.STATE_DATE]), 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//お金
						} else if (i == 6) {
							GraphicsEx.DrawAnchorString(g, KairoText.LT("<0>円", CanvasEx.CommaSeparate(ap_.player.haveMoney)), 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//ファン数
						} else if (i == 7) {
							GraphicsEx.DrawAnchorString(g, CanvasEx.CommaSeparate(ap_.player.stateList[Player.STATE_KNOW]) + "pt", 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//総合力
						} else if (i == 10) {
							// Each index matches only one branch, so placing index 10 between 7
							// and 8 does not change what is drawn.
							GraphicsEx.DrawAnchorString(g, CanvasEx.CommaSeparate(ap_.player.stateList[Player.STATE_EXP_STOCK]) + "pt", 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//バックボーン
						} else if (i == 8) {
							GraphicsEx.DrawAnchorString(g, CanvasEx.CommaSeparate(ap_.player.stateList[Player.STATE_KNOW_MAX]) + "pt", 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//スキル
						} else if (i == 9) {
							GraphicsEx.DrawAnchorString(g, CanvasEx.CommaSeparate(ap_.player.stateList[Player.STATE_USE_KNOW_MAX]) + "pt", 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//頭立ち絵ID
						} else if (i == 11) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>→", ap_.player.headID_), 200, 20 + cnt * 15);
							//胴体立ち絵ID
						} else if (i == 12) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>→", ap_.player.bodyID_), 200, 20 + cnt * 15);
							//総合力ランキング
						} else if (i == 16) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←全て<0>→", winFocus_[0]), 160, 20 + cnt * 15);
							//漫画家ランク
						} else if (i == 17) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←漫画家ﾗﾝｸ <0>→", ap_.player.comicRank_), 160, 20 + cnt * 15);
							//キャラクター姿勢変更
						} else if (i == 20) {
							if (AppData.debugFlag[20] == 0) {
								//○表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								//×表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
						} else if (i == 21) {
							if (AppData.debugFlag[21] == 0) {
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
							//期待新刊順変更
						} else if (i == 22) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←全て<0>→", winFocus_[2]), 160, 20 + cnt * 15);
							//上のものと同じもの
						} else if (i == 23) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←全て<0>→", winFocus_[3]), 160, 20 + cnt * 15);
						} else if (i == 24) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←全て<0>→", winFocus_[4]), 160, 20 + cnt * 15);
							//アニメ更新
						} else if (i == 26) {
							if (AppData.debugFlag[26] == 0) {
								//○表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								//×表示
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
							//成長期待度
						} else if (i == 32) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←全て<0>→", winFocus_[5]), 160, 20 + cnt * 15);
						} else if (i == 35) {
							//ファンレターイベント全開放
							if (AppData.debugFlag[35] == 1) {
								// Here ○ appears when the flag equals 1, the opposite of the other
								// toggles on this page.
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
						} else if (i == 36) {
							if (AppData.debugFlag[36] == 1) {
								// Only values 0, 1 and 2 of debugFlag[36] draw a label. Any other
								// value leaves the value column of this row empty.
								GraphicsEx.DrawStringEx(g, KairoText.LT("←受賞→"), 165, 20 + cnt * 15);
							} else if (AppData.debugFlag[36] == 0) {
								GraphicsEx.DrawStringEx(g, KairoText.LT("←落選→"), 165, 20 + cnt * 15);
							} else if (AppData.debugFlag[36] == 2) {
								GraphicsEx.DrawStringEx(g, KairoText.LT("←候補者閲覧→"), 165, 20 + cnt * 15);
							}
						} else if (i == 39) {
							if (AppData.debugFlag[39] == 0) {
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
						} else if (i == 40) {
							if (AppData.debugFlag[40] == 0) {
								GraphicsEx.DrawStringEx(g, KairoText.LT("○"), 200, 20 + cnt * 15);
							} else {
								GraphicsEx.DrawStringEx(g, KairoText.LT("×"), 200, 20 + cnt * 15);
							}
						} else if (i == 41) {
							GraphicsEx.DrawAnchorString(g, CanvasEx.CommaSeparate(ap_.player.playerFan_), 212, 20 + cnt * 15, DisplayAnchorPos.RIGHT_SIDE);
							//敏腕アシ敏腕探知度変更
						} else if (i == 46) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>→", winFocus_[6]), 160, 20 + cnt * 15);
							//敏腕アシ会話切替
						} else if (i == 47) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←会話<0>番→", winFocus_[7]), 160, 20 + cnt * 15);
							//ニュース切替
						} else if (i == 48) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←ニュース<0>番→", winFocus_[8]), 160, 20 + cnt * 15);
							//ファンレター切替
						} else if (i == 49) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←ﾌｧﾝﾚﾀｰ<0>番→", winFocus_[9]), 160, 20 + cnt * 15);
						} else if (i == 50) {
							// winFocus_[10] is used directly as an index into ap_.goOutData_, so
							// it must be a valid index there. The same holds for winFocus_[11] and
							// ap_.knowEffect_ on the next item.
							GraphicsEx.DrawStringEx(g, "← <" + KairoText.LT(ap_.goOutData_[winFocus_[10]].name_) + ">→", 160, 20 + cnt * 15);
						} else if (i == 51) {
							GraphicsEx.DrawStringEx(g, "← <" + KairoText.LT(ap_.knowEffect_[winFocus_[11]].name_) + ">→", 160, 20 + cnt * 15);
						} else if (i == 52) {

							//--------------------------------------------
							//アンケの獲得経験値を上げる効果写真
							if (winFocus_[12] != -1) {
								// Draws a 72x18 frame cut from common image 7 at (2,130), then a
								// 5x5 piece below it, then the balloon sprite. This happens only
								// when winFocus_[12] is not -1.
								int x = 90;
								int y = 16 + cnt * 15;
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), x, y, 2, 130, 72, 18);
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(7), x + 32, y + 16, 74, 130, 5, 5);
								MySprite balloon = ObjectBase.balloonList[winFocus_[12]];
								// Returns the top-left point that places a balloon.w by balloon.h
								// sprite at the bottom centre of the 72x18 box at (x, y).
								int[] anchor = GraphicsEx.GetAnchorPos(balloon.w, balloon.h, x, y, 72, 18, DisplayAnchorPos.BOTTOM_CENTER);
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(8), balloon, anchor[0], anchor[1]);
								ObjectBase.DrawFukidashi(g, x + 36, y, (ObjectBase.BALLOON)winFocus_[12]);
								GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>番→", winFocus_[12]), 160, 20 + cnt * 15);
							}
							//--------------------------------------------
						} else if (i == 53) {
							if (winFocus_[13] != -1) {
								int x = 90;
								int y = cnt * 15;
								// The value minus 100 picks a 90x23 cell in a sheet whose columns
								// hold 15 cells each. For example, 117 gives 17, which is column
								// 1, row 2, so srcX = 90 and srcY = 46.
								int srcX = 90 * ((winFocus_[13] - 100) / 15);
								int srcY = 23 * ((winFocus_[13] - 100) % 15);
								GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(175), x, y, srcX, srcY, 90, 23);
								ObjectBase.DrawFukidashi(g, x + 36, y, (ObjectBase.BALLOON)winFocus_[13]);
								GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>番→", winFocus_[13]), 160, 20 + cnt * 15);
							}

							//--------------------------------------------
							//評判変動
						} else if (i == 54) {
							string[] typeTxt = new string[] { "喜び", "悲しみ", "入金", "表彰" };
							// The evMessageType_ entry at winFocus_[14] chooses the label from
							// typeTxt, so that entry must lie in 0 to 3.
							GraphicsEx.DrawStringEx(g, KairoText.LT("← " + typeTxt[ap_.evMessageType_[winFocus_[14]]] + " <0>番→", winFocus_[14]), 160, 20 + cnt * 15);
							//--------------------------------------------
							//自社にファンがいる
						} else if (i == 55) {
							GraphicsEx.DrawStringEx(g, KairoText.LT("←  <0>番→", winFocus_[15]), 160, 20 + cnt * 15);
							//--------------------------------------------
							//ファンレターイベント
						} else if (i == 56) {
							// The event name from ap_.seEvent_ is joined to the text before it is
							// passed to KairoText.LT.
							GraphicsEx.DrawStringEx(g, KairoText.LT("←<0>:" + ap_.seEvent_[winFocus_[16]].name_ + "→", winFocus_[16]), 130, 20 + cnt * 15);
						}
						// The item label is drawn at x = 20 on the same row as the value drawn
						// above it.
						GraphicsEx.DrawStringEx(g, debugStr_[i], 20, 20 + cnt * 15);
						// cnt only advances for indices inside debugStr_, so a final page stops
						// after the last item. The ◆ cursor uses debugFocus_ as a row within the
						// page, not as an absolute index.
						cnt++;
					}
					//カーソル表示
					GraphicsEx.DrawStringEx(g, KairoText.LT("◆"), 0, 20 + debugFocus_ * 15);
				}
				//各種機能ボタン
				int btPosY = 240;
				// The four arrow buttons sit at x = 20, 60, 100 and 140 on y = 240. Each has a
				// 16x16 touch area with a 20-pixel margin on every side, carrying values 16 (←),
				// 17 (↑), 19 (↓) and 18 (→).
				g.DrawString(KairoText.LT("←"), 20, btPosY);
				surface.GameView.AddTouch(g, 23, 20, btPosY, 16, 16, 16, bririlin.unity.surface.TouchOption.Create().Margin(20, 20, 20, 20));
				g.DrawString(KairoText.LT("↑"), 60, btPosY);
				surface.GameView.AddTouch(g, 23, 60, btPosY, 16, 16, 17, bririlin.unity.surface.TouchOption.Create().Margin(20, 20, 20, 20));
				g.DrawString(KairoText.LT("↓"), 100, btPosY);
				surface.GameView.AddTouch(g, 23, 100, btPosY, 16, 16, 19, bririlin.unity.surface.TouchOption.Create().Margin(20, 20, 20, 20));
				g.DrawString(KairoText.LT("→"), 140, btPosY );
				surface.GameView.AddTouch(g, 23, 140, btPosY, 16, 16, 18, bririlin.unity.surface.TouchOption.Create().Margin(20, 20, 20, 20));
				//決定ボタン
				g.SetColor(Graphics.GetColorOfRGB(255, 192, 192));
				// The decide box is 60x30 at (180, 220), and its label is drawn at x = 210, the
				// box's horizontal centre.
				g.DrawRect(180, btPosY - 20, 60, 30);
				//セットした文字の描画
				g.DrawString(KairoText.LT("決定"), 210, btPosY + 9 - 20, 2);
				// This touch area matches the box exactly and carries 65556.
				surface.GameView.AddTouch(g, 5, 180, btPosY - 20, 60, 30, 65556);
			}
		}
		//[メソッド]システム設定メニューを描画します
		//戻値:終了を返すときにtrue
		private bool MenuSystemGameSetting() {
			//ソフトラベルを設定
			gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null );
			//上下動作
			winFocus_[0] = FocusPro(winFocus_[0], 4, 0);
			//システムメニューアイテムに合わせ選択を生き返す
			if ( CanvasEx.GetKeyD( gc_, Canvas.KEY.L_MENU)) {
				//セットした値をセーブ変数に入れてセーブ
				ap_.SaveSettingData();

				// Saves settings and returns true only when L_MENU is pressed.
				return true;
			}

			// Returning false keeps the menu open. winFocus_[0] is passed to FocusPro with a count
			// of 4, one for each row DrawSystemSetteng draws and each help string it can pick.
			return false;
		}
		//[メソッド]システムゲーム設定を描画します
		//引数:描画用CanvasEx(描画オブジェクト)
		private void DrawSystemSetteng(Graphics g) {
			//描画するシステムとその値
			string[] sysItem = new string[] { KairoText.LT("描画"), KairoText.LT("ｹﾞｰﾑｽﾋﾟｰﾄﾞ"), "BGM", KairoText.LT("効果音") };
			// Drawing quality labels, indexed by systemSettingInfo_[8] in the range 0 to 2.
			string[] itemSystemTxt = new string[] { KairoText.LT("高"), KairoText.LT("中"), KairoText.LT("低") };
			// Game speed labels, indexed by systemSettingInfo_[0] in the range 0 to 1.
			string[] itemGameSpeedTxt = new string[] { KairoText.LT("普通"), KairoText.LT("高速") };
			// Six volume labels, indexed by systemSettingInfo_[1] and [2] in the range 0 to 5.
			string[] itemVolumeTxt = new string[] { KairoText.LT("なし"), "1", "2", "3", "4", "5" };

			//ウィンドウサイズ(高さ,横)
			int windowWitdh = DISP_WINDOW_WITDH;
			// The help text below is placed from the bottom of this 218-pixel-high window.
			int windowHigh = 218;
			//項目間隔
			int itemSpace = 32;

			//ウィンドウ作成
			AppData.DrawWindow(g, -1, KairoText.LT("設定"), windowWitdh, windowHigh,
				2, null, true, false);


			//枠
			AppData.DrawBox(g, 8, 30, 218, 138);
			//オフセット位置計算
			int[] bkOffset = GraphicsEx.GetOffSetPos();
			// Cancels the current offset so the items below use absolute coordinates. The saved
			// offset is added back after the volume rows.
			GraphicsEx.AddOffSet(-bkOffset[0], -bkOffset[1]);
			int itemPosY = 64;

			//項目を描画、ボタン追加しておく
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < sysItem.Length; i++) {
				GraphicsEx.DrawStringEx(g, sysItem[i], 20, itemPosY + i * itemSpace, DisplayAnchorPos.LEFT_SIDE);
				// Each row gets a touch area valued 3 << 16 | row, so row 2 yields 196610.
				AddTouchListEx(3, 20, itemPosY + i * itemSpace - 20, 220, 32, 3 << 16 | i, bririlin.unity.surface.TouchOption.Create(9).Margin(0, 0, 0, 0));
			}
			//カーソル描画
			g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
			//描画設定
			int vo1 = ap_.systemSettingInfo_[8];
			g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
			// The highlight is 28 pixels wide and centred on the chosen label at 120 + 36 * vo1.
			// For vo1 = 1 it spans x 142 to 170 around 156.
			GraphicsEx.FillRectEx(g, 120 + 36 * vo1 - 14, itemPosY + GraphicsEx.GetFontOffset(g) - 2, 28, 16);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < itemSystemTxt.Length; i++) {
				GraphicsEx.DrawStringEx(g, itemSystemTxt[i], 120 + 36 * i, itemPosY, DisplayAnchorPos.BOTTOM_CENTER );
			}
			AppData.DrawMoveArrow(g, 1, 2, 94, itemPosY + itemSpace * 0 - 9, 114);
			//変更幅値制御
			int vnum = vo1 + 1 > 2 ? 2 : vo1 + 1;   //前
			// vnum is the next value capped at 2, and vnum1 is the previous value floored at 0. At
			// either end the matching arrow therefore carries the current value.
			int vnum1 = vo1 - 1 < 0 ? 0 : vo1 - 1;  //後
			// The left area at x = 76 carries the lower value and the right area at x = 186 the
			// higher, both tagged 6 in the upper bits.
			AddTouchListEx(4, 76, itemPosY - 10 + itemSpace * 0 - 10, 48, 32, 6 << 16 | vnum1, bririlin.unity.surface.TouchOption.Create(4));
			AddTouchListEx(4, 186, itemPosY - 10 + itemSpace * 0 - 10, 48, 32, 6 << 16 | vnum, bririlin.unity.surface.TouchOption.Create(4));


			//ゲームスピード
			int v0 = ap_.systemSettingInfo_[0];
			//描画速度カーソル描画
			g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
			// The speed highlight is 34 pixels wide, centred at 133 + 45 * v0. For v0 = 1 it spans
			// x 161 to 195.
			GraphicsEx.FillRectEx(g, 133 + 45 * v0 - 17, itemPosY + itemSpace * 1 + GraphicsEx.GetFontOffset(g) - 2, 34, 16);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < itemGameSpeedTxt.Length; i++) {
				GraphicsEx.DrawStringEx(g, itemGameSpeedTxt[i], 133 + 45 * i, itemPosY + itemSpace * 1, DisplayAnchorPos.BOTTOM_CENTER);
			}
			AppData.DrawMoveArrow(g, 1, 2, 94, itemPosY + itemSpace * 1 - 9, 114);
			//変更幅値制御
			vnum = v0 + 1 > 1 ? 1 : v0 + 1;   //前
			// Speed steps are clamped to 0 and 1 and tagged 7.
			vnum1 = v0 - 1 < 0 ? 0 : v0 - 1;  //後
			AddTouchListEx(4, 76, itemPosY - 10 + itemSpace * 1 - 10, 48, 32, 7 << 16 | vnum1, bririlin.unity.surface.TouchOption.Create(4));
			AddTouchListEx(4, 186, itemPosY - 10 + itemSpace * 1 - 10, 48, 32, 7 << 16 | vnum, bririlin.unity.surface.TouchOption.Create(4));

			//---------------------------------------------------
			int v1 = ap_.systemSettingInfo_[1];
			//音量制御
			vnum = v1 + 1 > 5 ? 5 : v1 + 1;   //前
			// BGM steps are clamped to 0 to 5 and tagged 8. Besides the two arrow areas, a 90x16
			// drag area at x = 111 carries only the tag, 8 << 16.
			vnum1 = v1 - 1 < 0 ? 0 : v1 - 1;  //後
			//音量描画
			GraphicsEx.DrawAnchorString( g, itemVolumeTxt[v1], 81, itemPosY + 2 * itemSpace, DisplayAnchorPos.RIGHT_SIDE );
			//音量左スライダー
			surface.GameView.AddTouch(g, 21, 61, itemPosY + itemSpace * 2 - 20, 48, 32, 8 << 16 | vnum1, bririlin.unity.surface.TouchOption.Create().ExtendValues(65552));
			//音量右スライダー
			surface.GameView.AddTouch(g, 20, 201, itemPosY + itemSpace * 2 - 20, 48, 32, 8 << 16 | vnum, bririlin.unity.surface.TouchOption.Create().ExtendValues(65554));
			//音量ドラッグ用
			surface.GameView.AddTouch(g, 19, 111, itemPosY + itemSpace * 2 - 12, 90, 16, 8 << 16, bririlin.unity.surface.TouchOption.Drag(106, 0, 90, 0, 6, 0).Flag(4));

			//---------------------------------------------------
			int v2 = ap_.systemSettingInfo_[2];
			//音量制御
			vnum = v2 + 1 > 5 ? 5 : v2 + 1;   //前
			// Sound-effect volume repeats the BGM layout one row lower, tagged 9.
			vnum1 = v2 - 1 < 0 ? 0 : v2 - 1;  //後
			//音量描画
			GraphicsEx.DrawAnchorString(g, itemVolumeTxt[v2], 81, itemPosY + 3 * itemSpace, DisplayAnchorPos.RIGHT_SIDE);
			//音量左スライダー
			surface.GameView.AddTouch(g, 21, 61, itemPosY + itemSpace * 3 - 20, 48, 32, 9 << 16 | vnum1, bririlin.unity.surface.TouchOption.Create().ExtendValues(65552));
			//音量右スライダー
			surface.GameView.AddTouch(g, 20, 201, itemPosY + itemSpace * 3 - 20, 48, 32, 9 << 16 | vnum, bririlin.unity.surface.TouchOption.Create().ExtendValues(65554));
			//音量ドラッグ用
			surface.GameView.AddTouch(g, 19, 111, itemPosY + itemSpace * 3 - 12, 90, 16, 9 << 16, bririlin.unity.surface.TouchOption.Drag(106, 0, 90, 0, 6, 0).Flag(4));

			//---------------------------------------------------
			//位置をもとに戻す
			GraphicsEx.AddOffSet(bkOffset[0], bkOffset[1]);

			// One help string per settings row, chosen by winFocus_[0].
			string[] helpStr = new string[] {
				KairoText.LT("中、低に設定すると一部の演出や\n表示が削除されます"),
				KairoText.LT("ゲームの動作速度を変更します"),
				KairoText.LT("ゲーム中のBGMボリュームを\n設定します"),
				KairoText.LT("ゲーム中の効果音ボリュームを\n設定します") };
			// Help text is split on "\n", or on "<br>" when the language is English.
			string[] helpMes = CanvasEx.Split(helpStr[winFocus_[0]], "\n");
			if (bririlin.unity.util.Language.English())
				helpMes = CanvasEx.Split(helpStr[winFocus_[0]], "<br>");
			for (int i = 0; i < helpMes.Length; i++) {
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				// Each help line is centred at half the window width, 16 pixels apart, starting 28
				// pixels above the window's bottom.
				GraphicsEx.DrawAnchorString(g, helpMes[i], windowWitdh / 2, windowHigh - 28 + i * 16 + 1, DisplayAnchorPos.BOTTOM_CENTER );
			}
			// Leaves the drawing offset at the origin for whatever is drawn next.
			GraphicsEx.SetOffsetPos(0, 0);
		}
		//[メソッド]システムヘルプメニューを描画します
		//戻値:終了を返すときにtrue
		private bool MenuSystemHelp() {
			//操作説明書きカーソル初期化
			if (helpFocus_ == null) {
				// Created on the first call and kept afterwards, so the grid cursor is remembered
				// between visits.
				helpFocus_ = new Vector2D();
			}
			//操作説明書きの一覧表示画面の場合
			if (winExeNum_ == 0) {
				//ソフトラベルを設定
				gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null );
				if (CanvasEx.GetKeyD(gc_, Canvas.KEY.L_MENU)) {
					// In the list state, L_MENU closes the help menu.
					return true;
				} else {
					// lineSize is the column count, rounded up. For example, 16 entries give 2,
					// then 3 after the remainder check.
					int lineSize = ap_.helpData_.Length / 7;
					//操作説明書きが7つの区切りの値の補正
					if (ap_.helpData_.Length % 7 != 0) {
						lineSize++;
					}
					//カーソル上下移動
					helpFocus_.y = FocusPro(helpFocus_.y, 7, 0);
					//カーソルの横移動
					helpFocus_.x = FocusPro(helpFocus_.x, lineSize, 1);
					//システムメニュー列の決定
					if (CanvasEx.GetKeyD(gc_, Canvas.KEY.U_MENU)) {
						// The entry index is column * 7 + row. In a partly filled last column this
						// can exceed the data, which the next check rejects.
						int num = helpFocus_.x * 7 + helpFocus_.y;
						if (num < ap_.helpData_.Length) {
							helpItemFocus_ = 0;
							//新しく読んだ説明書きは「look値」をリセットにする
							ap_.helpData_[num].look = 0;
							// Marks the entry as read by setting look to 0, then splits its text
							// on newlines into helpTxt_ for the reading view.
							helpTxt_ = CanvasEx.ToStrCustomArray(
								CanvasEx.Split(ap_.helpData_[num].text, "\n", false, false, false, true),
								1,
								16);
							// The next call takes the reading branch.
							winExeNum_ = 1;
						}
					}
				}
			} else if (winExeNum_ == 1) {
				//ソフトラベルを設定
				gc_.SetSoftLabel(string.Empty, KairoText.LT("戻る"), null, null);
				if (CanvasEx.GetKeyD(gc_, Canvas.KEY.L_MENU)) {
					// Clears scroll state and goes back to the list, but the rest of this branch
					// still runs for this frame.
					helpItemFocus_ = 0;
					scrollFocus_ = 0;
					winExeNum_ = 0;
				}
				//横列
				int lineSize = ap_.helpData_.Length / 7;
				//横列補正
				if (ap_.helpData_.Length % 7 != 0) {
					lineSize++;
				}
				//変数に格納
				bool up = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY.UP);
				// Key states are read once and reused, so every check in this frame sees the same
				// input.
				bool down = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY.DOWN);
				bool up1 = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY.LEFT);
				bool down1 = CanvasEx.GetKeyDtoA(gc_, Canvas.KEY.RIGHT);
				//操作説明書きの行列が描画エリア外の時でスクロール操作
				if (7 < helpTxt_.Length) {
					//残りの操作説明書きの行列
					int end = helpTxt_.Length - 6;
					// Scrolling happens only when the text has more than 7 lines. With end =
					// length - 6, helpItemFocus_ stays within 0 to end - 1, so 10 lines give end =
					// 4 and a range of 0 to 3.
					if (up && helpItemFocus_ > 0) {
						helpItemFocus_--;
						if (helpItemFocus_ < 0) {
							helpItemFocus_ = 0;
						}
					}
					if (down) {
						helpItemFocus_++;
						if (end - 1 < helpItemFocus_) {
							helpItemFocus_ = end - 1;
						}
					}
					//現在のページ初期化処理
					ScrollPro(helpItemFocus_, end + 1, 1, up, down);
					if (up) {
						if (helpItemFocus_ == end - 1) {
							// When moving up from the last scroll position, scrollFocus_ is set to
							// match helpItemFocus_.
							scrollFocus_ = helpItemFocus_;
						}
					}
				}
				//左に動かす
				if (up1) {
					// Left steps back one entry. Past the top it moves to row 6 of the previous
					// column.
					helpFocus_.y--;
					if (helpFocus_.y < 0) {
						helpFocus_.y = 6;
						helpFocus_.x--;
						if (helpFocus_.x < 0) {
							// Wrapping past the first column lands on the last column, at its last
							// filled row when that column is partial. For example, 16 entries give
							// x = 2 and y = 1.
							helpFocus_.x = lineSize - 1;
							if ((ap_.helpData_.Length) % 7 != 0) {
								helpFocus_.y = (ap_.helpData_.Length) % 7 - 1;
							}
						}
					}
				}
				//右に動かす
				if (down1) {
					helpFocus_.y++;
					if (6 < helpFocus_.y) {
						// Right steps forward one entry. Past row 6 it moves to the top of the
						// next column, wrapping to column 0 after the last.
						helpFocus_.y = 0;
						helpFocus_.x++;
						if (lineSize - 1 < helpFocus_.x) {
							helpFocus_.x = 0;
						}
					}
					//存在しない選択肢の時
					int pos = helpFocus_.x * 7 + helpFocus_.y;
					if (ap_.helpData_.Length - 1 < pos) {
						// A position past the last entry, which is possible in a partial column,
						// resets to the first entry.
						helpFocus_.SetPos(0,0);
					}
				}
				//存在する一覧の番号を表示してあげる
				int num = helpFocus_.x * 7 + helpFocus_.y;
				//カーソルが移動したとき描画項目スクロール初期化
				if (up1 || down1) {
					// After a left or right step the new entry is loaded with scrolling reset and
					// look cleared.
					helpItemFocus_ = 0;
					scrollFocus_ = 0;
					//新しく読んだ説明書きは「look値」をリセットにする
					ap_.helpData_[num].look = 0;
					helpTxt_ = CanvasEx.ToStrCustomArray(
						CanvasEx.Split(ap_.helpData_[num].text, "\n", false, false, false, true), 1, 16);
				}
			}
			// Always false here, so the help menu closes only from the list state.
			return false;
		}
	}
}
