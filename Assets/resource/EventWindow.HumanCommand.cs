/*
 * Builds and runs several EventWindow screens: a paged help list with topic pages, a command menu
 * that pops up over a human or room object, a popup message that slides in and out, and the window
 * listing current problems. Static Create methods construct a window with a type number and fill
 * its fields. Pro methods read input and return true once the window should close. Draw methods
 * render and register touch areas through AddTouchListEx. They share winFocus_, winExeNum_,
 * selectCommandList_, selectObj_ and popupPos_, where positions are fixed-point with 4096 per
 * pixel.
 */
using System;
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using script;

using java.util;
using java.lang;
using mySystem.lib.graphics;
using mySystem.lib.geom;
using mySystem.ui;
using system;
using main;
using resource;
using objects;
using mySystem;

namespace resource
{
    public partial class EventWindow
    {
		/// <summary>
		/// システムヘルプの描画
		/// </summary>
		/// <param name="g">グラフィックスクラス</param>
		private void DrawSystemHelp(Graphics g)
		{

			// helpFocus_.x is the page index and helpFocus_.y the row within that page; nothing is
			// drawn until it is set.
			if(this.helpFocus_ == null)return;

			// winExeNum_ 0 shows the topic list at seven entries per page, and 1 shows the
			// selected topic.
			if(this.winExeNum_ == 0)
			{
				// 項目一覧
				int w = EventWindow.DISP_WINDOW_WITDH;
				int h = 218;
				// The page count rounds up: 15 entries give 15/7 = 2 with a remainder, so 3 pages.
				int page = ap_.helpData_.Length/7;
				if(ap_.helpData_.Length%7 != 0)page++;
				// The current page (x+1) and the page count go in as tab-separated arguments for
				// the <0> and <1> placeholders.
				main.AppData.DrawWindow(g,-1,KairoText.LT("遊び方　<0>/<1>",(helpFocus_.x+1)+"\t"+page),w,h,0,null,true,false);

				main.AppData.DrawMoveArrow(g, 1, 2, 20, 5, EventWindow.DISP_PAGE_ARRORW_SPACE);
				//touch登録
				AddTouchListEx(1,  0,-10,120,32, 65552, TouchOption.Create(4).Margin(0,0,0,0));
				// The title bar is split into two 120-pixel touch areas, left and right, each with
				// its own code.
				AddTouchListEx(1,120,-10,120,32, 65554, TouchOption.Create(4).Margin(0,0,0,0));

				{//　枠の描画
					main.AppData.DrawBox(g, 8, 28, 218, 176);

				}

				// The cursor row uses the same 24-pixel step as the entries drawn below (48 +
				// cnt*24), so y selects a visible row.
				main.AppData.DrawCurSor(g,50,36+helpFocus_.y*24,141,14,true,2);
				{	//項目の描画
					int cnt = 0;
					// Only the seven slots of the current page are visited; indices past the end
					// of helpData_ are skipped, so the last page may be short.
					for(int i = helpFocus_.x*7;i<helpFocus_.x*7+7;i++)
					{
						if(i < ap_.helpData_.Length)
						{
							// Entries with look 0 get one color and all others a second color.
							if(ap_.helpData_[i].look == 0)g.SetColor(97,0,172);
							else                                g.SetColor(9,44,254);

							// The anchored draw returns the text position, and the string width
							// sets the underline length under it.
							int[] pos = GraphicsEx.DrawAnchorString(g,ap_.helpData_[i].tag,0,48+cnt*24,w,h,GraphicsEx.ANCHOR_WIDTH_CENTER);
							int tx = g.GetFont(null).StringWidth(ap_.helpData_[i].tag);
							GraphicsEx.DrawLineEx(g,pos[0],pos[1],pos[0]+tx,pos[1]);
							// The touch code ORs the row within the page (0 to 6) into 983040.
							AddTouchListEx(3,40,pos[1]-14,140,16,983040|(i%7),TouchOption.Create().Margin(0,0,0,0));

							cnt++;
						}
					}
				}
			}
			else if(this.winExeNum_ == 1)
			{
				int w = EventWindow.DISP_WINDOW_WITDH;
				int h = 218;
				// The topic index is page*7 + row. For example x=1, y=2 gives index 9, and the
				// title ends in "10/N".
				int pos = helpFocus_.x*7+helpFocus_.y;
				main.AppData.DrawWindow(g,-1,ap_.helpData_[pos].tag+" "+(pos+1)+"/"+ap_.helpData_.Length,w,h,0,null,true,false);

				main.AppData.DrawMoveArrow(g, 1, 2, 20, 5, EventWindow.DISP_PAGE_ARRORW_SPACE);
				//touch登録
				AddTouchListEx(1,    0,-10, 60,32, 65552, TouchOption.Create(4).Margin(0,0,0,0));
				// On a topic page the two touch areas are narrower, 60 pixels at each end of the
				// bar.
				AddTouchListEx(1,  180,-10, 60,32, 65554, TouchOption.Create(4).Margin(0,0,0,0));

				// The last help entry is treated as an about page: it shows a small animated scene
				// instead of text.
				if(pos+1 == ap_.helpData_.Length)
				{
						main.AppData.DrawBox(g, 8, 26, 218,179);

						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
						
						// aboutFrame_ advances on each draw and wraps modulo int.MaxValue. The
						// first figure changes frame every 10 draws and the second every 3.
						aboutFrame_ = (aboutFrame_+1)%int.MaxValue;
						GraphicsEx.DrawStringEx(g,KairoText.LT("このゲームについて"),66,56,1);
						
						//絵文字を描く
						int xx=80; int yy=100;
						int X2=100; int Y2=110; 
		
						MySprite obj = null;
						// x2 = X2+16 and y2 = Y2+10. The stairs are drawn at x2-16, y2-10, which
						// is back at X2,Y2.
						int x2 = X2 + 50 - 34;
						int y2 = Y2 + 50 - 40;
		
						obj=objects.RoomObject.objList[5][2][0];//机
						GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(obj.imageID),obj,xx-13,yy+15);
						
						obj=objects.RoomObject.objList[3][1][0];//階段
						GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(obj.imageID),obj,x2-50+34,y2-50+40);
		
						obj=objects.RoomObject.objList[0][1][0];//ドア付き壁
						GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(obj.imageID),obj,x2,y2);
						// Two sub-rectangles of floor image 14 are placed relative to the wall
						// object's own x,y offset.
						GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(14),x2+obj.x+15,y2+obj.y+ 6,0,11,19,10);
						GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(14),x2+obj.x+26,y2+obj.y-2,19,1,21,12);
		
						Human.DrawHumanScaled(g, xx,      yy     ,2,6,0,aboutFrame_/10%Human.animList[0].Length,100);
		
						// 2 + (frame/3) % (len-2) cycles through animation frames 2 to len-1 and
						// skips the first two.
						Human.DrawHumanScaled(g, X2,Y2,37,37,9,
						                                                  2+(aboutFrame_/3)%(Human.animList[9].Length-2),100);
						
						GraphicsEx.DrawStringEx(g,KairoText.LT("まんが一本道〆"),78,166,1);
						GraphicsEx.DrawStringEx(g,KairoText.LT("(C)カイロソフト"),117,182,2);
				}
				else
				{
					main.AppData.DrawBox(g, 8, 26, 218,179);

					{	//項目の描画
						// English wraps the topic text inside the box with TextLayout. Other
						// languages draw pre-split lines from helpTxt_ with a scroll bar.
						if(bririlin.unity.util.Language.English())
						{
							TextLayout.Draw(null,g,ap_.helpData_[pos].text,
							                8+GraphicsEx.getDrawOffsetPosX()+4,26+GraphicsEx.getDrawOffsetPosY()+4,
							                210,171, GraphicsEx.DEFAULT_COLOR_BLACK,4, 0);
						}
						else
						{
							// The bar is given the total line count and a window of 10 visible
							// lines.
							DrawVerticalScroll(g,EventWindow.DISP_SCROLL_BAR_X,26,3,180,3*65536,helpTxt_.Length,10);

							g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
							
							int cnt = 0;
							// Ten lines are shown starting at scrollFocus_, 16 pixels apart. Each
							// touch code carries the absolute line index i, not the visible row.
							for(int i = scrollFocus_;i<scrollFocus_+10;i++)
							{
								if(i<helpTxt_.Length)
								{
									GraphicsEx.DrawStringEx(g,helpTxt_[i][0],23,54+cnt*16,1);
									AddTouchListEx(11,23,54+cnt*16-13,205,
                                          16,196608|i,TouchOption.Create().Margin(0,0,0,0));
									cnt++;
								}
							}
						}
					}
				}
			}
		}
		/// コマンド選択ウィンドウの作成
		/// <param name="after">作成直後の実行フォーカスリスト番号</param>
		/// <param name="mode">コマンド選択モード</param>
		/// <param name="h">担当者ウィンドウの為の担当者</param>
		/// <param name="obj">機材選択ウィンドウの為の機材オブジェクト</param>
		/// <returns>コマンド選択ウィンドウ</returns>
		public static EventWindow CreateSelectCommand(int after,int mode,Human h,RoomObject obj)
		{
			// Window type 13 is the command menu. after is the focus entry to use once it is
			// created.
			EventWindow e = new EventWindow(13,after,1);//ウィンドウタイプ//2014.2.16
			// Mode 0 is the human menu. Focus starts on the player's current life rhythm, and the
			// position is h.pos_ converted from 4096 fixed-point plus 30 pixels to the right.
			if(mode == 0){
				e.commandHuman_ = h;//選択担当者//2014.1.7
				// The list is copied so that the later edits (replacing 5 with 6, prepending 8 or
				// 9) leave the static selectCommandList untouched.
				e.selectCommandList_ = new int[selectCommandList[mode].Length];
				for(int i=0;i<e.selectCommandList_.Length;i++)
				{
					e.selectCommandList_[i] = selectCommandList[mode][i];
				}
				e.winFocus_[0] = e.ap_.player.stateList[Player.STATE_LIFE_RHYTHM];
				e.selectCommandPos_ = new Vector2D(h.pos_.x/4096+30,h.pos_.y/4096);
			}
			if(mode == 1){
				// Slot 4 of the shared static label table is overwritten, so its text comes from
				// whichever of mode 1 or 2 created a menu last.
				selectCommandStrList[4]=KairoText.LT("機材");
				e.selectObj_ = obj;//選択機材
				e.selectCommandList_ = new int[selectCommandList[mode].Length];
				for(int i=0;i<e.selectCommandList_.Length;i++)
				{
					e.selectCommandList_[i] = selectCommandList[mode][i];
				}
				// When the object's watchPlayerFlag_ is 0, command 5 is shown as command 6.
				if(obj.watchPlayerFlag_ == 0)
				{
					for(int i=0;i<e.selectCommandList_.Length;i++){
						if(e.selectCommandList_[i] == 5)
						{
							e.selectCommandList_[i] = 6;//移動できないなら見るにしておく
						}
					}
				}
				// Command 8 is put in front of the list. The list so far has only had values
				// replaced, so the base length + 1 matches its current length + 1.
				if(obj.item_ != null)//アイテムを持っているならアイテム使用のコマンドを追加
				{
					int[] l2 = new int[selectCommandList[mode].Length+1];
					l2[0] = 8;
					for(int i=1;i<l2.Length;i++)
					{
						l2[i] = e.selectCommandList_[i-1];
					}
					e.selectCommandList_ = l2;
				}

				script.ObjectData data = AppData.GetInstance().objData_[obj.defType][obj.objType_];
				// Lv is checked against the table length before indexing, which avoids reading
				// past the last level. Command 9 goes in front once materMaxExpCount_ reaches the
				// threshold LvUpScr_[Lv][0].
				if(data.Lv<data.LvUpScr_.Length && data.LvUpScr_[data.Lv][0]<=data.materMaxExpCount_)
				{
					int[] l3 = new int[e.selectCommandList_.Length+1];
					l3[0] = 9;
					for(int i=1;i<l3.Length;i++)
					{
						l3[i] = e.selectCommandList_[i-1];
					}
					e.selectCommandList_ = l3;
				}
				e.winFocus_[0] = 0;
				if(4 <= e.selectCommandList_.Length)
				{
					// Menus of four or more entries are raised 15 pixels for each entry beyond
					// three. For example, 5 entries move up 30.
					int d = (e.selectCommandList_.Length-3)*15;
					e.selectCommandPos_ = new Vector2D(obj.pos_.x,obj.pos_.y-d);
				}
				else
				{
					e.selectCommandPos_ = new Vector2D(obj.pos_.x,obj.pos_.y);
				}

			}
			if(mode == 2)
			{
				selectCommandStrList[4]=KairoText.LT("部屋");
				e.selectObj_ = obj;//選択機材
				e.selectCommandList_ = new int[selectCommandList[mode].Length];
				for(int i=0;i<e.selectCommandList_.Length;i++)
				{
					e.selectCommandList_[i] = selectCommandList[mode][i];
				}
				if(obj.watchPlayerFlag_ == 0)//移動できないなら見るにしておく
				{
					for(int i=0;i<e.selectCommandList_.Length;i++){
						if(e.selectCommandList_[i] == 5){
							e.selectCommandList_[i] = 6;
				}	}	}

				// In room mode the level-up entry is offered only for defType 2 or 4.
				if(obj.defType == 2 || obj.defType == 4)
				{
					script.ObjectData data = main.AppData.GetInstance().objData_[obj.defType][obj.objType_];
					if(data.Lv<data.LvUpScr_.Length && data.LvUpScr_[data.Lv][0]<=data.materMaxExpCount_)
					{
						int[] l3 = new int[selectCommandList[mode].Length+1];
						l3[0] = 9;
						for(int i=1;i<l3.Length;i++)
						{
							l3[i] = e.selectCommandList_[i-1];
						}
						e.selectCommandList_ = l3;
					}
				}
				e.winFocus_[0] = 0;
				// The room menu is placed 20 pixels to the right of the object.
				e.selectCommandPos_ = new Vector2D(obj.pos_.x+20,obj.pos_.y);


			}
			return e;
		}
		/// コマンド選択ウィンドウの処理
		private bool ProHumanCommand()
		{
			//見つめ位置調整
			if(!GraphicsEx.CenterCamera(ap_.mainCamera_,ap_.mainCurPos_,240,240,1000,10))
			{
				// While CenterCamera reports false, the background is marked for redraw.
				refreshBackImgFlag_ = true;
			}

			// The counter is capped at 3. DrawHumanCommand scales the menu items by count/3 as an
			// opening effect.
			selectWindowOpenCount_ ++;
			if(3 < selectWindowOpenCount_){
				selectWindowOpenCount_ = 3;
			}
			{//softkey
				gc_.SetSoftLabel("",KairoText.LT("戻る"),null,null);
			}

			{//入力処理	//共通
				//終了
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2) )
				{
					// Soft key 2 closes the menu without running a command.
					return true;
				}
			}
			{//入力と表示
				//カーソル移動

				{//入力と表示
		        winFocus_[0] = FocusPro(winFocus_[0],selectCommandList_.Length,0);
				}

				if( CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER))
				{
					// c2 is the command id stored in the list, not the row number.
					int c2 = selectCommandList_[winFocus_[0]];
					if(c2 == 7)
					{
						if(commandHuman_ != null)ap_.subEvent.AddElement(CreateProfileWindow(-1));
					}
					// The rhythm before the command is kept so that a completion estimate is shown
					// only when it changes.
					int createTypeBefor = ap_.player.stateList[Player.STATE_LIFE_RHYTHM];
					string cmdStr = "";
					// Commands 0 to 2 fire fixed events 34, 33 and 35 when their checks pass, then
					// set the rhythm to 0, 1 or 2. Command 3 sets rhythm 3.
					if(c2 == 0)
					{//入稿
						if(ap_.CheckExeEvent(34))
						{
							ap_.ExeFixedEvent(34);
						}
						ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = 0;
						cmdStr = selectCommandStrList[0];
					}
					if(c2 == 1)
					{//作業
						if(ap_.CheckExeEvent(33))
						{
							ap_.ExeFixedEvent(33);
						}
						ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = 1;
						cmdStr = selectCommandStrList[1];
					}
					if(c2 == 2)
					{//発見
						if(ap_.CheckExeEvent(35))
						{
							ap_.ExeFixedEvent(35);
						}
						ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = 2;
						cmdStr = selectCommandStrList[2];
					}

					if(c2 == 3)
					{//タグ選択
						ap_.player.stateList[Player.STATE_LIFE_RHYTHM] = 3;
					}
					if(createTypeBefor != ap_.player.stateList[Player.STATE_LIFE_RHYTHM])
					{//作成タイプが変わっていた時だけ
						// No estimate is shown while actionState[1] is nonzero.
						if(ap_.player.actionState[1] == 0)//movingflag
						{
							Comic comic = null;
							// createType_ 2 or 3 reads the comic at serialIndex_; any other type
							// uses the last comic in comicList_.
							if(ap_.player.createType_ == 2 || ap_.player.createType_ == 3)
							{
								comic = ap_.GetComic(ap_.player.serialIndex_);
							}
							else
							{
								comic = ((Comic)ap_.comicList_.LastElement());
							}
							
							// Hours per day by rhythm: 0 gives 19, 1 gives 15, 2 gives 12. Rhythm
							// 3 keeps 15, and its cmdStr stays empty.
							int createSpeedImp = 15;
							if(ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 0)
							{
								createSpeedImp = 19;
								cmdStr = selectCommandStrList[0];
							}
							if(ap_.player.stateList[Player.STATE_LIFE_RHYTHM]== 1)
							{
								createSpeedImp = 15;
								cmdStr = selectCommandStrList[1];
							}
							if(ap_.player.stateList[Player.STATE_LIFE_RHYTHM] == 2)
							{
								createSpeedImp = 12;
								cmdStr = selectCommandStrList[2];
							}
							
							// Example: 1000 remaining with speed 5 and factor 15 gives perDay 75
							// and 13 days. The remainder 25/5 = 5, plus 9*12 = 113, adds 4 days,
							// leaving 17 hours. Since 17 > 15, the estimate is 18 days.
							int createRemainDay = comic.createEndPeriod_-comic.createNowPeriod_;
							int	speed = ap_.player.GetCreateSpeed();
							
							int perDaySpeed = speed*createSpeedImp;
							int remainDaySpeed = createRemainDay/perDaySpeed ;
							int remainSpeed = createRemainDay % perDaySpeed/speed;
							remainSpeed += (24-createSpeedImp)*(remainDaySpeed-1);
							remainDaySpeed += remainSpeed/24;
							remainSpeed %= 24;
							//時間足す
							if(0 < remainSpeed - createSpeedImp)
							{
								remainDaySpeed++;
							}	
							string msg = "";
							// A result of zero or less shows the "almost finished" message instead
							// of a day count.
							if(remainDaySpeed <= 0)
							{
								msg = KairoText.LT("まもなく終わりそうです。");
							}
							else
							{
								msg = KairoText.LT("<0>ﾘｽﾞﾑで <1>日くらいで\n終わりそうです。",cmdStr + "\t" +remainDaySpeed);
							}
							// The estimate appears as a popup using the player's head and body
							// ids, in mode 0 and type 1.
							ap_.AddPopup(CreatePopUpMessage(-1,ap_.player.headID_,ap_.player.bodyID_,msg,0,1));
						}
					}
					if(c2 == 8)
					{
						ap_.subEvent.AddElement(CreateUseItem(-1,selectObj_,0));
					}
					if(c2 == 4)
					{
						ap_.subEvent.AddElement(CreateObjSelectWindow(-1,selectObj_));
					}
					// Commands 5 and 6 both set watchPlayerFlag_ to 1 on every object in every
					// room. Command 5 then clears it on the selected object alone, which makes
					// that object show command 6 next time.
					if(c2 == 5 || c2 == 6)
					{
                        int i, j, k;
						for( i=0;i<ap_.room_.Length;i++)
						{
							for( j=0;j<ap_.room_[i].Length;j++)
							{
								if(ap_.room_[i][j] != null)
								{
									RoomObject[] o = ap_.room_[i][j].obj_ ;
									if(o != null)
									{
										for( k=0;k<o.Length;k++)
										{
											o[k].watchPlayerFlag_ = 1;
										}
									}
								}
							}
						}
						if(c2 == 5)
						{
							if(ap_.CheckExeEvent(45))
							{
								ap_.ExeFixedEvent(45);
							}
							selectObj_.watchPlayerFlag_ = 0;
						}

					}
					if(c2 == 9)
					{//経験値がLVアップペースの + 5
						script.ObjectData data = AppData.GetInstance().objData_[selectObj_.defType][selectObj_.objType_];
						// The cost is the threshold/4 + 5; a threshold of 100 costs 30.
						// DrawHumanCommand displays the same formula.
						int exp = (data.LvUpScr_[data.Lv][0]/4+5);
						if(exp <= ap_.player.stateList[Player.STATE_EXP_STOCK])
						{
							ap_.player.stateList[Player.STATE_EXP_STOCK] -= exp;
							//機材のレベルアップイベント
							EventWindow lvEvent = CreateEventWindow(-1,5,"","\n",1,-1);
							lvEvent.eventLvUpObjType_ = selectObj_.objType_;
							lvEvent.eventLvUpObjDefType_ = selectObj_.defType;
							ap_.subEvent.AddElement(lvEvent);
							if(data.LvUpScr_[data.Lv][1] != -99)
							{
								java.util.Vector l = new java.util.Vector();
								l.AddElement(new int[]{(data.LvUpScr_[data.Lv][1])});
								ap_.subEvent.AddElement(CreateNewFind(-1,l));
							}
							// The experience counter is reset before LvUp changes the level.
							data.materMaxExpCount_ = 0;
							
							// The parameters are snapshotted before LvUp so their differences can
							// be computed afterward. The parameter-up window is queued only when
							// some value changed.
							int[] paramBefor = new int[ap_.player.skillState.Length];
							for(int i=0;i<data.param.Length;i++)
							{
								paramBefor[i] = data.param[i];
							}	
							data.LvUp();
							ap_.player.UpdateEquip();
							int[] paramUp = new int[paramBefor.Length];
							bool anyUp = false;
							for(int i=0;i<paramUp.Length;i++)
							{
								paramUp[i] = data.param[i] - paramBefor[i];
								if(paramUp[i]!=0)
								{
									anyUp = true;
								}
							}
							if(anyUp)
							{
								ap_.subEvent.AddElement(CreateParamUp(-1,paramUp,KairoText.LT("機材のレベルアップ"),KairoText.LT("<0>の能力が上がりました",data.name),true,data.effectWord_, selectObj_.defType,selectObj_.objType_,true));

							}
							if(ap_.CheckExeEvent(46))
							{
								ap_.ExeFixedEvent(46);
							}
						}
						else
						{
							//経験値が足りません
							ap_.subEvent.AddElement(CreateDialogWindow(-1,KairoText.LT("経験値が足りません"),0));

							// If experience is short, a dialog is queued and the menu still
							// closes.
							return true;
						}
					}
					// Any Enter press closes the menu, including ids that no branch handles.
					return true;
				}
			}//入力と表示
			return false;
		}
		/// コマンド選択ウィンドウの描画
		private void DrawHumanCommand(Graphics g)
		{
			// The menu is drawn in camera space.
			GraphicsEx.SetCamera(ap_.mainCamera_);
			GraphicsEx.UseCamera();

			int b3 = (int)(surface.GameView.GetInstance().GetGameWidth()*1.0f);	//表示される横サイズ
			int b4 = (int)(surface.GameView.GetInstance().GetGameHeight()*1.0f);	//表示される縦サイズ

			// At scale_ 50 and width 480, gameWidth is 960 and x is 240. Subtracting this
			// half-difference adjusts the menu position for zoom.
			int gameWidth = (int)(surface.GameView.GetInstance().GetGameWidth()*(100f/ap_.scale_));
			int gameHeight = (int)(surface.GameView.GetInstance().GetGameHeight()*(100f/ap_.scale_));
			int x = (gameWidth-b3)/2;
			int y = (gameHeight-b4)/2;

			int px = selectCommandPos_.x - x;
			int py = selectCommandPos_.y - y;

			if(selectObj_ == null)
			{
				// The pointer image is drawn only for the human menu, where selectObj_ is null.
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(7),px-15,py,128,108,15,13);
			}
			for(int i = 0;i<selectCommandList_.Length;i++)
			{
				// Item size scales with the open counter: 1 gives 26x10 and 3 gives the full
				// 80x30.
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(73),px,py+i*30,0,30,80*selectWindowOpenCount_/3,30*selectWindowOpenCount_/3);
				AddTouchListEx(3,px,py+i*30+4,80,19, 196608|i, null);
				
			}
			// The highlight for the focused row is drawn over the items from the top of the same
			// image.
			GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(73),px,py+winFocus_[0]*30,0,0,80,30);

			//文字描画
			for(int i1=0;i1<selectCommandList_.Length;i1++)
			{
				// Each label is looked up by command id, so slot 4 shows the text last set by a
				// room or equipment menu.
				string s = selectCommandStrList[selectCommandList_[i1]];
				int[] p = GraphicsEx.GetAnchorPos(g.GetFont(null).StringWidth(s),0,px,py+i1*30+16+2,80,19,GraphicsEx.ANCHOR_WIDTH_CENTER);

				GraphicsEx.DrawStringBoldEx(g,s, p[0],p[1], Graphics.GetColorOfRGB(63,131,84),Graphics.GetColorOfRGB(235,240,235),1);//枠ありで
			}
			//経験値UP許容判定
			if(selectObj_ != null)
			{
				// When level-up is available, a badge shows the cost. Image 137 is used if the
				// stock covers it, otherwise 119.
				if(selectObj_.defType == 2 || selectObj_.defType == 4)
				{
					
					script.ObjectData data = AppData.GetInstance().objData_[selectObj_.defType][selectObj_.objType_];
					if(data.Lv<data.LvUpScr_.Length && data.LvUpScr_[data.Lv][0]<=data.materMaxExpCount_)
					{
						{//数値の取り出し
							int exp = (data.LvUpScr_[data.Lv][0]/4+5);
							GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(176),px+6,py-48);

							int imgNo = 0;
							if(exp <= ap_.player.stateList[Player.STATE_EXP_STOCK])
							{
								imgNo = 137;
							}
							else
							{
								imgNo = 119;
							}
							AppData.DrawNumImage(g,ap_.commonImg.GetImg(1),""+exp,
							                     px+6+46,py-48+20, 1,imgNo,7,9,0,4);
	
						}

					}
					
				}
				
			}
			GraphicsEx.UnuseCamera();
		}
        /// ポップアップメッセージウィンドウを作成
        public static EventWindow CreatePopUpMessage(int after, int headID, int bodyID, string str, int mode, int type)
        {
            // Window type 14. Both messageStr_ and textLays_ are built; the draw and process steps
            // use TextLayout for English and MyString for other languages.
            EventWindow msg = new EventWindow(14, after, 0);
            msg.messageStr_ = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(str, "\n"), 2, 14),16,2, 0);

            msg.popupHeadID_ = headID;
            msg.popupBodyID_ = bodyID;
            msg.popupType_ = type;
            msg.popupMode_ = mode;
            msg.textLays_ = new TextLayout[1];
            msg.textLays_[0] = new TextLayout();
            msg.textLays_[0].SetSize(160,32);
            msg.textLays_[0].SetSpeed(2000);
            msg.textLays_[0].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
            msg.textLays_[0].SetLineSpace(6);//line
            msg.textLays_[0].SetAnchor(33);
            msg.textLays_[0].SetText(GraphicsEx.convEngStr(str));

            // The popup starts at x 240 in fixed-point, the same spot it slides back to before
            // closing.
            msg.popupPos_ = new Vector2D(240 * 4096, 132 * 4096);

            return msg;
        }
		/// システム用の簡易的なポップアップウィンドウの処理
		private bool ProPopUpMessage()
		{
			// The background is redrawn on every step while the popup moves.
			refreshBackImgFlag_ = true;
			if(winExeNum_ == 0)
			{//表示位置へ動かす
				// Each step moves a fifth of the remaining distance and snaps once within a pixel.
				// From 240 to 209, the first step is about 6 pixels; sound 6 plays on arrival.
				int d = (209*4096-popupPos_.x);
				if(JMath.Abs(d/4096) <1)
				{
					popupPos_.x = 209*4096;
					winExeNum_ ++;
					ap_.sndMana_.PlaySe(6);
				}
				else
				{
					popupPos_.x += d/5;
				}
			}
			else if(winExeNum_ == 1)
			{//表示
				bool k = false;
				// Enter counts only in popupMode_ 1. Mode 0 popups close on the timer alone.
				if(popupMode_ == 1)//システム用
				{
					k = CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER);
				}
				if(bririlin.unity.util.Language.English())
				{
					textLays_[0].Frame();
					if(textLays_[0].IsEnd())
					{
						// After the text finishes, more than 20 further steps close it. Enter
						// closes it at once.
						popupStopWait_++;
						if(20 < popupStopWait_)
						{
							winExeNum_= 2;
						}
						if(k)
						{
							winExeNum_= 2;
						}
					}
				}
				else
				{
					int rs = messageStr_.Process(false,false,k);
					// rs 1 means the text has finished. rs 2 is accepted only together with the
					// key.
					if(rs == 1
					   || (k && rs==2))
					{
						popupStopWait_++;
						if(20 < popupStopWait_)
						{
							winExeNum_= 2;
						}
						if(k)
						{
							winExeNum_= 2;
						}
					}

				}
			}
			else if(winExeNum_ == 2)
			{//元の場所へ
				// The slide back uses a third of the distance per step. It returns true when the
				// popup reaches 240, and winExeNum_ moves to 3.
				int d = (240*4096-popupPos_.x);
				if(JMath.Abs(d/4096) <1)
				{
					popupPos_.x = 240*4096;
					winExeNum_ ++;
					return true;
				}
				popupPos_.x += d/3;
			}

			return false;
		}
		/// システム用の簡易的なポップアップウィンドウの描画
		private void DrawPopUpMessage(Graphics g)
		{
			// y is recomputed on each draw from the graphics origin so the popup sits at 166 on
			// screen.
			int gap = 166- g.GetOriginY();
			popupPos_.y = gap*4096;

			//顔
			GraphicsEx.SetClipEx(g,popupPos_.x/4096,popupPos_.y/4096,24,22);
			GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(82),popupPos_.x/4096,popupPos_.y/4096,4,4,24,22);
			int offset = 0;
			// When head and body ids are equal and are 37, 38 or 39, the figure is raised 15
			// pixels inside the face clip.
			if(popupHeadID_ == popupBodyID_)//2014.4.16
			{
				if(popupHeadID_ == 37 || popupHeadID_ == 38 || popupHeadID_ == 39)
				{
					offset = -15;
				}
			}
			Human.DrawHuman(g,2,popupHeadID_,popupBodyID_,
			                popupPos_.x/4096-2,popupPos_.y/4096+10+7+offset);
			GraphicsEx.ClearClipEx(g);

			//吹き出し
			if(winExeNum_ == 1)
			{
				// The speech bubble and text appear only during the display phase, not while
				// sliding.
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(7),popupPos_.x/4096-152,popupPos_.y/4096-35,1,66,182,42);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				if(bririlin.unity.util.Language.English())
				{
					textLays_[0].Draw(g,popupPos_.x/4096-152+10,popupPos_.y/4096-35+4);
				}
				else
				{
					messageStr_.DrawString(g,popupPos_.x/4096-152+10,popupPos_.y/4096-35+15, 1);
				}
			}
		}

		public static EventWindow CreateProblemWindow(int after,int mode)
		{
			// Window type 17. mode becomes the initial focus, and list 0 holds ordinary problems
			// while list 1 holds move problems.
			EventWindow w = new EventWindow(17,after,1);
			w.problemFocus_ = new int[2];
			w.problemWorkFocus_ = new int[2];
			w.winFocus_[0] = mode;
			w.problemList_ = new java.util.Vector[2];//ALL/move
			w.problemList_[0] = new java.util.Vector();
			w.problemList_[1] = new java.util.Vector();
			
			//店用のショップテーマ、ステージ、企画のリストの内容を削除する
			if(0 < w.ap_.player.shopThemeList_.Size())
			{
				java.util.Vector list = w.ap_.player.shopThemeList_;
				// The loop runs backward so that removing an element does not skip the next one.
				for(int i=list.Size()-1;0<=i;i--)
				{
					int no = ((int[])list.ElementAt(i))[0];
					if(w.ap_.player.comicTheme_[no] == 0)
					{
						if(main.AppData.DEBUG_INFO)bririlin.unity.util.Log.Info("remove theme="+no);
						list.RemoveElementAt(i);
					}
				}
			}
			if(0 < w.ap_.player.shopStageList_.Size())
			{
				java.util.Vector list = w.ap_.player.shopStageList_;
				for(int i=list.Size()-1;0<=i;i--)
				{
					int no = ((int[])list.ElementAt(i))[0];
					if(w.ap_.player.comicStage_[no] == 0)
					{
						if(main.AppData.DEBUG_INFO)bririlin.unity.util.Log.Info("remove stage="+no);
						list.RemoveElementAt(i);
					}
				}
			}
			if(0 < w.ap_.player.shopPlanList_.Size())
			{
				java.util.Vector list = w.ap_.player.shopPlanList_;
				for(int i=list.Size()-1;0<=i;i--)
				{
					int no = ((int[])list.ElementAt(i))[0];
					if(w.ap_.player.openPlan_[no] == 0)
					{
						if(main.AppData.DEBUG_INFO)bririlin.unity.util.Log.Info("remove plan="+no);
						list.RemoveElementAt(i);
					}
				}
			}

			// For attribute 1 problems, a nonzero count is reset to 1 if the matching shop list is
			// non-empty, otherwise to 0. A zero count stays zero.
			for(int i=0;i<w.ap_.player.problemList.Length;i++)
			{
				if(w.ap_.problemData_[i].attribute == 1)
				{//move時には配置を見る
					for(int j=0;j<w.ap_.problemData_[i].GetMoveScript().Length;j++)
					{
						int[] moveScript = w.ap_.problemData_[i].GetMoveScript()[j];
						if(moveScript[0] == 7 && w.ap_.player.problemList[i][0] != 0)
						{//企画のある本棚なら＋
							w.ap_.player.problemList[i][0] = 0;
							if(0 < w.ap_.player.shopPlanList_.Size())//ショップのリストに店がそれであるなら
							{
								w.ap_.player.problemList[i][0] = 1;
							}
						}
						if(moveScript[0] == 8 && w.ap_.player.problemList[i][0] != 0)
						{//テーマのある本棚なら＋
							w.ap_.player.problemList[i][0] = 0;
							if(0 < w.ap_.player.shopThemeList_.Size())
							{
								w.ap_.player.problemList[i][0] = 1;
							}
						}
						if(moveScript[0] == 9 && w.ap_.player.problemList[i][0] != 0)
						{//ステージのある本棚なら＋
							w.ap_.player.problemList[i][0] = 0;
							if(0 < w.ap_.player.shopStageList_.Size())
							{
								w.ap_.player.problemList[i][0] = 1;
							}
						}
					}
				}
			}

			// Attribute 1 problems are added to list 1 once per count. Attribute 0 problems are
			// added to list 0 once, except when their first move op is 4 and no human has def type
			// 1.
			for(int i=0;i<w.ap_.problemData_.Length;i++)
			{
				if(0 < w.ap_.player.problemList[i][0])
				{
					if(w.ap_.problemData_[i].attribute == 1)
					{
						for(int j=0;j<w.ap_.player.problemList[i][0];j++)
						{
							w.problemList_[1].AddElement(w.ap_.problemData_[i]);
						}
					}
					if(w.ap_.problemData_[i].attribute == 0)
					{
						bool flag = false;
						if(w.ap_.problemData_[i].GetMoveScript()[0][0] == 4)
						{
							int cnt = 0;
							for(int j = 0;j<w.ap_.human_.Size();j++)
							{
								Human h = (Human)w.ap_.human_.ElementAt(j);
								if(h.GetDefType() == 1)
								{
									cnt++;
								}
							}
							if(cnt == 0)flag = true;
						}
						if(!flag)w.problemList_[0].AddElement(w.ap_.problemData_[i]);
					}	
				}
			}

			// problemNewWait_ gets one slot per entry of problemFirstFlag_.
			w.problemNewWait_ = new int[w.ap_.problemFirstFlag_.Length];
			return w;
		}

    }
}
