/*
 * Defines one scripted serial event. It holds a name, an attribute, an execution count, timing and
 * ratio values, and four integer scripts parsed from a pipe-separated text line: a condition
 * script and an action script, each with an evasion variant. TermAnalysis walks a condition script
 * entry by entry, reading comic, publisher and player state through the AppData singleton, and
 * returns false at the first entry that fails. MoveAnalysis walks an action script, changes
 * player, comic and publisher state, and queues windows into the caller's stock or into
 * app.subEvent. It then adds summary windows for the finds, ranking unlocks and experience it
 * gathered. Both methods compare through Comp, and the binary Save/Load pair persists only
 * dayRandCheck_.
 */
using java.io;
using java.util;
using main;
using mySystem.io;
using mySystem.ui;
using objects;
using resource;
using system;

namespace script
{
	public class SerialEvent{
		//条件を調べるスクリプトのパラメータ名
		public const int TERM_SCR_NONE         = 0;
		/// <summary>
		/// Condition command codes, matched against slot 0 of each condition entry in TermAnalysis;
		/// the slots after it hold that command's parameters, and any code without a branch leaves
		/// the entry passing.
		/// </summary>
		public const int TERM_SCR_SERIAL_NUM   = 1;
		public const int TERM_SCR_SALE_NUM     = 2;
		public const int TERM_SCR_RANK         = 3;
		public const int TERM_SCR_RANK_HISTORY = 4;
		public const int TERM_SCR_MONEY        = 5;
		public const int TERM_SCR_POW          = 6;
		public const int TERM_SCR_KNOW         = 7;
		public const int TERM_SCR_EVENT        = 8;
		public const int TERM_SCR_ASSI         = 9;
		public const int TERM_SCR_ASSI_NUM     = 10;
		public const int TERM_SCR_COMIC_RANK   = 11;
		public const int TERM_SCR_CREATE_RATE  = 12;
		public const int TERM_SCR_DIALOG       = 13;
		public const int TERM_SCR_TALK         = 14;
		public const int TERM_SCR_SETTING      = 15;
		public const int TERM_SCR_STAGE        = 16;
		public const int TERM_SCR_THEME        = 17;
		public const int TERM_SCR_OBJECT       = 18;
		public const int TERM_SCR_STR_PARAM    = 19;
		public const int TERM_SCR_EX_OBJECT    = 20;
		public const int TERM_SCR_PLAYER_STATE = 21;
		public const int TERM_SCR_TROPHY       = 22;
		public const int TERM_SCR_COMPANY      = 23;
		public const int TERM_SCR_TIME         = 24;
		public const int TERM_SCR_SALE_WEEK    = 25;
		public const int TERM_SCR_SERIAL_COMIC_NUM = 26;
		public const int TERM_SCR_ROOM_SIZE    = 27;
		public const int TERM_SCR_HAVE_PROBLEM_NUM   = 28;
		public const int TERM_SCR_EXE_PROBLEM_NUM    = 29;
		public const int TERM_SCR_EXE_PLAN    = 30;

		//条件を満たしたときに実行するスクリプトのパラメータ名
		public const int MOVE_SCR_NONE       = 0;
		/// <summary>
		/// Action command codes, matched against slot 0 of each action entry in MoveAnalysis; a
		/// code without a branch does nothing.
		/// </summary>
		public const int MOVE_SCR_MONEY      = 1;
		public const int MOVE_SCR_POW        = 2;
		public const int MOVE_SCR_KNOW       = 3;
		public const int MOVE_SCR_RE_PLAN    = 4;
		public const int MOVE_SCR_PARAM      = 5;
		public const int MOVE_SCR_BREAK      = 6;
		public const int MOVE_SCR_FAN        = 7;
		public const int MOVE_SCR_TALK       = 8;
		public const int MOVE_SCR_EV_MSG     = 9;
		public const int MOVE_SCR_NEWS       = 10;
		public const int MOVE_SCR_SPEED      = 11;
		public const int MOVE_SCR_DIALOG     = 12;
		public const int MOVE_SCR_STR_PARAM  = 13;
		public const int MOVE_SCR_SALE_COMIC = 14;
		public const int MOVE_SCR_MOVIE      = 15;
		public const int MOVE_SCR_STOP_COMIC = 16;
		public const int MOVE_SCR_TROPHY     = 17;
		public const int MOVE_SCR_GET_OBJ    = 18;
		public const int MOVE_SCR_GET_EX_OBJ = 19;
		public const int MOVE_SCR_GET_FIND   = 20;
		public const int MOVE_SCR_WINNING    = 21;
		public const int MOVE_SCR_SALE_RATE  = 22;

