/*
 * Draws the game screen's top and bottom info bars and the time-of-day sky, and moves the map
 * cursor, with a debug-only editor for room walk points. The drawing methods read player state
 * from ap_ (stateList, actionState, money, createType_) and the current comic, and draw sprite
 * cells cut from ap_.commonImg sheets. DrawDownInfoBar may shift later GraphicsEx drawing with
 * SetOffsetPos and always resets the offset to zero before it returns. CursorPro calls ColMapBBox
 * on every call to rebuild the map bounds and camera limits before it clamps ap_.mainCurPos_,
 * which is stored at 4096 times map coordinates. ProAdjustWalkPoint reuses CursorPro in its first
 * stage.
 */
using mySystem.ui;
using mySystem.lib.geom;
using mySystem.lib.counter;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.util;
using resource;
using main;
using objects;
using script;
using mySystem.lib;

namespace form
{
	//*****************************************************
	// 画面クラス(GameScene)
	//*****************************************************
	public partial class GameScene : MyFormBase
	{
		//-----------------------------------------------------
		// 上部の情報バーを描画する
		//-----------------------------------------------------
		private void DrawUpInfoBar( Graphics g )
		{
			// Bar background is the cell at (0,215) on sheet 2, 240 wide and TOP_INFOBAR_SIZE
			// tall; the next line draws a tab just below the bar.
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 0, 0, 0, 215, 240, TOP_INFOBAR_SIZE);
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 161, TOP_INFOBAR_SIZE, 25, 163, 79, 39 );
			ap_.Draw_MenuList1_20_LIFE( g, 163, 26 );
			ap_.Draw_MenuList1_20_KNOW( g, 163, 45 );
			// Life is shown as physicalPoint_/10 with integer division, so 95 shows 9.
			AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), ""+ap_.player.physicalPoint_/10, 236, 28, 1, 54, 10, 12, 0, 4);
			int[] paramAll = ap_.player.GetTotalParam();
			// ライフがゼロに近い
			if( ap_.player.actionState[1] == 0 && ap_.player.physicalPoint_/10 < 10 &&
				ap_.subEvent.Size() == 0 &&
				blink.BlinkCount() ){
				// The warning icon blinks only while actionState[1] is 0, the shown life is under
				// 10 (physicalPoint_ below 100), and no sub event is queued.
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(113), 145, 26 );
			}
			AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), ""+ap_.player.stateList[Player.STATE_KNOW], 236, 47, 1, 54, 10, 12, 0, 4);
			// 売上ゲージが赤い
			if( ap_.player.actionState[1] == 1 && ap_.player.stateList[Player.STATE_KNOW] < ap_.player.stateList[Player.STATE_KNOW_MAX]*0.15f &&
				ap_.subEvent.Size() == 0 &&
				blink.BlinkCount() ){
				// Same icon for the second stat while actionState[1] is 1 and it is below 15% of
				// STATE_KNOW_MAX; with a max of 200 the threshold is 30.
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(113), 145, 45 );
			}
			if ( ap_.player.stateList[Player.STATE_KNOW_MAX]<=ap_.player.stateList[Player.STATE_KNOW]) {
				// Marks the stat once it has reached or passed its maximum.
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(174), 203, 45 );
			}
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 23, 7, 186, 179, 8, 9 );
			// 年
			int len = 0;
			// The first number animates from clockMoveCount_ only during a month move; otherwise
			// len stays 0.
			if( monthMoveFlag_ ){
				len = clockMoveCount_.GetPassCount();
			}
			int[] pos = AppData.DrawNumAnimeImage(g, ap_.commonImg.GetImg(2), ""+ap_.player.stateList[Player.STATE_MONTH], 21, 3, 106, 177, 8, 12, 0, 4, TJump, len);
			// 月
			len = clockMoveCount_.GetPassCount();
			// During a month move the second number continues from pos[1], returned by the first
			// animated draw, so the two animations run in sequence rather than together.
			if( monthMoveFlag_ ){
				len = pos[1];
			}
			pos = AppData.DrawNumAnimeImage(g, ap_.commonImg.GetImg(2), ""+ap_.player.stateList[Player.STATE_DATE], 46, 8, 106, 177, 8, 12, 0, 4, TJump, len);

			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 51, 9, 105, 190, 21, 11);
			int sh = 0;
			// pos[1] is changed in place and looks two entries back in TJump; out-of-range indexes
			// leave sh at 0, so the week icon only bounces while that index is valid.
			pos[1] -= 2;
			if( 0<=pos[1] && pos[1]<TJump.Length){
				sh = TJump[pos[1]];
			}
			// Week cells are stacked 12 px apart in sheet 59, selected by STATE_WEEK.
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(59), 54, 9-sh, 0, 12*ap_.player.stateList[Player.STATE_WEEK], 16, 12 );

			// 日
			AppData.DrawNumImage(g, ap_.commonImg.GetImg(2), ""+ap_.player.stateList[Player.STATE_HOUR], 102, 8, 131, 203, 8, 9, 2, 4);

			// 時間(時)
			int hySrc = 0;
			int sySrc = 0;
			// hySrc and sySrc are both 0, so both cells are cut from source x 131.
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 108, 8, 131+hySrc*8, 203, 8, 9 );
			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 118, 8, 131+sySrc*8, 203, 8, 9 );

			// 所持金
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			// The money string sits 5 px further right in English.
			int moneyX = Language.English()?221:216;
			GraphicsEx.DrawAnchorString( g, ""+CanvasEx.CommaSeparate(ap_.player.haveMoney), moneyX, 19, 4 );
		}

		//-----------------------------------------------------
		// 下部の情報バーを描画する
		//-----------------------------------------------------
		private void DrawDownInfoBar( Graphics g )
		{
			// With no comics nothing is drawn, which also keeps LastElement from running on an
			// empty list.
			if(ap_.comicList_.Size() <= 0){
				return;
			}

			// 4.週明、月明画面表示中は表示しない
			if( 0 < ap_.subEvent.Size() ){
				// Any queued event window of type 4 hides the whole bar, not just the first one.
				for( int i=0; i<ap_.subEvent.Size(); i++ ){
					EventWindow ew = (EventWindow)ap_.subEvent.ElementAt(i);
					//月の終わりを描画中
					if( ew.GetWindowType() == 4){
						return;
					}
				}
			}

			Comic com = null;
			int opMode = 0;
			if(ap_.player.createType_ == 2 || ap_.player.createType_ == 3){
				//マンガ家か、休載中はプレイヤが選択したマンガを表示する。
				com = ap_.GetComic(ap_.player.serialIndex_);
				opMode = 1;
			}
			else{
				// opMode is 1 for createType_ 2 or 3 (the comic chosen by serialIndex_), else 0
				// with the newest comic. The block below always runs for opMode 1, but for opMode
				// 0 only when actionState[1] is 0 and createNowPeriod_ is positive.
				com = (Comic)ap_.comicList_.LastElement();
			}

			// 毎週アイコンのアニメーションを確認
			if( 0 < ap_.subEvent.Size() ){
				EventWindow ew = (EventWindow)ap_.subEvent.ElementAt(0);
				if( ew.GetWindowType() == 57){
				}
			}

			// 編集不能系(休載・打ち切り・再開直後)以外は現在の連載を描画する
			if( (ap_.player.actionState[1] == 0 || opMode == 1 || opMode== 3) &&
				( 0<com.createNowPeriod_ || opMode == 1 || opMode== 2 || opMode== 3)){

				// 漫画家のときは売り上げ部分を描画する
				if(opMode == 1){
					if( Language.English()){
						// English uses a font one size smaller for the sales strip; it is restored
						// at the end of this branch.
						GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
					}
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 0, 223, 0, 67, 240, 17);
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(14), 5, 225, 114, 131, 21, 12);
					EventWindow dspEv = null;
					if(ap_.subEvent.Size() > 0){
						dspEv = (EventWindow)apdat_.subEvent.FirstElement();
					}
					// Rank shows "--" when the history is empty, or when it has exactly one entry
					// while the first event window is type 41 or 25; otherwise rank[0] of the last
					// entry.
					if(com.rankHistory.Size() == 1 && dspEv != null &&
						(dspEv.GetWindowType() == 41
						|| dspEv.GetWindowType() == 25)){
						GraphicsEx.DrawAnchorString( g, LT("--/20位"), 88, 238, 4);
					}
					else if(0 < com.rankHistory.Size()){
						int[] rank = (int[])com.rankHistory.LastElement();
						GraphicsEx.DrawAnchorString( g, LT("<0>/20位", rank[0]), 88, 238, 4);
					}
					else{
						GraphicsEx.DrawAnchorString( g, LT("--/20位"), 88, 238, 4);
					}
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(14), 91, 225, 135, 131, 26, 12);
					// With at least one volume sold, the strip shows the volume count and total
					// copies; otherwise it shows days until release.
					if(0 < com.comicSaleNum_){
						if( Language.English()){
							GraphicsEx.DrawAnchorString( g, LT("<0>巻", com.comicSaleNum_), 120, 238, 1);
						}
						else{
							GraphicsEx.DrawAnchorString( g, LT("<0>巻", com.comicSaleNum_), 142, 238, 4);
						}
						// 売上フラッシュ
						if( 0<ap_.player.maxSaleUpdataAnimCount_ && blink.BlinkCount() ){
							GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(14), 120, 226, 111, 147, 38, 14);
						}
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
						int salesX = Language.English()?238:234;
						GraphicsEx.DrawAnchorString( g, LT("<0>冊", CanvasEx.CommaSeparate(com.comicSaleAllNum_)), salesX, 238, 4);
					}
					else{
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
						// C# % keeps the sign, so serialNum_ 3 gives 4 days, 7 gives 0, and 9
						// gives -2 before ClampMin with 0.
						int wait = (7-com.serialNum_)%7;
						wait = AppData.ClampMin(wait, 0);
						int strX = Language.English()?123:143;
						GraphicsEx.DrawStringEx( g, LT("発売まで"), strX, 238, 1);
						GraphicsEx.DrawAnchorString( g, LT("<0>日", wait), 234, 238, 4);
					}

					// デバッグ表示
					if( AppData.DEBUG_INFO && AppData.GetDebugFlag(39)){
						GraphicsEx.FillString( g, "rate="+saleRate_, 140, 201, Graphics.GetColorOfRGB(255, 0, 0), true, Graphics.GetColorOfRGB(255, 255, 255) );
						GraphicsEx.FillString( g, "sub="+subRate_, 140, 185, Graphics.GetColorOfRGB(255, 0, 0), true, Graphics.GetColorOfRGB(255, 255, 255) );
					}
					if( Language.English()){
						GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE);
					}
					// Following GraphicsEx drawing is shifted up 17 px to sit above the sales
					// strip; TextLayout.Draw below adds GetOffSetPosX/Y itself.
					GraphicsEx.SetOffsetPos(0, -17);
				}
				else if(opMode == 2 || opMode == 3){
					GraphicsEx.SetOffsetPos(0, -17);
				}

				// 売上更新メッセージ
				int msgDownY = 168;
				// The achievement message shows only while comicSaleAchieveValue_ is not -1 and
				// comicSaleAchieveCount_ is not negative.
				if( comicSaleAchieveValue_ != -1 && 0<=comicSaleAchieveCount_ ){
					// Width is 12 px per digit plus 58, plus 10 in English, capped at 170; 12345
					// gives 118, centred on x 120 so sx is 61.
					int msgWidth = comicSaleAchieveValue_.ToString().Length*12+58;
					if( Language.English()){
						msgWidth += 10;
					}
					if( 170<msgWidth){
						msgWidth = 170;
					}
					int sx = 120-msgWidth/2;
					int sy = 151;
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(167), sx, sy, 0, 0, msgWidth, 25 );
					// The 5 px right cap is drawn over the body's last pixels so the frame closes
					// at any width.
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(167), sx+msgWidth-5, sy, 165, 0, 5, 25 );
					int offx = Language.English()?-5:0;
					// The label and number are anchored 52 px left of the right edge, 5 px further
					// left in English.
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(167), sx+msgWidth-52+offx, sy+5, 0, 25, 54, 17 );
					AppData.DrawNumImage(g, ap_.commonImg.GetImg(1), ""+comicSaleAchieveValue_.ToString(), sx+msgWidth-52-3+offx, sy+6+1, 1, 54, 10, 12, 0, 4);
				}

				// 本文領域
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 0, msgDownY+6, 0, 0, 68, 17 );
				g.SetColor(81, 120, 126);
				// マンガ家
				if(ap_.player.createType_ == 2 || ap_.player.createType_ == 3){
					// 自主休載
					if(ap_.player.createType_ == 3){
						GraphicsEx.DrawAnchorString( g, LT("休載中"), 0, msgDownY+20, 68, 0, GraphicsEx.ANCHOR_WIDTH_CENTER);
					}
					else{
						// GetKnowEffect returns int.MinValue when there is no effect, which every
						// use here checks before indexing knowEffect_.
						int efType = com.GetKnowEffect();
						// 行動不能状態
						if( ap_.player.actionState[1] == 0 && efType != int.MinValue ){
							g.SetColor(81, 120, 126);
							// Name colour depends on effectType_: 1 and 2 get their own colours,
							// any other type keeps the default.
							if(ap_.knowEffect_[efType].effectType_ == 1){
								g.SetColor(224, 165, 48);
							}
							if(ap_.knowEffect_[efType].effectType_ == 2){
								g.SetColor(60, 24, 96);
							}
							GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE-1);
							if( Language.English()){
								// In English the effect name is laid out inside a 64x14 box
								// instead of as one anchored string.
								TextLayout.Draw(g,
									ap_.knowEffect_[efType].name_,
									1+GraphicsEx.GetOffSetPosX(), msgDownY+8+GraphicsEx.GetOffSetPosY(),
									64, 14,
									g.GetColor(), 0, 34 );
							}
							else{
								GraphicsEx.DrawAnchorString( g, ap_.knowEffect_[efType].name_, 33, msgDownY+20, 2);
							}
							GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE);
						}
						// 連載終了
						else if(com.serialState_ == 2){
							// serialState_ 2 shows the final-episode label instead of the episode
							// count.
							GraphicsEx.DrawAnchorString( g, LT("連載最終話"), 64, msgDownY+20, 4);
						}
						else{
							if( Language.English()){
								GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE-1);
							}
							int gyosyaXOffs = Language.English()?-2:0;
							int gyosyaWord_XOffs = Language.English()?3:0;
							GraphicsEx.DrawStringEx( g, LT("連載"), 6+gyosyaXOffs, msgDownY+20, 1);
							GraphicsEx.DrawAnchorString( g, LT("<0>話", com.serialNum_), 58+gyosyaWord_XOffs, msgDownY+20, 4);
							if( Language.English()){
								GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE);
							}
						}
					}
				}
				else{
					GraphicsEx.DrawStringEx( g, LT("創作原稿"), 10, msgDownY+20, 1);
				}
				// 作成中バー
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 0, msgDownY+23, 0, 17, 47, 13 );
				// The 190 px bar is split in two: the first 95 px cover createEndPeriod_ 0 to
				// 1000, and the rest cover 1000 to 8000. 500 gives 47 px, and 4500 gives 95 + 47 =
				// 142 px.
				int barWidthMax = 190;
				int halfBarW = barWidthMax/2;
				int cvNowP = com.createEndPeriod_;
				int per = 0;
				int width = 0;
				if(cvNowP<=1000){
					per = cvNowP*100/1000;
					width = halfBarW*per/100;
				}
				else{
					width = halfBarW;
					cvNowP -= 1000;
					per = cvNowP*100/7000;
					per = halfBarW*per/100;
					width += per;
				}
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 47, msgDownY+23, 47, 17, width, 13 );
				// End cap is placed just after the scaled width.
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 47+width, msgDownY+23, 237, 17, 3, 13 );

				// createEndPeriod_ must be nonzero here, since integer division by zero throws.
				// Progress fills the scaled width by now/end; 300 of 1000 on a 47 px bar gives 14
				// px.
				per = com.createNowPeriod_*100/com.createEndPeriod_;
				width = width*per/100;
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 47, msgDownY+26, 47, 84, width, 7 );

				// 説明
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(76), 0, msgDownY+36, 0, 30, 240, 37 );
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				int[] clacPer = new int[]{com.createNowPeriod_, com.createEndPeriod_};
				per = clacPer[0]*100/clacPer[1];
				// The shown percent stops at 99 when the periods reach 100% but createEndFlag_ is
				// 1, and reads 0 during a voluntary break (createType_ 3).
				if(100<=per && com.createEndFlag_ == 1){
					per = 99;
				}
				if(ap_.player.createType_ == 3){
					per = 0;
				}
				int numWidth = AppData.DrawNumImage(g, ap_.commonImg.GetImg(2), ""+per, 80, msgDownY+27-1, 132, 196, 6, 7, 0, 4);
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg(2), 81, msgDownY+27-1, 192, 196, 8, 7);
				// 筆力パラメータ
				if(opMode == 0 || opMode == 1){
					int sx = -8;
					int[] val;
					int efType = com.GetKnowEffect();
					// For each of the four parameters, add stays -1 unless a type-1 effect has a
					// MOVE_SCR_COMIC entry for it. Then add = PARAM_2/5 - 1 clamped to 0..3, so 12
					// gives 1 and values under 5 leave -1; later entries overwrite earlier ones.
					for( int jj=0; jj<4; jj++ ){
						int add = -1;
						if( efType != int.MinValue ){
							for(int num=0; num<ap_.knowEffect_[efType].moveScr_.Length; num++){
								val = ap_.knowEffect_[efType].moveScr_[num];
								if( val[KnowEffect.SCR_PARAM_1] == jj ){
									if(ap_.knowEffect_[efType].effectType_ != 1){
										continue;
									}
									if( val[KnowEffect.SCR_COMMAND] == KnowEffect.MOVE_SCR_COMIC && val[KnowEffect.SCR_PARAM_1] == jj ){
										int v = val[KnowEffect.SCR_PARAM_2]/5;
										if( 0 < v){
											v = AppData.Clamp( v-1, 0, 3);
											add = v;
										}
									}
								}
							}
						}
						// jj/2 picks the column (x 90 or 210) and jj%2 the row (0 or 18 px down).
						com.DrawParam( g, jj, sx+98+jj/2*120, msgDownY+40+18*(jj%2), add );
					}
				}
				else if(opMode == 2 || opMode == 3){
					int sx = -8;
					int[] val;
					for( int jj=0; jj<4; jj++ ){
						// Same boost lookup as above, except the effect is fetched again on each
						// parameter.
						int efType = com.GetKnowEffect();
						int add = -1;
						if( efType != int.MinValue ){
							for(int num=0; num<ap_.knowEffect_[efType].moveScr_.Length; num++){
								val = ap_.knowEffect_[efType].moveScr_[num];
								if( val[KnowEffect.SCR_PARAM_1] == jj ){
									if(ap_.knowEffect_[efType].effectType_ != 1){
										continue;
									}
									if( val[KnowEffect.SCR_COMMAND] == KnowEffect.MOVE_SCR_COMIC && val[KnowEffect.SCR_PARAM_1] == jj ){
										int v = val[KnowEffect.SCR_PARAM_2]/5;
										if( 0 < v){
											v = AppData.Clamp( v-1, 0, 3);
											add = v;
										}
									}
								}
							}
						}
		
						com.DrawParam( g, jj, sx+98+jj/2*120, msgDownY+40+18*(jj%2), add );
					}
				}
			}

			// Resets the offset so later drawing on screen is not shifted.
			GraphicsEx.SetOffsetPos(0, 0);
		}


		//-----------------------------------------------------
		// 空を描画する
		//-----------------------------------------------------
		private void DrawSky( Graphics g )
		{
			// One pixel is added to each dimension so the fill reaches the right and bottom edges.
			int screenWidth  = view_.GetGameWidth()  + 1;
			int screenHeight = view_.GetGameHeight() + 1;
			int scrX = g.GetOriginX();
			int scrY = g.GetOriginY();

			// systemSettingInfo_[8] selects the sky: 0 is a banded gradient, 1 is a flat
			// time-of-day colour, and 2 is a fixed day or night colour.
			if( ap_.systemSettingInfo_[8] != 2 ){
				// 空の色を時間に合わせて変更する
				int[][] colorList = new int[][]{new int[]{0, 11, 21, 51},
												new int[]{4, 11, 21, 51},
												new int[]{8, 105, 237, 255},
												new int[]{10, 105, 237, 255},
												new int[]{14, 105, 237, 255},
												new int[]{17, 255, 80, 0},
												new int[]{20, 11, 21, 51},
												new int[]{21, 11, 21, 51},
												new int[]{25, 11, 21, 51}};
				// 現在の時刻
				int current = ap_.player.stateList[Player.STATE_HOUR]*Player.TimeHourWidth+ap_.player.stateList[Player.STATE_MINUTE];
				int r=0, g2=0, b=0;
				// 時間経過の色の配列を時刻で判定
				for(int j=1; j<colorList.Length; j++){
					// Takes the first keyframe later than the current time and blends linearly
					// from the previous one. A third of the way from 14 to 17 (per 33) gives
					// (154,185,170). Times at or past hour 25 match no keyframe and stay black.
					int time = colorList[j][0]*Player.TimeHourWidth;
					// 時刻が配列位置の通常色指定より小さいとき(例:3時で、4時以降の色指定通常の場合)
					if(current < time){
						// 間の色を計算
						int per = (current-colorList[j-1][0]*Player.TimeHourWidth)*100/(colorList[j][0]*Player.TimeHourWidth-colorList[j-1][0]*Player.TimeHourWidth);
						r = (colorList[j-1][1]*(100-per)+colorList[j][1]*per)/100;
						g2 = (colorList[j-1][2]*(100-per)+colorList[j][2]*per)/100;
						b = (colorList[j-1][3]*(100-per)+colorList[j][3]*per)/100;
						break;
					}
				}
				// The gradient lightens the colour by 80 (capped at 255), then darkens it by 2 per
				// 6 px band down the screen, never below 0.
				if(ap_.systemSettingInfo_[8] == 0){
					int add = 80;
					r += add;
					g2 += add;
					b += add;
					if( 255 < r ){
						r = 255;
					}
					if( 255 < g2 ){
						g2 = 255;
					}
					if( 255 < b ){
						b = 255;
					}

					int gap = 2;
					// height/6+1 bands make sure the last partial band is still covered.
					for(int num=0; num<screenHeight/6+1; num++){
						GraphicsEx.FillRectEx(g, 0, num*6, screenWidth, 6, r, g2, b);
						r -= gap;
						g2 -= gap;
						b -= gap;
						//奥が黄色くならないように調整
						if(r < 0){ r = 0; }
						if(g2 < 0){ g2 = 0; }
						if(b < 0){ b = 0; }
					}
				}
				if(ap_.systemSettingInfo_[8] == 1){
					g.SetColor(r, g2, b);
					GraphicsEx.FillRectEx(g, 0, 0, screenWidth, screenHeight);
				}
			}
			// 夜は夜景
			else{
				int type = ap_.player.stateList[Player.STATE_HOUR];
				// Hours 0 to 5 and 18 onward use the night colour.
				if((0 <= type && type <= 5)||18 <= type){
					g.SetColor(11, 21, 51);
				}
				else{
					g.SetColor(105, 237, 255);
				}
				GraphicsEx.FillRectEx(g, 0, 0, screenWidth, screenHeight);
			}
		}

		//-----------------------------------------------------
		// ゲーム中のカーソルの挙動を処理をする
		//-----------------------------------------------------
		// 戻り値: カーソルが移動したか(終了もこっち)
		private bool CursorPro()
		{
			int xx = 0, yy = 0;
			int cnt;
			int cnt2;
			// Speed grows with how long the cursor has been held: step 3 for up to 3 calls, 6 up
			// to 10, then 12; diagonals use 4, 8 and 10.
			if( cursorPressCnt_<=3 ){
				cnt = 3;
				cnt2 = 4;
			}
			else if( cursorPressCnt_<=10 ){
				cnt = 6;
				cnt2 = 8;
			}
			else{
				cnt = 12;
				cnt2 = 10;
			}
			bool push1 = CanvasEx.GetKeyA( gc_, 131072 );
			bool push2 = CanvasEx.GetKeyA( gc_, 524288 );
			bool push4 = CanvasEx.GetKeyA( gc_, 65536 );
			bool push3 = CanvasEx.GetKeyA( gc_, 262144 );
			// Diagonals move the full step in x and half in y, e.g. xx 4 and yy -2 in the first
			// tier. Only one direction is taken, and push1 wins over push2 when both are held.
			if( push3 && push1 ){
				xx = cnt2/1;    yy = -cnt2/2;	
			}
			else if( push3 && push2 ){
				xx = cnt2/1;    yy = cnt2/2;
			}
			else if( push4 && push1 ){
				xx = -cnt2/1;    yy = -cnt2/2;	
			}
			else if( push4 && push2 ){
				xx = -cnt2/1;    yy = cnt2/2;
			}
			else if( push1 ){
				yy = -cnt;
			}
			else if( push2 ){
				yy = cnt;
			}
			else if( push3 ){
				xx = cnt;
			}
			else if( push4 ){
				xx = -cnt;
			}
			// No movement resets the counter so acceleration starts over; movement requests camera
			// focus.
			if( xx==0 && yy==0 ){
				cursorPressCnt_ = 0;
			}
			else{
				forcusCameraFlag_ = true;
				cursorPressCnt_ ++;
			}

			// Bounds are rebuilt before clamping, so room or scale changes take effect at once.
			ColMapBBox();

			const int SIZE = 4096;
			const int SIZE2 = 12;
			const int SIZE3 = 17;
			ap_.mainCurPos_.x += xx*SIZE;
			ap_.mainCurPos_.y += yy*SIZE;

			// The cursor is clamped in map units: x between bbox.x and bbox.x+w-12, and y from
			// bbox.y+27 up to bbox.y+h-17, where reaching the lower bound snaps to it.
			if( ap_.mainCurPos_.x/SIZE < mapBBox.x ){
				ap_.mainCurPos_.x = mapBBox.x*SIZE;
			}
			else if( mapBBox.x+mapBBox.w-SIZE2 < ap_.mainCurPos_.x/SIZE ){
				ap_.mainCurPos_.x = (mapBBox.x+mapBBox.w-SIZE2)*SIZE;
			}
			if( ap_.mainCurPos_.y/SIZE < mapBBox.y+27 ){
				ap_.mainCurPos_.y = (mapBBox.y+27)*SIZE;
			}
			if( mapBBox.y+mapBBox.h-SIZE3 <= ap_.mainCurPos_.y/SIZE ){
				ap_.mainCurPos_.y = (mapBBox.y+mapBBox.h-SIZE3)*SIZE;
			}

			Vector2D pos = ap_.GetRoomArrayPos( ap_.mainCurPos_.x/SIZE, ap_.mainCurPos_.y/SIZE );
			// If no room lies under the cursor, curAPos_ keeps its previous value.
			if( pos != null ){
				curAPos_.Copy(pos);
			}
			return (!(cursorPressCnt_ == 0));
		}

		//-----------------------------------------------------
		// マップがBBoxを計算する処理
		//-----------------------------------------------------
		private void ColMapBBox(){
			// BBox計算
			mapBBox.Set(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
			// While looping, w and h hold the largest x and y seen, not sizes. Each non-type-20
			// room is projected to x = 62i - 94j and y = 47i + 63j, so i=1, j=0 gives (62,47).
			for( int j=0; j<ap_.room_.Length; j++ ){
				for( int i=0; i<ap_.room_[j].Length; i++ ){
					if( ap_.room_[j][i].roomType_!=20 ){
						int x = i*94-j*94;
						int y = j*47+i*47;
						x -= i*32;
						y += j*16;
						if(x<mapBBox.x){
							mapBBox.x=x;
						}
						if(y<mapBBox.y){
							mapBBox.y=y;
						}
						if(mapBBox.w < x) {
							mapBBox.w=x;
						}
						if(mapBBox.h < y ) {
							mapBBox.h=y;
						}
					}
				}
			}
			// Padding scales with ap_.scale_ as a percent; at 100 it is 220 by 110. The box
			// becomes maxX - minX + 330 wide starting 55 left, and maxY - minY + 275 tall starting
			// 110 up.
			int scalePlusW = (int)(220f*(ap_.scale_/100f));
			int scalePlusH = (int)(110f*(ap_.scale_/100f));
			mapBBox.w += scalePlusW;
			mapBBox.h += scalePlusH;
			mapBBox.w -= mapBBox.x;
			mapBBox.h -= mapBBox.y;
			mapBBox.w += scalePlusW/2;
			mapBBox.x -= scalePlusW/4;
			mapBBox.h += scalePlusH*15/10;
			mapBBox.y -= scalePlusH;
			// 椅子無し
			if( ap_.player.stateList[Player.STATE_ROOM_LV] == 0 ){
				mapBBox.w -= 90;
				mapBBox.x += 45;
				mapBBox.h -= PINCH_SACLE_PADDING;
				mapBBox.y += 20;
			}
			// 椅子肘かけ無し
			if( ap_.player.stateList[Player.STATE_ROOM_LV] == 1 ){
				mapBBox.w -= 55;
				mapBBox.x += 45;
				mapBBox.h -= PINCH_SACLE_PADDING;
				mapBBox.y += 20;
			}
			// ベッド
			if( ap_.player.stateList[Player.STATE_ROOM_LV] == 2 ){
				mapBBox.h -= PINCH_SACLE_PADDING;
				mapBBox.y += 20;
				// ベッド大
				if( 3 <= ap_.player.stateList[Player.STATE_ADD_ROOM_COUNT] ){
					mapBBox.w += 65;
				}
				// ベッド小
				else{
					// Subtracting -10 widens the box by 10 while moving x 10 to the right.
					mapBBox.w -= -10;
					mapBBox.x += 10;
				}
			}

			// Camera limits are given as corners, so x+w and y+h turn the size back into the far
			// edge.
			GraphicsEx.SetCameraMinMaxArea( mapBBox.x, mapBBox.y, mapBBox.x+mapBBox.w, mapBBox.y+mapBBox.h );
		}

		//-----------------------------------------------------
		// 位置微調整処理(DEBUG)
		//-----------------------------------------------------
		//戻り値 : 微調整の終了
		private bool ProAdjustWalkPoint()
		{
			// Outside debug builds the adjuster never runs and always reports not finished.
			if(!AppData.DEBUG_INFO){
				return false;
			}

			cursorInvisibleCount_ = 0;

			// adjustExeNum_ is a small state machine: 0 initialises, 1 picks a point with the
			// cursor, and 2 nudges it.
			if( adjustExeNum_ == 0 ){
				adjustExeNum_ = 1;
				adjustOrgPos_ = null;
			}
			if( adjustExeNum_ == 1 ){
				gc_.SetSoftLabel( "", LT("戻る"), null, null );
				// Either exit key ends adjustment from the picking stage.
				if( CanvasEx.GetKeyD( gc_, 4194304 ) || CanvasEx.GetKeyD( gc_, 64 ) ){
					return true;
				}
				CursorPro();
				if( CanvasEx.GetKeyD( gc_, 1048576 ) ){
					int arrayX = ap_.mainCurPos_.x/4096;
					int arrayY = ap_.mainCurPos_.y/4096;
					Vector2D pos = ap_.GetRoomArrayPos( arrayX, arrayY );
					if( pos != null ){
						Room room = ap_.GetRoom( pos.x, pos.y );
						//通路
						if(room.floorType_ == -1){
							return false;
						}
						// Makes the cursor position local to the room before the distance search.
						arrayX -= room.pos_.x;
						arrayY -= room.pos_.y;
						Vector2D[] posList = AppData.roomWalkPos[room.roomType_];
						int startPos = 0;
						int min = int.MaxValue;
						// Nearest walk point by squared distance; on ties the earliest wins.
						// roomWalkPosIndex then maps it to the point actually edited.
						for( int j=0; j<posList.Length; j++ ){
							int x = posList[j].x-arrayX;
							int y = posList[j].y-arrayY;
							int to = x*x+y*y;
							if(to < min){
								min = to;
								startPos = j;
							}
						}
						int[] posArray = AppData.roomWalkPosIndex[room.roomType_][startPos];
						adjustWorkPos_ = posList[posArray[0]];
						// A copy of the start point is kept so cancelling can restore it.
						adjustOrgPos_ = new Vector2D(adjustWorkPos_);

						adjustExeNum_ = 2;
					}
				}
			}
			else if( adjustExeNum_ == 2 ){
				gc_.SetSoftLabel( LT("決定"), LT("戻る"), null, null );
				// This key restores the point and goes back to picking; the next keeps the edit;
				// key 64 restores and ends adjustment.
				if( CanvasEx.GetKeyD( gc_, 4194304 ) ){
					adjustWorkPos_.Copy(adjustOrgPos_);
					adjustExeNum_ = 1;
				}
				if( CanvasEx.GetKeyD( gc_, 2097152 ) ){
					adjustExeNum_ = 1;
				}
				if( CanvasEx.GetKeyD( gc_, 64 ) ){
					adjustExeNum_ = 1;
					adjustWorkPos_.Copy(adjustOrgPos_);
					return true;
				}
				int xx = 0, yy = 0;
				if( CanvasEx.GetKeyA( gc_, 131072 ) ){
					yy--;
				}
				if( CanvasEx.GetKeyA( gc_, 524288 ) ){
					yy++;
				}
				if( CanvasEx.GetKeyA( gc_, 65536 ) ){
					xx--;
				}
				if( CanvasEx.GetKeyA( gc_, 262144 ) ){
					xx++;
				}
				// Each held direction nudges the point by one unit per call.
				adjustWorkPos_.x += xx;
				adjustWorkPos_.y += yy;
			}
			// The camera follows the cursor on every call, whichever stage is active.
			GraphicsEx.CenterCamera( ap_.mainCamera_, ap_.mainCurPos_, 240, 240, 200, 1);
			return false;
		}
	}
}
