/*
 * Runs several kinds of event popup as modes of one EventWindow: a comic-volume release talk, a
 * plan execution with a fade and a running clock, a paged list of new discoveries, serial-event
 * and fan-letter script runs, and an assistant-found notice. Each static Create method fills the
 * fields for its mode, and some set the starting winExeNum_ step. After that, a Pro method is
 * polled each frame and returns true when the event is finished. A matching Draw method renders
 * whatever the current winExeNum_ step shows. Follow-up windows are appended to ap_.subEvent, and
 * the plan mode pauses, drawing and advancing nothing, while that queue is non-empty. Nested
 * script windows in scrWindow_ are processed from the head and removed once their Process returns
 * true.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem.lib.graphics;
using mySystem.ui;
using objects;
using script;
using surface;
using system;

namespace resource
{
	/**
	 * 漫画家や出版社のやりとりなどで使用される拡張クラス
	 * パラメータの内容により、処理を決定する
	 * 現在形態:連載
	 */
	public partial class EventWindow
	{
		/**
		 * 描画処理
		 **/
		private void DrawSaleComic(Graphics g)
		{
			// Relies on dialog_ still being set, since ProSaleComic sets dialog_ to null when the
			// talk finishes.
			dialog_.Draw(g);
		}

		/**
		 * 生成
		 * @param after 次に呼び出される画面番号
		 * @param com 
		 */
		public static EventWindow CreateSaleComic(int after, Comic com)
		{
			EventWindow ret = new EventWindow(TYPE_SALE_COMIC, after, 0);
			ret.saleComic_ = com;
			// The count is raised before the text is built, so the volume number in the talk is
			// the new one (for example 2 becomes 3 and the text says volume 3), and ProSaleComic's
			// check against 1 sees the same value.
			ret.saleComic_.comicSaleNum_++;

			Publisher pub;
			// The publisher is looked up by the player's myRoad_ and the comic's publisherIndex_,
			// then kept in salePub_ for the speaker and for the rate calculation in ProSaleComic.
			pub = ret.ap_.publishData_[ret.ap_.player.myRoad_][com.publisherIndex_];
			ret.salePub_ = pub;
			// The last rankHistory entry is an int[] whose element 0 is compared with 1 here and
			// again in ProSaleComic, so rankHistory must not be empty.
			var rankT = ((int[])ret.saleComic_.rankHistory.LastElement())[0];
			string rankSp = string.Empty;
			if(rankT == 1)
			{
				rankSp = KairoText.LT("<page>今週の順位が一位でしたので、売上が多く見込めそうですよ！");
			}
			// The second page gets a tab-separated argument string: <0> receives the volume count
			// and <1> the optional rank line, which begins with <page> so it becomes an extra
			// page, or is empty otherwise.
			string[] talkScript = new string[2]{KairoText.LT("連載の<0>ですが・・・",com.name_),
												KairoText.LT("ページが貯まったので\nｺﾐｯｸｽ第<0>巻が発売されました！<1>",
												ret.saleComic_.comicSaleNum_+"\t"+rankSp)};
						
			ret.dialog_ = CreateTalkWindow(after, pub.headID_, pub.bodyID_, pub.GetName(), talkScript, string.Empty);
			return ret;
		}

		/**
		 * 進行処理
		 * @return 完了時にtrue
		 */
		private bool ProSaleComic()
		{
			// Nothing changes until the talk dialog reports it is done.
			if(dialog_.Process())
			{
				// The rate from GetColSaleRate for this comic and publisher is added to the
				// comic's running sale rate.
				saleComic_.comicSaleRate_ += ap_.GetColSaleRate(saleComic_,salePub_);

				var rankT = ((int[])saleComic_.rankHistory.LastElement())[0];
				if(rankT == 1)
				{
					// Multiplying before dividing keeps small values from truncating, for example
					// 5*12/10 = 6 where 5*(12/10) would give 5; the boost applies to the whole
					// accumulated rate, not only the part just added.
					saleComic_.comicSaleRate_ = saleComic_.comicSaleRate_ * 12 / 10;
					Log.Info("20%ON="+saleComic_.comicSaleRate_);
				}

				// For the first volume only, a publisher talk and a big event are appended to
				// ap_.subEvent, both with after set to -1.
				if(saleComic_.comicSaleNum_ == 1)
				{
					string[] talkScript = new string[1]{KairoText.LT("せっかくなので\nｺﾐｯｸｽの売れ行きを書店に見に行きましょう！")};
					ap_.subEvent.AddElement(CreateTalkWindow(-1, salePub_.headID_, salePub_.bodyID_, salePub_.GetName(), talkScript, string.Empty));
					ap_.subEvent.AddElement(CreateBigEvent(-1,0,saleComic_,salePub_));
				}

				dialog_ = null;
				return true;			
			}
			return false;
		}

		/**描画処理*/
		private void DrawExePlan(Graphics g)
		{
			// Draws nothing while follow-up events are queued, matching ProExePlan, which also
			// waits on that queue.
			if(0 < ap_.subEvent.Size())
			{
				return;
			}
					
			if(winExeNum_ == 0 || winExeNum_ == 1 || winExeNum_ == 2)
			{
				// exePlanBlackCount_ overshoots 0..255 in ProExePlan (down to -170, up past 350),
				// so it is clamped here; the overshoot holds the clamped end value for several
				// frames.
				int blackAlpha = exePlanBlackCount_;
				if(blackAlpha < 0)
				{
					blackAlpha = 0;
				}
				else if(255 < blackAlpha)
				{
					blackAlpha = 255;
				}

				// At 255, which is the value at creation and again after the fade-back, no overlay
				// or progress bar is drawn.
				if(blackAlpha < 255)
				{
					g.SetColor(0, 0, 0);
					g.SetRenderMode(1, 255, blackAlpha);
					int ox = g.GetOriginX();
					int oy = g.GetOriginY();
					// The origin is zeroed so the full-screen fill and image 152 cover the screen
					// from its corner, then restored for the window parts.
					g.SetOrigin(0,0);
					GraphicsEx.FillRectEx(g,0,0,surface.GameView.GetInstance().GetGameWidth()+1,surface.GameView.GetInstance().GetGameHeight()+1);
					GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(152),0,0);
					g.SetOrigin(ox,oy);
					GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(14),111,122,130,114,15,17);
					g.SetColor(218,218,218);
					GraphicsEx.DrawStringEx(g,KairoText.LT("プラン実行中"),120,117,2);
					int[] anchorPos = GraphicsEx.GetAnchorPos(46,0,0,144,240,0,GraphicsEx.ANCHOR_WIDTH_CENTER);
					GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(2),anchorPos[0],anchorPos[1],106,17,46,7);
					// The bar is the remaining share of minutes scaled to 42 pixels: 30 of 60
					// minutes gives 50, then 21 pixels; exePlanAllMinute_ must be non-zero for
					// this division.
					int timeHourBar = exePlanNowMinute_ * 100 / exePlanAllMinute_;
					timeHourBar = timeHourBar * 42 / 100;
					if(timeHourBar <= 0)
					{
						timeHourBar = 0;
					}
					// Once the hour budget is used up, the bar is empty even if exePlanNowMinute_
					// is still positive.
					if(exePlanTime_ <= 0)
					{
						timeHourBar = 0;
					}
					GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(2),anchorPos[0]+2,anchorPos[1]+2,106,24,timeHourBar,3);
					g.SetRenderMode(0,255,0);
				}
			}
			
			if(winExeNum_ == 3)
			{
				int w = DISP_DIALOG_WITDH;
				int h = DISP_DIALOG_HEIGHT;
				AppData.DrawWindow(g, 0, KairoText.LT("プラン発動"), w, h, 1, null, true, true);
				
				GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(5),26,40,0,0,18,33);
				Human.DrawHuman(g, 8, 0, ap_.player.headID_, ap_.player.bodyID_, 6, 54);
				GraphicsEx.DrawImageEx(g,ap_.getFloorSetImg().GetImg(13),21,50,1,7,51,38);
				
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				// English pages are TextLayouts and other languages use MyStrings, both indexed by
				// exePlanTalkFocus_; the flag passed to DrawWindowBottom is true only on the last
				// page once its text has finished (IsEnd or state_ == 1).
				if(Language.English())
				{
					textLays_[exePlanTalkFocus_].Draw(g, 80+GraphicsEx.getDrawOffsetPosX(), 32+GraphicsEx.getDrawOffsetPosY());
					DrawWindowBottom(g, w, h-14, KairoText.LT("了解"),(exePlanTalkFocus_ == textLays_.Length-1) && textLays_[exePlanTalkFocus_].IsEnd(),-1,-1,-1);
				}else
				{
					exePlanWord_[exePlanTalkFocus_].DrawString(g, 80, 56, 1);
					DrawWindowBottom(g, w, h-14, KairoText.LT("了解"),(exePlanTalkFocus_ == exePlanWord_.Length-1) && exePlanWord_[exePlanTalkFocus_].state_==1,-1,-1,-1);
				}

			}
		}

		/**
		 * 生成
		 */
		public static EventWindow CreateExePlan(int after, PlanData plan, Comic com)
		{
			EventWindow ret = new EventWindow(TYPE_EXE_PLAN, after, 0);
			ret.exePlan_ = plan;
			// Starting at 255 means the first frames draw no overlay, and step 0 then counts down
			// from here.
			ret.exePlanBlackCount_ = 255;
			ret.exePlanComic_ = com;
			// The clock stays stopped until step 1 of ProExePlan turns it on.
			ret.ap_.player.forwardClockFlag = false;
			ret.exePlanTime_ = plan.useTime_;
			ret.exePlanMaxTime_ = plan.useTime_;
			// Slot 0 receives stamina already multiplied by 10 and slot 1 receives idea points;
			// both are filled in step 2 and applied only when step 3 finishes.
			ret.exePlanAddPoint_ = new int[2];
			// The per-plan usage history is counted at creation, before any of the plan's scripts
			// run; plan ID 9 additionally sets plagiarismWait_ to 4.
			ret.ap_.player.serialPlanHistory_[plan.ID]++;
			if(plan.ID == 9)
			{
				if(AppData.DEBUG_INFO)
				{
					Log.Info("盗作実行");
				}
				ret.ap_.plagiarismWait_ = 4;
			}

			// Parsed as (useTime_ * TimeHourWidth) / 2 minus the current minute state, with
			// integer division; for example, a product of 180 and a minute state of 10 gives 80.
			ret.exePlanAllMinute_ =  ret.exePlanTime_ * Player.TimeHourWidth/2 - ret.ap_.player.stateList[Player.STATE_MINUTE];
			
			ret.exePlanNowMinute_ = ret.exePlanAllMinute_;
			return ret;
		}

		/**
		 * 進行処理
		 * @return 完了時にtrue
		 */
		private bool ProExePlan(bool highSpeed)
		{
			// The whole plan sequence pauses while follow-up events are queued.
			if(0 < ap_.subEvent.Size())
			{
				return false;
			}
					
			if(winExeNum_ == 0)
			{
				// With highSpeed true the fade counter is left unchanged, so steps 0 and 2 advance
				// only on normal-speed calls, while step 1 advances on every call.
				if(!highSpeed)
				{
					gc_.SetSoftLabel(string.Empty,string.Empty,null,null);
					exePlanBlackCount_ -= 25;
					
					// From 255, dropping 25 per call passes -150 on call 17 (255 - 425 = -170);
					// the minute state at that moment is saved in exePlanOldMinute_.
					if(exePlanBlackCount_ < -150)
					{
						exePlanOldMinute_ = ap_.player.stateList[Player.STATE_MINUTE];
						winExeNum_ = 1;
					}
				}
				
			}else if(winExeNum_ == 1)
			{
				//閉じるので時計を進める
				ap_.player.forwardClockFlag = true;
				// Each call subtracts the hours the player advanced, and the minute counter for
				// the bar drops by one when forwardMinuteFlag2_ is set.
				exePlanTime_ -= ap_.player.GetForwardHour();
				if(ap_.player.forwardMinuteFlag2_)
				{
					exePlanNowMinute_--;
				}
				// When createType_ is neither 2 nor 3, step 1 ends on its first call.
				if(ap_.player.createType_ != 2 && ap_.player.createType_ != 3)
				{//作業が無ければ実行時間は0
					exePlanTime_ = 0;
				}
				if(exePlanTime_ <= 0)
				{
					ap_.player.forwardClockFlag = false;
					winExeNum_ = 2;
				}
				
			}else if(winExeNum_ == 2)
			{
				if(!highSpeed)
				{
					// Rising from -170 by 25 per call passes 350 on call 21; resetting to 255 then
					// hides the overlay for step 3.
					exePlanBlackCount_ += 25;
				
					if(350 < exePlanBlackCount_)
					{
						exePlanBlackCount_ = 255;
						if(ap_.player.createType_ != 2 && ap_.player.createType_ != 3)
						{//作業が無ければ後処理をしない
							// Without work type 2 or 3, the scripts of planData_[0] are used
							// instead of the chosen plan's scripts.
							exePlan_ = ap_.planData_[0];
						}
						exePlanStr_ =  new string[exePlan_.GetMoveScript().Length];
						for(int i=0;i<exePlan_.GetMoveScript().Length;i++)
						{
							// Each script is an int[] whose element 0 is a code and whose later
							// elements are parameters; an entry with an unhandled code, or a code
							// 13 whose condition fails, leaves its message slot null.
							int[] scr = exePlan_.GetMoveScript()[i];
							if(scr[0] == 0)
							{
								int[] data =  ap_.player.GetTotalParam();
								// Stamina is a percentage of total param 0: with data[0] = 80 and
								// scr[1] = 25, the message shows 20 and 200 is stored, matching
								// the times-10 cap applied later.
								int addPoint = data[0]*scr[1]/100;
								exePlanAddPoint_[0] = addPoint*10;
								exePlanStr_[i] = KairoText.LT("体力が\n<0>ﾎﾟｲﾝﾄ回復しました!!",addPoint);
								
							}else if(scr[0] == 1)
							{
								int rand = CanvasEx.GetRand(gc_,scr[1],scr[2]);
								exePlanAddPoint_[1] = rand;
								exePlanStr_[i] = KairoText.LT("ｱｲﾃﾞｱ:<0>ﾎﾟｲﾝﾄｹﾞｯﾄ!!",rand);
								
							}else if(scr[0] == 2)
							{
								// Parameter index 5 raises all four param_ entries; any other
								// index raises only that one; the stored amount is times 100, so a
								// roll of 3 adds 300 while the message shows 3.
								if(scr[1] == 5)//人気だけ
								{
									int rand = CanvasEx.GetRand(gc_,scr[2],scr[3]);
									for(int j=0;j<4;j++)
									{
										exePlanComic_.param_[j] += rand*100;
									}
									exePlanStr_[i] = KairoText.LT("「漫画力」全てが\n<0>ｱｯﾌﾟしました!!",rand);
								}else
								{
									int rand = CanvasEx.GetRand(gc_,scr[2],scr[3]);
									exePlanComic_.param_[scr[1]] += rand*100;
									exePlanStr_[i] = KairoText.LT("今の原稿の「<0>」\nが<1>ｱｯﾌﾟしました!!",Comic.paramNameStr[scr[1]]+"\t"+rand);
								}
								
							}else if(scr[0] == 3)
							{
								// Codes 3 and 5 return true at once, so later scripts, the result
								// window and the stamina, idea and addUseNum handling of step 3 do
								// not run; code 3 also queues a create-start window.
								ap_.subEvent.AddElement(CreateCreateStart(-1, exePlanComic_, 2));
								return true;
								
							}else if(scr[0]==5)
							{
								return true;
								
							}else if(scr[0]==7)//商品化
							{
								// Codes 7 to 11 each add a GetRand roll between scr[1] and scr[2]
								// to serialEventUp_ slots 0 to 4 respectively.
								ap_.player.serialEventUp_[0] += CanvasEx.GetRand(gc_,scr[1],scr[2]);
								if(AppData.DEBUG_INFO)
								{
									Log.Info("商品化アップ="+ap_.player.serialEventUp_[0]);
								}
								
								exePlanStr_[i] = KairoText.LT("商品化の可能性が\nｱｯﾌﾟしそうだ!!");
								
							}else if(scr[0]==8)//アニメ化
							{
								ap_.player.serialEventUp_[1] += CanvasEx.GetRand(gc_,scr[1],scr[2]);
								if(AppData.DEBUG_INFO)
								{
									Log.Info("アニメ化アップ="+ap_.player.serialEventUp_[1]);
								}
								
								exePlanStr_[i] = KairoText.LT("ｱﾆﾒ化の可能性が\nｱｯﾌﾟしそうだ!!");
								
							}else if(scr[0]==9)//映画化
							{
								ap_.player.serialEventUp_[2] += CanvasEx.GetRand(gc_,scr[1],scr[2]);
								if(AppData.DEBUG_INFO)
								{
									Log.Info("映画化アップ="+ap_.player.serialEventUp_[2]);
								}
								
								exePlanStr_[i] = KairoText.LT("映画化の可能性が\nｱｯﾌﾟしそうだ!!");
								
							}else if(scr[0]==10)//ｸﾞｯﾄﾞｲﾍﾞﾝﾄ
							{
								ap_.player.serialEventUp_[3] += CanvasEx.GetRand(gc_,scr[1],scr[2]);
								if(AppData.DEBUG_INFO)
								{
									Log.Info("ｸﾞｯﾄｲﾍﾞﾝﾄアップ="+ap_.player.serialEventUp_[3]);
								}
								
								exePlanStr_[i] = KairoText.LT("ﾒﾃﾞｨｱに注目されそうな\n予感がする!!");
								
							}else if(scr[0]==11)//ﾊﾘｳｯﾄﾞ
							{
								ap_.player.serialEventUp_[4] += CanvasEx.GetRand(gc_,scr[1],scr[2]);
								if(AppData.DEBUG_INFO)
								{
									Log.Info("ﾊﾘｳｯﾄﾞアップ="+ap_.player.serialEventUp_[4]);
								}
								
								exePlanStr_[i] = KairoText.LT("海外で知名度が\n上がったようだ!!");
								
							}else if(scr[0]==12)//一定時間コミック作業速度アップ
							{
								// Code 12 overwrites both boost slots with scr[1] and scr[2]
								// rather than adding to them.
								ap_.player.createSpeedBoost_[0] = scr[1];
								ap_.player.createSpeedBoost_[1] = scr[2];
								
								exePlanStr_[i] = KairoText.LT("原稿の進みが\n早くなった!!");
								
							}else if(scr[0]==13)//売上アップ
							{
								// Applies only when requestIndex_ is set (not int.MinValue) and
								// that request's state is non-zero.
								if(ap_.player.requestIndex_ != int.MinValue && ap_.player.requestState_[ap_.player.requestIndex_] != 0)//修行・ｱｼ連載の売上上昇にも効くようにした
								{
									Publisher pub = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
									int test = ap_.GetColSaleRate(exePlanComic_, pub);
								
									int rand = mySystem.ui.CanvasEx.GetRand(gc_,scr[1],scr[2]);
									// A roll of zero or less is replaced by the upper bound
									// scr[2].
									if(rand <= 0)
									{
										rand = scr[2];
									}
									if(AppData.DEBUG_INFO)
									{
										Log.Info("plan add sale rate="+rand);
									}
									
									exePlanComic_.comicSaleRate_ += rand;
									
									exePlanStr_[i] = KairoText.LT("ｺﾐｯｸｽの売上が\nｱｯﾌﾟしそうだ!!");
								}
							}
						}
						
						// The plan name is put in front of the first message, followed by <page>,
						// using tab-separated arguments.
						exePlanStr_[0] = KairoText.LT("ﾌﾟﾗﾝ「<0>」\nを実行したところ…<page><1>",exePlan_.name + "\t" + exePlanStr_[0]);
						
						exePlanWord_ = new MyString[exePlanStr_.Length];
						for(int i=0;i<exePlanWord_.Length;i++)
						{
							// Each message is split on line breaks and packed by ToStrCustomArray
							// with 4 and 12 into one MyString page set.
							exePlanWord_[i] = new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(exePlanStr_[i], "\n", false, false), 4, 12), 16, 4, 0);
						}
						
						// textLays_ gets one TextLayout per strArray_ row across all MyStrings, so
						// it can be longer than exePlanWord_.
						int layoutCount = 0;
						for(int i=0;i<exePlanWord_.Length;i++)
						{
							layoutCount += exePlanWord_[i].strArray_.Length;
						}
						
						textLays_ = new TextLayout[layoutCount];
						int layoutIndex = 0;
						for(int i=0;i<exePlanWord_.Length;i++)
						{
							for(int j=0;j<exePlanWord_[i].strArray_.Length;j++)
							{
								string sStr = string.Empty;
								// The row's pieces are joined into one string for the TextLayout.
								for(int k=0;k<exePlanWord_[i].strArray_[j].Length;k++)
								{
									sStr += exePlanWord_[i].strArray_[j][k];
								}
								textLays_[layoutIndex] = new TextLayout();
								textLays_[layoutIndex].SetSize(132,56);
								textLays_[layoutIndex].SetSpeed(2000);
								textLays_[layoutIndex].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
								textLays_[layoutIndex].SetLineSpace(6);
								textLays_[layoutIndex].SetAnchor(33);
								textLays_[layoutIndex].SetText(sStr);
								layoutIndex++;
							}
						}
											
						ap_.sndMana_.PlaySe(7);
						winExeNum_ = 3;
					}
				}
				
			}else if(winExeNum_ == 3 && !highSpeed)
			{
				// A decision value of 2 means advance: in English it is set when Enter is pressed
				// after the layout ends, otherwise it is what MyString.Process returns.
				int decision_flag = -1;
				if(Language.English())
				{
					textLays_[exePlanTalkFocus_].Frame();
					if(CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) && textLays_[exePlanTalkFocus_].IsEnd())
					{
						decision_flag = 2;
					}
				}else
				{
					if(exePlanTalkFocus_ < exePlanWord_.Length)
					{
						decision_flag = exePlanWord_[exePlanTalkFocus_].Process(false,false,CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER));
					}
				}

				if(decision_flag == 2)
				{
					exePlanTalkFocus_++;
					
					// True once the focus has passed the last page of whichever list the current
					// language uses.
					bool bol = (exePlanWord_.Length-1 < exePlanTalkFocus_);
					if(Language.English())
					{
						bol = (textLays_.Length-1 < exePlanTalkFocus_);
					}
					
					if(bol)
					{
						// The focus is set back to the last exePlanWord_ index; that index is
						// still valid for textLays_, which is never shorter.
						exePlanTalkFocus_ = exePlanWord_.Length-1;
						//プランで上昇するパラメータを持つイベント
						int[] data = ap_.player.GetTotalParam();
						// Stamina is capped at ten times total param 0: with data[0] = 80 the cap
						// is 800, so 700 plus 200 ends at 800.
						ap_.player.physicalPoint_ += exePlanAddPoint_[0];
						if(data[0]*10 < ap_.player.physicalPoint_)
						{
							ap_.player.physicalPoint_ = data[0]*10;
						}
						ap_.AddKnowPoint(exePlanAddPoint_[1]);
						
						// When addUseNum(1) returns true, a general report of type 3 carrying the
						// plan's id_ is queued.
						if(exePlan_.addUseNum(1))
						{
							ap_.subEvent.AddElement(CreateGeneralReport(-1,3,new int[1]{exePlan_.id_}));
						}
						
						return true;
					}
				}
			}
			return false;
		}

		/**
		 * 生成
		 */
		public static EventWindow CreateNewFind(int after, java.util.Vector v)
		{
			EventWindow ret = new EventWindow(TYPE_NEW_FIND, after, 1);

			ret.newFindList_ = new java.util.Vector();

			java.util.Vector tmp2 = new java.util.Vector();
			for(int i=0;i<v.Size();i++)
			{
				int[] tmp = (int[])v.ElementAt(i);
				// Entries with a negative first value are skipped; the others index finadata_,
				// whose ExeScript yields a Vector of int[] instructions.
				if(0 <= tmp[0])
				{
					tmp2.AddElement(ret.ap_.finadata_[tmp[0]].ExeScript());
				}
			}

			ret.newFindAssi_ = new java.util.Vector();
			ret.newFindCompany_ = new java.util.Vector();
			for(int i=0;i<tmp2.Size();i++)
			{
				java.util.Vector sc = (java.util.Vector)tmp2.ElementAt(i);
				for(int j=0;j<sc.Size();j++)
				{
					int[] inst = (int[])sc.ElementAt(j);
					// Code 9 goes to the assistant list and code 5 to the company list; every
					// other instruction is inserted at the front, so the oldest ends up last,
					// which is where drawing and removal both start.
					if(inst[0] == 9)
					{
						ret.newFindAssi_.AddElement(new int[1]{inst[1]});

					}else if(inst[0] == 5)
					{
						ret.newFindCompany_.AddElement(new int[1]{inst[1]});
					}else
					{
						ret.newFindList_.InsertElementAt(inst,0);
					}
				}
			}

			// With nothing to list, step 0 queues the assistant and company follow-ups on the
			// first call and finishes.
			if(ret.newFindList_.Size() <= 0)
			{
				ret.winExeNum_ = 0;
			}else
			{
				ret.winExeNum_ = 1;
			}
			return ret;
		}

		/**
		 * 進行処理
		 * @return 完了時にtrue
		 */
		private bool ProNewFind()
		{
			if(winExeNum_ == 0)
			{
				if(0 < newFindAssi_.Size())
				{
					ap_.subEvent.AddElement(CreateFindAssi(-1,newFindAssi_));
				}
				if(0 < newFindCompany_.Size())
				{
					ap_.subEvent.AddElement(CreateFindCompany(-1,newFindCompany_));
				}
				
				return true;
			}else if(winExeNum_ == 1)
			{
				gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
				// The sound plays at the start of each page's reveal, because the counter is reset
				// to 0 for every page.
				if(newFindAnimCount_ == 0)
				{
					ap_.sndMana_.PlaySe(7);
				}
				// At 4 per frame the count reaches 87 after 22 frames (88, then clamped);
				// DrawNewFind uses it as the clip height, so the rows appear top-down.
				newFindAnimCount_+= 4;
				if(87 <= newFindAnimCount_)
				{
					newFindAnimCount_ = 87;
					gc_.SetSoftLabel(string.Empty,"戻る",null,null);
					if(CanvasEx.GetKeyD(gc_, Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_, Canvas.KEY_SOFT2))
					{
						//一番下のものから消滅
						for(int i=0;i<4;i++)
						{
							if(0 < newFindList_.Size())
							{
								newFindList_.RemoveElementAt(newFindList_.Size()-1);
							}
						}

						if(0 < newFindList_.Size())
						{
							newFindAnimCount_ = 0;
						}else
						{
							// The assistant and company follow-ups are queued only after the last
							// page.
							if(0 < newFindAssi_.Size())
							{
								ap_.subEvent.AddElement(CreateFindAssi(-1,newFindAssi_));
							}
							if(0 < newFindCompany_.Size())
							{
								ap_.subEvent.AddElement(CreateFindCompany(-1,newFindCompany_));
							}
							
							return true;
						}
					}
				}
			}
			return false;
		}

		/**
		 * 描画処理
		 * g 対象グラフィックス
		 */
		private void DrawNewFind(Graphics g)
		{
			if(winExeNum_ == 0)
			{
				return;
			}
			
			int w = DISP_DIALOG_WITDH;
			int h = DISP_DIALOG_HEIGHT;
			AppData.DrawWindow(g, 0, KairoText.LT("新発見"), w, h, 1, null, true, false);
			
			blinkCount_.BlinkCount();
			
			// The clip height grows with newFindAnimCount_, which reveals the list gradually.
			GraphicsEx.SetClipEx(g,43,29,152,newFindAnimCount_);
			int drawNum = 0;
			// The offset is saved so that a short-list drop added for one row is undone before the
			// next row.
			int[] beforePos = GraphicsEx.GetOffSetPos();
			for(int i=0;i<4;i++)
			{
				if(i < newFindList_.Size())
				{
					// Reads from the end so the first-found entry is drawn on top, matching
					// removal from the end in ProNewFind.
					int[] tmp = (int[])newFindList_.ElementAt(newFindList_.Size()-1 - i);
					string str = string.Empty;
					if(tmp[0] == 3)
					{
						str = ap_.problemData_[tmp[1]].name;
					}else if(tmp[0] == 4)
					{
						str = ap_.planData_[tmp[1]].name;
					}else if(tmp[0] == 5)
					{
						str = ap_.publishData_[ap_.player.myRoad_][tmp[1]].name;
					}else if(tmp[0] == 6)
					{
						str = ap_.comSetting_[ap_.player.myRoad_].settingName[tmp[1]];
					}else if(tmp[0] == 7)
					{
						str = ap_.comTheme_[tmp[1]].name;
					}else if(tmp[0] == 8)
					{
						str = ap_.comStage_[tmp[1]].name;
					}else if(tmp[0] == 9)
					{
						str = ap_.assiData_[tmp[1]].name;
					}else if(tmp[0] == 10)
					{
						str = ap_.goOutData_[tmp[1]].name_;
					}
					// For n entries the drop is h/2 - 11n - 20; for example, two entries shift
					// down by h/2 - 42.
					if(newFindList_.Size() < 4)
					{
						//上詰めに表示したいから
						int dropH = h/2 - (newFindList_.Size())*12 - 12-6 -2 + (newFindList_.Size())*1;
						GraphicsEx.AddOffSet(0,dropH);
					}
					
					g.SetColor(26,121,236);
					
					string moji = string.Empty;
					// Code 3 labels depend on the problem's attribute (1 or not); other codes take
					// their label from FindData.commnadListStr.
					if(tmp[0] == 3)
					{
						if(ap_.problemData_[tmp[1]].attribute == 1)
						{
							moji = KairoText.LT("買い物");
						}else
						{
							moji = KairoText.LT("修行");
						}
					}else
					{
						moji = FindData.commnadListStr[tmp[0]];
					}
					
					
					// The label, name and closing bracket are placed one after another using
					// measured string widths with 5- and 10-pixel gaps, and rows are 16 pixels
					// apart.
					GraphicsEx.DrawStringEx(g,KairoText.LT("「",moji),49,33+drawNum*16,1);
					int wids = g.GetFont(null).StringWidth(KairoText.LT("「",moji));
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawStringEx(g,str,49+wids+5,33+drawNum*16,1);
					int wids2 = g.GetFont(null).StringWidth(str);
					g.SetColor(26,121,236);
					GraphicsEx.DrawStringEx(g,KairoText.LT("」"), 49+wids+wids2+10, 33+drawNum*16,1);
					
					drawNum++;
					
					GraphicsEx.SetOffsetPos(beforePos[0],beforePos[1]);

				}
			}
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g,KairoText.LT("を新しく発見しました"),55,110,1);
			if(blinkCount_.GetFlag())
			{
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(1),186,109,86,21,7,5);
			}
						
			// The list clip is cleared so the player figure can be drawn with its own clip.
			GraphicsEx.ClearClipEx(g);
			
			GraphicsEx.SetClipEx(g, 12, 86, 26, 29);
			Human.DrawHuman(g, 0, ap_.player.headID_, ap_.player.bodyID_, 12, 104);
			GraphicsEx.ClearClipEx(g);
			if(blinkCount_.GetFlag())
			{
				DrawMark(g,19,76,3);
			}
						
			AddTouchListEx(2,0,0,0,0,0,null);//上
		}

		/**処理*/
		public static EventWindow CreateSerialEvent(int after, SerialEvent ev, Comic com, Publisher pub)
		{
			EventWindow ret = new EventWindow(TYPE_SERIAL_EVENT, after, 1);
			ret.seEvent_ = ev;
			ret.seCom_ = com;
			ret.sePub_ = pub;
			
			// If TermAnalysis holds, any queued windows are shown first (step 0), otherwise the
			// evasion moves start directly (step 1); if it does not hold, the normal moves run
			// (step 2).
			if(SerialEvent.TermAnalysis(ev.scrWindow_,ev.evasionTermScr_, ev.evasionRepParam_, com, pub))
			{
				ret.evasionFlag_ = true;
				if(0 < ev.scrWindow_.Size())
				{
					ret.winExeNum_ = 0;
				}else
				{
					ret.winExeNum_ = 1;
				}
			}else
			{
				ret.winExeNum_ = 2;
			}
			ret.evasionFlag_ = false;
			
			return ret;
		}

		/**
		 * 進行処理
		 * @return 完了時にtrue
		 */
		private bool ProSerialEvent()
		{
			if(winExeNum_ == 0)
			{
				if(0 < seEvent_.scrWindow_.Size())
				{
					// Only the head window is processed; a type-3 window's dialogPushState decides
					// evasionFlag_, and when the queue empties that flag picks step 1 or 2.
					EventWindow _swin = (EventWindow)seEvent_.scrWindow_.ElementAt(0);
					if(_swin.Process())
					{
						if(_swin.GetWindowType() == 3)
						{
							if(_swin.dialogPushState == 0)
							{//回避する
								evasionFlag_ = false;

							}else
							{//回避しない
								evasionFlag_ = true;

							}
						}
						refreshBackImgFlag_ = true;//画面の書き換え
						seEvent_.scrWindow_.RemoveElement(_swin);
					}
				}else
				{
					if(evasionFlag_)
					{
						winExeNum_ = 1;
					}else
					{
						winExeNum_ = 2;
					}
				}
			}else if(winExeNum_ == 1)
			{
				// The evasion move scripts are run with scrWindow_ and true, and step 3 then plays
				// any windows in that queue.
				SerialEvent.MoveAnalysis(seEvent_.scrWindow_,seEvent_.evasionMoveScr_, seEvent_.evasionMoveRepParam_,seCom_, sePub_,true);
				winExeNum_ = 3;

			}else if(winExeNum_ == 2)
			{
				SerialEvent.MoveAnalysis(seEvent_.scrWindow_,seEvent_.moveScr_, seEvent_.moveRepParam_,seCom_, sePub_,false);
				// For attribute 0 only, and only on the non-evasion path, the comic's flag for
				// this event ID is cleared.
				if(seEvent_.attribute_ == 0)//社内
				{
					seCom_.serialEventFlag_[seEvent_.ID_] = 0;
				}
				winExeNum_ = 3;
				
			}else if(winExeNum_ == 3)
			{
				// Step 3 drains the queue one window at a time and finishes when it is empty.
				if(0 < seEvent_.scrWindow_.Size())
				{
					EventWindow _swin = (EventWindow)seEvent_.scrWindow_.ElementAt(0);
					if(_swin.Process())
					{
						refreshBackImgFlag_ = true;//画面の書き換え
						seEvent_.scrWindow_.RemoveElement(_swin);
					}
				}else
				{
					return true;
				}
			}
			return false;
		}

		/**
		 * 描画処理
		 * @param g 対象グラフィックス
		 */
		private void DrawSerialEvent(Graphics g)
		{
			// Only the head window is drawn, and only in the steps that are processing the queue.
			if(winExeNum_ == 0 || winExeNum_ == 3)
			{
				if(0 < seEvent_.scrWindow_.Size())
				{
					EventWindow _swin = (EventWindow)seEvent_.scrWindow_.ElementAt(0);
					_swin.Draw(g);
				}
			}
		}

		/**
		 * EVENT.BINまたはFANLETTER.BIN元のコマンド処理
		 * @param after 次に呼び出される画面番号
		 * @return EventWindowインスタンス
		 */
		public static EventWindow CreateFanLetterEvent(int after, FanLetterEvent ev, Comic com, Publisher pub)
		{
			EventWindow ret = new EventWindow(TYPE_FANLETTER_EVENT, after, 1);
			ret.fanletterEvent_ = ev;
			ret.seCom_ = com;
			ret.sePub_ = pub;
			// Starting at step 1 skips the initial queue pass, so ExecuteBonus runs on the first
			// call and step 2 then drains scrWindow_.
			ret.winExeNum_ = 1;
			return ret;
		}

		/**
		 * 進行処理
		 * @return 完了時にtrue
		 */
		private bool ProFanLetterEvent()
		{
			if(winExeNum_ == 0)
			{
				if(0 < fanletterEvent_.scrWindow_.Size())
				{
					EventWindow _swin = (EventWindow)fanletterEvent_.scrWindow_.ElementAt(0);
					if(_swin.Process())
					{
						refreshBackImgFlag_ = true;//画面の書き換え
						fanletterEvent_.scrWindow_.RemoveElement(_swin);
					}
				}else
				{	
					winExeNum_ = 1;
				}
			}else if(winExeNum_ == 1)
			{
				fanletterEvent_.ExecuteBonus();
				winExeNum_ = 2;
				
			}else if(winExeNum_ == 2)
			{
				if(0 < fanletterEvent_.scrWindow_.Size())
				{
					EventWindow _swin = (EventWindow)fanletterEvent_.scrWindow_.ElementAt(0);
					if(_swin.Process())
					{
						refreshBackImgFlag_ = true;//画面の書き換え
						fanletterEvent_.scrWindow_.RemoveElement(_swin);
					}
				}else
				{	
					return true;
				}
			}
			return false;
		}

		/**
		 * 描画処理
		 * @param g 対象グラフィックス
		 */
		private void DrawFanLetterEvent(Graphics g)
		{
			// Draws the head queued window in the steps that process the queue.
			if(winExeNum_ == 0 || winExeNum_ == 2)
			{
				if(0 < fanletterEvent_.scrWindow_.Size())
				{
					EventWindow _swin = (EventWindow)fanletterEvent_.scrWindow_.ElementAt(0);
					_swin.Draw(g);
				}
			}
		}

		/**
		 * 生成
		 * @param after 次に呼び出される画面番号
		 * @return EventWindowインスタンス
		 */
		public static EventWindow CreateFindAssi(int after,java.util.Vector v)
		{
			EventWindow ret = new EventWindow(TYPE_FIND_ASSI, after, 1);
			// The message shows the number of entries in v; v is kept as findAssiList_ without
			// copying, so it is the same Vector passed in by the caller.
			ret.dialog_ = CreateTalkWindow(-1, ret.ap_.player.headID_, ret.ap_.player.bodyID_, ret.ap_.player.GetFullName(), new string[1]{KairoText.LT("アシスタント候補\n<0>人と知り合いました",v.Size())}, "\t");
			ret.findAssiList_ = v;
			return ret;
		}
	}
}
