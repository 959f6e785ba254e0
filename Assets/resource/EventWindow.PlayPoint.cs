/*
 * Implements several event popup windows on EventWindow: a paged list of newly found plans, themes
 * or stages, a count-up of gained experience, a two-step reveal of a comic's upcoming effect, a
 * scrollable breakdown of play points, a comic parameter guide, and a company-discovery sequence.
 * Each kind has a static Create* factory that fills its fields, a Pro* method that handles input
 * and animation and returns true once the player dismisses it, and a Draw* method that renders it
 * and registers touch regions through AddTouchListEx. Pro* and Draw* share state such as
 * winExeNum_ as the phase, the focus and scroll fields, and animation counters, so a counter that
 * Pro* advances sets what Draw* shows.
 */
using System;


using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;

using mySystem;
using mySystem.ui;
using mySystem.io;
using mySystem.lib;
using mySystem.lib.counter;
using mySystem.lib.graphics;

using java.lang;
using java.util;


using system;
using systemctrl;
using main;
using script;
using resource;
using objects;


namespace resource {
	public partial class EventWindow {
		//*************************************************************
		//獲得状況
		//*************************************************************

		void DrawGetState( Graphics g ) {
			// Eight entries per page, laid out as two columns of four rows.
			int PAGE_NUM = 8;

			// getStateType_ indexes this array, and the same value picks planData_ (0), comTheme_
			// (1) or comStage_ (2) below.
			string[] r = new string[] { KairoText.LT( "プラン" ), KairoText.LT( "テーマ" ), KairoText.LT( "舞台" ) };

			int w, h;
			// Phase 0 is the short announcement dialog naming the kind of item found.
			if ( winExeNum_ == 0 ) {
				w = DISP_DIALOG_WITDH;
				h = DISP_DIALOG_HEIGHT;

				AppData.DrawWindow( g, 0, KairoText.LT( "ボーナス" ), w, h, 1, null, true, true );
				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
				GraphicsEx.DrawAnchorString( g, KairoText.LT( "新しい漫画の<0>を発見!!", r[getStateType_] ), w / 2, 67, 2 );
				DrawWindowBottom( g, w, h - 14, KairoText.LT( "了解" ), true );
			}

			// Phases 1 and 2 draw the same paged list.
			if ( winExeNum_ == 2 || winExeNum_ == 1 ) {
				int w0 = DISP_WINDOW_WITDH;
				int h0 = 218;

				// The "acquired" suffix comes before the kind in English and after it otherwise.
				r[getStateType_] = bririlin.unity.util.Language.English() ? KairoText.LT( "の取得" ) + " " + r[getStateType_] : r[getStateType_] + KairoText.LT( "の取得" );

				// Ceiling division: 17 entries gives 17/8 = 2, and the remainder 1 adds a page, so
				// 3. An empty list gives 0 pages and no page counter.
				int pageNum = getStateList_.Size() / PAGE_NUM;
				if ( ( getStateList_.Size() % PAGE_NUM ) != 0 ) { pageNum++; }
				// getStateFocus_.x is the zero-based page and is shown one-based, e.g. "2/3".
				if ( 1 < pageNum ) { r[getStateType_] = r[getStateType_] + " " + ( getStateFocus_.x + 1 ) + "/" + pageNum; }

				AppData.DrawWindow( g, 0, r[getStateType_], w0, h0, 1, null, true, false );

				if ( 1 < pageNum ) {
					AppData.DrawMoveArrow( g, 1, 2, 20, 5, DISP_PAGE_ARRORW_SPACE );
					// Two touch strips split at x = 120 act as the left and right page arrows.
					AddTouchListEx( 1, 0,0-6,120,32, 65536 | 16 ,bririlin.unity.surface.TouchOption.Create( 4 ).Margin( 0,0,0,0 ) );
					AddTouchListEx( 1, 120,0-6,120,32, 65536 | 18 ,bririlin.unity.surface.TouchOption.Create( 4 ).Margin( 0,0,0,0 ) );
				}
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 7 ), 21, 145, 1, 66, 182, 42 );

