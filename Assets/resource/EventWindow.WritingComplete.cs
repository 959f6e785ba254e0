/*
 * Runs three modes of an event window, each as a state machine on winExeNum_: hiring assistants
 * from addAssiList_, dismissing assistants from dismissAssi_, and the screen shown after a comic
 * is finished or taken out of stock. Each Pro* method is called once per frame and returns true
 * when the window should close; the matching Draw* method renders whichever state is current. The
 * static Create* factories build the window and set its starting state and lists. The states share
 * winFocus_[0] as the cursor, dialog_ for the yes/no confirmation that is polled directly, and
 * refreshBackImgFlag_ to request a background redraw. Follow-up messages are pushed onto
 * ap_.subEvent, mostly at the front.
 */
using bririlin.unity.ui;
using mySystem;
using mySystem.ui;
using mySystem.lib.graphics;
using java.util;
using system;

//--------ここからユーザー定義クラス--------
namespace resource
{
	public partial class EventWindow
	{
		//合併アシ処理
		bool ProAddAssistant()
		{
			// State 3 shows the "no assistant candidates" dialog and closes the window at once.
			if(winExeNum_==3)
			{
				ap_.subEvent.InsertElementAt(CreateDialogWindow(-1,KairoText.LT("アシスタント候補がいません"),0),0);
				return true;
			}
			else if(winExeNum_==0)
			{
				// State 0 announces how many applicants there are, spoken by the player character,
				// then switches to the list in state 1 on the next frame.
				objects.Human p=ap_.GetPlayerHuman();
				//アシスタント候補発見
				ap_.subEvent.InsertElementAt(CreateTalkWindow(-1,p.headID_,p.bodyID_,KairoText.LT("主人公"),
																new string[1]{KairoText.LT("<0>名の応募がありました。",addAssiList_.Size())},""),0);
				winExeNum_=1;
			}
			else if(winExeNum_==1)
			{
				gc_.SetSoftLabel("",KairoText.LT("戻る"),null,null);

				// Soft key 2 closes the window without hiring anyone.
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2))
				{
					return true;
				}
				// FocusPro keeps the cursor within the size of addAssiList_.
				winFocus_[0]=FocusPro(winFocus_[0],addAssiList_.Size(),1);
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER))
				{
					// Each entry of addAssiList_ is an int[] whose first element indexes
					// ap_.assiData_.
					int[] lb=(int[])addAssiList_.ElementAt(winFocus_[0]);
					script.AssistantData sa=ap_.assiData_[lb[0]];
					//机があるか検索
					int deskCount=0;
					// Counts desks as objects with defType 3 inside rooms whose attribute_ is 4.
					for(int i=0;i<ap_.room_.Length;++i)
					for(int j=0;j<ap_.room_[i].Length;++j)
						if(ap_.room_[i][j].attribute_==4)
							for(int k=0;k<ap_.room_[i][j].obj_.Length;++k)
							{
								objects.RoomObject ro=ap_.room_[i][j].obj_[k];
								if(ro.defType==3)
								{
									++deskCount;
								}
							}
					//アシの数取得
					int assiCount=0;
					// Counts current humans with GetDefType() 1, the type this file treats as an
					// assistant.
					for(int i=0;i<ap_.human_.Size();++i)
					{
						objects.Human ho=(objects.Human)ap_.human_.ElementAt(i);
						if(ho.GetDefType()==1)
						{
							++assiCount;
						}
					}
					refreshBackImgFlag_=true;
					// One desk is needed per assistant, including the new one. For example, 3
					// desks and 3 assistants gives 3 < 4, so the "no free seat" message is shown
					// and nothing changes.
					if(deskCount<(assiCount+1))
					{
						ap_.subEvent.InsertElementAt(CreateDialogWindow(-1,KairoText.LT("席が空いていません"),0),0);
					}
					else if(0<=(ap_.player.haveMoney-sa.pay_))
					{
						dialog_=CreateDialogWindow(-1,KairoText.LT("<0>さんを\n雇いますか",sa.name),1);
						winExeNum_=2;
					}
					else
					{
						ap_.subEvent.InsertElementAt(CreateDialogWindow(-1,KairoText.LT("お金が足りません"),0),0);
					}
				}
			}
			
			else if(winExeNum_==2)
			{
				if(dialog_.Process())
				{
					refreshBackImgFlag_=true;//画像を書き換えた時は随時フラグをたてる
					
					if(dialog_.dialogPushState==0)
					{
						// The candidate is looked up again at the same focus, because the cursor
						// does not move while the dialog is open.
						int[] lb=(int[])addAssiList_.ElementAt(winFocus_[0]);
						script.AssistantData sa=ap_.assiData_[lb[0]];
						//各ステ設定(Human)
						ap_.player.haveMoney-=sa.pay_;
						// The assistant's plan is marked 0 in openPlan_. Dismissal sets it back to
						// 1 when the last assistant holding that plan leaves.
						ap_.player.openPlan_[sa.havePlan_]=0;
						//ここから人type入れる
						objects.Human h=new objects.Human();
						h.AssistantInit(sa);
						//机に配置
						Vector allObj=ap_.GetRoomAllObj();
						// Claims at most two free objects of defType 0 or 3 by writing the
						// assistant's ID into them. int.MinValue marks a free slot, which
						// dismissal restores. The loop still walks every object after two have
						// been claimed but registers no more.
						int registCount=0;
						for(int i=0;i<allObj.Size();++i)
						{
							objects.RoomObject ro=(objects.RoomObject)(allObj.ElementAt(i));
							if(registCount<2)
							{
								if(ro.defType==0 ||
				   					ro.defType==3)
								{
									if(ro.deskRegistNum_==int.MinValue)
									{
										ro.deskRegistNum_=sa.ID;
										registCount++;
									}
								}
							}
						}
						//インターホン鳴らす
						bool RollFlag=false;
						// The new assistant starts in assiMode_ 4 if any existing assistant is in
						// mode 4, or if the player's actionState[1] is 0. Otherwise it keeps
						// whatever mode AssistantInit gave it.
						for(int i=0;i<ap_.human_.Size();++i)
						{
							objects.Human ho=(objects.Human)(ap_.human_.ElementAt(i));
							if(ho.GetDefType()==1)
							{
								if(ho.assiMode_==4)
								{
									RollFlag=true;
								}
							}
						}
						if(RollFlag==true)
						{
							h.assiMode_=4;
						}
						else if (ap_.player.actionState[1]==0)
						{
							h.assiMode_=4;
						}
						
						// Staggers movement: successive hires counted by addAssCount_ get
						// moveWait_ 0, 10, 20 and so on.
						h.moveWait_=addAssCount_*10;
						addAssCount_++;
						ap_.human_.AddElement(h);
						//人配列番号設定
						int assiCount=0;
						//人取得
						for(int i=0;i<ap_.human_.Size();++i)
						{
							// Renumbers arrayID_ for every assistant by its order among assistants
							// in human_. The new one was appended, so it gets the highest number;
							// for example, three existing assistants get 0, 1, 2 and the new one
							// gets 3.
							objects.Human ho=(objects.Human)(ap_.human_.ElementAt(i));
							if(ho.GetDefType()==1)
							{
								ho.arrayID_=assiCount;
								assiCount++;
							}
						}
						ap_.CheckAddOrDelAssi(true,sa.name);
						
						//挨拶
						int[] tArray=sa.adoptTalk;
						// Picks a random index into adoptTalk for the greeting. That index then
						// selects the talk lines from ap_.talkList_.
						int index=CanvasEx.GetRandInt(gc_, tArray.Length);
						ap_.subEvent.InsertElementAt(CreateTalkWindow(-1,sa.headID,sa.bodyID,sa.name,
											ap_.talkList_[tArray[index]].talkList,"\n"),0);
						// Removes the hired candidate and clamps the cursor to the new last entry.
						// When the list empties, the focus becomes -1, but the window closes
						// before the focus is read, after a closing dialog is appended to the back
						// of subEvent.
						addAssiList_.RemoveElementAt(winFocus_[0]);
						if(addAssiList_.Size()<=winFocus_[0])
						{
							winFocus_[0]=addAssiList_.Size()-1;
						}
						if(addAssiList_.Size()<=0)
						{
							ap_.subEvent.AddElement(CreateDialogWindow(-1,KairoText.LT("雇用を終了します"),0));
							return true;
						}
					}
					// Reached after a "no" answer or a hire that leaves candidates, and returns to
					// the list.
					winExeNum_=1;
					dialog_=null;
				}
			}
			return false;
		}
	
		//合併アシ描画
		void DrawAddAssistant(Graphics g)
		{
			// Only state 1 (the focused candidate's page) and state 2 (the confirmation) draw
			// anything; states 0 and 3 rely on queued windows.
			if(winExeNum_==1)
			{
				int[] lb=(int[])addAssiList_.ElementAt(winFocus_[0]);
				DrawAssistantPage(g,0,lb[0],addAssiList_.Size(),winFocus_[0]);
			}
			if(winExeNum_==2)
			{
				dialog_.Draw(g);
			}
		}
		
		/// <summary>
		/// Builds window type 21 and collects every assistant into dismissAssi_. It starts in list
		/// state 1, or in state 0 with a "no assistants" dialog when there are none. Passing an
		/// index other than int.MinValue pre-selects the assistant whose assistantID_ matches; if
		/// several match, the last one wins, and if none match the constructor's focus stays.
		/// </summary>
		public static EventWindow CreateDismissAssistant(int after,int index)
		{
			resource.EventWindow ew=new EventWindow(21,after,1);
			//候補になりうる人を取り出す
			ew.dismissAssi_=new Vector();
			int allCount=0;
			for(int i=0;i<ew.ap_.human_.Size();++i)
			{
				objects.Human h=(objects.Human)ew.ap_.human_.ElementAt(i);
				if(h.GetDefType()==1)
				{
					ew.dismissAssi_.AddElement(h);
					allCount++;
				}
			}
			ew.winExeNum_=1;
			if(allCount==0)
			{
				ew.winExeNum_=0;
				ew.dialog_=resource.EventWindow.CreateDialogWindow(-1 ,KairoText.LT("アシスタントがいません"),0);
			}
			if(index!=int.MinValue)
			{
				if(0<ew.dismissAssi_.Size())
				{
					for(int i=0;i<ew.dismissAssi_.Size();++i)
					{
						objects.Human h=(objects.Human)ew.dismissAssi_.ElementAt(i);
						if(h.assistantID_==index)
						{
							ew.winFocus_[0]=i;
						}
					}
				}
			}
			return ew;
		}
		
		bool ProDismissAssistant()
		{
			if(winExeNum_==0)
			{
				// State 0 only runs the "no assistants" dialog and closes the window when the
				// dialog finishes.
				return dialog_.Process();
			}
			if(winExeNum_==1)
			{
				gc_.SetSoftLabel("",KairoText.LT("戻る"),null,null);

				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2))
				{
					return true;
				}
				//カーソル入力
				winFocus_[0]=FocusPro(winFocus_[0],dismissAssi_.Size(),1);
				
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER))
				{
					// dismissAssi_ holds Human objects directly, and assistantID_ indexes
					// ap_.assiData_.
					objects.Human h=(objects.Human)dismissAssi_.ElementAt(winFocus_[0]);
					script.AssistantData sa=ap_.assiData_[h.assistantID_];
					refreshBackImgFlag_=true;
					dialog_=resource.EventWindow.CreateDialogWindow(-1,KairoText.LT("<0>さんを\n解雇しますか",sa.name),1);
					winExeNum_=2;
				}
			}
			else if(winExeNum_==2)
			{
				if(dialog_.Process())
				{
					if(dialog_.dialogPushState==0)
					{
						// Queues a farewell chosen at random from the assistant's dismissTalk
						// before the human is removed.
						objects.Human accessHuman=(objects.Human)dismissAssi_.ElementAt(winFocus_[0]);
						int[] tArray=ap_.assiData_[accessHuman.assistantID_].dismissTalk;
						int index=CanvasEx.GetRandInt(gc_, tArray.Length);
						ap_.subEvent.InsertElementAt(CreateTalkWindow(-1,accessHuman.headID_,accessHuman.bodyID_,ap_.assiData_[accessHuman.assistantID_].name,
											ap_.talkList_[ap_.assiData_[accessHuman.assistantID_].dismissTalk[index]].talkList,"\n"),0);
						
						// Frees every object registered to this assistant back to int.MinValue, so
						// a later hire can claim it.
						Vector allObj=ap_.GetRoomAllObj();
						for(int i=0;i<allObj.Size();++i)
						{
							objects.RoomObject ro=(objects.RoomObject)(allObj.ElementAt(i));
							if(ro.deskRegistNum_==accessHuman.assistantID_)
							{
								ro.deskRegistNum_=int.MinValue;
							}
						}
						script.AssistantData assiData=ap_.assiData_[accessHuman.assistantID_];
						// Counts assistants sharing the leaving one's plan, with the leaving one
						// still in dismissAssi_. A count of 1 means it was the only holder, so
						// openPlan_ returns to 1; for example, two assistants with the same plan
						// give a count of 2 and the plan stays at 0.
						int tk=assiData.havePlan_;
						int count=0;
						for(int i=0;i<dismissAssi_.Size();++i)
						{
							objects.Human h=(objects.Human)dismissAssi_.ElementAt(i);
							script.AssistantData assi=ap_.assiData_[h.assistantID_];
							if(assi.havePlan_==tk)
							{
								count++;
							}
						}
						if(count==1 )
						{
							ap_.player.openPlan_[assiData.havePlan_]=1;
						}
						// Clears the camera lock index and resets the camera mode before removing
						// the human, because removal shifts later indexes in human_.
						ap_.curLockHumanIndex_=int.MinValue;
						ap_.cameraMode_=0;
						ap_.human_.RemoveElement(accessHuman);
						ap_.CheckAddOrDelAssi(false,assiData.name);
						//更新
						dismissAssi_.RemoveElementAt(winFocus_[0]);
						if(dismissAssi_.Size()<=winFocus_[0])
						{
							winFocus_[0]=dismissAssi_.Size()-1;
						}
						if(dismissAssi_.Size()<=0)
						{
							ap_.subEvent.AddElement(CreateDialogWindow(-1,KairoText.LT("雇用を終了します"),0));
							return true;
						}
					}
					//メニューに戻る
					winExeNum_=1;
					dialog_=null;
				}
			}
			return false;
		}
		/// <summary>
		/// State 0 and state 2 both draw dialog_; state 1 draws the focused assistant's page.
		/// </summary>
		void DrawDismissAssistant(Graphics g)
		{
			if(winExeNum_==0)
			{
				dialog_.Draw(g);
			}
			if(winExeNum_==1)
			{
				objects.Human h=(objects.Human)dismissAssi_.ElementAt(winFocus_[0]);
				DrawAssistantPage(g,1,h.assistantID_,dismissAssi_.Size(),winFocus_[0]);
			}
			if(winExeNum_==2)
			{
				dialog_.Draw(g);
			}
		}
			
		/// <summary>
		/// Builds window type 22. A null com means the comic just drawn, which is the last in
		/// comicList_; it gets createDate_ from stateList[2..4], tab-joined to fill the
		/// &lt;0&gt;&lt;1&gt;&lt;2&gt; placeholders. A stocked comic is kept in
		/// writingCompStockComic_ and starts directly in state 3. Later states treat a null
		/// writingCompStockComic_ as "use the newest comic".
		/// </summary>
		public static EventWindow CreateWritingCompleteWindow(int after,Comic com)
		{
			resource.EventWindow ew=new resource.EventWindow(22,after,1);
			string paramStr=KairoText.LT("今回はバランスのとれたいい作品が描けました。");
			
			ew.winCom_=com;
			if(com==null)//今描いたやつ
			{
				com=((Comic)(ew.ap_.comicList_.LastElement()));
				int[] time=ew.ap_.player.stateList;
				com.createDate_=KairoText.LT("<0>年<1>月<2>日",
					(time[2] +"\t"+time[3] +"\t"+time[4]) );
				if(main.AppData.DEBUG_INFO==true)
				{
					bririlin.unity.util.Log.Info("創作時間="+com.createDay_,null);
				}
			}
			else//ストックから出してる
			{
				ew.writingCompStockComic_=com;
				ew.winExeNum_=3;
			}
			//平均値とったり処理する
			int[] copyParam=new int[com.param_.Length-1];
			int total=0;
			for(int i=0;i<copyParam.Length;++i)
			{
				if(i!=4)
				{
					copyParam[i]=com.param_[i]/100;
				}
				else
				{
					copyParam[i]=com.param_[i];
				}
				total+=copyParam[i];
			}
			total/=copyParam.Length;
			// Bands for the average: 30 or less gives a modest remark (a different one when this
			// is the only comic), then 31–99, 100–499 and 500 or more.
			if(total<=30)
			{
				if(ew.ap_.comicList_.Size()==1)
				{
					paramStr=KairoText.LT("自信はないけど勇気を出して出版社にもっていこう。");
				}
				else
				{
					paramStr=KairoText.LT("あんまり自信がないなぁ");
				}
			}
			else if(30<total && total<100)
			{
				Vector vec=new Vector();
				for(int i=0;i<copyParam.Length;++i)
				{
					// A parameter stands out when it exceeds the average by more than 50. Among
					// the standouts the highest one names the message, and the first one wins a
					// tie because the comparison is strict. For example, with an average of 60,
					// values 120 and 115 both exceed 110, and 120 is picked.
					if(total<(copyParam[i]-50))
					{
						vec.AddElement(new int[]{i});
					}
				}
				if(vec.Size()==0)
				{
					paramStr=KairoText.LT("今回はバランスのとれた漫画がかけました。");
				}
				else
				{
					int maxScore=int.MinValue;
					int index=0;
					for(int i=0;i<vec.Size();++i)
					{
						int[] _tArray=(int[])vec.ElementAt(i);
						int _index=_tArray[0];
						if(maxScore<copyParam[_index])
						{
							maxScore=copyParam[_index];
							index=_index;
						}
					}
					paramStr=KairoText.LT("今回は<0>に自信があります。",Comic.paramNameStr2[index]);
				}
			}
			else if(100<=total && total<500)
			{
				Vector vec=new Vector();
				for(int i=0;i<copyParam.Length;++i)
				{
					if(total<(copyParam[i]-50))
					{
						vec.AddElement(new int[]{i});
					}
				}
				if(vec.Size()==0)
				{
					paramStr=KairoText.LT("今回はバランスのとれた漫画がかけました。");
				}
				else
				{
					int maxScore=int.MinValue;
					int index=0;
					for(int i=0;i<vec.Size();++i)
					{
						int[] _tArray=(int[])vec.ElementAt(i);
						int _index=_tArray[0];
						if(maxScore<copyParam[_index])
						{
							maxScore=copyParam[_index];
							index=_index;
						}
					}
					paramStr=KairoText.LT("今回はとても<0>に自信があります。",Comic.paramNameStr2[index]);
				}
			}
			else if(500<=total)
			{
				Vector vec=new Vector();
				for(int i=0;i<copyParam.Length;++i)
				{
					// The top band needs a margin of more than 200 instead of 50.
					if(total<(copyParam[i]-200))
					{
						vec.AddElement(new int[]{i});
					}
				}
				if(vec.Size()==0)
				{
					paramStr=KairoText.LT("今回はバランスのとれた漫画がかけました。");
				}
				else
				{
					int maxScore=int.MinValue;
					int index=0;
					for(int i=0;i<vec.Size();++i)
					{
						int[] _tArray=(int[])vec.ElementAt(i);
						int _index=_tArray[0];
						if(maxScore<copyParam[_index])
						{
							maxScore=copyParam[_index];
							index=_index;
						}
					}
					paramStr=KairoText.LT("<0>の出来は、世界最高峰を自負しています。",Comic.paramNameStr2[index]);
				}
			}
			//パラメータ判定表示
			ew.writingCompWord_=new MyString(CanvasEx.ToStrCustomArray(CanvasEx.Split(paramStr,"\n"),2,12),16,2,0);
			ew.textLays_=new TextLayout[1];
			ew.textLays_[0]=new TextLayout();
			ew.textLays_[0].SetSize(168,28);
			ew.textLays_[0].SetSpeed(2000);//出版社と同じでチカチカしないように
			ew.textLays_[0].SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			ew.textLays_[0].SetLineSpace(4);
			ew.textLays_[0].SetAnchor(33);
			ew.textLays_[0].SetText(GraphicsEx.convEngStr( paramStr));
			// writingCompFlyingPos_ starts at 34 and grows by 4 per frame in state 8. Input is
			// accepted only once it passes 280, which is after 62 frames (34 + 4×62 = 282). The
			// review cursor starts on item 1, which proceeds.
			ew.writingCompFlyingPos_=34;
			
			//カーソル置き場
			ew.writingCompParamCheckFocus_=1;
			
			return ew;
		}
		
		/// <summary>
		/// States: 0 waits for a key; 1 is the review with a two-item cursor (0 renames, 1
		/// proceeds); 3 is the choice of stock (0), bring-in (1) or the other publisher path (2); 4
		/// and 5 are the publisher selections for choices 2 and 1; 8 is the result animation.
		/// </summary>
		bool ProWritingComplete()
		{
			if(winExeNum_==0)
			{
				//ソフトキー更新
				gc_.SetSoftLabel("",KairoText.LT("次へ"),null,null);
				// Enter or soft key 2 both advance to the review.
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2))
				{
					winExeNum_=1;
				}
			}
			else if(winExeNum_==1)
			{
				//ソフトキー更新
				gc_.SetSoftLabel("",KairoText.LT("次へ"),null,null);
				
				writingCompWord_.Process(false,false,false);
				if(textLays_[0]!=null)
				{
					textLays_[0].Frame();
				}
				//タイトル カーソル切り替え
				writingCompParamCheckFocus_=FocusPro(writingCompParamCheckFocus_,2,0);

				bool enterKey=CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER);
				bool backKey=CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2);
				// Renames the newest comic. State 1 is reached only when writingCompStockComic_ is
				// null, because a stocked comic starts in state 3 and Back closes the window from
				// there. The callback keeps the old name when the panel returns null.
				if(enterKey && writingCompParamCheckFocus_==0)
				{
					//名前入力
					Comic com=(Comic)(ap_.comicList_.LastElement());
					int wordTate=bririlin.unity.util.Language.English()?main.AppData.COMIC_NAME_MAX_LENGTH:(main.AppData.COMIC_NAME_MAX_LENGTH/2);
					dalviren.panel.MainPanel panel=new dalviren.panel.MainPanel(KairoText.LT("",wordTate),com.name_,main.AppData.COMIC_NAME_MAX_LENGTH);
					panel.Show(bririlin.unity.ui.Canvas.GetInstance(),(string ret2) =>{
						if(ret2 != null)
						{
							//入力はじめ押したら
							com.name_ = ret2;
						}
					});
					refreshBackImgFlag_=true;
					winExeNum_=1;
				}
				// Enter or Back on item 1 moves to state 3, and event 65 is queued at the front
				// when CheckExeEvent allows it. Back on item 0 does nothing.
				if(enterKey || backKey)
				{
					if(writingCompParamCheckFocus_==1)
					{
						refreshBackImgFlag_=true;
						winExeNum_=3;
						//新人賞発送可能情報もらう
						if(ap_.CheckExeEvent(65))
						{
							Vector tmpEvent=new Vector();
							ap_.ExeFixedEvent(tmpEvent,65);
							resource.EventWindow ew=(resource.EventWindow)tmpEvent.ElementAt(0);
                        	ap_.subEvent.InsertElementAt(ew,0);
						}
					}
				}
			}
			else if(winExeNum_==3)
			{
				//ソフトキー更新
				gc_.SetSoftLabel("",KairoText.LT("戻る"),null,null);
				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2))
				{
					// Back returns a newly drawn comic to the review, but closes the window for a
					// stocked one.
					if(writingCompStockComic_==null)
					{
						winExeNum_=1;
					}
					else
					{
						return true;
					}
				}
				//ここから持ち込みかストックかに分けて行く　選択
				winFocus_[0]=FocusPro(winFocus_[0],3,0);
				
				requestIcon_.Count();

				if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER))
				{
					if(winFocus_[0]==0)
					{
						//新人賞があればここで弾く
						if(ap_.comicList_.Size()==1)
						{
							Vector curEvent=new Vector();
							ap_.ExeFixedEvent(curEvent,66);
							resource.EventWindow ew=(resource.EventWindow)curEvent.ElementAt(0);
							refreshBackImgFlag_=true;
                    		ap_.subEvent.InsertElementAt(ew,0);
							winExeNum_=3;
							return false;
						}
						Comic com=null;
						if(writingCompStockComic_==null)
						{
							com=(Comic)(ap_.comicList_.LastElement());
						}
						else
						{
							com=writingCompStockComic_;
						}
						ap_.subEvent.InsertElementAt(CreateDialogWindow(-1,KairoText.LT("<0>を<br>ストックしました",com.name_),0),0);
						// Marks the comic with comicState_ 4, runs event 50 if allowed, and raises
						// each entry of comicMaxParam_ to the comic's value where it is higher.
						// States 5 and 8 apply the same per-element maximum.
						com.comicState_=4;//原稿室直行で
						//新人賞書き込みが終わったら
						if(ap_.CheckExeEvent(50))
						{
							ap_.ExeFixedEvent(50);
						}
						for(int i=0;i<com.param_.Length;++i)
						{
							if(ap_.player.comicMaxParam_[i]<com.param_[i])
							{
								ap_.player.comicMaxParam_[i]=com.param_[i];
							}
						}
						return true;
					}
					else if(winFocus_[0]==2)
					{
						//新人賞ではSPO特別
						dialog_=CreateSelectPublisherWindow(-1,0);
						winExeNum_=4;
					}
					// This is a separate if, but choice 0 has already returned, so the three
					// choices never overlap.
					if(winFocus_[0]==1)
					{
						//もって行く時はここから
						dialog_=CreateSelectPublisherWindow(-1,0);
						winExeNum_=5;
					}
				}
			}
			//出版社類
			else if(winExeNum_==4)
			{
				if(dialog_.Process())
				{
					refreshBackImgFlag_=true;//画像を書き換えた時は随時フラグをたてる
					// A focus of int.MinValue means the publisher list was cancelled, which
					// returns to state 3. Choosing a publisher other than the first for a comic
					// with createID_ 1 queues event 63 when it is allowed and also returns to
					// state 3. Otherwise the publisher is stored and the result animation starts.
					if(dialog_.winFocus_[0]!=int.MinValue)
					{
						Comic _com=null;
						if(writingCompStockComic_==null)
						{
							_com=((Comic)(ap_.comicList_.LastElement()));
						}
						else
						{
							_com=writingCompStockComic_;
						}
						//一個前がSPOだった場合だすメッセージ
						if(dialog_.winFocus_[0] !=0 && _com.createID_==1 )
						{
							if(ap_.CheckExeEvent(63))
							{
								Vector curEvent=new Vector();
								ap_.ExeFixedEvent(curEvent,63);
								resource.EventWindow ew=(resource.EventWindow)curEvent.ElementAt(0);
								refreshBackImgFlag_=true;
	                    		ap_.subEvent.InsertElementAt(ew,0);
								winExeNum_=3;
								return false;
							}
						}
						writingCompPublishIndex_=dialog_.winFocus_[0];
						winExeNum_=8;
					}
					else
					{
						winExeNum_=3;
					}
					dialog_=null;
				}
			}
			else if(winExeNum_==5)
			{
				// Resolves the comic every frame, before the dialog is even answered.
				Comic _com=null;
				if(writingCompStockComic_==null)
				{
					_com=((Comic)(ap_.comicList_.LastElement()));
				}
				else
				{
					_com=writingCompStockComic_;
				}
				if(dialog_.Process())
				{
					refreshBackImgFlag_=true;//画像を書き換えた時は随時フラグをたてる
					if(dialog_.winFocus_[0]!=int.MinValue)
					{
						//一個前がSPOだった場合だすメッセージ
						if(dialog_.winFocus_[0] !=0 && _com.createID_==1 )
						{
							if(ap_.CheckExeEvent(63))
							{
								Vector curEvent=new Vector();
								ap_.ExeFixedEvent(curEvent,63);
								resource.EventWindow ew=(resource.EventWindow)curEvent.ElementAt(0);
								refreshBackImgFlag_=true;
	                    		ap_.subEvent.InsertElementAt(ew,0);
								winExeNum_=3;
								return false;
							}
						}
						writingCompPublishIndex_=dialog_.winFocus_[0];
						int publish=dialog_.winFocus_[0];
						//持込用評価情報取得
						script.Publisher pu=ap_.publishData_[ap_.player.myRoad_][publish];
						// contributionCount_ is incremented before the judgement and before the
						// first-visit greeting check below.
						pu.contributionCount_++;//投稿した回数を更新
						int[] judg=pu.GetPointJudgment(0,pu.ColComicPoint(_com,false),_com);
						if(main.AppData.DEBUG_INFO==true && main.AppData.GetDebugFlag(40))
						{
							CanvasEx.ShowDialog("",main.AppData.debugComicStr_);
							main.AppData.debugComicStr_="";
						}
						// Each InsertElementAt at index 0 pushes the previous window back, so
						// subEvent ends up starting with the bringing scene, then the editor talk,
						// then the evaluation.
						if(pu.exeSerialNum_==0 /*持込*/ && pu.getTrophyFlag_[0]==1)
						{
							string balloonText="";
							if(judg[0]!=1)//良
							{
								balloonText=KairoText.LT("ムムム！<page>…はい。<br><br>これは、いい原稿ですね。"  
								+"<page>これなら新人賞でもいい勝負になるでしょう。<br>次の新人賞に回しますね。");
								//新人賞に回してOK
								_com.publisherIndex_=writingCompPublishIndex_;
								_com.comicState_=14;
								_com.contributeJudgeDay_=(pu.releaseDate_[0]);
								_com.comicState_=19;
							}
							else//持ち込みダメ
							{
								_com.comicState_=8;
								balloonText=bririlin.unity.util.Language.LT("うーむ…<page>ちょっと…<br>これはつまらないなぁ。<page>才能はあると思いますので…<br>次もうちに持ち込みしてくださいね。","");
							}
							
							//持ち込みのあいさつ追加
							string aisatu="";
							//持ち込み初回処理用
							if(pu.contributionCount_==0)
							{
								aisatu+=KairoText.LT("はじめまして<br>");
							}
							
							string[] _tStr=new string[]{KairoText.LT("",aisatu),
							KairoText.LT("",balloonText)};
							ap_.subEvent.InsertElementAt(CreateEvaluation(-1 ,_com,pu,judg[0]),0);//評価画面
							refreshBackImgFlag_=true;
							ap_.subEvent.InsertElementAt(CreateTalkWindow(-1,pu.headID_,pu.bodyID_,KairoText.LT("<0>編集者",ap_.publishData_[ap_.player.myRoad_][publish].name),
								_tStr,""),0);
							
							ap_.subEvent.InsertElementAt(EventWindow.CreateBringing(-1, pu),0);//持ち込みシーン
						}
						else//編集者との打ち合わせ
						{
							// Otherwise the editor accepts the manuscript directly:
							// noRequestModeFlag_ becomes 1, comicState_ becomes 19, and the judge
							// day is taken from the publisher's releaseDate_[0].
							string[] _tStr=new string[]{KairoText.LT("こんにちは。\n<0>編集部の者です。<page>あ、<1>先生じゃないですか。"
							+"\n持ち込み原稿、確かに受け取りました。\n来週に掲載されるよう掛け合ってみますね。",
							(pu.name +"\t"+ap_.player.GetFamilyName(true)) )};
							pu.noRequestModeFlag_=1;
							_com.comicState_=19;
							_com.publisherIndex_=writingCompPublishIndex_;
							_com.contributeJudgeDay_=(pu.releaseDate_[0]);
							refreshBackImgFlag_=true;
							ap_.subEvent.InsertElementAt(CreateTalkWindow(-1,pu.headID_,pu.bodyID_,KairoText.LT("<0>編集者",pu.name),
								_tStr,""),0);
						}
						for(int i=0;i<_com.param_.Length;++i)
						{
							if(ap_.player.comicMaxParam_[i]<_com.param_[i])
							{
								ap_.player.comicMaxParam_[i]=_com.param_[i];
							}
						}
						// For the first comic, gathers rank-data lists for the player's road whose
						// rank_ is at or below comicRank_. If any were found, a state-gain window
						// is appended to the back of subEvent.
						if(ap_.comicList_.Size()==1)
						{
							Vector stateList=new Vector();
							for(int i=0;i<ap_.rankData_.Length;++i)
							{
								if(ap_.rankData_[i].mode_==ap_.player.myRoad_ && ap_.player.comicRank_>=ap_.rankData_[i].rank_)
								{
									ap_.rankData_[i].GetList(stateList,3);
								}
							}
							if(0<stateList.Size())
							{
								ap_.subEvent.AddElement(CreateGetState(-1,1,stateList));
							}
						}
						
						return true;
					}
					else
					{
						winExeNum_=3;
					}
					dialog_=null;
				}
			}
			//結果表示
			else if(winExeNum_==8)
			{
				// The soft label stays blank while the animation runs.
				writingCompFlyingPos_+=4;
				//ソフトキー更新
				gc_.SetSoftLabel("","",null,null);
				if(280<writingCompFlyingPos_)
				{
					//ソフトキー更新
					gc_.SetSoftLabel("",KairoText.LT("戻る"),null,null);
					if(CanvasEx.GetKeyD(gc_,Canvas.KEY_ENTER) || CanvasEx.GetKeyD(gc_,Canvas.KEY_SOFT2))
					{
						Comic _com=null;
						if(writingCompStockComic_==null)
						{
							_com=((Comic)(ap_.comicList_.LastElement()));
						}
						else
						{
							_com=writingCompStockComic_;
						}
						
						// Confirms the submission: comicState_ 2, the chosen publisher and its
						// judge day, an incremented contribution count and noRequestModeFlag_ 1.
						// The maximum-parameter and first-comic steps then run as in state 5.
						_com.comicState_=2;
						_com.publisherIndex_=writingCompPublishIndex_;
						_com.contributeJudgeDay_=(ap_.publishData_[ap_.player.myRoad_][_com.publisherIndex_].releaseDate_[0]);
						ap_.publishData_[ap_.player.myRoad_][_com.publisherIndex_].contributionCount_++;//投稿した回数を更新
						ap_.publishData_[ap_.player.myRoad_][_com.publisherIndex_].noRequestModeFlag_=1;
						for(int i=0;i<_com.param_.Length;++i)
						{
							if(ap_.player.comicMaxParam_[i]<_com.param_[i])
							{
								ap_.player.comicMaxParam_[i]=_com.param_[i];
							}
						}
						if(ap_.comicList_.Size()==1)
						{
							Vector stateList=new Vector();
							for(int i=0;i<ap_.rankData_.Length;++i)
							{
								if(ap_.rankData_[i].mode_==ap_.player.myRoad_ && ap_.player.comicRank_>=ap_.rankData_[i].rank_)
								{
									ap_.rankData_[i].GetList(stateList,3);
								}
							}
							if(0<stateList.Size())
							{
								ap_.subEvent.AddElement(CreateGetState(-1,1,stateList));
							}
						}
						
						return true;
					}
				}
			}
			return false;
		}
	}

}