		public const int EXE_RATE_TYPE_DEF    = 0;
		public const int EXE_RATE_TYPE_REVISE = 1;

		//比較方法名
		public const int COMPARA_OVER_UP   = 0;
		/// <summary>
		/// Comparison method codes passed as the sign argument of Comp, where the first argument is
		/// the script's threshold and the third is the live value.
		/// </summary>
		public const int COMPARA_OVER      = 1;
		public const int COMPARA_UNDER     = 2;
		public const int COMPARA_LESS      = 3;
		public const int COMPARA_EQUAL     = 4;
		public const int COMPARA_NOT_EQUAL = 5;

		//スクリプトのスロット名
		public const int SCR_COMMAND = 0;
		/// <summary>
		/// Slot indices within one script entry: slot 0 is the command code and the rest are its
		/// parameters.
		/// </summary>
		public const int SCR_PARAM_1 = 1;
		public const int SCR_PARAM_2 = 2;
		public const int SCR_PARAM_3 = 3;
		public const int SCR_PARAM_4 = 4;
		public const int SCR_PARAM_5 = 4;

		public int ID_;
		public string name_;
		public int attribute_;

		public int exeNum_;
		/// <summary>
		/// Sized by a count field in the text line, so it may be empty.
		/// </summary>
		public int[] exeRatio_;
		/// <summary>
		/// Always exactly two values, read in order from the text line.
		/// </summary>
		public int[] exeTime_;

		public Vector scrWindow_ = new Vector();

		/// <summary>
		/// Jagged script arrays: each inner array is one entry, and entries may differ in length
		/// because each one's length is read from the text.
		/// </summary>
		public int[][] termScr_;
		/// <summary>
		/// Alternative condition and action scripts, with the same layout as termScr_ and moveScr_.
		/// </summary>
		public int[][] evasionTermScr_;
		public int[][] moveScr_;
		public int[][] evasionMoveScr_;

		/// <summary>
		/// Replacement text appended to the names prefix before it is passed to windows; ';' in the
		/// source becomes ',' on load.
		/// </summary>
		public string repParam_;
		public string evasionRepParam_;

		public string moveRepParam_;
		public string evasionMoveRepParam_;

		/// <summary>
		/// The only value written by Save and read by the binary Load, so it is the sole per-event
		/// state that survives a save file.
		/// </summary>
		public byte dayRandCheck_ = 1;

		/// <summary>
		/// Labels indexed by the EXE_RATE_TYPE constants.
		/// </summary>
		public static string[]
		    exeRateStrList = {"基本", "補正"};

		/// <summary>
		/// Labels indexed by the COMPARA constants for display.
		/// </summary>
		public static string[]
		    comparaStrList = {"それ以上", "以上", "以下", "未満", "同じ"};

		public static string[] paramNameStr = { "画力", "演出", "展開力", "個性", "人気"};

		public void Save(DataOutputStream output) {
			// Load(DataInputStream) must read exactly what is written here and in the same order.
			MyConnection.WriteByte(output, dayRandCheck_);
		}

		public void Load(DataInputStream input) {
			// Mirrors Save; if another field is added to Save, it must be read here in the same
			// position.
			dayRandCheck_ = MyConnection.ReadByte(input);
		}

