/*
 * Ends one chapter of the player's running serial and runs the choice screen that follows.
 * CreateNextSerial applies every result at once: it pays the fee, ranks the chapter, stores the
 * rank and, when the serial is over, closes it with a talk dialog. ProNextSerial is called each
 * frame and moves through the steps selected by winExeNum_. Step 1 is a menu to draw the next
 * chapter, rest or end the serial, and steps 0, 2, 3 and 4 play dialogs. DrawNextSerial draws the
 * same step. The balloon event centres the camera on a position and draws a finished marker there
 * until the player confirms.
 */
using bririlin.unity.ui;
using bririlin.unity.util;
using system;
using mySystem.ui;
using mySystem.lib;
using mySystem.lib.geom;
using main;
using resource;
using script;

namespace resource
{
public partial class EventWindow 
{
#region  CreateNextSerial
	/// <summary>
	/// Changes the comic, the player and the publisher before the window is shown. It returns with
	/// winExeNum_ at 1 for the menu, or at 0 when the serial has ended and only the closing dialog
	/// remains.
	/// </summary>
	public static EventWindow CreateNextSerial(int after)
	{
		EventWindow ret = new EventWindow(EventWindow.TYPE_NEXT_SERIAL,after,1);
		Comic comic = ret.ap_.GetComic(ret.ap_.player.serialIndex_);
		Publisher publisher = ret.ap_.publishData_[ret.ap_.player.myRoad_][ret.ap_.player.requestIndex_];
		comic.createEndFlag_ = 1;
		comic.createNowPeriod_ = 0;
		int[] state = ret.ap_.player.stateList;
		// Several placeholder values go in as one tab-separated string, filling <0>, <1> and <2>
		// in order.
		comic.serialEndDay_ = KairoText.LT("<0>年<1>月<2>日",state[2]+"\t"+state[3]+"\t"+state[4]);
		
		bool restFlag = false;
		// createType_ 3 is set when the player rests (see ProNextSerial), so a rest week pays
		// nothing and sets restFlag. restFlag changes the scoring and keeps the chapter out of the
		// top rank tier.
		if(ret.ap_.player.createType_ != 3 ){
			// Bonus of 50 for each executed chapter after the first. For example, exeSerialNum_ 4
			// gives 150, added to GetPayDefault(). A count of 0 would give -50 and is clamped to
			// 0.
			int earn = (publisher.exeSerialNum_-1)*50;
			if(earn < 0){
				earn = 0;
			}
			if(main.AppData.DEBUG_INFO){Log.Info("add count="+publisher.exeSerialNum_+"pay="+earn);}
			ret.ap_.player.haveMoney += publisher.GetPayDefault()+earn;
			AppData.GetInstance().popUpMessasge.AddElement(
					CreatePopUpMessage(-1,
					publisher.headID_,
					publisher.bodyID_,
					KairoText.LT("こちら今回の原稿料…\n<0>万円になります。",
											(publisher.GetPayDefault()+earn)),0,0));
		}else{
			restFlag = true;
		}
		ret.ap_.player.createStep_=0;

		// Keeps this chapter's parameters before they are zeroed further down. ProNextSerial
		// passes the copy to the next create dialog, and serialAveParam_ keeps running totals.
		ret.oldSerialParam_ = new int[comic.param_.Length];
		for(int i=0;i<comic.param_.Length;i++){
			comic.serialAveParam_[i] +=comic.param_[i];
			ret.oldSerialParam_[i] = comic.param_[i];
		}
		// rankingList_ is read after ColComicPoint. The recalculation further down reads it again
		// after its own call.
		int colpoint = publisher.ColComicPoint(comic,restFlag);
		int[] rank = publisher.rankingList_;
		int RANK = int.MaxValue;
#region  debug
		if(AppData.DEBUG_INFO){
			Log.Info("rank judg point="+colpoint);
			string buf = AppData.debugComicStr_;
			AppData.debugComicStr_ = buf+"rank judg point="+colpoint+"\n"; 
			for(int i=0;i<rank.Length;i++){
				Log.Info("rank:"+i+":"+rank[i]);
				buf = AppData.debugComicStr_;
				AppData.debugComicStr_ = buf+"rank:"+i+":"+rank[i]+"\n"; 
			}
			Log.Info("\n");
		}
		if(AppData.DEBUG_INFO && AppData.GetDebugFlag(40)){
			CanvasEx.ShowDialog(string.Empty,AppData.debugComicStr_);
			AppData.debugComicStr_ = string.Empty;
		}
#endregion
		int calIndex = -1;
		// Checks the score against rank[0] to rank[3] in turn, and the first threshold reached
		// sets the tier and its random rank range. For example, a score below rank[0] but at or
		// above rank[1] gives calIndex 20 and GetRand(2,7).
		if(rank[0] <= colpoint && !restFlag){
			calIndex=19;
			RANK = CanvasEx.GetRand(ret.gc_ ,1,3);
		}else if(rank[1] <= colpoint){
			calIndex=20;
			RANK = CanvasEx.GetRand(ret.gc_ ,2,7);
		}else if(rank[2] <= colpoint){
			calIndex=21;
			RANK = CanvasEx.GetRand(ret.gc_ ,6,12);
		}else if(rank[3] <= colpoint){
			calIndex=22;
			RANK = CanvasEx.GetRand(ret.gc_ ,10,15);
		}else{
			calIndex=23;
			RANK = CanvasEx.GetRand(ret.gc_,15,20);
			// A bottom-tier result adds to serialEndCount_ only from the fifth chapter on.
			if(5 <= comic.serialNum_){
				comic.serialEndCount_++;
			}
		}
		// The last entry of knowEffectHistory_ is the active effect, and int.MinValue means none.
		// In the top tier, effect type 1 gives rank 1 and any other effect gives GetRand(2,3).
		int knowCheck = comic.knowEffectHistory_[comic.knowEffectHistory_.Length - 1];
		if(knowCheck != int.MinValue && calIndex == 19){
			if(ret.ap_.knowEffect_[knowCheck].effectType_ == 1){
				if(AppData.DEBUG_INFO){Log.Info("rank_1_ok");}
				RANK = 1;
			}else{
				RANK = CanvasEx.GetRand(ret.gc_,2,3);
				if(AppData.DEBUG_INFO){Log.Info("rank_2_3_ok");}
			}
		}
		// rankOneCount_ counts down the top-tier weeks that miss rank 1, and when it reaches 0,
		// rank 1 is forced. Any rank 1 resets it to GetRand(3,5). For example, with the counter at
		// 1, a top-tier rank 2 takes it to 0 and becomes rank 1.
		if(calIndex == 19 && RANK == 1){
			ret.ap_.player.rankOneCount_ = CanvasEx.GetRand(ret.gc_ , 3,5 );
		}else if(calIndex == 19 && RANK != 1){
			ret.ap_.player.rankOneCount_ --;
			if(ret.ap_.player.rankOneCount_ <= 0){
				ret.ap_.player.rankOneCount_ = CanvasEx.GetRand(ret.gc_ , 3,5 );
				RANK = 1;
				if(AppData.DEBUG_INFO){Log.Info("強制1位");}
			}
		}
//ラストチャンス判定
		ret.nextRankDownFlag_ = false;
		// Counts consecutive rises in the stored rank number (worse placings), and three in a row
		// set nextRankDownFlag_. For example, history 3,5,8,12 counts 1,2,3 and sets the flag,
		// while any non-rise resets the count. The flag can later trigger event 41 in a rest week.
		if(0 < comic.rankHistory.Size()){
			int score = ((int[])comic.rankHistory.ElementAt(0))[0];
			int check = 0;
			for(int i=1;i<comic.rankHistory.Size();i++){
				if(score < ((int[])comic.rankHistory.ElementAt(i))[0]){
					score = ((int[])comic.rankHistory.ElementAt(i))[0];
					check++;
					if(3 <= check){
						ret.nextRankDownFlag_ = true;
						break;
					}
				}else{
					check = 0;
				}
			}
		}
		if(0 < comic.rankHistory.Size()){
			int lastRank = ((int[])comic.rankHistory.LastElement())[0];
			// Limits a sudden fall. If the new rank is more than 7 below the last one, the chapter
			// is scored again with ColComicPoint(comic,true) and placed only in the tiers below
			// the top. For example, last 4 and new 12 gives 4+7=11<12, so it is scored again.
			if(lastRank + 7 < RANK){
				if(AppData.DEBUG_INFO){Log.Info("順位が下がったので再計算");}
				colpoint = publisher.ColComicPoint(comic,true);
				rank = publisher.rankingList_;
				if(rank[1] <= colpoint){
					calIndex=20;
					RANK = CanvasEx.GetRand(ret.gc_ ,2,7);
				}else if(rank[2] <= colpoint){
					calIndex=21;
					RANK = CanvasEx.GetRand(ret.gc_ ,6,12);
				}else if(rank[3] <= colpoint){
					calIndex=22;
					RANK = CanvasEx.GetRand(ret.gc_ ,10,15);
				}else{
					calIndex=23;
					RANK = CanvasEx.GetRand(ret.gc_,15,20);
					if(5 <= comic.serialNum_){
						comic.serialEndCount_++;
					}
				}
			}
		}
#region  THROW_BAD
		knowCheck = comic.knowEffectHistory_[comic.knowEffectHistory_.Length - 1];
		bool throwBad = false;
		// Effect type 2 blocks the setting_[3] adjustment below.
		if(knowCheck != int.MinValue && ret.ap_.knowEffect_[knowCheck].effectType_ == 2){
			throwBad = true;
			if(AppData.DEBUG_INFO){Log.Info("know bad check");}
		}
		// A rise in setting_[3] since the last chapter can hold the old rank or improve it, but
		// only when the new rank is no better. The difference picks the band: 0–5 improves when
		// GetRandInt(gc_,10) is 0, and 5–20 when GetRandInt(gc_,5) is 0. Other differences, such
		// as 30, fall to the last branch. For example, old 6 with difference 30 gives 6 minus
		// GetRand(4,8), floored at 1.
		if(comic.oldSettingKnow_ < comic.setting_[3] && !throwBad && 0 < comic.rankHistory.Size()){
			int sub = comic.setting_[3] -comic.oldSettingKnow_;
			int oldrank = ((int[])comic.rankHistory.LastElement())[0];
			if(oldrank <= RANK){
				if(0 <= sub && sub <= 5){
					if(CanvasEx.GetRandInt(ret.gc_,10) == 0){
						RANK = oldrank - CanvasEx.GetRand(ret.gc_,1,2);
					}else{
						RANK = oldrank;
					}
				}else if(5 <= sub && sub <= 20){
					if(CanvasEx.GetRandInt(ret.gc_,5) == 0){
						RANK = oldrank - CanvasEx.GetRand(ret.gc_,1,2);
					}else{
						RANK = oldrank;
					}
				}else if(50 <= sub && sub <= 100){
					if(CanvasEx.GetRandInt(ret.gc_,2) == 0){
						RANK = oldrank - CanvasEx.GetRand(ret.gc_,2,4);
					}else{
						RANK = oldrank;
					}
				}else if(100 <= sub && sub <= 200){
					if(CanvasEx.GetRandInt(ret.gc_,2) == 0){
						RANK = oldrank - CanvasEx.GetRand(ret.gc_,3,5);
					}else{
						RANK = oldrank;
					}
				}else{
					RANK = oldrank - CanvasEx.GetRand(ret.gc_,4,8);
				}
				if(RANK <= 1){
					RANK = 1;
				}
				if(AppData.DEBUG_INFO){Log.Info("old="+oldrank+"now="+RANK);}
			}
		}
#endregion
		// Sets the baseline for the next chapter's setting_[3] comparison.
		comic.oldSettingKnow_ = comic.setting_[3];
		// Each rank is stored as a one-element int array, and every reader uses index 0.
		comic.rankHistory.AddElement(new int[]{RANK});
		for(int i=0;i<comic.param_.Length;i++){
			comic.param_[i] = 0;
		}
		ret.winExeNum_ = 1;
		bool retFlag = false;
		ret.grandFinal_ = false;
		// serialState_ 2 marks the final chapter just drawn (ProNextSerial promotes 1 to 2). Below
		// the maximum count it is an ordinary ending. At the maximum it is a grand finale with a
		// reprint.
		if(comic.serialState_ == 2){
			if(comic.serialNum_ < publisher.maxSerialNum_){
				string[] msgBuf = {
					KairoText.LT("お疲れ様でした。\nこれにて<0>は連載終了となります。",comic.name_),
					KairoText.LT("次回はさらに連載数を伸ばせるといいですね。"),
					KairoText.LT("失礼します。") };  
				ret.dialog_ = CreateTalkWindow(-1,publisher.headID_,publisher.bodyID_,publisher.name,msgBuf,string.Empty);
			}else{
				// The reprint is a third of total sales, rounded down to a multiple of 10000, with
				// a minimum of 50000. Each serialEventFlag_ entry that is 0 multiplies it by
				// (i/3+11)/12, so index 0 gives ×11/12 and index 3 gives ×12/12. Half goes to
				// sales and half/220 to money, so 300000 adds 150000 copies and 681.
				long sale = comic.comicSaleAllNum_ / 3 /10000*10000;
				if(sale <= 50000){
					sale = 50000;
				}
				for(int i=0;i<comic.serialEventFlag_.Length;i++){
					if(comic.serialEventFlag_[i] == 0){
						int mag = i/3+1+10;
						sale = (sale * mag) / 12;
					}
				}
				comic.comicSaleAllNum_ += (sale/2);
				ret.ap_.player.haveMoney += (sale/2) / 220;
				string[] msgBuf = {
					KairoText.LT("最大連載回数までお疲れさまでした。"),
					KairoText.LT("<0>は、その後\n<1>冊の増刷が行われ",comic.name_+"\t"+CanvasEx.CommaSeparate(sale/2)),
					KairoText.LT("<0>冊を記録しました。",CanvasEx.CommaSeparate(comic.comicSaleAllNum_)),
					KairoText.LT("次回連載も、うちでよろしくお願いしますね。"),
					KairoText.LT("それでは失礼します。")};
				int oldConfidence = publisher.confidence_;
				comic.serialNum_  = publisher.maxSerialNum_;
				ret.dialog_ = CreateTalkWindow(-1,publisher.headID_,publisher.bodyID_,publisher.name,msgBuf,string.Empty);
				ret.grandFinal_ = true;
				// Confidence is set to 5 outright, and the change event is queued only if this was
				// a rise.
				publisher.confidence_ = 5 ;
				if(oldConfidence < publisher.confidence_){
					AppData.GetInstance().subEvent.AddElement(CreateConfidenceChange(-1,publisher,1));
				}
			}
			// Detaches the serial from the player. winExeNum_ 0 makes ProNextSerial only play the
			// closing dialog.
			ret.ap_.player.requestState_[ret.ap_.player.requestIndex_] = 0;
			ret.ap_.player.createType_ = 0;
			comic.comicState_ = 13;
			publisher.visitWait_ = 2;
			ret.ap_.player.serialIndex_=int.MinValue;
			ret.winExeNum_ = 0;
			retFlag = true;
		}
		// On the second-to-last chapter, a notice goes to the front of subEvent. serialState_ 1
		// makes the menu show the last-chapter label, and it becomes 2 once that chapter is drawn.
		if(comic.serialNum_ == publisher.maxSerialNum_-1 && !retFlag){
			string[] msgBuf = {
				KairoText.LT( "次週で最大連載回数の<0>話になります。",
											(publisher.maxSerialNum_)),
				KairoText.LT("いい原稿を期待していますよ!") };  
			ret.ap_.subEvent.InsertElementAt(
				CreateTalkWindow(-1,publisher.headID_,publisher.bodyID_,publisher.name,msgBuf,string.Empty),0);
			comic.serialState_=1;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Returns true when the event is finished. The comic and publisher are looked up again each
	/// frame from the player's current indexes.
	/// </summary>
	private bool ProNextSerial()
	{
		
		Comic comic = ap_.GetComic(ap_.player.serialIndex_);
		Publisher publisher = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
		if(winExeNum_ == 0 ){
			// After the grand finale, rankData_ entries for this road whose rank_ is at or below
			// the player's comicRank_ add to a list through GetList(...,3). A get-state event is
			// queued only if the list is not empty.
			if(dialog_.Process()){
				if(grandFinal_){
					java.util.Vector rankList = new java.util.Vector();
					for(int i=0;i<ap_.rankData_.Length;i++){
						if(ap_.rankData_[i].mode_ == ap_.player.myRoad_ && ap_.player.comicRank_ >= ap_.rankData_[i].rank_){
							ap_.rankData_[i].GetList(rankList,3);
						}
					}
					if(0 < rankList.Size()){
						ap_.subEvent.AddElement(CreateGetState(-1,1,rankList));
					}
				}
				dialog_ = null;
				return true;
			}
		}else if(winExeNum_ == 1 ){
			gc_.SetSoftLabel(string.Empty,string.Empty,null,null);
			// The count 3 matches the three menu items drawn in DrawNextSerial.
			winFocus_[0] = FocusPro(winFocus_[0],3,0);
			winFocus_[0] = FocusPro(winFocus_[0],3,1);
			if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER)){
				if(winFocus_[0] == 0){
					// Draw next chapter: the create dialog gets the parameters kept in
					// CreateNextSerial.
					dialog_ = CreateCreateStart(-1, comic,-1);
					dialog_.oldSerialParam_ = oldSerialParam_;
					winExeNum_ = 2;
				}
				if(winFocus_[0] == 1){
					string[][] msg= {
						new string[]{
						KairoText.LT("休載？\nなにを言ってるんですか!?"),
						KairoText.LT("もう一度考え直してください。")},
						new string[]{
						KairoText.LT("わかりました・・・\n<0>は今週はお休みです。",comic.name_),
						KairoText.LT("次週は頑張って下さい。")
						},
						new string[]{
						KairoText.LT("先週休んだので今週は休めません。")}
					};
					// restCheck_ indexes msg: 0 refuses, 1 accepts and 2 refuses because last week
					// was a rest. A rest last week forces the last message.
					if(ap_.player.createType_ == 3){
						restCheck_ = msg.Length -1;
					}
					refreshBackImgFlag_ = true;;
					dialog_ = CreateTalkWindow(-1,publisher.headID_,publisher.bodyID_,publisher.name,msg[restCheck_],string.Empty);
					winExeNum_ = 3;
				}
				if(winFocus_[0] == 2){
					string[][] msg= {
						new string[]{
						KairoText.LT("終了？\nな、なにを言ってるんですか!?<page>もう一度考え直してください。")},
						new string[]{
						KairoText.LT("わかりました・・・\n<0>これにて終了となります。",comic.name_),
						KairoText.LT("残念です。")
						}
					};
					refreshBackImgFlag_ = true;
					dialog_ = CreateTalkWindow(-1,publisher.headID_,publisher.bodyID_,publisher.name,msg[serialEndCheck_],string.Empty);
					winExeNum_ = 4;
				}
			}
		}else if(winExeNum_ == 2 ){
			if(dialog_.Process()){
				// createReturnState_ 0 goes back to the menu, and 1 commits the chapter.
				if(dialog_.createReturnState_ == 0){
					winExeNum_ = 1;
					dialog_ = null;
					return false;
				}else if(dialog_.createReturnState_ == 1){
					if(comic.serialState_ == 1){
						comic.serialState_ = 2;
					}
					ap_.player.createType_ = 2;
					// Event 38 fires when the chapter count is three below the maximum.
					if(comic.serialNum_ == publisher.maxSerialNum_-3){
						ap_.ExeFixedEvent(38);
					}
					int lastRank = ((int[])comic.rankHistory.LastElement())[0];				
					// Event 40 is for reaching rank 1 when the first ranking was not 1, and it
					// needs at least two ranks stored.
					if(lastRank == 1 && 1 < comic.rankHistory.Size() ){
						int firstRank = ((int[])comic.rankHistory.FirstElement())[0];
						if(firstRank != 1 && ap_.CheckExeEvent(40)){
							ap_.ExeFixedEvent(ap_.subEvent,40,true,string.Empty,comic,publisher);
						}
					}
					if(ap_.CheckExeEvent(83)){
						ap_.ExeFixedEvent(83);
					}

					// Counts the chapter and resets the publisher's deadline to 7.
					comic.serialNum_ ++;
					publisher.deadLine_ = 7;

					dialog_ = null;
					return true;				
				}
			}
		}else if(winExeNum_ == 3 ){
			if(dialog_.Process()){
				// The first rest request is always refused, and it moves restCheck_ to 1 so the
				// next request is accepted. After the message at index 2, the menu returns.
				if(restCheck_ == 0){
					restCheck_++;
					winExeNum_ = 1;
				}else{
					if(restCheck_ == 1){
						ap_.player.createType_ = 3;
						comic.restCount_++;
						publisher.deadLine_ = 7;
						int lastRank = ((int[])comic.rankHistory.LastElement())[0];				
						if(lastRank == 1 && 1 < comic.rankHistory.Size() ){
							int firstRank = ((int[])comic.rankHistory.FirstElement())[0];
							if(firstRank != 1 && ap_.CheckExeEvent(40)){
								ap_.ExeFixedEvent(ap_.subEvent,40,true,string.Empty,comic,publisher);
							}
						}
						if(nextRankDownFlag_ && ap_.CheckExeEvent(41)){
							ap_.ExeFixedEvent(41);
						}
						return true;
					}else{
						winExeNum_ = 1;
					}
					dialog_ = null;
				}
			}
		}else if(winExeNum_ == 4 ){
			if(dialog_.Process()){
				// Ending the serial also needs two requests. Once accepted, the serial is detached
				// and confidence drops by 2, with an event if it fell.
				if(serialEndCheck_ == 0){
					serialEndCheck_++;
					winExeNum_ = 1;
				}else{
					ap_.player.requestState_[ap_.player.requestIndex_] = 0;
					ap_.player.createType_ = 0;
					comic.comicState_ = 13;
					int oldConfidence = publisher.confidence_;
					publisher.confidence_ -= 2;
					publisher.visitWait_ = 2;
					ap_.player.serialIndex_=int.MinValue;
					if(oldConfidence > publisher.confidence_){
						ap_.subEvent.AddElement(CreateConfidenceChange(-1,publisher,2));
					}
					return true;
				}
				// dialog_ is cleared only on the paths that go back to the menu.
				dialog_ = null;
			}
		}
		return false;
	}
	private void DrawNextSerial(Graphics g)
	{
		// Steps 0, 2, 3 and 4 only draw the active dialog, and step 1 draws the menu panel.
		if(winExeNum_ == 0 ){
			dialog_.Draw(g);
		}
		if(winExeNum_ == 1 ){
			int width = 236;			
			int height = 218;
			Comic comic = ap_.GetComic(ap_.player.serialIndex_);
			AppData.DrawWindow(g,-1,comic.name_,width,height,0,null,true,false);
			AppData.DrawBox(g,8,43,218,146);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawStringEx(g,KairoText.LT("連載"),71,38,1);
			Publisher publisher = ap_.publishData_[ap_.player.myRoad_][comic.publisherIndex_];
			// Shows the chapter being made, serialNum_+1, against the maximum. For example,
			// serialNum_ 4 and maximum 20 give 5 and 20.
			string turn = KairoText.LT("<0>話/<1>話目の作成",(comic.serialNum_+1)+"\t"+publisher.maxSerialNum_);
			if(comic.serialState_ == 1){
				turn = KairoText.LT("最終話");
			}
			if(comic.serialState_ != 1){
				GraphicsEx.DrawAnchorString(g,turn,119,38,1);
			}else{
				GraphicsEx.DrawAnchorString(g,turn,129,38,1);
			}
#region language
			if(Language.English()){
				GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE-1);
			}
			GraphicsEx.DrawAnchorString(g,publisher.magazineName,23,62,1);
			g.SetColor(41,58,252);
			int w_x = Language.English()?116:128;
			GraphicsEx.DrawStringEx(g,KairoText.LT("発行"),w_x,62,1);
			// Shown circulation is (publisher fans + player fans/10)/2.
			GraphicsEx.DrawAnchorString(g,KairoText.LT("<0>万部",
					CanvasEx.CommaSeparate((publisher.GetFanAllNum()+ap_.player.GetPlayerFan()/10)/2)),
					210,62,4);
			if(Language.English()){
				GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE);
			}
#endregion
			GraphicsEx.AddOffSet(6,-6);
			GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(14),23,76,60,51,178,41);
			// Draws a line graph of at most the last 23 ranks (22 segments), 4 px apart. y is
			// 77+rank*2, so worse ranks sit lower, and the newest point is drawn larger.
			if(1 < comic.rankHistory.Size()){
				int start = 0;
				// For example, 30 entries give start 8, drawing segments 8–9 through 28–29.
				if(22 < comic.rankHistory.Size()){
					start = comic.rankHistory.Size()-22;
				}
				int set = 0;
				for(int i=start;i<comic.rankHistory.Size()-1;i++){
					if(set < 22){
						int[] pre = (int[])comic.rankHistory.ElementAt(i);
						int[] next = (int[])comic.rankHistory.ElementAt(i+1);
						int nowY = pre[0]*2;
						int sX = 112+set*4;
						int eX = 112+set*4+4;
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLUE);
						GraphicsEx.DrawLineEx(g,sX+1,77+pre[0]*2,eX+1,77+next[0]*2);
						if(i+1 == comic.rankHistory.Size()-1){
							g.SetColor(255,240,135);
							GraphicsEx.FillRectEx(g,112+set*4+4,76+next[0]*2,4,4);
							g.SetColor(255,41,41);
							GraphicsEx.FillRectEx(g,113+set*4+4,77+next[0]*2,2,2);
						}else{
							g.SetColor(97,175,255);
							GraphicsEx.FillRectEx(g,113+set*4,77+nowY,2,2);
						}
						set++;
					}
				}
#region language
				if(Language.English()){
					GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE-2);
				}
				g.SetColor(41,58,252);
				GraphicsEx.DrawStringEx(g,KairoText.LT("人気"),28,95,1);
				GraphicsEx.DrawStringEx(g,KairoText.LT("(前回\u3000\u3000 )"),33,112,1);  							
				g.SetColor(39,87,18);
				int carryOut = Language.English()?4:0;
				int[] last = (int[])comic.rankHistory.LastElement();
				GraphicsEx.DrawAnchorString(g,string.Empty+last[0],69+carryOut,95,4);
				GraphicsEx.DrawStringEx(g,KairoText.LT("/20位"),71+carryOut,95,1);
				carryOut = Language.English()?13:0;
				if(2 <= comic.rankHistory.Size()){
					int[] pre = (int[])(comic.rankHistory as java.util.Vector<object>).ElementAt((comic.rankHistory as java.util.Vector<object>).Size()-2);
					GraphicsEx.DrawAnchorString(g,KairoText.LT("<0>位",pre[0]),92+carryOut,112,4);
				}else{
					GraphicsEx.DrawAnchorString(g,KairoText.LT("--位"),92+carryOut,112,4);
				}
				if(Language.English()){
					GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE);
				}