				// English draws the prepared textLays_ layout. Other languages draw getStateWord_
				// directly.
				if ( bririlin.unity.util.Language.English() ) {
					if ( textLays_ != null ) {
						textLays_[0].Draw( g, 33 + GraphicsEx.getDrawOffsetPosX(), 149 + GraphicsEx.getDrawOffsetPosY() );
					}
				}
				else {
					g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
					getStateWord_.DrawString( g, 33, 160, 1 );
				}
				// The clip leaves only part of the player figure visible.
				GraphicsEx.SetClipEx( g, 176, 179, 21, 24 );
				Human.DrawHuman( g, 2, ap_.player.headID_, ap_.player.bodyID_, 173, 194 );
				GraphicsEx.ClearClipEx( g );

				int cnt = 0;
				// Walks the eight slots of the current page and skips slots past the list end.
				// Page x = 2 covers indices 16 to 23.
				for ( int i = getStateFocus_.x * PAGE_NUM; i < getStateFocus_.x * PAGE_NUM + PAGE_NUM; i++ ) {
					if ( i < getStateList_.Size() ) {
						// Slots 0 to 3 fill the first column and 4 to 7 the second, 100 px to the
						// right. Slot 5 gives sx = 119, sy = 56.
						int sx = 19 + cnt / 4 * 100;
						int sy = 29 + ( cnt % 4 ) * 27;

						g.SetColor( 192, 212, 255 );
						GraphicsEx.DrawRectEx( g, sx, sy, 98, 26 );

						g.SetColor( 230, 240, 255 );
						GraphicsEx.FillRectEx( g, sx + 1, sy + 1, 97, 25 );

						// Each list element is an int array whose first value is the item id.
						int id = ( (int[])getStateList_.ElementAt( i ) )[0];

						bool focus = ( i == getStateFocus_.x * PAGE_NUM + getStateFocus_.y );

						int m = 0;
						string s = string.Empty;
						int iHot = -1;
						// m is the source x of a 24 px icon cell in image 28: cell 7 for plans, 5
						// for themes, 6 for stages.
						if ( getStateType_ == 0 ) { s = ap_.planData_[id].name; m = 7 * 24; }
						// Popularity divided by 12 picks a heat level. Plans keep iHot at -1 and
						// draw no meter.
						if ( getStateType_ == 1 ) { s = ap_.comTheme_[id].name; iHot = ap_.comTheme_[id].GetPopular( 0 ) / 12; m = 5 * 24; }
						if ( getStateType_ == 2 ) { s = ap_.comStage_[id].name; iHot = ap_.comStage_[id].GetPopular( 0 ) / 12; m = 6 * 24; }

						GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 28 ), sx + 1, sy + 1, m, 0, 24, 24 );
						g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
						// The font shrinks by 2 for plans or in English and is reset afterwards.
						// Both conditions set the same size, so the reset holds when both apply.
						if ( getStateType_ == 0 ) { GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE - 2 ); }
						if ( bririlin.unity.util.Language.English() ) { GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE - 2 ); }
						GraphicsEx.DrawStringEx( g, s, sx + 28, sy + 13 + 6, 1 );
						if ( bririlin.unity.util.Language.English() ) { GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE ); }
						if ( getStateType_ == 0 ) { GraphicsEx.SetFontSize( g, GraphicsEx.DEFUALT_FONT_SIZE ); }

						if ( iHot != -1 ) {
							// The level is clamped to 0..9 and picks a 14 px cell in image 23. A
							// popularity of 130 gives 10, which is clamped to 9.
							iHot = AppData.Clamp( iHot, 0, 9 );
							GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 23 ), sx + 82, sy + 8, iHot * 14, 0, 14, 14 );
						}

						// The touch code carries the slot index within the page (0..7), not the
						// absolute list index.
						AddTouchListEx( 3, sx, sy, 98, 26, 65536 * 20 | ( i % PAGE_NUM ) ,bririlin.unity.surface.TouchOption.Create( 16 ).Margin( 0,0,0,0 ) );

						cnt++;
					}
				}

				// The window offset is zeroed while the dialog draws, then restored so later
				// drawing keeps the window's offset.
				if ( dialog_ != null ) {
					int[] offs = GraphicsEx.GetOffSetPos();
					GraphicsEx.SetOffsetPos( 0, 0 );
					dialog_.Draw( g );
					GraphicsEx.SetOffsetPos( offs[0], offs[1] );
				}
			}

			// Phase 3 shows the focused entry as the item that was obtained.
			if ( winExeNum_ == 3 ) {
				w = DISP_DIALOG_WITDH;
				h = DISP_DIALOG_HEIGHT;

				AppData.DrawWindow( g, 0, KairoText.LT( "ボーナス" ), w, h, 1, null, true, false );

				//--表示位置の調整
				int id = ( (int[])getStateList_.ElementAt( getStateFocus_.x * PAGE_NUM + getStateFocus_.y ) )[0];
				int m = 0;
				string s = string.Empty;
				if ( getStateType_ == 0 ) { s = ap_.planData_[id].name; m = 7 * 24; }
				if ( getStateType_ == 1 ) { s = ap_.comTheme_[id].name; m = 5 * 24; }
				if ( getStateType_ == 2 ) { s = ap_.comStage_[id].name; m = 6 * 24; }
				// The text width is measured so that the icon plus text, 44 + strinw px wide, can
				// be centred as one block. The text starts 44 px after the block's left edge.
				int strinw = g.GetFont( null ).StringWidth( KairoText.LT( "｢ <0> ｣", s ) );

				int[] i = GraphicsEx.GetAnchorPos( 44 + strinw, 24, 0, 0, w, h, 2 );
				//--------------サムネイル
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 28 ), i[0], i[1] + 6, m, 0, 24, 24 );
				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
				GraphicsEx.DrawStringEx( g, KairoText.LT( "｢ <0> ｣", s ), i[0] + 24 + 20, i[1] + 17 + 6, 1 );
				//-------

				GraphicsEx.SetClipEx( g, 12, 88, 24, 27 );
				Human.DrawHuman( g, 0, ap_.player.headID_, ap_.player.bodyID_, 16, 105 );
				GraphicsEx.ClearClipEx( g );

				GraphicsEx.DrawAnchorString( g, KairoText.LT( "を手にいれました" ), w / 2, 112, 2 );

				// The blinking mark prompts the player to continue.
				if ( blinkCount_.BlinkCount() ) {
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 1 ), 185, 110, 86, 21, 7, 5 );
				}

				AddTouchListEx( 2, 0, 0, 0, 0, 0, null );
			}
		}

		//************************************************************
		//経験値を入手
		//************************************************************

		public static EventWindow CreateGetExp( int after, int point, string explain = "" ) {
			// The count-up speed depends on the amount. A point of 10 or less sets interval 4, 25
			// to 49 sets 2, and 50 or more sets 0. Later checks override earlier ones, so 60 ends
			// at 0. Values from 11 to 24 keep the interval the Counter was built with.
			EventWindow ew = new EventWindow( TYPE_GET_EXP, after, 1 );
			ew.getExpPoint_ = point;
			ew.getExpPointCount_ = new Counter( 4 );
			if ( point <= 10 ) { ew.getExpPointCount_.SetInterval( 4 ); }
			if ( 25 <= point ) { ew.getExpPointCount_.SetInterval( 2 ); }
			if ( 50 <= point ) { ew.getExpPointCount_.SetInterval( 0 ); }
			// Cleared here so the sound plays only on the first ProGetExp call.
			ew.getExpSeFlag_ = false;
			ew.getExpExplain_ = explain;
			return ew;
		}

		bool ProGetExp() {
			if ( getExpSeFlag_ == false ) {
				getExpSeFlag_ = true;
				ap_.sndMana_.PlaySe( 7 );
			}

			// While the counter's pass count is below the target, no back label is shown and input
			// is ignored.
			getExpPointCount_.Count();
			if ( getExpPointCount_.GetPassCount() < getExpPoint_ ) {
				gc_.SetSoftLabel( String.Empty, String.Empty, null, null );
			}
			else {
				gc_.SetSoftLabel( String.Empty, KairoText.LT( "戻る" ), null, null );
				if ( CanvasEx.GetKeyD( gc_, (int)CLR.A ) || CanvasEx.GetKeyD( gc_, (int)CLR.TAP ) ) {
					// Before closing, fixed event 67 runs if CheckExeEvent allows it.
					if ( ap_.CheckExeEvent( 67 ) ) {
						ap_.ExeFixedEvent( 67 );
					}
					return true;
				}
			}

			return false;
		}

		void DrawGetExp( Graphics g ) {
			int w = DISP_DIALOG_WITDH;
			int h = DISP_DIALOG_HEIGHT;

			AppData.DrawWindow( g, 0, KairoText.LT( "経験値を入手" ), w, h, 1, null, true, false );

			// A non-empty explanation shifts the content down 11 px. The explanation is then drawn
			// at baseCy - 17, which is 52.
			int baseCy = 58;
			if ( 0 < getExpExplain_.Length ) {
				baseCy += 11;
				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
				GraphicsEx.DrawStringEx( g, getExpExplain_, 118, baseCy - 11 - 6, 2 );
			}

			GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 68 ), 37, baseCy - 2, 0, 0, 19, 20 );

			int viewPoint = 0;
			// The shown value counts up with the counter and then shows exactly getExpPoint_, so
			// it never overshoots.
			if ( getExpPointCount_.GetPassCount() < getExpPoint_ ) {
				viewPoint = getExpPointCount_.GetPassCount();
			}
			else {
				viewPoint = getExpPoint_;
				if ( blinkCount_.BlinkCount() ) {
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 1 ), 185, 110, 86, 21, 7, 5 );
				}
			}

			AppData.DrawNumImage( g, ap_.commonImg.GetImg( 1 ), String.Empty + viewPoint, 67, baseCy + 1, 1, 54, 10, 12, 0, 2 );

			g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
			GraphicsEx.DrawStringEx( g, KairoText.LT( "を手に入れました" ), 80 + 3, baseCy + 13, 1 );

			GraphicsEx.SetClipEx( g, 12, 88, 24, 27 );
			Human.DrawHuman( g, 0, ap_.player.headID_, ap_.player.bodyID_, 16, 105 );
			GraphicsEx.ClearClipEx( g );

			AddTouchListEx( 2, 0, 0, 0, 0, 0, null );
		}

		//************************************************************
		//知っているイベント
		//************************************************************
		public static EventWindow CreateKnowEvent( int after, Comic com ) {
			// Only the comic is stored. The effect shown is looked up from it later.
			EventWindow ew = new EventWindow( TYPE_KNOW_EVENT, after, 1 );
			ew.winCom_ = com;
			return ew;
		}

		bool ProKnowEvent() {
			bool close = false;

			// Grows by 3 per call up to 89, reached after 30 calls. DrawKnowEvent uses it as the
			// clip height, so the text reveals downward, and A is accepted only at full height.
			knowEventAnim_ += 3;
			if ( 89 < knowEventAnim_ ) {
				knowEventAnim_ = 89;

				if ( CanvasEx.GetKeyD( gc_, (int)CLR.A ) ) {
					if ( winExeNum_ == 0 ) {
						//---発生確認
						int index = int.MinValue;
						// Keeps the first knowEffect_ entry whose CheckExEffect matches the comic.
						// The lookup assumes at least one entry matches.
						for ( int i = 0; i < ap_.knowEffect_.Length; i++ ) {
							if ( index == int.MinValue && ap_.knowEffect_[i].CheckExEffect( winCom_ ) ) {
								index = i;
							}
						}
						KnowEffect ke = ap_.knowEffect_[index];

						// The sound depends on whether the effect is a buff or a debuff.
						if ( ke.effectType_ == (int)KnowEffect.EFFECT_TYPE.BUFF ) { ap_.sndMana_.PlaySe( 7 ); }
						if ( ke.effectType_ == (int)KnowEffect.EFFECT_TYPE.DEBUFF ) { ap_.sndMana_.PlaySe( 8 ); }

						// Moving to phase 1 resets the reveal so the second page animates in
						// again.
						winExeNum_ = 1;
						knowEventAnim_ = 0;
					}
					else {
						close = true;
					}
				}
			}

			// In phase 1 a tap closes at any time, but A closes only after the full reveal,
			// through close.
			if ( winExeNum_ == 1 ) {
				gc_.SetSoftLabel( String.Empty, KairoText.LT( "戻る" ), null, null );
				if ( CanvasEx.GetKeyD( gc_, (int)CLR.TAP ) || close ) {
					// In debug builds with the debug flag set, only the flag is cleared. Otherwise
					// the next serial window is queued on ap_.subEvent.
					if ( bririlin.common.cfg.Config.DEBUG && debugKnowEventMode_ ) {
						debugKnowEventMode_ = false;
					}
					else {
						ap_.subEvent.AddElement( CreateNextSerial( -1 ) );
					}
					return true;
				}
			}
			else {
				gc_.SetSoftLabel( String.Empty, String.Empty, null, null );
			}

			return false;
		}

		void DrawKnowEvent( Graphics g ) {
			int w = DISP_DIALOG_WITDH;
			int h = DISP_DIALOG_HEIGHT;

			AppData.DrawWindow( g, 0, KairoText.LT( "イベント" ), w, h, 1, null, true, false );

			// The clip height follows knowEventAnim_, which produces the downward reveal.
			GraphicsEx.SetClipEx( g, 27, 28, 169, knowEventAnim_ );

			int type = -1;

			if ( winExeNum_ == 0 ) {
				// Each filled history entry from index 4 on gets an episode label. Labels start at
				// serialNum_ - 2, e.g. 10 gives 8, then 9. int.MinValue marks an empty entry,
				// which takes no row and no number.
				int turn = winCom_.serialNum_ - 2;
				int cnt = 0;
				for ( int i = 4; i < winCom_.knowEffectHistory_.Length; i++ ) {
					if ( winCom_.knowEffectHistory_[i] != int.MinValue ) {
						g.SetColor( 22, 110, 255 );
						GraphicsEx.DrawAnchorString( g, KairoText.LT( "<0>話", turn ), 65, 48 + cnt * 18, 4 );
						GraphicsEx.DrawStringEx( g, KairoText.LT( "｢" ), 77, 48 + cnt * 18, 1 );
						GraphicsEx.DrawStringEx( g, KairoText.LT( "｣" ), 161, 48 + cnt * 18, 1 );

						g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
						KnowEffect ke = ap_.knowEffect_[winCom_.knowEffectHistory_[i]];
						GraphicsEx.DrawAnchorString( g, ke.name_, 77, 48 + cnt * 18, 90, 0, GraphicsEx.ANCHOR_WIDTH_CENTER );
						turn++;
						cnt++;
					}
				}
				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
				if ( bririlin.unity.util.Language.English() ) { GraphicsEx.DrawStringEx( g, KairoText.LT( "とつづいたことで…" ), 118, 112, 2 ); }
				else { GraphicsEx.DrawStringEx( g, KairoText.LT( "とつづいたことで…" ), 59, 112, 1 ); }

				AddTouchListEx( 2, 0, 0, 0, 0, 0, null );
			}

			if ( winExeNum_ == 1 ) {
				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
				if ( bririlin.unity.util.Language.English() ) { GraphicsEx.DrawStringEx( g, KairoText.LT( "次回は" ), 118, 42, 2 ); }
				else { GraphicsEx.DrawStringEx( g, KairoText.LT( "次回は" ), 76, 42, 1 ); }

				g.SetColor( 22, 110, 255 );
				GraphicsEx.DrawAnchorString( g, KairoText.LT( "<0>話", winCom_.serialNum_ + 1 ), 65, 68, 4 );
				GraphicsEx.DrawStringEx( g, KairoText.LT( "｢" ), 77, 68, 1 );
				GraphicsEx.DrawStringEx( g, KairoText.LT( "｣" ), 161, 68, 1 );

				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );

				// The same first-match lookup as ProKnowEvent, repeated here so that type is known
				// for the icon drawn below.
				int index = int.MinValue;
				for ( int i = 0; i < ap_.knowEffect_.Length; i++ ) {
					if ( index == int.MinValue && ap_.knowEffect_[i].CheckExEffect( winCom_ ) ) {
						index = i;
					}
				}

				KnowEffect ke = ap_.knowEffect_[index];
				type = ke.effectType_;

				GraphicsEx.DrawAnchorString( g, ke.name_, 77, 68, 90, 0, GraphicsEx.ANCHOR_WIDTH_CENTER );

				g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );

				if ( bririlin.unity.util.Language.English() ) { GraphicsEx.DrawStringEx( g, KairoText.LT( "になりそうです" ), 118, 112, 2 ); }
				else { GraphicsEx.DrawStringEx( g, KairoText.LT( "になりそうです" ), 60, 112, 1 ); }

				AddTouchListEx( 2, 0, 0, 0, 0, 0, null );
			}

			if ( blinkCount_.BlinkCount() ) {
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 1 ), 185, 110, 86, 21, 7, 5 );
			}

			GraphicsEx.ClearClipEx( g );

			GraphicsEx.SetClipEx( g, 12, 88, 24, 27 );
			Human.DrawHuman( g, 0, ap_.player.headID_, ap_.player.bodyID_, 16, 105 );
			GraphicsEx.ClearClipEx( g );

			// The up or down balloon appears only after the full reveal. English moves it from x =
			// 24 to x = 12.
			if ( winExeNum_ == 1 && 89 <= knowEventAnim_ ) {
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 37 ), 12, 76 );

				int effectCharaMove = bririlin.unity.util.Language.English() ? 12 : 24;

				if ( type == (int)KnowEffect.EFFECT_TYPE.BUFF ) {
					MySprite s = ObjectBase.balloonList[73]; //Up
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 8 ), s, effectCharaMove, 79 );
				}
				if ( type == (int)KnowEffect.EFFECT_TYPE.DEBUFF ) {
					MySprite s = ObjectBase.balloonList[20]; //down
					GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 8 ), s, effectCharaMove, 79 );
				}
			}
		}

		//*************************************************************
		//プレイポイント
		//*************************************************************
		public static EventWindow CreatePlayPoint( int after, NetRankPoint point, string title ) {
			// Stores the score record and the window title.
			EventWindow ew = new EventWindow( TYPE_PLAY_POINT, after, 1 );
			ew.rankPoint_ = point;
			ew.rankTitle_ = title;
			return ew;
		}

		bool ProPlayPoint() {
			gc_.SetSoftLabel( String.Empty, KairoText.LT( "戻る" ), null, null );
			// A tap closes. The remaining code only moves the focus and scroll.
			if ( CanvasEx.GetKeyD( gc_, (int)CLR.TAP ) ) {
				return true;
			}

			bool plus = CanvasEx.GetKeyDtoA( gc_, (int)CLR.UP );
			bool minus = CanvasEx.GetKeyDtoA( gc_, (int)CLR.DOWN );

			// itemNum matches the eight rows in DrawPlayPoint, and ItemNum is the five rows
			// visible at once.
			int itemNum = 8;
			int ItemNum = 5;

			if ( 0 < itemNum ) {
				if ( CanvasEx.GetKeyDtoA( gc_, (int)CLR.UP ) ) {
					// Adding itemNum keeps the result non-negative, so 0 wraps to 7. The scroll
					// then jumps to 8 - 5 = 3, which shows the last five rows.
					winFocus_[0] = ( winFocus_[0] - 1 + itemNum ) % itemNum;
					if ( ItemNum - 1 < itemNum ) {
						if ( winFocus_[0] < scrollFocus_ ) { scrollFocus_--; }

						//催促用
						if ( winFocus_[0] == itemNum - 1 ) { scrollFocus_ = itemNum - ItemNum; }
					}

					// Focus 0 always shows the list from the top.
					if ( winFocus_[0] == 0 ) { scrollFocus_ = 0; }
				}
				if ( CanvasEx.GetKeyDtoA( gc_, (int)CLR.DOWN ) ) {
					winFocus_[0] = ( winFocus_[0] + 1 ) % itemNum;
					if ( ItemNum - 1 < itemNum ) {
						// The scroll keeps the focus within the five visible rows. Focus 4 to 5
						// with scroll 0 gives 0 + 4 < 5, so scroll becomes 1. Wrapping from 7 to 0
						// resets it to 0.
						if ( scrollFocus_ + ItemNum - 1 < winFocus_[0] ) { scrollFocus_++; }
					}
					if ( winFocus_[0] == 0 ) { scrollFocus_ = 0; }
				}
			}

			return false;
		}

		void DrawPlayPoint( Graphics g ) {
			Int32 w = DISP_WINDOW_WITDH;
			Int32 h = 218;

			AppData.DrawWindow( g, -1, rankTitle_, w, h, 1, null, true, false );

			AppData.DrawBox( g, 8, 42, 218, 164 );

			g.SetColor( GraphicsEx.DEFAULT_COLOR_BLUE );
			GraphicsEx.DrawStringEx( g, rankPoint_.name_, 17, 38, 1 );
			g.SetColor( 200, 100, 60 );
			// A high score of zero or less falls back to ColHightScore().
			Int64 point = rankPoint_.hightScore;
			if ( point <= 0 ) { point = rankPoint_.ColHightScore(); }
			GraphicsEx.DrawAnchorString( g, bririlin.unity.util.Language.LT( "<0>P", CanvasEx.CommaSeparate( point ) ), 148, 38, 65, 0, 4 );

			String[] keyWord = new string[] {
				KairoText.LT( "ｸﾘｱﾎﾞｰﾅｽ"),
				KairoText.LT( "ﾄﾛﾌｨｰ獲得数"),
				KairoText.LT( "最大資金"),
				KairoText.LT( "最大ｺﾐｯｸｽ販売数"),
				KairoText.LT( "漫画家ランク"),
				KairoText.LT( "漫画の創作数"),
				KairoText.LT( "プランの数"),
				KairoText.LT( "資産ﾗﾝｷﾝｸﾞ")
			};

			//--スクロール用
			int start = scrollFocus_;
			int num = keyWord.Length;
			if ( start < 0 ) { start = 0; }
			int max = 5;
			// Eight rows against five visible gives 8 - 4 = 4, so the normal scroll bar is drawn.
			// Four rows or fewer draw a bar with a single position.
			if ( num - ( max - 1 ) <= 0 ) {
				start = 0;
				num = 0;
				max = 1;
			}
			int[] oldOffs = GraphicsEx.GetOffSetPos();
			DrawVerticalScroll( g, DISP_SCROLL_BAR_X, 42, 3, 165, 196608, num, max );
			//--

			long moneyRank = rankPoint_.moneyRank_;
			// A rank of 0 or less, or one past the ranking table, counts as 101. 101 yields 0
			// points, while rank 1 yields (1 - 101) * -1 * 100000 = 10,000,000.
			if ( rankPoint_.moneyRank_ <= 0 || ap_.ranking_.Length <= rankPoint_.moneyRank_ ) { moneyRank = 101; }

			// val, keyWord and value line up by index, with eight entries each. A comic rank of 3
			// is worth 3,000,000 points.
			long[] val = new long[] {
				rankPoint_.clearBonus_,
				rankPoint_.winningBonus_* 1000000,
				rankPoint_.maxMoney_/10000,
				rankPoint_.maxSaleNum_/100,
				rankPoint_.comicRank_*1000000,
				rankPoint_.createComicNum_*100,
				rankPoint_.openPlanNum_*100000,
				(moneyRank-101)*-1*100000
			};

			String s_clear = KairoText.LT( "未ｸﾘｱ");
			if ( 0 < rankPoint_.clearBonus_ ) { s_clear = KairoText.LT( "ｸﾘｱ"); }

			String s_moneyRank = KairoText.LT( "<0>位", rankPoint_.moneyRank_ );
			// The same out-of-range test shows the "out of ranking" text instead of a place.
			if ( rankPoint_.moneyRank_ <= 0 || ap_.ranking_.Length <= rankPoint_.moneyRank_ ) {
				s_moneyRank = KairoText.LT( "圏外" );
			}

			String[] value = new string[] {
				s_clear,
				rankPoint_.winningBonus_ + "/" + ap_.trophyList_.Length,
				KairoText.LT( "<0>万", CanvasEx.CommaSeparate( rankPoint_.maxMoney_ ) ),
				KairoText.LT( "<0>冊", CanvasEx.CommaSeparate( rankPoint_.maxSaleNum_ ) ),
				KairoText.LT( "ﾗﾝｸ <0>", rankPoint_.comicRank_ ),
				KairoText.LT( "<0>作", rankPoint_.createComicNum_ ),
				"" + rankPoint_.openPlanNum_ + "/14",
				s_moneyRank
			};

			//--
			int focus = 0;
			// focus becomes winFocus_[0] - scrollFocus_ when that is 0 to 4, and stays 0
			// otherwise.
			if ( scrollFocus_ == winFocus_[0] ) { focus = 0; }
			if ( scrollFocus_ + 1 == winFocus_[0] ) { focus = 1; }
			if ( scrollFocus_ + 2 == winFocus_[0] ) { focus = 2; }
			if ( scrollFocus_ + 3 == winFocus_[0] ) { focus = 3; }
			if ( scrollFocus_ + 4 == winFocus_[0] ) { focus = 4; }
			//--
			int ow = 32;

			g.SetColor( 182, 233, 255 );

			int cnt = 0;
			// Up to five rows from scrollFocus_, each 32 px tall. The top half holds the label and
			// value, the bottom half the arrow and points.
			for ( int i = scrollFocus_; i < scrollFocus_ + 5; i++ ) {
				if ( i < val.Length ) {
					g.SetColor( 230, 230, 255 );
					GraphicsEx.FillRectEx( g, 10, 58 + cnt * ow - 15, 216, ow / 2 );
					g.SetColor( 255, 255, 255 );
					GraphicsEx.FillRectEx( g, 10, 58 + cnt * ow - 15 + ow / 2, 216, ow / 2 );
					g.SetColor( GraphicsEx.DEFAULT_COLOR_BLUE );
					GraphicsEx.DrawStringEx( g, keyWord[i], 17, 58 + cnt * ow - 1, 1 );
					GraphicsEx.DrawAnchorString( g, value[i], 110, 58 + cnt * ow - 1, 92, 0, 4 );
					GraphicsEx.DrawStringEx( g, KairoText.LT( "→" ), 63, 73 + cnt * ow - 1, 1 );
					g.SetColor( 200, 100, 60 );
					GraphicsEx.DrawAnchorString( g, bririlin.unity.util.Language.LT( "<0>P", CanvasEx.CommaSeparate( val[i] ) ), 110, 74 + cnt * ow - 2 - 1, 92, 0, 4 );
					// The touch code carries the visible row, not the item index, and only the top
					// half is touchable.
					AddTouchListEx( 11, 10, 58 + cnt * ow - 15, 215, ow / 2 - 1, 196608 | cnt, bririlin.unity.surface.TouchOption.Create().Margin( 0,0,0,0 ) );
					cnt++;
				}
			}
			g.SetColor( GraphicsEx.DEFAULT_CURSOR_COLOR );
			// The cursor frames the top half of the focused row.
			GraphicsEx.DrawRectEx( g, 10, 58 + focus * ow - 15, 215, ow / 2 - 1 );
		}

		//**************************************************
		//漫画のパラメータの解説
		//**************************************************

		public static EventWindow CreateComicParamInfo( int after ) {
			EventWindow ew = new EventWindow( TYPE_COMIC_PARAM_INFO, after, 1 );
			return ew;
		}

		bool ProComicParamInfo() {
			gc_.SetSoftLabel( String.Empty, KairoText.LT( "戻る" ), null, null );
			// A or a tap closes. Nothing else changes.
			if ( CanvasEx.GetKeyD( gc_, (int)CLR.A ) || CanvasEx.GetKeyD( gc_, (int)CLR.TAP ) ) {
				return true;
			}

			return false;
		}

		void DrawComicParamInfo( Graphics g ) {
			int w = DISP_DIALOG_WITDH;
			int h = DISP_DIALOG_HEIGHT;

			AppData.DrawWindow( g, 0, KairoText.LT( "漫画の説明" ), w, h, 1, null, true, false );

			//--
			String[] s = new string[] {
				KairoText.LT( "画力   … 漫画の絵のうまさ"),
				KairoText.LT( "ｷｬﾗｸﾀｰ … 登場ｷｬﾗの魅力"),
				KairoText.LT( "ｽﾄｰﾘｰ  … お話のおもしろさ"),
				KairoText.LT( "個性   … 他にない良さ"),
			};

			g.SetColor( GraphicsEx.DEFAULT_COLOR_BLACK );
			for ( int i = 0; i < s.Length; i++ ) {
				// Each line gets a 15 px icon cut from image 39 at row i, and rows are 18 px
				// apart.
				GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 39 ), 25, 37 + i * 18, 0, i * 15, 15, 15 );
				GraphicsEx.DrawStringEx( g, s[i], 46, 49 + i * 18, 1 );
			}

			AddTouchListEx( 2, 0, 0, 0, 0, 0, null );
		}

		//*************************************************************
		//掲載社を発見
		//*************************************************************

		public static EventWindow CreateFindCompany( int after, Vector v ) {
			EventWindow ew = new EventWindow( TYPE_FIND_COMPANY, after, 1 );
			ew.findCompanyList_ = v;
			return ew;
		}

		bool ProFindCompany() {
			gc_.SetSoftLabel( String.Empty, String.Empty, null, null );

			// The sound plays whenever the counter is 0, which happens at the start and again
			// after each entry is removed.
			if ( newFindAnimCount_ == 0 ) { ap_.sndMana_.PlaySe( 7 ); }

			// Grows by 4 up to 87, reached after 22 calls. Only then is input accepted.
			newFindAnimCount_ += 4;
			if ( 87 <= newFindAnimCount_ ) {
				newFindAnimCount_ = 87;
				gc_.SetSoftLabel( String.Empty, "戻る", null, null );
				if ( CanvasEx.GetKeyD( gc_, (int)CLR.A ) || CanvasEx.GetKeyD( gc_, (int)CLR.TAP ) ) {
					// Each press drops the head entry and restarts the animation. The window
					// closes when the list empties, or at once if it is already empty.
					if ( 0 < findCompanyList_.Size() ) {
						findCompanyList_.RemoveElementAt( 0 );
						newFindAnimCount_ = 0;
						if ( findCompanyList_.Size() <= 0 ) {
							return true;
						}
					}
					else {
						return true;
					}
				}
			}

			return false;
		}


	}
}
