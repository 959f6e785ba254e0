/*
 * Runs one frame of a debug menu inside EventWindow, active only while main.AppData.DEBUG_INFO is
 * set. Up and down move a cursor over 15 rows, soft key 1 pages through debugStr_ in blocks of 15,
 * and the page and row together give an item ID that selects one branch below. Each branch reads
 * the keypad through mySystem.ui.CanvasEx and then either edits player, publisher, assistant or
 * AppData state directly, or pushes a generated event window onto the front of ap_.subEvent.
 * Per-item selections persist between calls in winFocus_ slots, and each branch uses its own slot
 * index. The method returns true only when soft key 2 is pressed; every other path returns false.
 */
using System;
using bririlin.unity.util;
using UnityEngine;
namespace resource{
public partial class EventWindow{


	/// <summary>
	/// Meant to be called once per frame. The cursor state lives in debugFocus_ and
	/// debugPageFocus_, so a single call only moves the cursor or acts on the item selected at that
	/// moment.
	/// </summary>
	private bool DebugProcess(){//---------------------------------------------------
		if (main.AppData.DEBUG_INFO){
			// The soft labels are re-set on every call while debug is on. Both texts go through
			// KairoText.LT for localisation.
			gc_.SetSoftLabel(system.KairoText.LT("次ﾍﾟｰｼﾞ"), system.KairoText.LT("戻る"), null, null);

			// Soft key 2 is checked before any other key, so a frame that presses it returns true
			// and skips all the item handling below.
			if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT2)){
				return true;
			}
			// debugの切り替え
			if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT1)){
				// Ceiling division of debugStr_.Length by 15. For example, 57 entries give 57/15 =
				// 3 with a remainder of 12, so there are 4 pages.
				int pageMaxNum = (debugStr_.Length / 15);
				if ((debugStr_.Length % 15) != 0) {
					pageMaxNum++;
				}
				
				// Advances to the next page and wraps back to page 0 after the last one. The row
				// cursor debugFocus_ is kept as it is.
				this.debugPageFocus_ = (this.debugPageFocus_+1) % pageMaxNum;
			}
			
			// ------------------------
			// 移動処理
			if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_UP)){
				// Adding 15 before the modulo keeps the result non-negative. From row 0,
				// (0-1+15)%15 = 14, so the cursor wraps to the bottom row.
				this.debugFocus_ = (this.debugFocus_-1+15) % 15;
			}
			if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_DOWN)){
				this.debugFocus_ = (this.debugFocus_+1) % 15;
			}
			// ------------------------
			
			// 選択項目のID
			int ID = this.debugPageFocus_ * 15 + debugFocus_;
			
			// debug用
			if (ID == 0){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[0] == 0){
						main.AppData.debugFlag[0] = 1;
					}else{
						main.AppData.debugFlag[0] = 0;
					}
				}
			}
			if (ID == 1){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[1] == 0){
						main.AppData.debugFlag[1] = 1;
					}else{
						main.AppData.debugFlag[1] = 0;
					}
				}
			}
			if (ID == 2){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// Every generated event in this method is inserted at index 0, which places it
					// ahead of entries already in ap_.subEvent.
					ap_.subEvent.InsertElementAt(CreateDebugHumanAnime(), 0);
				}
			}
			// 創作イベント
			if (ID == 3) {
				// winFocus_[1] is updated through FocusPro with 2 as the count argument. It
				// chooses the second argument passed to CreateBigEvent on Enter.
				winFocus_[1] = this.FocusPro(winFocus_[1], 2, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateBigEvent(-1, winFocus_[1], null, null), 0);
				}
			}
			if (ID == 4){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					// The month is clamped to the range 1–12 and does not wrap at either end.
					if (ap_.player.stateList[Player.STATE_MONTH] > 1){
						ap_.player.stateList[Player.STATE_MONTH]--;
					}
				}else if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					if (ap_.player.stateList[Player.STATE_MONTH] < 12){
						ap_.player.stateList[Player.STATE_MONTH]++;
					}
				}
			}
			if (ID == 5){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					if (ap_.player.stateList[Player.STATE_DATE] > 1){
						ap_.player.stateList[Player.STATE_DATE]--;
					}
				}else if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// The day is clamped to the range 1–30, whatever the month.
					if (ap_.player.stateList[Player.STATE_DATE] < 30){
						ap_.player.stateList[Player.STATE_DATE]++;
					}
				}
			}
			if (ID == 6){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// The money step grows with the wait time reported for the key. Below 50 it is
					// 1000, below 100 it is 5000, and beyond that the integer formula applies.
					int tmp_wait = mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_ENTER);
					if (tmp_wait < 50){
						ap_.player.haveMoney += 1000;
					}else if (tmp_wait < 100){
						ap_.player.haveMoney += 5000;
					}else {
						// Worked example for a wait of 250: 250/10 = 25, times 2 = 50, times 1000
						// = 50000, times (250/100+1) = 3 gives 150000, and times (250/1000+1) = 1
						// leaves 150000.
						ap_.player.haveMoney += tmp_wait / 10 * 2 * 1000 * (tmp_wait / 100 + 1) * (tmp_wait / 1000 + 1);
					}
				}else if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					int tmp_wait = mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_LEFT);
					if (tmp_wait < 50){
						ap_.player.haveMoney += 1000;
					}else if (tmp_wait < 100){
						ap_.player.haveMoney += 5000;
					}else {
						ap_.player.haveMoney += tmp_wait / 10 * 2 * 1000 * (tmp_wait / 100 + 1) * (tmp_wait / 1000 + 1);
					}
				}else if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// Right subtracts using the same step table. haveMoney has no lower clamp
					// here.
					int tmp_wait = mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT);
					if (tmp_wait < 50){
						ap_.player.haveMoney -= 1000;
					}else if (tmp_wait < 100){
						ap_.player.haveMoney -= 5000;
					}else {
						ap_.player.haveMoney -= tmp_wait / 10 * 2 * 1000 * (tmp_wait / 100 + 1) * (tmp_wait / 1000 + 1);
					}
				}
			}
			if (ID == 7){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) ||
				 	mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){

					// With Enter or Left held, the small step of 10 applies when either key
					// reports a wait below 50. Otherwise the step is 50.
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) < 50 ||
			 			mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_LEFT) < 50){
						ap_.player.stateList[Player.STATE_KNOW] += 10;
					}else {
						ap_.player.stateList[Player.STATE_KNOW] += 50;
					}
					// Knowledge is clamped to the range 0–999 after each change.
					if (999 < ap_.player.stateList[Player.STATE_KNOW]){
						ap_.player.stateList[Player.STATE_KNOW] = 999;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT) < 50){
						ap_.player.stateList[Player.STATE_KNOW] -= 10;
					}else {
						ap_.player.stateList[Player.STATE_KNOW] -= 50;
					}
					if (ap_.player.stateList[Player.STATE_KNOW] < 0){
						ap_.player.stateList[Player.STATE_KNOW] = 0;
					}
				}
			}
			// ID 10 handles only Enter and only increases, capped at 999.
			if (ID == 10){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) < 50){
						ap_.player.stateList[Player.STATE_EXP_STOCK] += 10;
					}else {
						ap_.player.stateList[Player.STATE_EXP_STOCK] += 50;
					}
					if (999 < ap_.player.stateList[Player.STATE_EXP_STOCK]){
						ap_.player.stateList[Player.STATE_EXP_STOCK] = 999;
					}
				}
			}
			if (ID == 8){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) ||
				 	mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){

					// Knowledge max moves by 1, or by 5 on a longer wait, and is clamped to the
					// range 1–999. ID 9 does the same for STATE_USE_KNOW_MAX.
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) < 50 ||
				 		mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_LEFT) < 50){
						ap_.player.stateList[Player.STATE_KNOW_MAX]++;
					}else {
						ap_.player.stateList[Player.STATE_KNOW_MAX] += 5;
					}
					if (999 < ap_.player.stateList[Player.STATE_KNOW_MAX]){
						ap_.player.stateList[Player.STATE_KNOW_MAX] = 999;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT) < 50){
						ap_.player.stateList[Player.STATE_KNOW_MAX]--;
					}else {
						ap_.player.stateList[Player.STATE_KNOW_MAX] -= 5;
					}
					if (ap_.player.stateList[Player.STATE_KNOW_MAX] < 1){
						ap_.player.stateList[Player.STATE_KNOW_MAX] = 1;
					}
				}
			}
			if (ID == 9){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) ||
				 	mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){

					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_ENTER) < 50 ||
				 		mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_LEFT) < 50){
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX]++;
					}else {
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX] += 5;
					}
					if (999 < ap_.player.stateList[Player.STATE_USE_KNOW_MAX]){
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX] = 999;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					if (mySystem.ui.CanvasEx.GetKeyWaitTime(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT) < 50){
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX]--;
					}else {
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX] -= 5;
					}
					if (ap_.player.stateList[Player.STATE_USE_KNOW_MAX] < 1){
						ap_.player.stateList[Player.STATE_USE_KNOW_MAX] = 1;
					}
				}
			}
			if (ID == 11){
				// The head ID is moved through FocusPro with the count of loaded head images. It
				// is then copied to the player's Human object so that the on-screen character
				// matches. ID 12 does the same for the body.
				ap_.player.headID_ = this.FocusPro(ap_.player.headID_, ap_.headImg_.GetImg().Length, 1);
				objects.Human ph = ap_.GetPlayerHuman();
				ph.headID_ = ap_.player.headID_;
			}
			if (ID == 12){
				ap_.player.bodyID_ = this.FocusPro(ap_.player.bodyID_, ap_.bodyImg_.GetImg().Length, 1);
				objects.Human ph = ap_.GetPlayerHuman();
				ph.bodyID_ = ap_.player.bodyID_;
			}
			if (ID == 13){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// IDs 13, 14, 15, 18, 25, 27 and 33 all set every entry of one player array to
					// 0 and then confirm with a dialog.
					for (int i=0; i<ap_.player.comicSetting_.Length; i++){
						ap_.player.comicSetting_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("設定が全て解放されました"));
				}
			}
			if (ID == 14){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.comicTheme_.Length; i++){
						ap_.player.comicTheme_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("テーマが全て解放されました"));
				}
			}
			if (ID == 15){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.comicStage_.Length; i++){
						ap_.player.comicStage_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("舞台が全て解放されました"));
				}
			}
			if (ID == 16){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					// Steps by 5 within the range 5–800 and wraps at both ends. Left from 5 gives
					// 0, which becomes 800; Right from 800 gives 805, which becomes 5.
					this.winFocus_[0] -= 5;
					if (this.winFocus_[0] <= 0){
						this.winFocus_[0] = 800;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[0] += 5;
					if (winFocus_[0] > 800){
						this.winFocus_[0] = 5;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.skillState.Length; i++){
						// Index 0 of skillState is skipped, so only the entries from 1 upward
						// receive the chosen value.
						if(i!=0) ap_.player.skillState[i] = this.winFocus_[0];
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全パラメータが<0>になりました", this.winFocus_[0]));
				}
			}
			if (ID == 17){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT) &&
				ap_.player.comicRank_ > 0){
					ap_.player.comicRank_--;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT) &&
				ap_.player.comicRank_ < 10){
					ap_.player.comicRank_++;
				}
			}
			if (ID == 18){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.openCompany_.Length; i++){
						ap_.player.openCompany_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("出版社が全て解放されました"));
				}
			}
			if (ID == 19){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.openTrophy_.Length; i++){
						ap_.player.openTrophy_[i] = 0;
					}
					// Besides openTrophy_, clears getTrophyFlag_ on every publisher of the
					// player's current road, ap_.player.myRoad_.
					for (int j=0; j<ap_.publishData_[ap_.player.myRoad_].Length; j++){
						for (int i=0; i<ap_.publishData_[ap_.player.myRoad_][j].getTrophyFlag_.Length; i++){
							ap_.publishData_[ap_.player.myRoad_][j].getTrophyFlag_[i] = 0;
						}
					}
					
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("トロフィーを全て取得しました"));
				}
			}
			if (ID == 20){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[20] == 0){
						main.AppData.debugFlag[20] = 1;
					}else{
						main.AppData.debugFlag[20] = 0;
					}
				}
			}
			if (ID == 21){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[21] == 0){
						main.AppData.debugFlag[21] = 1;
					}else{
						main.AppData.debugFlag[21] = 0;
					}
				}
			}
			
			// setting
			if (ID == 22){
				// The level is chosen through FocusPro with a count of 6. Enter writes it into
				// every settingLv for the current road and resets the matching settingCreateNum to
				// 0. IDs 23 and 24 do the same for themes and stages.
				winFocus_[2] = this.FocusPro(winFocus_[2], 6, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.comSetting_[ap_.player.myRoad_].settingLv.Length; i++){
						ap_.comSetting_[ap_.player.myRoad_].settingLv[i] = winFocus_[2];
						ap_.comSetting_[ap_.player.myRoad_].settingCreateNum[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全設定のLvが<0>になりました", winFocus_[2]));
				}
			}
			
			// theme
			if (ID == 23){
				winFocus_[3] = this.FocusPro(winFocus_[3], 6, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.comTheme_.Length; i++){
						ap_.comTheme_[i].Lv = winFocus_[3];
						ap_.comTheme_[i].createNum = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全テーマのLvが<0>になりました", winFocus_[3]));
				}
			}
			
			// stage
			if (ID == 24){
				winFocus_[4] = this.FocusPro(winFocus_[4], 6, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.comStage_.Length; i++){
						ap_.comStage_[i].Lv = winFocus_[4];
						ap_.comStage_[i].createNum = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全テーマのLvが<0>になりました", winFocus_[4]));
				}
			}
			if (ID == 25){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.openGoOut_.Length; i++){
						ap_.player.openGoOut_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全ての外出先が解放されました"));
				}
			}
			if (ID == 26){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[26] == 0){
						main.AppData.debugFlag[26] = 1;
					}else{
						main.AppData.debugFlag[26] = 0;
					}
				}
			}
			if (ID == 27){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.openPlan_.Length; i++){
						ap_.player.openPlan_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全てのプランが解放されました"));
				}
			}
			if (ID == 28){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateEventWindow(-1, 0, system.KairoText.LT("やったー"), "\n", 0, -1), 0);
				}
			}
			if (ID == 29){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateEventWindow(-1, 1, system.KairoText.LT("かなしい"), "\n", 2, -1), 0);
				}
			}
			if (ID == 30){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateEventWindow(-1, 3, system.KairoText.LT("とてもうれしい"), "\n", 4,
						this.ap_.trophyList_[main.AppData.Random(24)].imgID_), 0);
				}
			}
			if (ID == 31){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<this.ap_.player.problemList.Length; i++){
						// Increments element [0] of every problemList row once for each Enter
						// press.
						this.ap_.player.problemList[i][0]++;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全ての課題が解放されました"));
				}
			}
			if (ID == 32){
				winFocus_[5] = this.FocusPro(winFocus_[5], 6, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.publishData_[ap_.player.myRoad_].Length; i++){
						// Sets confidence_ of every publisher on the current road to the level
						// chosen in winFocus_[5].
						this.ap_.publishData_[this.ap_.player.myRoad_][i].confidence_ = this.winFocus_[5];
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全社の親密度が<0>になりました", this.winFocus_[5]));
				}
			}
			if (ID == 33){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.player.openAssi_.Length; i++){
						ap_.player.openAssi_[i] = 0;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("全てのアシスタントが解放されました"));
				}
			}
			if (ID == 34){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// Writes 0 into slot 23 of systemSettingInfo_.
					ap_.systemSettingInfo_[23] = 0;
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("高速化が解放されました"));
				}
			}
			if (ID == 35){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[35] == 0){
						main.AppData.debugFlag[35] = 1;
					}else{
						main.AppData.debugFlag[35] = 0;
					}
				}
			}
			if (ID == 36){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					// debugFlag[36] is used here as a value in the range 0–2 instead of a toggle.
					// Left and Right move it without wrapping.
					if (main.AppData.debugFlag[36] > 0){
						main.AppData.debugFlag[36] = main.AppData.debugFlag[36] - 1;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					if (main.AppData.debugFlag[36] < 2){
						main.AppData.debugFlag[36] = main.AppData.debugFlag[36] + 1;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// A value of 1 passes isGoldTrophy and a value of 2 passes isJinGoldTrophy; 0
					// passes neither. The winning event uses the first publisher of the current
					// road.
					bool isGoldTrophy = main.AppData.debugFlag[36]==1 ? true : false;
					bool isJinGoldTrophy = main.AppData.debugFlag[36]==2 ? true : false;
					ap_.subEvent.InsertElementAt(CreateWinning(-1, isGoldTrophy, null, ap_.publishData_[ap_.player.myRoad_][0], isJinGoldTrophy), 0);
				}
			}
			if (ID == 37){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// The room level cycles modulo the number of roomSet entries. For example,
					// with 3 rooms the level goes 2 → 0.
					ap_.player.stateList[Player.STATE_ROOM_LV] = (this.ap_.player.stateList[Player.STATE_ROOM_LV] + 1) % main.AppData.roomSet.Length;
					// The executing process of gc_ is cast to form.GameScene so that the scene can
					// be re-initialised for the new room before the humans are reset.
					form.GameScene gs = (form.GameScene)mySystem.ui.CanvasEx.GetExeProcess(gc_);
					gs.MoveInit(ap_.player.stateList[Player.STATE_ROOM_LV]);
					for (int i=0; i<ap_.human_.Size(); i++){
						objects.Human hu = (objects.Human)ap_.human_.ElementAt(i);
						hu.MoveStateInit();
						// Staggers restart waits as 5, 10, 15 and so on, one step per human in
						// list order.
						hu.moveWait_ = (i+1)*5;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("<0>部屋目に引越しました", ap_.player.stateList[Player.STATE_ROOM_LV]));
				}
			}
			if (ID == 38){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					int[] tmp_totalParam = ap_.player.GetTotalParam();
					// Stamina is set to ten times the first value of GetTotalParam. For example, a
					// total of 12 gives 120.
					ap_.player.physicalPoint_ = tmp_totalParam[0] * 10;
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("体力が回復しました"));
				}
			}
			if (ID == 39){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[39] == 0){
						main.AppData.debugFlag[39] = 1;
					}else{
						main.AppData.debugFlag[39] = 0;
					}
				}
			}
			if (ID == 40){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					if (main.AppData.debugFlag[40] == 0){
						main.AppData.debugFlag[40] = 1;
					}else{
						main.AppData.debugFlag[40] = 0;
					}
				}
			}
			if (ID == 41){
				// Left adds one fan, up to 9999; Right removes one, down to 0.
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					ap_.player.playerFan_++;
					if (9999 < ap_.player.playerFan_){
						ap_.player.playerFan_ = 9999;
					}
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					ap_.player.playerFan_--;
					if (ap_.player.playerFan_ < 0){
						ap_.player.playerFan_ = 0;
					}
				}
			}
			if (ID == 42){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// ファン層
					for (int i=0; i<ap_.publishData_[ap_.player.myRoad_].Length; i++){
						script.Publisher pu = ap_.publishData_[ap_.player.myRoad_][i];
						for (int j=0; j<pu.fanLayer_.Length; j++){
							// Sets column 1 of every fanLayer_ row to 999 for each publisher on
							// the current road.
							pu.fanLayer_[j][1] = 999;
						}
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("ファン層が最大になりました"));
				}
			}
			if (ID == 43){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.assiData_.Length; i++){
						script.AssistantData asu = ap_.assiData_[i];
						for (int j=0; j<asu.param_.Length; j++){
							// Copies each assistant's maxParam into param_, index by index.
							asu.param_[j] = asu.maxParam[j];
						}
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("アシの能力が最大になりました"));
				}
			}
			if (ID == 44){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					for (int i=0; i<ap_.objData_[2].Length; i++){
						script.ObjectData objd = ap_.objData_[2][i];
						for (int j=0; j<objd.param.Length; j++){
							// Only non-zero params are changed, each to its default plus (j+1).
							// For example, index 2 becomes defPram[2]+3. Lv is then set to the
							// length of LvUpScr_.
							if (objd.param[j] != 0){
								objd.param[j] = objd.defPram[j] + (j+1);
							}
						}
						objd.Lv = objd.LvUpScr_.Length;
					}
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("機材の能力が最大になりました"));
				}
			}
			if (ID == 45){
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					// Clears debugFlag[45] and shows the accompanying message.
					main.AppData.debugFlag[45] = 0;
					mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("9時になるとエンディングを迎えます"));
				}
			}
			if (ID == 46){
				// Picks a comicSetting_ index through FocusPro. Enter flips that entry between 0
				// and 1. The name shown comes from the current road's settingName at the same
				// index.
				winFocus_[6] = this.FocusPro(winFocus_[6], ap_.player.comicSetting_.Length, 1);
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					string name = ap_.comSetting_[ap_.player.myRoad_].settingName[winFocus_[6]];
					if (ap_.player.comicSetting_[winFocus_[6]] == 0){
						ap_.player.comicSetting_[winFocus_[6]] = 1;
						mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("", name));
					}else {
						ap_.player.comicSetting_[winFocus_[6]] = 0;
						mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("", name));
					}
				}
			}
			if (ID == 47){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					// Left stops at 0. Right wraps from the last talk back to 0 through the
					// modulo, so with 200 talks index 199 goes to 0.
					this.winFocus_[7] = this.winFocus_[7] > 0 ? this.winFocus_[7]-1 : winFocus_[7];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[7] = this.winFocus_[7] < ap_.talkList_.Length ? (this.winFocus_[7]+1) % ap_.talkList_.Length : winFocus_[7];
				}
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					script.TalkData tad = ap_.talkList_[this.winFocus_[7]];
					// Tab-separated replacement values for the talk text: the player's full name,
					// the family name and two sample titles.
					string famN = java.lang.JString.New(ap_.player.GetFullName() + "\t" + ap_.player.GetFamilyName(true) + "\tサンプル本\tサンプル会社\t");
					if (149 <= this.winFocus_[7] && this.winFocus_[7] <= 169){
						// Talks 149–169 get a different value list that starts with 3, followed by
						// the family name and a sample company.
						famN = 3 + "\t" + ap_.player.GetFamilyName(true) + "\tサンプル会社";
					}
					string name = tad.charName;
					int headID = tad.headID;
					int bodyID = tad.bodyID;
					
					// 会話主がプレイヤーならプレイヤーの情報を使って代入
					if (main.AppData.isTalkPlayer(tad.charName)){
						name = ap_.player.GetFullName();
						headID = ap_.player.headID_;
						bodyID = ap_.player.bodyID_;
					}
					// 会話主が担当なら担当の情報を使って代入
					if (main.AppData.isTalkCharge(tad.charName)){
						name = ap_.publishData_[ap_.player.myRoad_][0].GetName();
						headID = ap_.publishData_[ap_.player.myRoad_][0].headID_;
						bodyID = ap_.publishData_[ap_.player.myRoad_][0].bodyID_;
					}
					
					if (tad.charName.Equals("アシスタント") || tad.charName.Equals(system.KairoText.LT("Assistant"))){
						// An assiID_ of -99 asks for a random assistant. The code first counts the
						// humans whose GetDefType() is 1.
						if (tad.assiID_ == -99){
							int tmp_count = 0;
							for (int i=0; i<ap_.human_.Size(); i++){
								objects.Human hu = (objects.Human)ap_.human_.ElementAt(i);
								if (hu.GetDefType() == 1){
									tmp_count++;
								}
							}
							
							if (0 < tmp_count){
								// Draws random human indices until it hits one whose type is 1.
								// The count taken above guarantees that at least one exists.
								// tmp_count is reused to hold that human's assistant ID.
								while (true){
									int ra = mySystem.ui.CanvasEx.GetRandInt(gc_, ap_.human_.Size());
									objects.Human hu = (objects.Human)ap_.human_.ElementAt(ra);
									if (hu.GetDefType() == 1){
										tmp_count = hu.assistantID_;
										break;
									}
								}
							
								script.AssistantData asid = ap_.assiData_[tmp_count];
								name = asid.name;
								headID = asid.headID;
								bodyID = asid.bodyID;
							}else {
								if (main.AppData.DEBUG_INFO){
									mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("アシスタントランダム会話\nアシスタントが0人です"));
								}
								// With no assistants present, the method returns false right away
								// and the rest of the menu is not processed this frame.
								return false;
							}
						}else {
							script.AssistantData an = ap_.assiData_[tad.assiID_];
							name = an.name;
							headID = an.headID;
							bodyID = an.bodyID;
						}
					}
					ap_.subEvent.InsertElementAt(CreateTalkWindow(-1, headID, bodyID, name, tad.talkList, famN), 0);
				}
			}
			if (ID == 48){
				// The replacement string is rebuilt on every frame while ID 48 is selected, but it
				// is used only when Enter is pressed.
				string famN = java.lang.JString.New(ap_.player.GetFullName() + "\t" + ap_.player.GetFamilyName(true) + "\tｻﾝﾌﾟﾙ本\tｻﾝﾌﾟﾙ会社\t");
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[8] = this.winFocus_[8] > 0 ? this.winFocus_[8]-1 : winFocus_[8];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// Left stops at 0 and Right wraps from the last headline back to 0. The same
					// index selects newsAttribute_, newsHeadLine_ and newsTxt_.
					this.winFocus_[8] = this.winFocus_[8] < ap_.newsHeadLine_.Length ? (this.winFocus_[8]+1) % ap_.newsHeadLine_.Length : winFocus_[8];
				}
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateNewsWindow(-1, ap_.newsAttribute_[this.winFocus_[8]], ap_.newsHeadLine_[this.winFocus_[8]], ap_.newsTxt_[this.winFocus_[8]], famN), 0);
				}
			}
			if (ID == 49){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[9] = this.winFocus_[9] > 0 ? this.winFocus_[9]-1 : winFocus_[9];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[9] = this.winFocus_[9] < ap_.fanLetter_.Length ? (this.winFocus_[9]+1) % ap_.fanLetter_.Length : winFocus_[9];
				}
				if (mySystem.ui.CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					Comic tmp_setC = this.ap_.GetComic(1);
					script.Publisher tmp_setP = this.ap_.publishData_[ap_.player.myRoad_][0];
					// Runs only when GetComic(1) and the current road's first publisher are both
					// non-null. Otherwise a dialog asks the user to create a comic first.
					if (tmp_setC == null || tmp_setP == null){
						mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("1コミック以上作成してから実行してください"));
					}else {
						try {
							FanLetterEvent flE = new FanLetterEvent();
							flE.Init(this.winFocus_[9], 0, null, null);
							// 置き換え表示用
							main.AppData app = main.AppData.GetInstance();
							// Init is called first, and then every argument is replaced with a
							// bracketed label. The letter therefore shows which slot fills each
							// placeholder instead of real game text.
							flE.args_[0] = "[0]主人公フルネーム";
							flE.args_[1] = "[1]主人公名字 ";
							flE.args_[2] = "[2]現在の連載作品";
							flE.args_[3] = "[3]連載中の担当出版社名";
							flE.args_[4] = "[4]一番最初の作品名";
							flE.args_[5] = "[5]過去の作品名をランダム";
							flE.args_[6] = "[6]最新の読切作品名(掲載済み)";
							flE.args_[7] = "[7]連載中の作品のﾃｰﾏ";
							flE.args_[8] = "[8]連載中の作品の舞台";
							flE.args_[9] = "[9]連載中の作品の設定 ";
							flE.args_[10]= "[10]連載中の雑誌名";
							string desc = string.Empty;
							// Joins the labels with tabs in slot order, which is the same format
							// as the famN strings above.
							for (int j=0; j<flE.args_.Length; j++){
								if (j!=0)desc+="\t";
								desc += flE.args_[j];
							}
							script.FanLetter fan = app.fanLetter_[flE.fanLetterId_];
							string str = string.Empty;
							for (int j=0; j<fan.letter_.Length; j++){
								// Entries of -1 are skipped. A newline is added before the last
								// entry and after the first one, and in English after every entry
								// as well.
								if (fan.letter_[j] == -1){
									continue;
								}
								if (j==fan.letter_.Length-1)str+="\n";
								str += app.fanLetterTable_[fan.letter_[j]].text_;
								if (Language.English())str+="\n";
								if (j==0)str+="\n";
							}
							EventWindow eve = CreateNewsWindow(-1, 1, fan.name_, str, desc);
							app.subEvent.InsertElementAt(eve, 0);
						}catch (System.Exception){
							mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("ｴﾗｰが発生しました。連載等を創作状況を変えてお試しください"));
						}
					}
				}
			}
			if (ID == 50){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[10] = this.winFocus_[10] > 0 ? this.winFocus_[10]-1 : winFocus_[10];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// Clamped to the range 0 through goOutData_.Length-1, with no wrap.
					this.winFocus_[10] = this.winFocus_[10] < ap_.goOutData_.Length-1 ? this.winFocus_[10]+1 : winFocus_[10];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					ap_.subEvent.InsertElementAt(CreateDebugGoOutHome(-1, this.winFocus_[10]), 0);
				}
			}
			if (ID == 51){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					// The index is clamped to the range 25–56 of knowEffect_.
					this.winFocus_[11] = this.winFocus_[11] > 25 ? this.winFocus_[11]-1 : 25;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[11] = this.winFocus_[11] < 56 ? this.winFocus_[11]+1 : 56;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					Comic setC = new Comic();
					setC.serialNum_ = 3;
					// Builds a throwaway Comic with serialNum_ 3 and copies the first three
					// termScr_ values of the chosen effect into history slots 4–6.
					setC.knowEffectHistory_[4] = this.ap_.knowEffect_[this.winFocus_[11]].termScr_[0];
					setC.knowEffectHistory_[5] = this.ap_.knowEffect_[this.winFocus_[11]].termScr_[1];
					setC.knowEffectHistory_[6] = this.ap_.knowEffect_[this.winFocus_[11]].termScr_[2];
					// debugKnowEventMode_ is set before CreateKnowEvent is called.
					debugKnowEventMode_ = true;
					ap_.subEvent.InsertElementAt(CreateKnowEvent(-1, setC), 0);
				}
			}
			if (ID == 52){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[12] = this.winFocus_[12] > 0 ? this.winFocus_[12]-1 : winFocus_[12];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// A negative value is reset to 0 before stepping. Right wraps after the last
					// balloon. This item has no Enter action; only winFocus_[12] changes.
					if (this.winFocus_[12] < 0){
						this.winFocus_[12] = 0;
					}
					this.winFocus_[12] = this.winFocus_[12] < objects.ObjectBase.balloonList.Length ? (this.winFocus_[12]+1) % objects.ObjectBase.balloonList.Length : winFocus_[12];
				}
			}
			if (ID == 53){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[13] = this.winFocus_[13] > 100 ? this.winFocus_[13]-1 : winFocus_[13];
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// Right lifts any value below 100 to 100 and then steps by one. At 159 the
					// modulo gives 0, and the next Right lifts it back to 100 and steps to 101.
					// Left never goes below 100.
					if (this.winFocus_[13] < 100){
						this.winFocus_[13] = 100;
					}
					this.winFocus_[13] = this.winFocus_[13] < 160 ? (this.winFocus_[13]+1) % 160 : winFocus_[13];
				
				}
			}
			if (ID == 54){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[14] = this.winFocus_[14] > 0 ? this.winFocus_[14]-1 : 0;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					// Clamped to the range 0 through evMessage_.Length-1.
					this.winFocus_[14] = this.winFocus_[14] < ap_.evMessage_.Length-1 ? this.winFocus_[14]+1 : ap_.evMessage_.Length-1;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					string famName = ap_.player.GetFullName() + "\t" + ap_.player.GetFamilyName(true) + "\t";
					famName += "ｻﾝﾌﾟﾙ本\t";
					famName += "ｻﾝﾌﾟﾙ会社\t";
					// The event uses publishData_[0][0] whatever the player's current road is.
					ap_.subEvent.InsertElementAt(CreateEventWindow(-1, this.winFocus_[14], famName, ap_.publishData_[0][0]), 0);
				}
			}
			if (ID == 55){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[15] = this.winFocus_[15] > 0 ? this.winFocus_[15]-1 : 0;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[15] = this.winFocus_[15] < ap_.dialogType_.Length-1 ? this.winFocus_[15]+1 : ap_.dialogType_.Length-1;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					string famName = java.lang.JString.New(ap_.player.GetFullName() + "\t" + ap_.player.GetFamilyName(true) + "\tｻﾝﾌﾟﾙ本\tｻﾝﾌﾟﾙ会社\t");
					int kind = -1;
					// kind copies the dialog type when that type is 0, 1 or 2, and stays -1 for
					// any other value.
					if (ap_.dialogType_[this.winFocus_[15]] == 0){
						kind = 0;
					}
					if (ap_.dialogType_[this.winFocus_[15]] == 1){
						kind = 1;
					}
					if (ap_.dialogType_[this.winFocus_[15]] == 2){
						kind = 2;
					}
					ap_.subEvent.InsertElementAt(CreateDialogWindow(-1, ap_.dialogStr_[this.winFocus_[15]], famName, kind, 0, this.winFocus_[15]), 0);
				}
			}
			if (ID == 56){
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_LEFT)){
					this.winFocus_[16] = this.winFocus_[16] > 0 ? this.winFocus_[16]-1 : 0;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_RIGHT)){
					this.winFocus_[16] = this.winFocus_[16] < ap_.seEvent_.Length-1 ? this.winFocus_[16]+1 : ap_.seEvent_.Length-1;
				}
				if (mySystem.ui.CanvasEx.GetKeyDtoA(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)){
					script.Publisher setPu = ap_.publishData_[ap_.player.myRoad_][0];
					Comic setCom = this.ap_.GetComic(1);
					
					// Like ID 49, this needs both an existing comic and a first publisher on the
					// current road.
					if (setCom == null || setPu == null){
						mySystem.ui.CanvasEx.ShowDialog(string.Empty, system.KairoText.LT("1コミック以上作成してから実行してください"));
					}else{
						script.SerialEvent serv = ap_.seEvent_[this.winFocus_[16]];
						// An exeRatio_[0] of 0 or 1 creates the same serial event. Any other value
						// creates nothing.
						if (serv.exeRatio_[0] == 0){
							ap_.subEvent.InsertElementAt(CreateSerialEvent(-1, serv, setCom, setPu), 0);
						}else if (serv.exeRatio_[0] == 1){
							ap_.subEvent.InsertElementAt(CreateSerialEvent(-1, serv, setCom, setPu), 0);
						}
					}
				}
			}
		}
		// Reached when debug is off, or when soft key 2 was not pressed this frame.
		return false;
	}//---------------------------------------------------
}
}