#endregion
			}else if(comic.rankHistory.Size() == 1){
//人気データがない
				g.SetColor(192,192,192);
				// With a single stored rank there is no line to draw, so a grey box with a notice
				// is drawn instead.
				GraphicsEx.FillRectEx(g,23,76,178,41);
				if(Language.English()){
					GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE-1);
				}
				GraphicsEx.DrawStringBoldEx(g,KairoText.LT("まだ人気情報はありません。"),115,102,GraphicsEx.DEFAULT_COLOR_WHITE,GraphicsEx.DEFAULT_COLOR_BLACK,2);
				if(Language.English()){
					GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE);
				}
			}
			GraphicsEx.AddOffSet(-6,6);
			string[] str30 = {
				KairoText.LT("次週を描く"),
				KairoText.LT("休載する"),
				KairoText.LT("連載終了") 
			};
#region language
			if(Language.English()){
				GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE-1);
			}
			for(int i=0;i<str30.Length;i++){
				// The focused item uses the first 64 px frame of image 129, and the others use the
				// second.
				int OnFocus = winFocus_[0] == i?0:1;
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(129),17+69*i,124,64*OnFocus,0,64,64);
				GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(151),17+69*i+16,130,0+32*i,0,32,32);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawAnchorString(g,str30[i],17+69*i+32,182,2);
				// The touch ID carries the item index in its low bits.
				AddTouchListEx(3,17+69*i,124,64,64,196608 | i ,null);
			}
			if(Language.English()){
				GraphicsEx.SetFontSize(g,GraphicsEx.DEFUALT_FONT_SIZE);
			}