		public void Load(string txt){
			// Every GetStrStream call below reads the next field from this shared stream, so the
			// field order must match the text exactly.
			MyConnection.SetStrStream(txt, "|");

			name_       = MyConnection.GetStrStreamStr();
			attribute_  = MyConnection.GetStrStreamInt();
			exeNum_     = MyConnection.GetStrStreamInt();

			exeTime_    = new int[2];
			exeTime_[0] = MyConnection.GetStrStreamInt();
			exeTime_[1] = MyConnection.GetStrStreamInt();

			// The ratio count comes first, then that many values.
			exeRatio_   = new int[MyConnection.GetStrStreamInt()];
			for( int i = 0; i < exeRatio_.Length; i++ ){
				exeRatio_[i] = MyConnection.GetStrStreamInt();
			}

			// Each script block is encoded as an entry count, then for each entry its length
			// followed by its values; for example "2|3|1|0|5|2|14|7" yields the entries [1,0,5]
			// and [14,7].
			termScr_    = new int[MyConnection.GetStrStreamInt()][];
			for(int i = 0; i < termScr_.Length; i++){
				termScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for(int j = 0; j < termScr_[i].Length; j++){
					termScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}

			evasionTermScr_ = new int[MyConnection.GetStrStreamInt()][];
			for(int i = 0; i < evasionTermScr_.Length; i++){
				evasionTermScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for(int j = 0; j < evasionTermScr_[i].Length; j++){
					evasionTermScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}

			moveScr_ = new int[MyConnection.GetStrStreamInt()][];
			for(int i = 0; i < moveScr_.Length; i++){
				moveScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for(int j = 0; j < moveScr_[i].Length; j++){
					moveScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}

			evasionMoveScr_ = new int[MyConnection.GetStrStreamInt()][];
			for(int i = 0; i < evasionMoveScr_.Length; i++){
				evasionMoveScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for(int j = 0; j < evasionMoveScr_[i].Length; j++){
					evasionMoveScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}

			// The four replacement strings are the last fields and must come after all four script
			// blocks.
			repParam_         = MyConnection.GetStrStreamStr().Replace(';', ',');
			evasionRepParam_  = MyConnection.GetStrStreamStr().Replace(';', ',');
			moveRepParam_     = MyConnection.GetStrStreamStr().Replace(';', ',');
			evasionMoveRepParam_ = MyConnection.GetStrStreamStr().Replace(';', ',');
		}

		public static bool TermAnalysis(Vector stock, int[][] scr,
		                                string repParam, Comic com, Publisher pub)
		{
			AppData app = AppData.GetInstance();
			bririlin.unity.ui.Canvas canvas = bririlin.unity.ui.Canvas.GetInstance();
			// Starts true, so an empty script passes. Because any false result returns at once,
			// term is still true whenever an entry leaves it unchanged.
			bool term = true;

			// Prefixes four tab-separated fields (player full name, family name, comic name,
			// publisher name) to the event's own replacement text, so the windows created here get
			// all of them.
			repParam = app.player.GetFullName() + "\t" + app.player.GetFamilyName(true) + "\t" + com.name_ + "\t" + pub.name + "\t" + repParam;

			for(int i = 0; i < scr.Length; i++){
				int[] t = scr[i];
				if(t[0] == TERM_SCR_NONE){
					// A command code of 0 makes the whole condition fail at once.
					return false;
				}else if(t[0] == TERM_SCR_SERIAL_NUM){
					// Comparison entries use t[1] as the threshold and t[2] as the method; for
					// example t = [1, 10, COMPARA_OVER] passes when serialNum_ is at least 10.
					term = Comp(t[1], t[2], com.serialNum_);
				}else if(t[0] == TERM_SCR_SALE_NUM){
					term = Comp(t[1], t[2], com.comicSaleAllNum_);
				}else if(t[0] == TERM_SCR_RANK){
					bool c = false;
					// Swaps the method codes 0↔3 and 1↔2 and leaves 4 and 5 (equal, not equal)
					// unchanged. For example, t[1]=3 with COMPARA_OVER becomes COMPARA_UNDER,
					// which passes when a history rank is at most 3.
					int id = t[2];
					if(t[2] == 0){
						id = 3;
					}else if(t[2] == 1){
						id = 2;
					}else if(t[2] == 2){
						id = 1;
					}else if(t[2] == 3){
						id = 0;
					}
					// Passes when at least one rank history entry satisfies the comparison; once c
					// is true, the later entries are skipped.
					for(int j = 0; j < com.rankHistory.Size(); j++){
						if(!c){
							if(id != 4 && id != 5){
								if(Comp(t[1], id, ((int[])com.rankHistory.ElementAt(j))[0])){
									c = true;
								}
							}else{
								c = Comp(t[1], t[2], ((int[])com.rankHistory.ElementAt(j))[0]);
							}
						}
					}
					term = c;
				}else if(t[0] == TERM_SCR_RANK_HISTORY){
					int num = 0;

					// Uses the same method swap as TERM_SCR_RANK, but counts the matching history
					// entries; the count is then compared with threshold t[3] using method t[4].
					int rank = t[2];

					if( t[2] == 0 ){
						rank = 3;
					}else if( t[2] == 1 ){
						rank = 2;
					}else if( t[2] == 2 ){
						rank = 1;
					}else if( t[2] == 3 ){
						rank = 0;
					}

					for(int j = 0; j < com.rankHistory.Size(); j++){
						if(Comp(t[1], rank, ((int[])com.rankHistory.ElementAt(j))[0])){
							num++;
						}
					}

					term = Comp(t[3], t[4], num);
				}else if(t[0] == TERM_SCR_MONEY){
					term = Comp(t[1], t[2], app.player.haveMoney);
				}else if(t[0] == TERM_SCR_POW){
					// Physical points are stored scaled by 10, so the threshold is compared
					// against the value divided by 10 (for example, 75 stored points compare as
					// 7).
					term = Comp(t[1], t[2], app.player.physicalPoint_/10);
				}else if(t[0] == TERM_SCR_KNOW){
					term = Comp(t[1], t[2], app.player.stateList[Player.STATE_KNOW]);
				}else if(t[0] == TERM_SCR_EVENT){
					// Passes when this comic's count is nonzero for the event found at
					// app.seEvent_[t[1]], which is indexed by that event's ID_ rather than by
					// t[1].
					term = com.serialEventCount_[app.seEvent_[t[1]].ID_] != 0;
				}else if(t[0] == TERM_SCR_ASSI){
					term = false;
					// Passes if any human with def type 1 has the assistant ID given in t[1]; the
					// loop does not stop at the first match.
					for(int i2 = 0; i2 < app.human_.Size(); i2++){
						Human h = (Human)app.human_.ElementAt(i2);
						if(h.GetDefType() == 1
						   && h.assistantID_ == t[1])
						{
							term = true;
						}
					}
				}else if(t[0] == TERM_SCR_ASSI_NUM){
					int nu = 0;
					for(int i2 = 0; i2 < app.human_.Size(); i2++){
						Human h = (Human)app.human_.ElementAt(i2);
						if(h.GetDefType() == 1){
							nu++;
						}
					}
					term = Comp(t[1], t[2], nu);
				}else if(t[0] == TERM_SCR_COMIC_RANK){
					term = Comp(t[1], t[2], app.player.comicRank_);
				}else if(t[0] == TERM_SCR_CREATE_RATE){
					// Progress as an integer percentage, truncated; for example, 30 of 120 periods
					// gives 25.
					int rate = com.createNowPeriod_*100/com.createEndPeriod_;
					term = Comp(t[1], t[2], rate);
				}else if(t[0] == TERM_SCR_DIALOG){
					int type;
					// Dialog types 0, 1 and 2 pass through unchanged; any other stored value
					// becomes -1.
					if(app.dialogType_[t[1]] == 0){
						type = 0;
					}else if(app.dialogType_[t[1]] == 1){
						type = 1;
					}else if(app.dialogType_[t[1]] == 2){
						type = 2;
					}else{
						type = -1;
					}

					// This entry only queues a window and does not set term, so it never fails the
					// condition.
					stock.AddElement(EventWindow.CreateDialogWindow(-1, app.dialogStr_[t[1]],
					                                                repParam, type, app.dialogPay_[t[1]], t[1]));
				}else if(t[0] == TERM_SCR_TALK){
					TalkData data = app.talkList_[t[1]];
					string name = data.charName;
					int headID = data.headID;
					int bodyID = data.bodyID;

					// The talk's character name is checked for the player first and the publisher
					// second, so if both checks matched, the publisher's name and images would
					// win.
					if(AppData.isTalkPlayer(data.charName)){
						name   = app.player.GetFullName();
						headID = app.player.headID_;
						bodyID = app.player.bodyID_;
					}

					if(AppData.isTalkCharge(data.charName)){
						name   = pub.GetName();
						headID = pub.headID_;
						bodyID = pub.bodyID_;
					}

					if(data.charName.Equals("アシスタント") ||
					   data.charName.Equals(KairoText.LT("Assistant"))){
						// The assistant ID -99 selects a random current assistant; any other ID
						// indexes app.assiData_ directly.
						if(data.assiID_ == -99){
							int numAss = 0;
							for(int i2 = 0; i2 < app.human_.Size(); i2++){
								Human h = (Human)app.human_.ElementAt(i2);
								if(h.GetDefType() == 1){
									numAss++;
								}
							}

							if(0 < numAss){
								int p;
								Human h;

								// Keeps drawing random indexes over all humans until one has def
								// type 1. numAss > 0 guarantees such a human exists, and numAss is
								// then reused to hold its assistant ID.
								while(true){
									p = CanvasEx.GetRandInt(canvas, app.human_.Size());
									h = (Human)app.human_.ElementAt(p);
									if(h.GetDefType() == 1){
										numAss = h.assistantID_;
										break;
									}
								}

								AssistantData assiData = app.assiData_[numAss];

								name   = assiData.name;
								headID = assiData.headID;
								bodyID = assiData.bodyID;
							}else{
								if(AppData.DEBUG_INFO){
									CanvasEx.ShowDialog("", KairoText.LT("アシスタントランダム会話\nアシスタントが0人です"));
								}

								// With no assistants, the whole condition fails, and the debug
								// dialog appears only when DEBUG_INFO is set.
								return false;
							}
						}else{
							AssistantData assiData = app.assiData_[data.assiID_];

							name   = assiData.name;
							headID = assiData.headID;
							bodyID = assiData.bodyID;
						}
					}

					stock.AddElement(EventWindow.CreateTalkWindow(-1, headID, bodyID,
					                                              name, data.talkList, repParam));
				}else if(t[0] == TERM_SCR_SETTING){
					// setting_ slot 0 is checked here, slot 2 by TERM_SCR_STAGE and slot 1 by
					// TERM_SCR_THEME.
					term = (com.setting_[0] == t[1]);
				}else if(t[0] == TERM_SCR_STAGE){
					term = (com.setting_[2] == t[1]);
				}else if(t[0] == TERM_SCR_THEME){
					term = (com.setting_[1] == t[1]);
				}else if(t[0] == TERM_SCR_OBJECT){
					// Passes if any room object has def type 2 and the object type given in t[1];
					// TERM_SCR_EX_OBJECT below checks def type 4 the same way.
					bool flag = false;
					Vector obj = app.GetRoomAllObj();
					for( int i2 = 0; i2 < obj.Size(); i2++ ){
						if(!flag){
							RoomObject o = (RoomObject)obj.ElementAt(i2);
							if(o.defType == 2 && o.objType_ == t[1]){
								flag = true;
							}
						}
					}

					term = flag;
				}else if(t[0] == TERM_SCR_EX_OBJECT){
					bool flag = false;
					Vector obj = app.GetRoomAllObj();
					for( int i2 = 0; i2 < obj.Size(); i2++ ){
						if(!flag){
							RoomObject o = (RoomObject)obj.ElementAt(i2);
							if(o.defType == 4 && o.objType_ == t[1]){
								flag = true;
							}
						}
					}

					term = flag;
				}else if(t[0] == TERM_SCR_PLAYER_STATE){
					// actionState is read at t[1] + 1, so script index 0 refers to array slot 1.
					term = (app.player.actionState[t[1] + 1] == t[2]);
				}else if(t[0] == TERM_SCR_TROPHY){
					// Trophy indexes 0 to 2 check the publisher's own flags; higher indexes map to
					// openTrophy_ from slot 21 upward (for example, t[1]=5 reads slot 23). The
					// flag must equal t[2].
					if(t[1] == 0 || t[1] == 1 || t[1] == 2){
						term = (pub.getTrophyFlag_[t[1]] == t[2]);
					}else{
						term = (app.player.openTrophy_[21 + (t[1] - 3)] == t[2]);
					}
				}else if(t[0] == TERM_SCR_COMPANY){
					term = (t[1] == pub.ID);
				}else if(t[0] == TERM_SCR_TIME){
					// t[1] selects year, month or date; any other value compares the threshold
					// t[2] against 0 using method t[3].
					int time = 0;
					if(t[1] == 0){
						time = app.player.stateList[Player.STATE_YEAR];
					}else if(t[1] == 1){
						time = app.player.stateList[Player.STATE_MONTH];
					}else if(t[1] == 2){
						time = app.player.stateList[Player.STATE_DATE];
					}
					term = Comp(t[2], t[3], time);
				}else if(t[0] == TERM_SCR_SALE_WEEK){
					term = app.player.stateList[Player.STATE_WEEK] == pub.releaseDate_[0];
				}else if(t[0] == TERM_SCR_SERIAL_COMIC_NUM){
					int num = 0;
					for( int i2 = 0; i2 < app.comicList_.Size(); i2++ ){
						Comic co = (Comic)app.comicList_.ElementAt(i2);
						// Counts comics in comic state 12 or 13 across the whole comic list, not
						// just this comic.
						if(co.comicState_ == 12 ||
						   co.comicState_ == 13){
							num++;
						}
					}

					term = Comp(t[1], t[2], num);
				}else if(t[0] == TERM_SCR_ROOM_SIZE){
					term = Comp(t[1], t[2], app.player.stateList[Player.STATE_ROOM_LV]);
				}else if(t[0] == TERM_SCR_HAVE_PROBLEM_NUM){
					// t[1] selects the problem row; column 0 is compared here and column 1 by
					// TERM_SCR_EXE_PROBLEM_NUM, with threshold t[2] and method t[3].
					term = Comp(t[2], t[3], app.player.problemList[t[1]][0]);
				}else if(t[0] == TERM_SCR_EXE_PROBLEM_NUM){
					term = Comp(t[2], t[3], app.player.problemList[t[1]][1]);
				}else if(t[0] == TERM_SCR_EXE_PLAN){
					term = Comp(t[2], t[3], app.player.serialPlanHistory_[t[1]]);
				}

				if(!term){
					return false;
				}
			}

			return true;
		}

		public static void MoveAnalysis(Vector stock, int[][] scr,
		                                string repParam, Comic com, Publisher pub, bool evasion)
		{
			AppData app = AppData.GetInstance();
			bririlin.unity.ui.Canvas canvas = bririlin.unity.ui.Canvas.GetInstance();

			// Builds the same four-field prefix as TermAnalysis before any window is created.
			repParam = app.player.GetFullName() + "\t" + app.player.GetFamilyName(true) + "\t" + com.name_ + "\t" + pub.name + "\t" + repParam;

			// Collects the IDs found during the walk, from trophy effects and MOVE_SCR_GET_FIND,
			// so they appear together in one window after the loop.
			Vector find = new Vector();

			bool openWinning = false; // 「当選作品ストック」が開ける条件を満たしているかどうか
			int addExp = 0;
			for(int i = 0; i < scr.Length; i++){
				int[] t = scr[i];
				// A command code of 0 returns immediately and also skips the find, ranking and
				// experience steps after the loop.
				if(t[0] == MOVE_SCR_NONE){
					return;
				}else if(t[0] == MOVE_SCR_MONEY){
					// Money is added to a pending total rather than to haveMoney directly.
					app.eventAfterAddMoney_ += t[1];
				}else if(t[0] == MOVE_SCR_POW){
					app.player.physicalPoint_ += t[1]*10;

					// Clamps to the range 0 to skillState[0]*10; for example, with
					// skillState[0]=8, 70 stored points plus t[1]=2 gives 90, which is capped to
					// 80.
					if(app.player.skillState[0]*10 < app.player.physicalPoint_){
						app.player.physicalPoint_ = app.player.skillState[0]*10;
					}else if(app.player.physicalPoint_ < 0){
						app.player.physicalPoint_ = 0;
					}
				}else if(t[0] == MOVE_SCR_KNOW){
					app.AddKnowPoint(t[1]);
				}else if(t[0] == MOVE_SCR_RE_PLAN){
					app.player.requestPlanList_.AddElement(new int[]{t[1]});
				}else if(t[0] == MOVE_SCR_PARAM){
					// Raises one parameter by t[2] percent, truncated; for example, 55 with
					// t[2]=10 gains 5 and becomes 60.
					int up = com.param_[t[1]]*t[2]/100;
					com.param_[t[1]] += up;
				}else if(t[0] == MOVE_SCR_BREAK){
					// Cuts every parameter and the creation progress by t[1] percent. It then
					// recomputes coledRate_ and sets createStep_ from the 25/50/75 thresholds; for
					// example, 80 of 100 periods with t[1]=25 becomes 60, rate 60, step 2.
					for(int j = 0; j < com.param_.Length; j++){
						int cut = com.param_[j]*t[1]/100;
						com.param_[j] -= cut;
					}

					int up = com.createNowPeriod_*t[1]/100;
					com.createNowPeriod_ -= up;

					up = com.createNowPeriod_*100/com.createEndPeriod_;
					com.coledRate_ = up;

					app.player.createStep_ = 0;
					if( 25 <= up ) app.player.createStep_ = 1;
					if( 50 <= up ) app.player.createStep_ = 2;
					if( 75 <= up ) app.player.createStep_ = 3;
				}else if(t[0] == MOVE_SCR_FAN){
					ComicData theme = app.comTheme_[com.setting_[1]];
					ComicData stage = app.comStage_[com.setting_[2]];

					int[] up = new int[pub.fanLayer_.Length + 1];
					int all = 0;

					for( int j = 0; j < pub.fanLayer_.Length; j++ ){
						int nextLayerID = pub.fanLayer_[j][0];
						// A fan layer matching the theme's or stage's good fan gains 50 points
						// each, and a bad fan match costs 20 each, so point ranges from -40 to 100
						// before doubling.
						int point = 0;

						if( theme.goodFan_ == nextLayerID ) point += 50;
						if( theme.badFan_ == nextLayerID )  point -= 20;
						if( stage.goodFan_ == nextLayerID ) point += 50;
						if( stage.badFan_ == nextLayerID )  point -= 20;

						// 相性100の補正を200に変える
						if( point == 100 ) point = 200;

						if(AppData.DEBUG_INFO){
							bririlin.unity.util.Log.Info(j + ":" + (point + t[1]) + "%", null);
						}

						// Scales the base gain t[1] by the affinity; for example, t[1]=100 gives
						// 300 for a doubled layer, 100 for a neutral one and 60 for a doubly bad
						// one.
						int result = t[1]*(100 + point)/100;

						up[j + 1] = result;
						all += result;
					}

					// Slot 0 holds the total divided by 100. When truncation gives 0 or less, it
					// is forced to 1 or -1 by the sign of t[1]; for example, two neutral layers
					// with t[1]=10 give 20/100 = 0, which becomes 1.
					up[0] = all/100;
					if(up[0] <= 0){
						if(0 < t[1]){
							up[0] = 1;
						}else{
							up[0] = -1;
						}
					}

					app.subEvent.AddElement(EventWindow.CreateFunList(-1, pub, up));
				}else if(t[0] == MOVE_SCR_TALK){
					TalkData data = app.talkList_[t[1]];
					string name = data.charName;
					int headID = data.headID;
					int bodyID = data.bodyID;

					if(AppData.isTalkPlayer(data.charName)){
						name   = app.player.GetFullName();
						headID = app.player.headID_;
						bodyID = app.player.bodyID_;
					}

					if(AppData.isTalkCharge(data.charName)){
						name   = pub.GetName();
						headID = pub.headID_;
						bodyID = pub.bodyID_;
					}

					if(data.charName.Equals("アシスタント") ||
					   data.charName.Equals(KairoText.LT("Assistant"))){
						if(data.assiID_ == -99){
							int numAss = 0;
							for(int i2 = 0; i2 < app.human_.Size(); i2++){
								Human h = (Human)app.human_.ElementAt(i2);
								if(h.GetDefType() == 1){
									numAss++;
								}
							}

							if(0 < numAss){
								int p;
								Human h;

								while(true){
									p = CanvasEx.GetRandInt(canvas, app.human_.Size());
									h = (Human)app.human_.ElementAt(p);
									if(h.GetDefType() == 1){
										numAss = h.assistantID_;
										break;
									}
								}

								AssistantData assiData = app.assiData_[numAss];

								name   = assiData.name;
								headID = assiData.headID;
								bodyID = assiData.bodyID;
							}else{
								if(AppData.DEBUG_INFO){
									CanvasEx.ShowDialog("", KairoText.LT("アシスタントランダム会話\nアシスタントが0人です"));
								}

								// With no assistants, the method returns here, so actions later in
								// the script and the summary steps after the loop do not run.
								return;
							}
						}else{
							AssistantData assiData = app.assiData_[data.assiID_];

							name   = assiData.name;
							headID = assiData.headID;
							bodyID = assiData.bodyID;
						}
					}

					stock.AddElement(EventWindow.CreateTalkWindow(-1, headID, bodyID,
					                                              name, data.talkList, repParam));
				}else if(t[0] == MOVE_SCR_EV_MSG){
					// Talk, event message, news, dialog and winning windows go into the caller's
					// stock; fan, big event, trophy and summary windows go into app.subEvent.
					stock.AddElement(EventWindow.CreateEventWindow(-1, t[1], repParam, pub));
				}else if(t[0] == MOVE_SCR_NEWS){
					stock.AddElement(EventWindow.CreateNewsWindow(-1, app.newsAttribute_[t[1]],
					                                              app.newsHeadLine_[t[1]],
					                                              app.newsTxt_[t[1]], repParam));
				}else if(t[0] == MOVE_SCR_SPEED){
					// Stores both parameters as the creation speed boost, replacing any earlier
					// boost.
					app.player.createSpeedBoost_[0] = t[1];
					app.player.createSpeedBoost_[1] = t[2];
				}else if(t[0] == MOVE_SCR_DIALOG){
					int type;
					if(app.dialogType_[t[1]] == 0){
						type = 0;
					}else if(app.dialogType_[t[1]] == 1){
						type = 1;
					}else if(app.dialogType_[t[1]] == 2){
						type = 2;
					}else{
						type = -1;
					}

					stock.AddElement(EventWindow.CreateDialogWindow(-1, app.dialogStr_[t[1]],
					                                                repParam, type, app.dialogPay_[t[1]], t[1]));
				}else if(t[0] == MOVE_SCR_SALE_COMIC){
					app.subEvent.AddElement(EventWindow.CreateBigEvent(-1, 0, com, pub));
				}else if(t[0] == MOVE_SCR_MOVIE){
					app.subEvent.AddElement(EventWindow.CreateBigEvent(-1, 1, com, pub));
				}else if(t[0] == MOVE_SCR_STOP_COMIC){
					com.serialState_ = 1;
				}else if(t[0] == MOVE_SCR_TROPHY){
					// 表示する画像を用意する
					int newTrophyID = int.MinValue;
					// Trophy indexes 0 to 2 are per publisher, at openTrophy_ slot pub.ID*3 + t[1]
					// (for example, pub.ID 2 with t[1]=1 gives slot 7), and they also clear the
					// publisher's flag. Higher indexes use slot 21 + (t[1] - 3).
					if(t[1] == 0 || t[1] == 1 || t[1] == 2){
						pub.getTrophyFlag_[t[1]] = 0;

						app.player.openTrophy_[pub.ID*3 + t[1]] = 0;
						newTrophyID = pub.ID*3 + t[1];

						if(t[1] == 1){
							openWinning = true;
						}
					}else{
						app.player.openTrophy_[21 + (t[1] - 3)] = 0;
						newTrophyID = 21 + (t[1] - 3);
					}

					// Records the current in-game date and the publisher on the trophy entry
					// before its window is queued.
					app.trophyList_[newTrophyID].getYear_    = app.player.stateList[Player.STATE_YEAR];
					app.trophyList_[newTrophyID].getMonth_   = app.player.stateList[Player.STATE_MONTH];
					app.trophyList_[newTrophyID].getDate_    = app.player.stateList[Player.STATE_DATE];
					app.trophyList_[newTrophyID].getCompany_ = pub.ID;

					app.subEvent.AddElement(EventWindow.CreateTrophy(-1, newTrophyID));

					// トロフィーの効果
					find.AddElement(new int[]{app.trophyList_[newTrophyID].effectScr_});

					// get exp id
					if(t[1] == 1)
					{
						// Assigns rather than adds, so when several trophy entries run, the last
						// one of index 1 or 2 decides the experience awarded.
						addExp = 15;
					}
					else if(t[1] == 2)
					{
						addExp = 30;
					}
				}else if(t[0] == MOVE_SCR_GET_OBJ || t[0] == MOVE_SCR_GET_EX_OBJ){
					// Def type 2 is used for normal objects and 4 for extra objects, matching the
					// TERM_SCR_OBJECT and TERM_SCR_EX_OBJECT checks.
					int objType = -1;
					if(t[0] == MOVE_SCR_GET_OBJ){
						objType = 2;
					}
					if(t[0] == MOVE_SCR_GET_EX_OBJ){
						objType = 4;
					}

					// 表示するオブジェクトを用意する
					app.GetEventRoomObj(objType, t[1], 2);
				}else if(t[0] == MOVE_SCR_GET_FIND){
					find.AddElement(new int[]{t[1]});
				}else if(t[0] == MOVE_SCR_WINNING){
					stock.AddElement(EventWindow.CreateWinning(-1, evasion, com, pub, false));
				}else if(t[0] == MOVE_SCR_SALE_RATE){
					if(AppData.DEBUG_INFO){
						bririlin.unity.util.Log.Info("sale add=" + t[1], null);
					}
					com.comicSaleRate_ += t[1];
				}
			}

			// Shows every find collected in the loop in a single window.
			if(0 < find.Size()){
				app.subEvent.AddElement(EventWindow.CreateNewFind(-1, find));
			}

			if(openWinning){
				Vector nextFlag = new Vector();

				// Gathers list entries from each rank entry whose mode matches the player's road
				// and whose rank_ does not exceed the player's comic rank; a window is added only
				// if anything was gathered.
				for(int i = 0; i < app.rankData_.Length; i++){
					if(app.rankData_[i].mode_ == app.player.myRoad_ &&
					   app.rankData_[i].rank_ <= app.player.comicRank_){
						app.rankData_[i].GetList(nextFlag, 2);
					}
				}

				if(0 < nextFlag.Size()){
					app.subEvent.AddElement(EventWindow.CreateGetState(-1, 0, nextFlag));
				}
			}

			// Queues the experience window and adds the same amount to the player's experience
			// stock.
			if(0 < addExp){
				app.subEvent.AddElement(EventWindow.CreateGetExp(-1, addExp, ""));
				app.player.stateList[Player.STATE_EXP_STOCK] += addExp;
			}
		}

		/// <summary>
		/// Returns whether num2 relates to the threshold num1 as the sign says (above, at least, at
		/// most, below, equal or not equal); for example, Comp(10, COMPARA_OVER, 10) is true but
		/// Comp(10, COMPARA_OVER_UP, 10) is false.
		/// </summary>
		public static bool Comp(long num1, int sign, long num2){
			if(sign == COMPARA_OVER_UP)        return num1 <  num2;
			if(sign == COMPARA_OVER) return num1 <= num2;
			if(sign == COMPARA_UNDER) return num1 >= num2;
			if(sign == COMPARA_LESS)        return num1 >  num2;
			if(sign == COMPARA_EQUAL)     return num1 == num2;
			if(sign == COMPARA_NOT_EQUAL) return num1 != num2;

			// Any unrecognised sign makes the comparison fail.
			return false;
		}

	}
}
