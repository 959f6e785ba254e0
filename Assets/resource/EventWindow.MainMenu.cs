/*
 * Draws the event window's main menu and sub-menu and builds the windows those menus open. Both
 * draw methods scale each row's background by an opening counter clamped at 3 and register one
 * touch area per row. They draw a badge image on rows whose entries still have unset first-time
 * flags, then draw a blinking cursor. Both advance the shared KeyAnimeT_ counter, so a frame that
 * calls both moves the blink twice as fast. GetMenuWindow maps a menu code to a new EventWindow,
 * and CreateDebugWindow builds the debug list window.
 */
namespace resource {
	
	public partial class EventWindow {
		/// <summary>
		/// Draws one row per T_Menu entry at 40-pixel spacing, highlights the curPos row and
		/// registers touch areas. The arrow is drawn only when nowFocus is true.
		/// </summary>
		private void DrawMenu(bririlin.unity.ui.Graphics g, string[] T_Menu, int tx, int ty, int curPos, int openTime, bool nowFocus)
		{
			// Clamping makes openTime 3 the fully open state. At 1 the row background is 80*1/3 =
			// 26 by 20*1/3 = 6 pixels, at 2 it is 53 by 13, and at 3 or more it is 80 by 20.
			if (3 < openTime) {
				openTime = 3;
			}
			int T_MenuType9 = 0;
			// A six-entry menu takes its icon offsets from the six-row palette table. Any other
			// length uses the five-row table, which also supplies a source y.
			if (T_Menu.Length == 6) {
				T_MenuType9 = 1;
			}
			int[][] T_WidthSelect = new int[][]{new int[2], new int[]{38, 0}, new int[]{19, 0}, new int[]{76, 0}, new int[]{95, 0}};
			int[][] T_WidthSelectPalette = new int[][]{new int[2], new int[]{38, 0}, new int[]{19, 0}, new int[]{57, 0}, new int[]{76, 0}, new int[]{95, 0}};
			int moveY = 40;
			int plusY = 11;
			// Shifting ty by plusY and subtracting it again for backgrounds and touch areas keeps
			// those at the caller's ty + 40*i. Icons and text sit lower: icons at ty + 13 + 40*i
			// and text at ty + 26 + 40*i.
			ty += plusY;
			for (int i = 0; i < T_Menu.Length; i++) {
				mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(2), tx, ty + i * moveY - plusY, 24, 20, 80 * openTime / 3, 20 * openTime / 3);
				if (T_MenuType9 == 1) {
					mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(18), tx + 1, ty + 2 + i * moveY, T_WidthSelectPalette[i][0], 0, 19, 16);
				}
				else {
					mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(18), tx + 1, ty + 2 + i * moveY, T_WidthSelect[i][0], T_WidthSelect[i][1], 19, 16);
				}
				// The row index is ORed into the low bits of the touch code, so row 2 registers
				// 917504 | 2 = 917506 and the handler can recover which row was hit.
				AddTouchListEx(3, tx + 3, ty + 2 + i * moveY - plusY, 80, moveY, 917504 | i, bririlin.unity.surface.TouchOption.Create().Margin(0, 0, 0, 0));
			}
			// The highlighted row is drawn at full size from a different source row, so the
			// current entry shows even while the menu is still opening. Its icon is redrawn so it
			// stays on top.
			mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(2), tx, ty + curPos * moveY - plusY, 24, 0, 80, 20);
			if (T_MenuType9 == 1) {
				mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(18), tx + 1, ty + 2 + curPos * moveY, T_WidthSelectPalette[curPos][0], 0, 19, 16);
			}
			else {
				mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(18), tx + 1, ty + 2 + curPos * moveY, T_WidthSelect[curPos][0], T_WidthSelect[curPos][1], 19, 16);
			}
			g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
			// In English, labels shift 4 pixels left inside their 52-pixel centred box.
			int plusX = bririlin.unity.util.Language.English() ? -4 : 0;
			for (int i = 0; i < T_Menu.Length; i++) {
				mySystem.ui.GraphicsEx.DrawAnchorString(g, T_Menu[i], tx + 23 + plusX, ty + 15 + i * moveY, 52, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
			}
			bool drawAlt = false;
			// The row 1 badge appears if any location has both openGoOut_ and goOutFirstFlag_ at
			// 0.
			for (int i = 0; i < ap_.goOutData_.Length; i++) {
				if (ap_.player.openGoOut_[i] == 0 && ap_.goOutFirstFlag_[i] == 0) {
					drawAlt = true;
				}
			}
			if (drawAlt) {
				g.DrawImage(ap_.commonImg.GetImg(40), tx, ty + 1 * moveY);
			}
			drawAlt = false;
			// The row 2 badge appears if any problem in any problemList_ group still has
			// problemFirstFlag_ at 0 for its ID.
			for (int i = 0; i < this.problemList_.Length; i++) {
				for (int j = 0; j < this.problemList_[i].Size(); j++) {
					script.ProblemData problemData = (script.ProblemData)this.problemList_[i].ElementAt(j);
					if (ap_.problemFirstFlag_[problemData.ID] == 0) {
						drawAlt = true;
					}
				}
			}
			if (drawAlt) {
				g.DrawImage(ap_.commonImg.GetImg(40), tx, ty + 2 * moveY);
			}
			if (nowFocus) {
				KeyAnimeT_++;
				// The modulo keeps the counter bounded. KeyAnimeT_ / 6 % 2 flips between 0 and 1
				// every six frames, so the arrow bobs one pixel.
				KeyAnimeT_ %= 100000;
				mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), tx + 1 + 40 + KeyAnimeT_ / 6 % 2 + 13 + 15, ty + 7 + moveY * curPos, 51, 21, 16, 10);
			}
		}

		/// <summary>
		/// Draws a sub-menu with the same row spacing and opening animation as DrawMenu, using its
		/// own background rows and touch code 196608 | i. Unlike DrawMenu, it always advances the
		/// blink counter and always draws the arrow.
		/// </summary>
		private void DrawSubMenu(bririlin.unity.ui.Graphics g, string[] T_Menu, int tx, int ty, int curPos, int openTime, int parentTime)
		{
			KeyAnimeT_++;
			KeyAnimeT_ %= 100000;
			if (3 < openTime) {
				openTime = 3;
			}
			int moveY = 40;
			int plusY = 11;
			for (int i = 0; i < T_Menu.Length; i++) {
				mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(2), tx, ty + i * moveY - plusY, 24, 60, 80 * openTime / 3, 20 * openTime / 3);
				AddTouchListEx(3, tx, ty + i * moveY - plusY, 80, moveY, 196608 | i, null);
			}
			mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(2), tx, ty + curPos * moveY - plusY, 24, 40, 80, 20);
			g.SetColor(mySystem.ui.GraphicsEx.DEFAULT_COLOR_BLACK);
			for (int i = 0; i < T_Menu.Length; i++) {
				mySystem.ui.GraphicsEx.DrawAnchorString(g, T_Menu[i], tx, ty + 15 + i * moveY, 75, 0, mySystem.ui.GraphicsEx.ANCHOR_WIDTH_CENTER);
			}
			// The badge check depends on the main menu entry currently focused. Only when its
			// first exe value is 21 does each sub-row i get a badge, if problemList_ group i has
			// any problem with problemFirstFlag_ still at 0.
			int[][] T_exeMenuData1 = (int[][])this.menuExeList.ElementAt(menuMainFocus_);
			if (T_exeMenuData1[0][0] == 21) {
				bool[] alt = new bool[2];
				for (int i = 0; i < this.problemList_.Length; i++) {
					for (int j = 0; j < this.problemList_[i].Size(); j++) {
						script.ProblemData problemData = (script.ProblemData)this.problemList_[i].ElementAt(j);
						if (ap_.problemFirstFlag_[problemData.ID] == 0) {
							alt[i] = true;
						}
					}
				}
				for (int i = 0; i < alt.Length; i++) {
					if (alt[i]) {
						g.DrawImage(ap_.commonImg.GetImg(40), tx, ty + i * moveY);
					}
				}
			}
			// The offsets add up to tx + 65 plus the blink pixel horizontally and ty + 5 +
			// 40*curPos vertically.
			mySystem.ui.GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(1), 6 + tx - 52 + 120 + KeyAnimeT_ / 6 % 2 - 5 - 2 - 2, ty + 20 - 19 + curPos * moveY + 4, 51, 21, 16, 10);
		}

		/// <summary>
		/// Returns the window for a menu code, or null after logging the code if no branch matches.
		/// The checks are separate ifs rather than an else chain, so the last matching one decides
		/// the result.
		/// </summary>
		public static EventWindow GetMenuWindow(int type)
		{
			EventWindow eventWindow = null;
			// For codes 22 and 23, the fixed event runs first, and only if CheckExeEvent allows
			// it. The problem window is then opened with 0 or 1 respectively.
			if (type == 22) {
				if (main.AppData.GetInstance().CheckExeEvent(32)) {
					main.AppData.GetInstance().ExeFixedEvent(32);
				}
				eventWindow = EventWindow.CreateProblemWindow(-1, 0);
			}
			if (type == 23) {
				if (main.AppData.GetInstance().CheckExeEvent(31)) {
					main.AppData.GetInstance().ExeFixedEvent(31);
				}
				eventWindow = EventWindow.CreateProblemWindow(-1, 1);
			}
			if (type == 0) {
				// Creation starts only when actionState[1] is 1 and createType_ is neither 2 nor
				// 3. Otherwise a dialog shows one text for createType_ 2 or 3 and the other text
				// in every remaining case.
				if (main.AppData.GetInstance().player.actionState[1] == 1 && main.AppData.GetInstance().player.createType_ != 2 && main.AppData.GetInstance().player.createType_ != 3) {
					if (main.AppData.GetInstance().CheckExeEvent(29)) {
						main.AppData.GetInstance().ExeFixedEvent(29);
					}
					// Fixed event 54 is considered only while the player's STATE_KNOW value is
					// zero or less.
					if (main.AppData.GetInstance().player.stateList[Player.STATE_KNOW] <= 0 && main.AppData.GetInstance().CheckExeEvent(54)) {
						main.AppData.GetInstance().ExeFixedEvent(54);
					}
					eventWindow = EventWindow.CreateCreateStart(-1, null, -1);
				}
				else {
					string text = system.KairoText.LT("創作中です");
					if (main.AppData.GetInstance().player.createType_ == 2 || main.AppData.GetInstance().player.createType_ == 3) {
						text = system.KairoText.LT("連載中です");
					}
					eventWindow = EventWindow.CreateDialogWindow(-1, text, 0);
				}
			}
			if (type == 13) {
				eventWindow = EventWindow.CreateProfileWindow(-1);
			}
			if (type == 24) {
				eventWindow = EventWindow.CreateSelectPublisherWindow(-1, 1);
			}
			if (type == 9) {
				eventWindow = EventWindow.CreateAddAssistant(-1);
			}
			if (type == 10) {
				eventWindow = EventWindow.CreateDismissAssistant(-1, int.MinValue);
			}
			if (type == 14) {
				eventWindow = EventWindow.CreateDetails(-1, null);
			}
			if (type == EventWindow.CALL_MENU_PRIZE) {
				eventWindow = EventWindow.CreateTrophy(-1, int.MinValue);
			}
			if (type == 25) {
				eventWindow = EventWindow.CreateRanking(-1);
			}
			if (type == EventWindow.CALL_MENU_NETRANK) {
				eventWindow = EventWindow.CreateSystemMenuWindow(-1, 3);
			}
			if (type == 17) {
				eventWindow = EventWindow.CreateSystemMenuWindow(-1, 0);
			}
			if (type == 18) {
				eventWindow = EventWindow.CreateSystemMenuWindow(-1, 1);
			}
			if (type == 19) {
				eventWindow = EventWindow.CreateSystemMenuWindow(-1, 2);
			}
			if (type == 20) {
				eventWindow = EventWindow.CreateSystemMenuWindow(-1, 4);
			}
			if (eventWindow == null) {
				bririlin.unity.util.Log.Info("create miss=" + type, null);
			}
			return eventWindow;
		}
		public static EventWindow CreateDebugWindow(int after)
		{
			// The labels are filled only when DEBUG_INFO is set; otherwise debugStr_ keeps
			// whatever the constructor gave it. Focus slot 11 is then set to 25 and slots 12 and
			// 13 to -1.
			EventWindow eventWindow = new EventWindow(11, after, 17);
			if (main.AppData.DEBUG_INFO) {
				eventWindow.debugStr_ = new string[]{system.KairoText.LT("家具の到着地点描画"), system.KairoText.LT("人の歩き情報"), system.KairoText.LT("人アニメ確認"), system.KairoText.LT("映画,ｱﾆﾒ化ｲﾍﾞﾝﾄ"), system.KairoText.LT("月の変更"), system.KairoText.LT("日の変更"), system.KairoText.LT("お金追加"), system.KairoText.LT("知識追加"), system.KairoText.LT("最大所持知識"), system.KairoText.LT("最大投資知識"), system.KairoText.LT("経験値追加"), system.KairoText.LT("主人公頭ID"), system.KairoText.LT("主人公体ID"), system.KairoText.LT("設定全解放"), system.KairoText.LT("テーマ全解放"), system.KairoText.LT("舞台全解放"), system.KairoText.LT("パラメータ変更"), system.KairoText.LT("漫画家ﾗﾝｸ変更"), system.KairoText.LT("出版社全解放"), system.KairoText.LT("トロフィー全取得"), system.KairoText.LT("Zソート確認"), system.KairoText.LT("創作時のﾊﾟﾗﾒｰﾀ確認"), system.KairoText.LT("全設定Lv変更"), system.KairoText.LT("全テーマLv変更"), system.KairoText.LT("全舞台Lv変更"), system.KairoText.LT("外出先全解放"), system.KairoText.LT("創作時の時間経過速度UP"), system.KairoText.LT("プラン全解放"), system.KairoText.LT("喜び実行"), system.KairoText.LT("悲しみ実行"), system.KairoText.LT("表彰式"), system.KairoText.LT("課題全解放"), system.KairoText.LT("全社の新密度"), system.KairoText.LT("アシスタント全解放"), system.KairoText.LT("高速化解放"), system.KairoText.LT("プラン発動"), system.KairoText.LT("授賞式"), system.KairoText.LT("引越し"), system.KairoText.LT("体力回復"), system.KairoText.LT("売上レート確認"), system.KairoText.LT("漫画判定確認"), system.KairoText.LT("固有ファン層"), system.KairoText.LT("全社ファン数最大"), system.KairoText.LT("アシスタント最大"), system.KairoText.LT("機材レベル最大"), system.KairoText.LT("エンディング"), system.KairoText.LT("設定開閉"), system.KairoText.LT("会話確認"), system.KairoText.LT("ニュース確認(一部ﾌｧﾝﾚﾀｰ)"), system.KairoText.LT("ファンレター確認"), system.KairoText.LT("外出ワード確認"), system.KairoText.LT("回イベント確認"), system.KairoText.LT("吹き出し確認"), system.KairoText.LT("吹き出し確認2"), system.KairoText.LT("イベントメッセージ"), system.KairoText.LT("ダイアログ確認"), system.KairoText.LT("連載イベント確認")};
			}
			eventWindow.winFocus_[11] = 25;
			eventWindow.winFocus_[12] = -1;
			eventWindow.winFocus_[13] = -1;
			return eventWindow;
		}
	}
}