#endregion
			// Footer: physical points divided by 10, and the STATE_KNOW value.
			ap_.Draw_MenuList1_20_LIFE(g,35,height-26+11);
			AppData.DrawNumImage(g,ap_.commonImg.GetImg(1)
				,""+ap_.player.physicalPoint_/10
				,98,height-26+2,1,80,8,12,0,4);
			ap_.Draw_MenuList1_20_KNOW(g,118,height-26+11);
			AppData.DrawNumImage(g,ap_.commonImg.GetImg(1)
				,""+ap_.player.stateList[Player.STATE_KNOW]
				,183,height-26+2,1,80,8,12,0,4);
		}
		if(winExeNum_ == 2 ){						
			dialog_.Draw(g);
		}
		if(winExeNum_ == 3 ){						
			dialog_.Draw(g);
		}
		if(winExeNum_ == 4 ){						
			dialog_.Draw(g);
		}
	}
#endregion
#region CreateSerialBalloon
	/// <summary>
	/// Moves the main cursor to pos and keeps a separate copy for drawing the balloon.
	/// </summary>
	public static EventWindow CreateSerialBalloon(int after,Vector2D pos)
	{
		EventWindow ret = new EventWindow(EventWindow.TYPE_SELIAL_BALLOON,after,0);
		ret.ap_.mainCurPos_.Copy(pos);
		ret.bigBalloonPos_ = new Vector2D(pos);
		return ret;
	}
	private bool ProSerialBalloon()
	{
		// Until CenterCamera reports the camera is centred, the labels stay blank and the
		// background is refreshed. After that, Enter or soft key 2 closes the event.
		if(!GraphicsEx.CenterCamera(ap_.mainCamera_,ap_.mainCurPos_,240,240,1000,10)){
			gc_.SetSoftLabel(string.Empty,string.Empty,null,null);
			refreshBackImgFlag_ = true;
		}else{
			gc_.SetSoftLabel(string.Empty,KairoText.LT("戻る"),null,null);
			if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2) ){
				return true;
			}
		}
		return false;
		
	}
	private void DrawSerialBalloon(Graphics g)
	{
		// bigBalloonPos_ is divided by 4096 to get pixels, moved back by 50 unscaled pixels, then
		// scaled by scale_/100. For example, x 409600 at scale 200 gives 100−25=75, then 150.
		int cpX = (int)(bigBalloonPos_.x/4096-50/(AppData.GetInstance().scale_/100f));
		int cpY = (int)(bigBalloonPos_.y/4096-50/(AppData.GetInstance().scale_/100f));
		cpX = (int)(cpX * (AppData.GetInstance().scale_/100f));
		cpY = (int)(cpY * (AppData.GetInstance().scale_/100f));
		GraphicsEx.SetCamera(ap_.mainCamera_);
		GraphicsEx.UseCamera();
		GraphicsEx.DrawImageEx(g,ap_.commonImg.GetImg(30),cpX,cpY);
		g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
		GraphicsEx.DrawStringEx(g,KairoText.LT("完成!!"),cpX+39,cpY+114-83-10-5+2,2);
		AppData.DrawMoveArrow(g,1,4,cpX+107-38-10,cpY+110-83-10-5+5,0);
		AddTouchListEx(2,0,0,0,0,0,null);
		GraphicsEx.UnuseCamera();
	}
#endregion
}
}
