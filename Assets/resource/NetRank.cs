/*
 * Builds the ranking server's request URLs from the application's source URL and runs two
 * network-driven screens on worker threads. RegistSample registers the client on start-up,
 * optionally refreshes high scores from the server, and then pages through advertisement images
 * and texts parsed from the reply. RankSample lets the player pick a mode, send a score, and
 * browse ranking pages. Each screen follows the same pattern: a JThread runs Run for the blocking
 * request, while the per-frame Update and Draw read the fields it writes. AppData holds the shared
 * high-score and setting state that both screens read and save.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;
using surface;
using objects;
using main;
using system;
using BririlinText = system.KairoText;
using mySystem.ui;
using mySystem.resource;
using mySystem.io;
using java.lang;

namespace resource
{
	public class NetRank {
		
        public const int PID = 20;
        private static Font font_;
        private static int gy_;
        public static string URL;
        public static string HOST;
        public static string URL_CGI;
        /// <summary>
        /// Each entry already carries its query string with pid and ver, so every parameter the URL
        /// builders append must begin with '&amp;'. The CGI_ constants index this array.
        /// </summary>
        public static string[] CGI = new string[] {
			"regist.php?uid=NULLGWDOCOMO&pid=" + PID + "&ver=" + 112,
			"ranking.php?uid=NULLGWDOCOMO&pid=" + PID + "&ver=" + 112,
			"regist_score.php?uid=NULLGWDOCOMO&pid=" + PID + "&ver=" + 112,
			"get_score.php?uid=NULLGWDOCOMO&pid=" + PID + "&ver=" + 112
		};
        public const int CGI_REGIST = 0;
        public const int CGI_RANKING = 1;
		public const int CGI_REGIST_SCORE = 2;
		public const int CGI_GET_SCORE = 3;
		
        /// <summary>
        /// Chooses the Japanese or the English site path once, in the static initializer, from the
        /// current language.
        /// </summary>
        public static string siteURL = bririlin.unity.util.Language.Japanese() 
            ? "http://portal.example/android/?pid=" + PID + "&from=on50" 
            : "http://portal.example/android/en/?pid=" + PID + "&from=on50"; 
        
		/// <summary>
		/// Must run before any URL builder or Draw call, because they read URL_CGI and font_. URL
		/// keeps the source URL up to and including its last slash.
		/// </summary>
		public static void Init() {
			font_ = new Font();
			gy_ = 0;
			URL = IApplication.GetCurrentApp().GetSourceURL();
			URL = StringEx.SubstringJ(URL, 0, URL.LastIndexOf('/') + 1);
			HOST = StringEx.SubstringJ(URL, 0, URL.IndexOf("/", 7)) + "/";

			// The CGI directory sits two levels above the application's own directory, reached
			// through relative "../" segments.
			URL_CGI = URL + "../../cgi/";
		}

		// ------------------------------------------------------------------------------
		private static string GetCgiUrl(int cgiId) {
			return URL_CGI + CGI[cgiId];
		}

		// ------------------------------------------------------------------------------
		public static byte[] CgiRegist(string cm, string r) {
			// The registration request passes true as the third argument to Connect, as
			// RankSample.Run does. The score fetch and the ranking fetch pass false.
			return MyConnection.Connect(CgiRegistURL(cm, r), null, true);
		}
		
		public static string CgiRegistURL(string cm, string r) {
			cm = MakeQuery("&cm=", cm);
			r = MakeQuery("&r=", r);
			
			return GetCgiUrl(CGI_REGIST) + cm + r;
		}

		// ------------------------------------------------------------------------------
		public static byte[] CgiGetScore(string m) {
			return MyConnection.Connect(CgiGetScoreURL(m), null, false);
		}
		public static string CgiGetScoreURL(string m) {
			m = MakeQuery("&m=", m);

			return GetCgiUrl(CGI_GET_SCORE) + m;
		}
		
		// ------------------------------------------------------------------------------
		public static string CgiRegistScoreURL(string m, string s, string r) {
			m = MakeQuery("&m=", m);
			s = MakeQuery("&s=", s);
			r = MakeQuery("&r=", r);
			
			return GetCgiUrl(CGI_REGIST_SCORE) + m + s + r;
		}
		
		// ------------------------------------------------------------------------------
		public static byte[] CgiRanking(string m, string r, string p) {
			string url = CgiRankingURL(m, r, p);
			return MyConnection.Connect(url, null, false);
		}

		public static string CgiRankingURL(string m, string r, string p) {
			m = MakeQuery("&m=", m);
			r = MakeQuery("&r=", r);
			p = MakeQuery("&p=", p);
			return GetCgiUrl(CGI_RANKING) + m + r + p;
		}

		// ------------------------------------------------------------------------------
		public static string MakeQuery(string query, string param) {
			// A null parameter drops the whole "&name=" pair from the URL. An empty string still
			// appends the name with an empty value.
			if (param == null) return string.Empty;
			return query + param;
		}
			
		// ------------------------------------------------------------------------------
		public static int GetCmId() {
			AppData ad = AppData.GetInstance();
			// The ad ID is stored in setting slot 5. It is sent with every registration and
			// replaced by the ID that the server returns.
			return ad.systemSettingInfo_[5];
		}
		
		public static void SetCmId(int id) {
			AppData ad = AppData.GetInstance();
			// Saves only when the value changes, which avoids a settings write on every
			// registration that returns the same ID.
			if (ad.systemSettingInfo_[5] != id) {
				ad.systemSettingInfo_[5] = id;
				ad.SaveSettingData();
			}
		}

		// ------------------------------------------------------------------------------
		public static void UpdateScoreFromNetwork() {
			// Asks for modes 0, 1 and 2 in one request. The reply's second line holds one
			// comma-separated score per mode, in the same order.
			byte[] getScore = CgiGetScore("0,1,2");
			
			// A reply with fewer than two lines throws here. In RegistSample.Run that exception is
			// caught and becomes the error state.
			string[] list = CanvasEx.Split(CanvasEx.Split(JString.New(getScore), "\n")[1], ",");
			
			AppData ad = AppData.GetInstance();
			for (int i = 0; i < list.Length; i++) {
				// An empty or zero score clears the local, net and displayed values for that mode
				// and leaves its name alone. A nonzero score sets all three and marks the name
				// with the previous-score label. For example, "0,500," zeroes mode 0, sets mode 1
				// to 500 and zeroes mode 2.
				if (StringEx.Length(list[i]) == 0 || JLong.ParseLong(list[i]) == 0) {
					ad.SetLocalHighscore(i, 0);
					ad.SetNetHighscore(i, 0);
					ad.SetLookHighscore(i, 0);
				}
				else {
					long l = JLong.ParseLong(list[i]);
					ad.SetLocalHighscore(i, l);
					ad.SetNetHighscore(i, l);
					ad.SetLookHighscore(i, l);
					ad.SetHighscoreName(i, BririlinText.LT("[以前のスコア]"));
				}
			}
			// Saves once after all modes are written, not once per mode.
			ad.SaveSettingData();
		}


		// ------------------------------------------------------------------------------
		public class RegistSample : JRunnable {
			/// <summary>
			/// WAIT is not read anywhere in this class.
			/// </summary>
			private const int WAIT = 4;
			
			int frame_;
			int appvar_;
			
			public const int STATE_REGIST = 0;
			public const int STATE_CM = 1;
			public const int STATE_ERROR = 2;
			public const int STATE_FINISH = 3;
			public const int STATE_VERSIONUP = 4;
			
			byte[] regist_;
			string error_;
			JThread th_;
			
			// cm
			Image resCM_;
			/// <summary>
			/// Holds one decoded image per ad, in reply order. cmUrl_ holds the matching URLs,
			/// which are not read anywhere here.
			/// </summary>
			byte[][] cmImageData_;
			string[] cmUrl_;
			/// <summary>
			/// Maps each text page to its ad index, so several pages can share one image. Both page
			/// arrays hold 64 slots, and cmPageMax_ counts the slots in use.
			/// </summary>
			int[] cmPageTable_;
			string[][] cmTextLines_;
			int cmPage_;
			int cmPageMax_;
			Image cmImage_;
			int cmSelect_;
			int cmFrameLeft_, cmFrameRight_;
			
			int state_;
			
			public int GetState() {
				return state_;
			}
			
			/// <summary>
			/// Resets the result fields before the worker starts, so a previous run's response or
			/// error cannot be taken for this one.
			/// </summary>
			public void Start() {
				state_ = STATE_REGIST;
				error_ = null;
				regist_ = null;
				
				th_ = new JThread(this);
				th_.Start();				
			}
			
			public bool Update() {
				// Cycles 0 to 15 and wraps.
				frame_ = (frame_ + 1) % 16;
				
				Canvas cv = Canvas.GetInstance();
				AppData ad = AppData.GetInstance();
				
				switch (state_) {
				case STATE_ERROR:
					{
						// The dialog is rebuilt and shown on every frame while in the error state.
						Dialog d = new Dialog(1, BririlinText.LT("ｴﾗｰ"));
						d.SetText(error_);
						d.Show();
						
						// Any error code other than -1 ends the application. With -1, the dialog
						// stays on screen and Update keeps returning false.
						if (MyConnection.errorCode_ != -1) {
							IApplication.GetCurrentApp().Terminate();
						}
					}
					break;
				case STATE_VERSIONUP:
				break;
				case STATE_FINISH:
					if (regist_ != null) {
						// Setting slot 6 is set to 8 when a reply arrives. A version-up reply
						// resets it to 0.
						ad.systemSettingInfo_[6] = 8;
						ad.SaveSettingData();
						
						// Reply layout by line: [1] is the server's version, [2] is the new ad ID,
						// and each ad then takes two lines. The first is a comma list of the URL
						// followed by page texts, and the second is the base64 image.
						string[] data = CanvasEx.Split(JString.New(regist_), "\n");
						
						// A server version above the built-in 112 moves to STATE_VERSIONUP. That
						// state does nothing on later frames, so Update never returns true from
						// it.
						if (JInteger.ParseInt(data[1]) > 112) {
							ad.systemSettingInfo_[6] = 0;
							ad.SaveSettingData();
                            
							CanvasEx.ShowDialog(1, BririlinText.LT("通信結果"), BririlinText.LT("バージョンアップを行います"));
							state_ = STATE_VERSIONUP;
							break;
						}
						
						// With two lines or fewer there are no ads, so the screen ends at once.
						if (data.Length <= 2) {
							Finish();
							return true;
						}
						
						SetCmId(JInteger.ParseInt(data[2]));
						
						cmImageData_ = new byte[(data.Length - 3) / 2][];
						cmUrl_ = new string[cmImageData_.Length];
						
						cmTextLines_ = new string[64][];
						cmPageTable_ = new int[64];
						cmPageMax_ = 0;
						for (int i = 0; i < cmImageData_.Length; i++) {
							cmImageData_[i] = Base64.Decode(data[3 + i * 2 + 1]);
							
							string[] exData = CanvasEx.Split(data[3 + i * 2], ",");
							cmUrl_[i] = exData[0];
							for (int j = 1; j < exData.Length; j++) {
								// Each comma field after the URL becomes one page, and its '|'
								// separators split the page into display lines. "u,a|b,c" gives
								// two pages of ad 0, with lines {a,b} and {c}.
								cmTextLines_[cmPageMax_] = CanvasEx.Split(exData[j], "|");
								cmPageTable_[cmPageMax_] = i;

								cmPageMax_++;
							}
						}
						
						// Clearing regist_ stops the reply from being parsed again.
						regist_ = null;
						
						cmPage_ = 0;
						if (cmImage_ != null) cmImage_.Dispose();
						// Disposes the previous image before loading page 0's image, so only one
						// ad image is held at a time.
						cmImage_ = ImageManager.LoadImage(cmImageData_[cmPageTable_[cmPage_]]);
						state_ = STATE_CM;
					}
					break;
				case STATE_CM:
					int lastPage = cmPage_;
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_LEFT)) {
						// Adding cmPageMax_ before the modulo keeps the result non-negative. With
						// 3 pages, moving left from page 0 gives (0-1+3)%3 = 2.
						cmPage_ = (cmPage_ - 1 + cmPageMax_) % cmPageMax_;
						// Draw shifts the left arrow one pixel outward by this amount. The right
						// arrow uses cmFrameRight_ the same way.
						cmFrameLeft_ = 1;
					}
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_RIGHT)) {
						cmPage_ = (cmPage_ + 1) % cmPageMax_;
						cmFrameRight_ = 1;
					}
					// Reloads the image only when the new page belongs to a different ad. Paging
					// within one ad keeps the current image.
					if (cmPageTable_[lastPage] != cmPageTable_[cmPage_]) {
						if (cmImage_ != null) cmImage_.Dispose();
						cmImage_ = ImageManager.LoadImage(cmImageData_[cmPageTable_[cmPage_]]);
					}
					
					// The menu has two entries, 0 and 1, which line up with the two labels drawn
					// at the end of Draw.
					int size = 2;
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_UP)) {
						cmSelect_ = (cmSelect_ - 1 + size) % size;
					}
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_DOWN)) {
						cmSelect_ = (cmSelect_ + 1) % size;
					}
					
					if (CanvasEx.GetKeyD(cv, Canvas.KEY_ENTER)) {
						// Only entry 1 ends the screen. Enter on entry 0 does nothing in this
						// method.
						if (cmSelect_ != 0) {
							Finish();
							return true;
						}
					}
					break;				
				}
				
				return false;
			}
			
			public void Draw(Graphics g) {
				if (state_ != STATE_CM) return;
				
				// CM --
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				// Fixed coordinates assume a 240-pixel-wide screen, and x = 120 minus half the
				// string's width centres text.
				GraphicsEx.FillRectEx(g, 0, 0, 240, 240);
				
				Image img = resCM_;
				GraphicsEx.DrawImageEx(g, img, 2, 23, 0, 0, 240, 197);
				
				GraphicsEx.DrawImageEx(g, cmImage_, 24, 42); // hard coding 				

				g.SetColor(Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
                for (int i = 0; i < cmTextLines_[cmPage_].Length; i++) {
                    var str = cmTextLines_[cmPage_][i];
                    // Page lines are spaced 15 pixels apart, starting at y = 97 + gy_ + 12.
                    GraphicsEx.DrawStringEx(g, str, 120 - font_.StringWidth(str) / 2, 97 + 15 * i + gy_ + 12, 1);
                }
				
				GraphicsEx.DrawImageEx(g, img, 2, 168, 0, 197, 90, 52); // hard coding 
				
				// cursor
				g.SetColor(Graphics.GetColorOfRGB(228, 46, 15));
				// Menu rows are 22 pixels apart, so the cursor bar at y = 180 or 202 sits behind
				// the labels drawn at y = 181 and 203 (plus gy_ + 12).
				GraphicsEx.FillRectEx(g, 10, 180 + 22 * cmSelect_, 74, 14);
				GraphicsEx.DrawImageEx(g, img, 82, 183 + 22 * cmSelect_, 90, 197, 16, 10); // hard coding 
				
				// frame arrow
				GraphicsEx.DrawImageEx(g, img, 10 - cmFrameLeft_, 120, 90, 207, 4, 7); // hard coding
				// The left and right paging arrows are both cut from the atlas strip at y = 207,
				// from columns 90 and 94.
				GraphicsEx.DrawImageEx(g, img, 226 + cmFrameRight_, 120, 94, 207, 4, 7); // hard coding
				
				// menu
                
                g.SetColor(Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
                // Menu labels are centred on x = 47, the middle of the 74-pixel cursor bar that
                // starts at x = 10.
                var sText = BririlinText.LT("サイトへ行く");
                GraphicsEx.DrawStringEx(g, sText, 47 - font_.StringWidth(sText) / 2, 181 + gy_ + 12, 1);
                sText = BririlinText.LT("ゲーム開始");
                GraphicsEx.DrawStringEx(g, sText, 47 - font_.StringWidth(sText) / 2, 203 + gy_ + 12, 1);
			}
			
			public void Finish() {
				// Disposes the images and drops the parsed arrays. Draw reads these fields in
				// STATE_CM, so Draw must not run in that state after Finish.
				if (resCM_ != null) resCM_.Dispose(); resCM_ = null;
				cmImageData_ = null;
				cmPageTable_ = null;
				cmTextLines_ = null;
				cmUrl_ = null;
				if (cmImage_ != null) cmImage_.Dispose(); cmImage_ = null;
			}
			
			public void Run() {
				AppData ad = AppData.GetInstance();
				
				try {
					// Setting slot 10 equal to 1 requests a one-time score refresh. The flag is
					// cleared and saved only after the refresh succeeds, so a failure leaves it
					// set for the next start.
					if (ad.systemSettingInfo_[10] == 1) {
						if (AppData.DEBUG_INFO) Log.Info("updateScoreFromNetwork()", null);
						UpdateScoreFromNetwork();
						
						ad.systemSettingInfo_[10] = 0;
						ad.SaveSettingData();
					}
					
					// Sends the stored ad ID with "0" as the r parameter. Run assigns regist_
					// before switching to STATE_FINISH.
					regist_ = CgiRegist(JString.ValueOf(GetCmId()), "0");
					
					state_ = STATE_FINISH;
				}
				catch (System.Exception) { // network exception
					// Any exception, including a parse failure in UpdateScoreFromNetwork, ends up
					// here with the connection's error text.
					error_ = MyConnection.GetHttpErrorText();
					state_ = STATE_ERROR;
				} finally {
					// Clears the thread reference whether the request succeeded or failed.
					th_ = null;
				}
			}
		}
		
		// ------------------------------------------------------------------------------
		public class RankSample : JRunnable {
			/// <summary>
			/// Mode index 0 to 2. modeSelectFocus_ indexes both this list and AppData's per-mode
			/// high scores.
			/// </summary>
			string[] modeList = { 
                "ｽﾄｰﾘｰﾏﾝｶﾞ家の道", 
                "少女ﾏﾝｶﾞ家の道", 
                "ｷﾞｬｸﾞﾏﾝｶﾞ家の道"
            };

			const int STATE_TOP              = 0;
			const int STATE_HIGH_SCORE_INFO  = 1;
			const int STATE_RANK_MENU        = 2;
			const int STATE_RANK             = 3;
			const int STATE_MY_RANK          = 4;
			int state_;
			
			public const int ERR_STATE_NONE = 0;
			public const int ERR_STATE_SCORE_ZERO = 1;
			public const int ERR_STATE_NETWROK_ERR = 2;
			/// <summary>
			/// Once this is nonzero, Update ignores all input and returns false.
			/// </summary>
			public int errState;
			
			// top
			string[][] softLabels_;

			/// <summary>
			/// These values are compared with topMenuSelect_, which counts from 0 through the
			/// entries of TOP_MENU.
			/// </summary>
			const int TOPMENU_NOW_SCORE_INFO = 0;
			const int TOPMENU_SCORE_INFO = 1;
			const int TOPMENU_MY_RANK = 2;
			const int TOPMENU_RANK = 3;
			string[] TOP_MENU;
			
			int topMenuSelect_;
			int modeSelectFocus_;
			
			// rank menu
			const int MYRANK_TODAY = 0;
			/// <summary>
			/// The rank period sent to the server is rankMenuSelect_, the index into RANK_MENU.
			/// These constants are not referenced here.
			/// </summary>
			const int MYRANK_WEEK = 1;
			const int MYRANK_MONTH = 2;
			const int MYRANK_ALL = 3;
		
			string[] RANK_MENU;

			int rankMenuSelect_;
			
			// my rank
			string[] myRank_;
			
			// rank
			int rankPage_;
			/// <summary>
			/// -1 means there is no next page. Update then ignores the down key, and Draw hides the
			/// down arrow.
			/// </summary>
			int rankPageNext_;
			string[][] rankData_;
			
			// rank value
			const int RANKFOCUS_MY = 0;
			/// <summary>
			/// RANKFOCUS_MY requests page "-1" and RANKFOCUS_HIGH requests page "0". nextRankFocus_
			/// holds the choice until the reply arrives and is copied into rankFocus_.
			/// </summary>
			const int RANKFOCUS_HIGH = 1;
			int rankFocus_;
			int nextRankFocus_;
			
			public EventWindow window_;
			
			Image imgArrow;
			
			// NET WORK
			string url_;

			byte[] recv_;
			
			JThread th_;
			bool connected_;
			
			public void Init() {
				// ChangeState indexes this table by state_, so entry k holds the soft-key labels
				// for state k. Entry 3, used by STATE_RANK, is the only entry with a first label.
				softLabels_ = new string[][] {
					// high score info
					new string[] { "", BririlinText.LT("戻る")},
					// rank menu
					new string[] { "", BririlinText.LT("戻る")},
					// rank
					new string[] { "", BririlinText.LT("戻る")},
					new string[] { BririlinText.LT("上位"), BririlinText.LT("戻る")},
					// myrank
					new string[] { "", BririlinText.LT("戻る")},
					// top
					new string[] { "", BririlinText.LT("戻る")}
				};
				
				string topMenuText = BririlinText.LT("詳細を見る") ;
				// Menu text is split on commas, so a translated string with commas would add
				// entries.
				TOP_MENU = CanvasEx.Split(topMenuText, ",");

				string rankMenuText = BririlinText.LT("今日,最近1週間,最近1ヶ月,歴代") ;
				RANK_MENU = CanvasEx.Split(rankMenuText, ",");
				
				errState = ERR_STATE_NONE;
				topMenuSelect_ = 0;
				rankMenuSelect_ = 0;
				connected_ = false;
				ChangeState(STATE_TOP);

				// save data of last play
				AppData ad = AppData.GetInstance();
				// Records the last play's points and saves before the mode focus is reset below.
				ad.UpdateHighPlayPoint();
				ad.SetLookHighscore(modeSelectFocus_, ad.GetLocalHighscore(modeSelectFocus_));
				ad.SaveSettingData();
				
				// モードの数値を自分の道に合わせる
				modeSelectFocus_ = 0;
				// Starts on the mode the player is currently on. Without a loaded player it falls
				// back to mode 0.
				if (ad.player != null) {
					modeSelectFocus_ = ad.player.myRoad_;
				}
			}
			
			public bool Update() {
				// While a request is in flight, input and state changes are paused.
				if (th_ != null) {
					return false;
				}
				if (connected_) {
					// The reply is processed here on the Update side, not in Run. recv_ is then
					// cleared so the next request starts empty.
					Connected();

					recv_ = null;
					connected_ = false;
					return false;
				}
				Canvas cv = Canvas.GetInstance();
				
				if (errState != ERR_STATE_NONE) {
					return false;
				}
				AppData ad = AppData.GetInstance();
				long top = ad.GetNetHighscore(modeSelectFocus_);
				long plocal = ad.GetLocalHighscore(modeSelectFocus_);
				
				switch (state_) {
				case STATE_TOP:
					// menu
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_UP)) {
						// Adding Length before the modulo wraps upward movement from 0 to the last
						// entry.
						topMenuSelect_ = (topMenuSelect_ - 1 + TOP_MENU.Length) % TOP_MENU.Length;
					}
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_DOWN)) {
						topMenuSelect_ = (topMenuSelect_ + 1) % TOP_MENU.Length;
					}
					
					// mode
					int lastModeSelectFocus = modeSelectFocus_;
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_LEFT)) {
						modeSelectFocus_ = (modeSelectFocus_ - 1 + modeList.Length) % modeList.Length;
					}
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_RIGHT)) {
						modeSelectFocus_ = (modeSelectFocus_ + 1) % modeList.Length;
					}
					
					// mode changed
					if (lastModeSelectFocus != modeSelectFocus_) {
						// Switching modes resets the displayed score for the new mode to its local
						// high score.
						ad.SetLookHighscore(modeSelectFocus_, ad.GetLocalHighscore(modeSelectFocus_));
					}
					
					// menu
					if (CanvasEx.GetKeyD(cv, Canvas.KEY_ENTER)) {
						// Setting slot 7 equal to 0 means save data exists. The player is loaded
						// on demand before its current road is compared with the chosen mode.
						if (topMenuSelect_ == TOPMENU_NOW_SCORE_INFO) {
							if (ad.systemSettingInfo_[7] == 0) {
								if (ad.player == null) {
									ad.LoadSaveData(false);
								}
								if (ad.player.myRoad_ == modeSelectFocus_) {
									window_ = EventWindow.CreatePlayPoint(-1, ad.player.netRank_, BririlinText.LT("現在のﾌﾟﾚｲの詳細"));
	
									ChangeState(STATE_HIGH_SCORE_INFO);
								} else {
									string[] roadList = { 
										BririlinText.LT("ｽﾄｰﾘｰﾏﾝｶﾞ家の道"), 
										BririlinText.LT("少女ﾏﾝｶﾞ家の道"), 
										BririlinText.LT("ｷﾞｬｸﾞﾏﾝｶﾞ家の道")
                                    };
									// LT replaces <0> with the road name of the mode being played,
									// and that name is picked by the player's myRoad_.
									window_ = EventWindow.CreateDialogWindow(-1, BririlinText.LT("<0>を\nﾌﾟﾚｲ中です", roadList[ad.player.myRoad_]), 0);
									
									ChangeState(STATE_HIGH_SCORE_INFO);
								}
							} else {
								window_ = EventWindow.CreateDialogWindow(-1, BririlinText.LT("セーブデータがありません"), 0);
	
								ChangeState(STATE_HIGH_SCORE_INFO);
							}
						}
						if (topMenuSelect_ == TOPMENU_SCORE_INFO) {
							window_ = EventWindow.CreatePlayPoint(-1, ad.netRankPoint_[modeSelectFocus_], BririlinText.LT("最高ﾎﾟｲﾝﾄの詳細"));
							ChangeState(STATE_HIGH_SCORE_INFO);
						} else if (topMenuSelect_ == TOPMENU_MY_RANK) {
							// A zero local score sets an error state instead of sending anything.
							if (plocal == 0) {
								errState = ERR_STATE_SCORE_ZERO;
								return false;
							}
							rankMenuSelect_ = 0;
							// Stays in STATE_TOP, so Connected handles the reply in its STATE_TOP
							// branch.
							Connect(CgiRegistScoreURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(plocal), "0"));
							ChangeState(STATE_TOP);
						} else if (topMenuSelect_ == TOPMENU_RANK) {
							rankMenuSelect_ = 0;
							ChangeState(STATE_RANK_MENU);							
						}
					} else if (CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT2)) {
						// terminate 
						if (imgArrow != null) {
							// Leaving the screen disposes the arrow image and returns true to the
							// caller.
							imgArrow.Dispose();
						}
						imgArrow = null;
						return true;
					}
					break;
				case STATE_HIGH_SCORE_INFO:
					if (window_ != null) {
						// Returns to the top menu once the window reports that it is done.
						if (window_.Process()) {
							window_ = null;
							ChangeState(STATE_TOP);
						}
					}
					break;
				case STATE_RANK_MENU:
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_UP)) {
						rankMenuSelect_ = (rankMenuSelect_ - 1 + RANK_MENU.Length) % RANK_MENU.Length;
					}
					if (CanvasEx.GetKeyDtoA(cv, Canvas.KEY_DOWN)) {
						rankMenuSelect_ = (rankMenuSelect_ + 1) % RANK_MENU.Length;
					}
					
					if (CanvasEx.GetKeyD(cv, Canvas.KEY_ENTER)) {
						nextRankFocus_ = RANKFOCUS_MY;
						// The ranking request from the menu always starts in my-rank focus with
						// page "-1".
						Connect(CgiRankingURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(rankMenuSelect_), "-1"));
					} else if (CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT2)) {
						ChangeState(STATE_TOP);
					}
					break;
				case STATE_MY_RANK:
					if (CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT2)) {
						ChangeState(STATE_TOP);
					}
					break;
				case STATE_RANK:
					// Up asks for the previous page and down asks for the page the server named as
					// next. Each is allowed only while such a page exists.
					if (CanvasEx.GetKeyD(cv, Canvas.KEY_UP) && rankPage_ > 0) {
						Connect(CgiRankingURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(rankMenuSelect_), JString.ValueOf(rankPage_ - 1)));
					} else if (CanvasEx.GetKeyD(cv, Canvas.KEY_DOWN) && rankPageNext_ != -1) {
						Connect(CgiRankingURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(rankMenuSelect_), JString.ValueOf(rankPageNext_)));
					} else if (rankFocus_ == RANKFOCUS_HIGH && CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT1)) {
						nextRankFocus_ = RANKFOCUS_MY;
						Connect(CgiRankingURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(rankMenuSelect_), "-1"));
					} else if (rankFocus_ == RANKFOCUS_MY && CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT1)) {
						nextRankFocus_ = RANKFOCUS_HIGH;
						Connect(CgiRankingURL(JString.ValueOf(modeSelectFocus_), JString.ValueOf(rankMenuSelect_), "0"));
					} else if (CanvasEx.GetKeyD(cv, Canvas.KEY_SOFT2)) {
						ChangeState(STATE_RANK_MENU);
					}
					break;
				}
				
				return false;
			}
			
			public void Connected() {
				AppData ad = AppData.GetInstance();
				// A nonzero error code skips parsing. -1 only builds a dialog here, and any other
				// code sets errState, which freezes input.
				if (MyConnection.errorCode_ != 0) {
					if (MyConnection.errorCode_ == -1) {
						Dialog d = new Dialog(3, BririlinText.LT("ｴﾗｰ"));
						d.SetText(MyConnection.GetHttpErrorText());
					} else {
						errState = ERR_STATE_NETWROK_ERR;
					}
					return;
				}
				
				try {
				// The reply is interpreted according to the state that was active when the request
				// was sent, which is still the current state.
				switch (state_) {
				case STATE_TOP: // Back from network
					{				
						string[] rankAll = CanvasEx.Split(JString.New(recv_), "\n");
						string[] rank = CanvasEx.Split(rankAll[0], ",");
						
						myRank_ = new string[rank.Length];
						for (int i = 0; i < myRank_.Length; i++) {
							string[] recordData = CanvasEx.Split(JString.New(rank[i]), "|");
							myRank_[i] = BririlinText.LT("<0>位/<1>位", recordData[0] + "\t" + recordData[1]);
						}
						
						long highScore = JLong.ParseLong(rankAll[1]);
						ad.SetNetHighscore(modeSelectFocus_, highScore);
						// The server score only raises the local best, never lowers it. It also
						// replaces the displayed score and the name.
						if (ad.GetLocalHighscore(modeSelectFocus_) < highScore) {
							ad.SetLocalHighscore(modeSelectFocus_, highScore);
							ad.SetLookHighscore(modeSelectFocus_, highScore);
							ad.SetHighscoreName(modeSelectFocus_, BririlinText.LT("[以前のスコア]"));
						}
						ad.SaveSettingData();
						
						ChangeState(STATE_MY_RANK);
					}
					break;
				case STATE_RANK_MENU:
				case STATE_RANK:
					{
						string[] rankAll = CanvasEx.Split(JString.New(recv_), "\n");
						string[] pagenum = CanvasEx.Split(rankAll[0], ",");
						rankPage_ = JInteger.ParseInt(pagenum[0]);
						rankPageNext_ = JInteger.ParseInt(pagenum[1]);
	
						rankAll = CanvasEx.Split(rankAll[1], ",");
						rankData_ = new string[rankAll.Length][];
						for (int i = 0; i < rankData_.Length; i++) {
							rankData_[i] = CanvasEx.Split(rankAll[i], "|");
							// The score is reformatted in place and the name is decoded from
							// base64, so Draw can print both fields directly.
							rankData_[i][1] = CanvasEx.CommaSeparate(JLong.ParseLong(rankData_[i][1]));
							rankData_[i][2] = JString.New(Base64.Decode(rankData_[i][2]));
						}
						
						rankFocus_ = nextRankFocus_;
						ChangeState(STATE_RANK);
					}
					break;
				}
				} catch (System.Exception) { // network exception
					// A malformed reply shows a generic error and leaves the state unchanged.
					CanvasEx.ShowDialog(1, BririlinText.LT("ｴﾗｰ"), BririlinText.LT("ｴﾗｰが発生しました"));
				}
			}
		
			public void Draw(Graphics g) {
				Canvas cv = Canvas.GetInstance();
				AppData ad = AppData.GetInstance();
				
				long top = ad.GetNetHighscore(modeSelectFocus_);
				long plocal = ad.GetLocalHighscore(modeSelectFocus_);

				switch (state_) {
				case STATE_TOP:
					// The top window is 236 by 218 pixels.
					int windowWidth = 180 + 56;
					int windowHeight = 180 + 38;
					
					AppData.DrawWindow(g, -1, BririlinText.LT("ハイスコア <0>/<1>", (modeSelectFocus_ + 1) + "\t" + modeList.Length), windowWidth, windowHeight);
					
					// BG
					AppData.DrawBox(g, 8, 42, 218, 164);
					GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(117), 8, 42);
					
					GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(4), 28, 46);
					
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawAnchorString(g, modeList[modeSelectFocus_], windowWidth / 2, 38, 2);
					
					AppData.DrawMoveArrow(g, 1, 2, 18, 28, windowWidth - 40);
					
					// touch
					int ofx = GraphicsEx.getDrawOffsetPosX();
					int ofy = GraphicsEx.getDrawOffsetPosY();
					
					// Both touch areas are 120 pixels wide and together span the 240-pixel width,
					// one on each half.
					GameView.AddTouch(g, 1, ofx, ofy, 120, 64, 65552, TouchOption.Create().Margin(0, 0, 15, 0));
					GameView.AddTouch(g, 1, ofx + 120, ofy, 120, 64, 65554, TouchOption.Create().Margin(0, 0, 15, 0));
					
					GraphicsEx.SetOffsetPos(0, 0);
					
					string strPlayPoint = BririlinText.LT("ﾌﾟﾚｲﾎﾟｲﾝﾄ記録");
					// The label is marked with "!" when the local score exceeds the score last
					// returned by the server.
					if (top < plocal) {
						strPlayPoint += "!";
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					GraphicsEx.DrawStringEx(g, strPlayPoint, 120 - font_.StringWidth(strPlayPoint) / 2, gy_ + 160 - 2, 1);
					
					string labelBririlinRank = ad.GetHighscoreName(modeSelectFocus_);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
					GraphicsEx.DrawStringEx(g, labelBririlinRank, 72 - font_.StringWidth(labelBririlinRank) / 2, gy_ + 160 + 3 + 16, 1);
					
					string strPoint = Language.LT("<0>P", CanvasEx.CommaSeparate(plocal));
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					// Only the second colour takes effect, because it is set immediately after the
					// first.
					g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
					GraphicsEx.DrawStringEx(g, strPoint, 168 - font_.StringWidth(strPoint) / 2, gy_ + 160 + 3 + 16, 1);
					
					// menu
					if (th_ == null && !connected_) {
						// cursor
						g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
                        
                        for (int i = 0; i < TOP_MENU.Length; i++) {						
							string sMenu = TOP_MENU[i];
                            
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));

							try {
								if (i == 0) {
									// The first entry is drawn grey when there is no save data or
									// when the player is on another mode, matching the cases where
									// Update shows a message window instead.
									if (ad.systemSettingInfo_[7] == 0) {
										if (ad.player == null) {
											ad.LoadSaveData(false);
										}
										
										if (ad.player.myRoad_ != modeSelectFocus_) {
											g.SetColor(Graphics.GetColorOfRGB(0x80, 0x80, 0x80));
										}
									} else {
										g.SetColor(Graphics.GetColorOfRGB(0x80, 0x80, 0x80));	
									}
								}
							} catch (System.Exception) {
							}
							
							// The touch area is placed at the same spot for every entry.
							GameView.AddTouch(g, 4, 80 + ofx - 2, gy_ + 170 + 3 + 32 - 32 + ofy, 80, 32, 65556, TouchOption.Create().Margin(5, 5, 5, 5));
	
							GraphicsEx.DrawImageEx(g, AppData.GetInstance().commonImg.GetImg(110), 78, gy_ + 170 + 3 + 32 - 16);
							GraphicsEx.DrawStringEx(g, sMenu, 120 - font_.StringWidth(TOP_MENU[i]) / 2, gy_ + 170 + 3 + 32, 1);
						}
					} else {
						// This branch covers both a running request and a reply that has not yet
						// been processed.
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						GraphicsEx.DrawStringEx(g, BririlinText.LT("通信中"), 102, 166 + gy_ + 12, 1);
					}

					if (ad.player != null) {
						Human.DrawHuman(g, 0, ad.player.headID_, ad.player.bodyID_, 10, 189);
					}
					Human.DrawHuman(g, 2, 8, 5, 202, 189);
				
					break;
				case STATE_HIGH_SCORE_INFO:
					if (window_ != null) {
						window_.Draw(g);
					}
					break;
				case STATE_RANK_MENU:
					AppData.DrawWindow(g, modeList[modeSelectFocus_], 180, 180);
					
					GraphicsEx.SetOffsetPos(0, 0);
					
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
					GraphicsEx.DrawStringEx(g, BririlinText.LT("いつのﾗﾝｷﾝｸﾞ"), 84, 80 + gy_ + 12, 1);
					GraphicsEx.DrawStringEx(g, BririlinText.LT("を見ますか"), 84, 96 + gy_ + 12, 1);
					
					if (th_ == null && !connected_) {
						// window
						g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
						GraphicsEx.DrawArcRect(g, 70, 122, 100, 70, 2);
						
						// cursor
						g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
						// For entry i, the cursor bar's top is at 125 + 16i and the label is at
						// 138 + 16i (plus gy_). Entry 0 thus has its bar at 125 and its label at
						// 138.
						GraphicsEx.FillRectEx(g, 72, 122 + 16 * (1 + rankMenuSelect_) - 12 + gy_ + 12 - 1 - 12, 97, 14);
						
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
						for (int i = 0; i < RANK_MENU.Length; i++) {					
							GraphicsEx.DrawStringEx(g, RANK_MENU[i], 120 - font_.StringWidth(RANK_MENU[i]) / 2, 122 + 16 * (1 + i) - 12 + gy_ + 12, 1);
						}
					} else {
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						GraphicsEx.DrawStringEx(g, BririlinText.LT("通信中"), 102, 154 + gy_ + 12, 1);
					}
					break;
				case STATE_MY_RANK:
					AppData.DrawWindow(g, modeList[modeSelectFocus_], 180, 180);
					
					GraphicsEx.SetOffsetPos(0, 0);
						
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					GraphicsEx.DrawStringEx(g, BririlinText.LT("順位"), 108, 66 + gy_ + 12, 1);
					
					g.SetColor(Graphics.GetColorOfRGB(0, 90, 255));
					GraphicsEx.DrawLineEx(g, 43, 84, 196, 84);
					
					for (int i = 0; i < RANK_MENU.Length; i++) {						
						g.SetColor(Graphics.GetColorOfRGB(0, 90, 255));
						// Period names are right-aligned at x = 106, and rows are 26 pixels apart.
						// myRank_ is indexed alongside RANK_MENU, so the reply is expected to
						// contain one pair per period.
						GraphicsEx.DrawStringEx(g, RANK_MENU[i], 106 - font_.StringWidth(RANK_MENU[i]), 98 + 26 * i + 6 - 12 + gy_ + 12, 1);
						
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						GraphicsEx.DrawStringEx(g, myRank_[i], 120 - font_.StringWidth(myRank_[i]) / 2 + 38, 98 + 26 * i + 6 - 12 + gy_ + 12, 1);
					}
					break;
				case STATE_RANK:
					AppData.DrawWindow(g, BririlinText.LT("<0>のﾗﾝｷﾝｸﾞ", RANK_MENU[rankMenuSelect_]), 180, 220);
					
					GraphicsEx.SetOffsetPos(0, 0);
				
					if (th_ == null && !connected_) {					
						if (rankPage_ > 0) {
							GraphicsEx.DrawImageEx(g, imgArrow, 117, 36, 0, 0, 7, 5);
						}
						if (rankPageNext_ != -1) {
							GraphicsEx.DrawImageEx(g, imgArrow, 117, 213, 0, 5, 7, 5);						
						}
						
						int h = 52;
						// Each entry uses two 13-pixel rows: rank and name, then the score
						// right-aligned at x = 190. Six entries run from 52 to 208, just above the
						// down arrow at 213.
						for (int i = 0; i < rankData_.Length; i++) {
							g.SetColor(Graphics.GetColorOfRGB(255, 0, 0)); // red
							string rank = BririlinText.LT("<0>位", rankData_[i][0]);
							GraphicsEx.DrawStringEx(g, rank, 50, h + gy_ + 12, 1);
							
							g.SetColor(Graphics.GetColorOfRGB(0, 90, 255)); // blue
							GraphicsEx.DrawStringEx(g, rankData_[i][2], 50 + font_.StringWidth(rank), h + gy_ + 12, 1);
							
							h += 13;
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
							// unit
							string str = Language.LT("<0>P", rankData_[i][1]);
							GraphicsEx.DrawStringEx(g, str, 190 - font_.StringWidth(str), h + gy_ + 12, 1);
							
							h += 13;
						}
					} else {
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						GraphicsEx.DrawStringEx(g, BririlinText.LT("通信中"), 102, 123 + gy_ + 12, 1);
					}
					break;
				}
			}
			
			void ChangeState(int state) {
				state_ = state;
				
				string[] softLabel = softLabels_[state_];
				// With the high focus, the first label is replaced in every state, not only in
				// STATE_RANK.
				if (softLabel == null) {
					return;
				}
				string s0 = softLabel[0];
				string s1 = softLabel[1];
				if (rankFocus_ == RANKFOCUS_HIGH) {
					s0 = BririlinText.LT("自分");
				}
				Canvas cv = Canvas.GetInstance();
				cv.SetSoftLabel(s0, s1, null, null);
				AppData ad = AppData.GetInstance();
			}

			void Connect(string url) {
				// Clears connected_ before the thread starts, so Update waits on th_ and then on
				// the flag that Run sets.
				url_ = url;
				connected_ = false;
				th_ = new JThread(this);
				th_.Start();
			}
			
			public void Run() {
				try {
					recv_ = MyConnection.Connect(url_, null, true);
					
				}
				catch (System.Exception) {
					// network error
				} finally {
					// Set in finally, so Connected also runs after a failed request. Connected
					// relies on MyConnection.errorCode_ to detect the failure.
					connected_ = true;
					th_ = null;
				}
			}
			
            public int GetTouchValue(int type, int index) {
				AppData ad = AppData.GetInstance();
				// Keeps only the upper 16 bits. For example, 65556 (0x10014) becomes 65536
				// (0x10000).
				type &= unchecked((int)0xFFFF0000);
				if (window_ != null) {
					if (window_.dialog_ != null) {
						// An open dialog inside the window takes touches before the window itself
						// does.
						return window_.dialog_.GetTouchValue(type, index);
					}
					return window_.GetTouchValue(type, index);
				}
				
				return 0;
			}
			
			public void SetTouchValue(int type, int value) {
				AppData ad = AppData.GetInstance();	
				type &= unchecked((int)0xFFFF0000);
				if (window_ != null) {
					if (window_.dialog_ != null) {
						window_.dialog_.SetTouchValue(type, value);
					} else {
						window_.SetTouchValue(type, value);
					}
					return;
				}
				
				switch (type) {
				case 65536:
					// With no window open, a touch of type 65536 is turned into a key click, using
					// value as a bit position. A value of 3 sends 8.
					Canvas.GetInstance().KeyClick(1 << value);
					break;
				}	
			}
		}
	}
}
