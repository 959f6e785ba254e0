/*
 * Runs a debug version of the go-out sequence as a state machine keyed on winExeNum_. State 0 sets
 * up the run. Each pass through state 1 picks one effect from the chosen GoOutData, state 2
 * animates it, and state 3 loops back to state 1 until goOutTime_ reaches 0. The state 1 dialog
 * branch and state 4 also return true. The caller has to keep calling once per frame, and the
 * goOut* fields carry the state between calls.
 */
using System;
using UnityEngine;

using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.util;

using mySystem.lib.counter;
using mySystem.ui;

using java.util;

using script;
using main;
using objects;
using system;


namespace resource
{

	public partial class EventWindow
	{

		/// <summary>
		/// Touch area record with position, size, a value and a TouchOption; nothing in this method
		/// reads or writes it.
		/// </summary>
		public struct sEvTouchPoint
		{
			public int id;
			public int x;
			public int y;
			public int w;
			public int h;
			public int val;

			public TouchOption opt;
		}

		// =====================================================
		// ===== void関数・メソッド ============================
		// =====================================================

		//
		//  帰宅イベント処理
		//
		private bool ProGoOutHomeDebug( bool highSpeed )
		{
			// States 0, 2, 3 and 4 are skipped when highSpeed is set. Only state 1 runs
			// regardless, so a high-speed caller still advances the minute counters and rolls
			// effects.
			if (winExeNum_ == 0 && !highSpeed) {

				// イベント開始
				if (true)
				{
					GoOutData goOutData = (GoOutData)goOutList_.ElementAt( winFocus_[0] );

					for (int ii = 0; ii < ap_.human_.Size(); ii++)
					{
						Human human = (Human)ap_.human_.ElementAt (ii);
						human.MoveStateInit ();
					}

					ap_.curLockHumanIndex_ = int.MinValue;
					ap_.cameraMode_ = 0;
					ap_.player.actionState[2] = 0;
					
					int needTime = goOutData.costTime_;
					
					goOutHaveCarFlag_ = false;

					// All three counters start at the number of effect rows, so state 1 rolls once
					// per row. With 4 rows, goOutTime_ goes 3, 2, 1, 0 and the loop ends after the
					// fourth effect.
					goOutAllMinute_ = goOutData.effectScr_.Length;
					goOutNowMinute_ = goOutAllMinute_;
					goOutExeFlag_ = true;
					goOutTime_ = goOutAllMinute_;
					winExeNum_ = 1;
					// debugGoOutCount picks which effect row the next state 1 pass tests, so
					// resetting it makes every run start at row 0.
					debugGoOutCount = 0;
				}
			}
			else if (winExeNum_ == 1) {
				// When a dialog is open, state 1 only drives it. Finishing with push state 0
				// zeroes goOutTime_, which makes the next state 3 end the sequence after one
				// animation. Any other result drops the dialog.
				if (dialog_ != null) {
					if (dialog_.Process()) {
						if (dialog_.dialogPushState == 0) {
							goOutTime_ = 0;
							goOutExeEventFlag_ = true;
							goOutExeFlag_ = true;
							goOutAnimCount_.SetInterval( 2 );
							goOutAnimPos_[0] = -16;
							goOutAnimPos_[1] = -32;
							goOutAnimStep_ = 0;
							goOutAnimCount_.Reset();
							ap_.player.forwardClockFlag = false;
							winFocus_[1] = 0;
							winExeNum_ = 2;
							return true;
						}
						dialog_ = null;
					}
					return false;
				}

				// ===== 時間経過 ===========================
				gc_.SetSoftLabel( string.Empty, string.Empty, null, null );
				ap_.player.forwardClockFlag = true;

				goOutNowMinute_--;
				goOutTime_--;
				if (goOutTime_ < 0) {
					goOutTime_ = 0;	// 稼げないから（笑）
				}

				// ===== 帰宅イベント処理 ===================
				GoOutData goOutData = (GoOutData)goOutList_.ElementAt( winFocus_[0] );
				int exeIndex = 0;
				// The tested row is debugGoOutCount modulo the row count. Rows of type 3 or 4
				// whose stage or theme has createNum 0 are skipped. Otherwise up to 300 rolls are
				// made against the row's chance in column 0, and if none hits, row 0 is used.
				for (int ii = 0; ii < 300; ii++) {
					int thisIndex = debugGoOutCount % goOutData.effectScr_.Length;
					if (goOutData.effectScr_[thisIndex][1] == 3) {
						if (ap_.comStage_[goOutData.effectScr_[thisIndex][4]].createNum == 0) continue;
					}
					else if (goOutData.effectScr_[thisIndex][1] == 4) {
						if (ap_.comTheme_[goOutData.effectScr_[thisIndex][4]].createNum == 0) continue;
					}
					if (CanvasEx.GetRandInt(gc_, 100) <= goOutData.effectScr_[thisIndex][0]) {
						exeIndex = thisIndex;	// まっちんぐ
						break;
					}
				}
				
				goOutExeStr_ = goOutData.effectName_[exeIndex];
				goOutExeType_ = goOutData.effectScr_[exeIndex][1];
				// Columns 2 and 3 give the range of the effect's point value, and column 4 is the
				// stage or theme id for types 3 and 4.
				goOutExePoint_ = AppData.Random( goOutData.effectScr_[exeIndex][2], goOutData.effectScr_[exeIndex][3] );
				if (goOutExeType_ == 3 || goOutExeType_ == 4) {
					goOutExeTypeId_ = goOutData.effectScr_[exeIndex][4];
				}
				else {
					goOutExeTypeId_ = 0;
				}
				// A type 0 effect is capped at 1 point once the player holds 1000 money or more.
				if ( goOutExeType_ == 0 && 1000 <= ap_.player.haveMoney ){
					goOutExePoint_ = 1;
				}
				
				// ===== エフェクト表示設定 =================
				goOutExeEventFlag_ = true;
				goOutExeFlag_ = true;
				goOutAnimCount_.SetInterval( 2 );
				goOutAnimPos_[0] = -16;
				goOutAnimPos_[1] = -32;
				goOutAnimStep_ = 0;
				goOutAnimCount_.Reset();
				ap_.player.forwardClockFlag = false;
				winFocus_[1] = 0;
				winExeNum_ = 2;
				debugGoOutCount++;
			}
			
			else if (winExeNum_ == 2 && !highSpeed) {

				// 表示アニメ
				if (goOutAnimStep_ == 0) {
					goOutAnimCount_.BlinkCount();
					if (6 < goOutAnimCount_.GetPassCount()) {
						goOutAnimCount_.Reset();
						goOutAnimStep_++;
					}
				}

				// 持ち上がる
				if (goOutAnimStep_ == 1) {
					// Both positions rise by 2 per frame and are clamped at 0. From -16 and -32
					// the total reaches 0 after 16 frames. pos[2] is then set to +20 or -20 from
					// the sign of the point value.
					int total = 0;
					for (int ii = 0; ii < goOutAnimPos_.Length; ii++) {
						goOutAnimPos_[ii] += 2;
						if (0 < goOutAnimPos_[ii]) goOutAnimPos_[ii] = 0;
						total += goOutAnimPos_[ii];
					}
					if (total == 0) {
						if (0 < goOutExePoint_) {
							goOutAnimPos_[2] = 20;
						}
						else {
							goOutAnimPos_[2] = -20;
						}
						goOutAnimStep_++;
						goOutAnimCount_.SetInterval( 2 );
						goOutAnimCount_.SetFlag( false );
						goOutAnimWait_ = 5;
					}
				}
				
				// 落ちてくる
				if (goOutAnimStep_ == 2) {
					// Waits 5 frames, then blink-counts past 6 before playing sound 7.
					goOutAnimWait_--;
					if (goOutAnimWait_ < 0) {
						goOutAnimCount_.BlinkCount();
						if (6 < goOutAnimCount_.GetPassCount()) {
							ap_.sndMana_.PlaySe(7);
							goOutAnimCount_.Reset();
							goOutAnimStep_++;
						}
					}
				}

				if (goOutAnimStep_ == 3) {
					// 演出ウエイト（インターバル）
					if( goOutAnimPos_[2] != 0 ){
						if (0 < goOutAnimPos_[2]) {
							goOutAnimPos_[2] -= 2;
							if (goOutAnimPos_[2] < 0) goOutAnimPos_[2] = 0;
						}
						else {
							goOutAnimPos_[2] += 2;
							if (0 < goOutAnimPos_[2]) goOutAnimPos_[2] = 0;
						}
					}
					else {
						goOutAnimCount_.Count();
						int waitCount = ( goOutExeType_ == 3 || goOutExeType_ == 4 ) ? 5 : 2;
						if (waitCount < goOutAnimCount_.GetPassCount()) {
							winExeNum_ = 3;
						}
					}
				}
			}

			else if (winExeNum_ == 3 && !highSpeed) {
				// Once time is used up, a return label is shown and either soft key 2 or enter
				// ends the sequence with true.
				if( goOutTime_ <= 0 ){
					// 終了チェック
					gc_.SetSoftLabel( string.Empty, KairoText.LT("帰宅"), null, null );

					if (CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2)) {
						return true;
					}
					if (CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER)) {
						return true;
					}
				}
				else {
					// 時間が経っているのでもう一回
					goOutExeEventFlag_ = false;
					gc_.SetSoftLabel( string.Empty, string.Empty, null, null );
					winExeNum_ = 1;
				}
			}

			else if (winExeNum_ == 4 && !highSpeed) {

				// 終了準備
				if (goOutExeFlag_) {
					for (int ii = 0; ii < ap_.human_.Size(); ii++)
					{
						Human human = (Human)ap_.human_.ElementAt (ii);
						// Staggers each human's move wait by 5 frames per index.
						human.moveWait_ = ii * 5;
					}
					
					// 隠しイベント確認
					Vector subList = new Vector();
					for (int ii = 0; ii < ap_.goOutData_.Length; ii++) {
						GoOutData goOutData = ap_.goOutData_[ii];
						for (int jj = 0; jj < goOutData.eventScr_.Length; jj++) {
							int[] check = goOutData.eventScr_[jj];
							// Each event row needs at least two entries, and fires when its
							// threshold in column 0 is at most the play count. Rows from every
							// GoOutData are gathered into one find window.
							if (1 < check.Length && check[0] <= goOutData.playNum) {
								subList.AddElement( new int[]{check[1]} );
							}
						}
					}
					if (0 < subList.Size()) {
						ap_.subEvent.AddElement( CreateNewFind( -1, subList ) );
					}
				}

				// 新規出現
				for( int ii=0; ii<goOutNewWait_.Length; ii++ ){
					if (0 < goOutNewWait_[ii]) {
						ap_.goOutFirstFlag_[ii] = 1;
					}
				}

				return true;
			}

			return false;
		}
	}
}
