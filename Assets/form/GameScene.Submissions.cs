/*
 * Holds the game-scene logic for judging submitted comics, handling request deadlines and checking
 * whether a delivery can be made, plus a debug overlay for walk points and a hospital status
 * panel. The judging and deadline methods read the shared `ap_` state (player, publishers, comic
 * list) and change it directly. They do not show anything themselves: each appends event windows
 * to `ap_.subEvent` in the order they should appear, and adds prize money to
 * `ap_.eventAfterAddMoney_`. Boolean results tell the caller whether any events were queued.
 */
namespace form {
	/// <summary>
	/// ゲームシーン.
	/// </summary>
	using bririlin.unity.ui;
	using java.util;
	using mySystem.lib.counter;
	using mySystem.lib.geom;
	using mySystem.lib.graphics;
	using mySystem.ui;
	using objects;
	using resource;
	using script;
	using bririlin.unity.util;
	using mySystem.lib;

	public partial class GameScene : MyFormBase {
		/// <summary>
		/// ウォークポイントの調整デバッグ用.
		/// </summary>
		/// <param name="g">グラフィックスクラス.</param>
		private void DrawAdjustWalkPoint(Graphics g) {
			// デバッグ情報だけ実行
			if(main.AppData.DEBUG_INFO == false) { return; }

			// インフォメーションを表示
			int infoX = ap_.mainCurPos_.x/4096;
			int infoY = ap_.mainCurPos_.y/4096;
			g.SetColor(255, 0, 0);
			GraphicsEx.DrawStringEx(g, "x="+infoX+"y="+infoY, 5, 40, 1);

			// ウォークポイントに色分けを執拗くらい描く
			g.SetColor(0, 0, 255);
			// The walk-point lines are drawn in world space through the main camera, so each
			// room-local point is offset by that room's `pos_`.
			GraphicsEx.SetCamera(ap_.mainCamera_);
			GraphicsEx.UseCamera();
			for (int i=0 ; i<ap_.room_.Length ; i++) {
				for (int j=0 ; j<ap_.room_[i].Length ; j++) {
					// For every room, each `roomWalkPosIndex` entry is a list of point indices
					// whose first element is the source point. A line is drawn from that source to
					// each listed index, which gives a blue graph of walk links over the whole
					// map.
					for (int k=0 ; k<main.AppData.roomWalkPosIndex[ap_.room_[i][j].roomType_].Length ; k++) {
						int[] setData = main.AppData.roomWalkPosIndex[ap_.room_[i][j].roomType_][k];
						for (int l=0 ; l<setData.Length ; l++) {
							Vector2D set1 = main.AppData.roomWalkPos[ap_.room_[i][j].roomType_][setData[0]];
							Vector2D set2 = main.AppData.roomWalkPos[ap_.room_[i][j].roomType_][setData[l]];

							int x, y;
							int x2, y2;
							x = set1.x + ap_.room_[i][j].pos_.x;
							y = set1.y + ap_.room_[i][j].pos_.y;

							x2 = set2.x + ap_.room_[i][j].pos_.x;
							y2 = set2.y + ap_.room_[i][j].pos_.y;

							GraphicsEx.DrawLineEx(g, x, y, x2, y2);
						}
					}
				}
			}
			// The camera is released here, so the panel and text that follow are drawn in screen
			// coordinates.
			GraphicsEx.UnuseCamera();

			// 現在の周りにあるチェックポイントを描く
			infoX = ap_.mainCurPos_.x/4096;
			infoY = ap_.mainCurPos_.y/4096;
			// A null result means the cursor is outside the room array, and the whole lower panel
			// is skipped.
			Vector2D roomPos = ap_.GetRoomArrayPos(infoX, infoY);
			if(roomPos != null) {
				g.SetColor(0, 0, 0);
				GraphicsEx.FillRectEx(g, 0, 180, 240, 60);
				GraphicsEx.DrawShadowString(g, "x="+infoX+"y="+infoY, 10, 196);
				Room nowRoom = ap_.GetRoom(roomPos.x, roomPos.y);
				// A room with `floorType_` -1 stops drawing after the coordinate line, so no name,
				// walk point or object info is shown for it.
				if(nowRoom.floorType_ == -1) {
					return;
				}
				// The cursor coordinates are turned into room-local coordinates so they can be
				// compared with `roomWalkPos`, which is stored relative to the room.
				infoX -= nowRoom.pos_.x;
				infoY -= nowRoom.pos_.y;
				GraphicsEx.DrawShadowString(
					g,
					main.AppData.roomName[nowRoom.roomNameIndex_]+" : "+
					"ax="+roomPos.x+
					"ay="+roomPos.y,
					10,
					210
				);
				GraphicsEx.DrawShadowString(g, "cx="+infoX+"cy="+infoY, 10, 224);

				// 判定に使うやつだな
				Vector2D[] roomSet = main.AppData.roomWalkPos[nowRoom.roomType_];
				int findRoomWalkIndex = 0;
				int findDistance = int.MaxValue;
				// Finds the nearest walk point by squared distance, which keeps the comparison in
				// integers. For example, a point at (10,4) with the cursor at (7,8) gives 3*3 +
				// (-4)*(-4) = 25. The strict `<` means that on a tie the earlier index is kept.
				for (int i=0 ; i<roomSet.Length ; i++) {
					int checkDist1 = roomSet[i].x-infoX;
					int checkDist2 = roomSet[i].y-infoY;
					int checkDist = checkDist1*checkDist1+checkDist2*checkDist2;
					if(checkDist < findDistance) {
						findDistance = checkDist;
						findRoomWalkIndex = i;
					}
				}
				 
				// デバッグ描画
				GraphicsEx.SetCamera(ap_.mainCamera_);
				GraphicsEx.UseCamera();
				// The index list of the nearest point gives that point (element 0) and its linked
				// neighbours. These are drawn in green below on top of the red graph of the
				// current room.
				int[] findIndex = main.AppData.roomWalkPosIndex[nowRoom.roomType_][findRoomWalkIndex];
				string findIndexStr = "";
				// 選択している部屋のウォークポイントを表示
				g.SetColor(255, 0, 0);
				for (int i=0 ; i<main.AppData.roomWalkPosIndex[nowRoom.roomType_].Length ; i++) {
					int[] setData = main.AppData.roomWalkPosIndex[nowRoom.roomType_][i];
					for (int j=0 ; j<setData.Length ; j++) {
						Vector2D set1 = main.AppData.roomWalkPos[nowRoom.roomType_][setData[0]];
						Vector2D set2 = main.AppData.roomWalkPos[nowRoom.roomType_][setData[j]];

						int x, y;
						int x2, y2;
						x = set1.x + nowRoom.pos_.x;
						y = set1.y + nowRoom.pos_.y;

						x2 = set2.x + nowRoom.pos_.x;
						y2 = set2.y + nowRoom.pos_.y;

						GraphicsEx.DrawLineEx(g, x, y, x2, y2);
					}
				}
				// Each linked point gets a 3x3 marker and its index label. Element 0, the nearest
				// point itself, is red and its neighbours are blue. The indices are also collected
				// into a comma-separated string for the panel.
				for (int i=0 ; i<findIndex.Length ; i++) {
					findIndexStr += ""+findIndex[i]+",";
					Vector2D set1 = roomSet[findIndex[0]];
					Vector2D set2 = roomSet[findIndex[i]];
					int x, y;
					int x2, y2;
					x = set1.x + nowRoom.pos_.x;
					y = set1.y + nowRoom.pos_.y;

					x2 = set2.x + nowRoom.pos_.x;
					y2 = set2.y + nowRoom.pos_.y;
					g.SetColor(	0, 255, 0);
					GraphicsEx.DrawLineEx(g, x, y, x2, y2);

					int pointX = roomSet[findIndex[i]].x + nowRoom.pos_.x;
					int pointY = roomSet[findIndex[i]].y + nowRoom.pos_.y;
					int col;
					col = Graphics.GetColorOfRGB(255, 0, 0);
					if(i != 0) {
						col = Graphics.GetColorOfRGB(0, 0, 255);
					}
					g.SetColor(col);
					GraphicsEx.DrawRectEx(g, pointX-1, pointY-1, 3, 3);
					GraphicsEx.DrawStringEx(g, ""+findIndex[i]+"", pointX, pointY, 1);
				}
				GraphicsEx.UnuseCamera();
				g.SetColor(255, 255, 255);
				GraphicsEx.DrawShadowString(g, "index="+findIndexStr, 10, 238);

				// 条件設定中なら間隔と実行最初の秒数
				if(adjustExeNum_ == 2) {
					g.SetColor(255, 255, 255);
					int adjustX = adjustWorkPos_.x - adjustOrgPos_.x;
					int adjustY = adjustWorkPos_.y - adjustOrgPos_.y;
					GraphicsEx.DrawStringEx(g, "x="+adjustX+"y="+adjustY, 120, 224, 1);
				}

				// `selectObject_` is cleared every frame and then set again by hit testing.
				// Because the loop does not stop at the first hit, the last overlapping object in
				// `obj_` wins.
				selectObject_ = null;
				RoomObject[] objSet = ap_.GetRoom(roomPos.x, roomPos.y).obj_;
				if(objSet == null) {
					return;
				}
				for (int i=0 ; i<objSet.Length ; i++) {
					if(objSet[i].HitCheck(
						ap_.mainCurPos_.x/4096,
						ap_.mainCurPos_.y/4096)
					) {
						selectObject_ = objSet[i];
					}
				}
				if(selectObject_ != null) {
					// Lock reads "yes" when `watchLockFlag_` is 0.
					GraphicsEx.DrawShadowString(g, LT("注目Lock=<0> ID=<1>",
						((selectObject_.watchLockFlag_==0)? "yes":"no")+"\t"+
						selectObject_.arrayID_),
						120,
						196
					);
					// The watch time and name are looked up by the object's `defType` and
					// `objType_`.
					int time = ap_.player.watchItemAllTime[selectObject_.defType][selectObject_.objType_];
					GraphicsEx.DrawShadowString(g, LT("<0>", time), 120, 210);

					GraphicsEx.DrawShadowString(g, "name="+ap_.objData_[selectObject_.defType][selectObject_.objType_].name, 120, 224);
					string[] angleStr = {
						LT("上"), LT("下"), LT("左"), LT("右")
					};
					// `angle_` indexes the four labels in the order up, down, left, right, so it
					// must be in the range 0 to 3.
					GraphicsEx.DrawShadowString(g, angleStr[selectObject_.angle_], 120, 238);
				}
			}
		}

		/// <summary>
		/// 救急車オブジェクト.
		/// </summary>
		/// <param name="g">グラフィックスクラス.</param>
		private void _drawRescueCar(Graphics g) {
			// 入院中はやらない
			if(ap_.player.actionState[3] == 1) {
				// When `actionState[3]` is 1 nothing is drawn; otherwise a framed 60x60 box is
				// drawn.
				return;
			}

			// 名前の箱
			g.SetColor(101, 151, 19);
			GraphicsEx.DrawRectEx(g, 4, 42, 60, 60);
			g.SetColor(185, 236, 101);
			GraphicsEx.FillRectEx(g, 5, 43, 59, 59);

			// Clipping keeps the floor image, the bed sprite and the label inside the inner box.
			// It must be cleared at the end, or later drawing would stay clipped.
			GraphicsEx.SetClipEx(g, 5, 43, 59, 59);
			GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(9), -16, 46,
				0, 0,
				84, 60
			);
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(17), 18, 43);
			// The `bedAnimCnt_` counter is bounded by the last frame index of `bedAnimeList[2]`
			// and picks which bed sprite frame is drawn, so the frame index never runs past the
			// list.
			bedAnimCnt_.CountTypePassCountLoop(false, RoomObject.bedAnimeList[2].Length-1);
			MySprite sprite;
			sprite = RoomObject.bedAnimeList[2][bedAnimCnt_.GetPassCount()];
			GraphicsEx.DrawImageEx(g, ap_.getFloorSetImg().GetImg(sprite.imageID), sprite, -33, 59);
			// The English layout uses a wider label strip (45 px from x=18) than the other layout
			// (37 px from x=25). When the font size is reduced for the label it is restored
			// straight after, so later text uses the default size.
			if(Language.English()) {
				g.SetColor(255, 237, 36);
				GraphicsEx.FillRectEx(g, 18, 87, 45, 13);
				g.SetColor(112, 136, 0);
				if(Language.English()) {
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-2);
				}
				GraphicsEx.DrawStringEx(g, LT("入院中"), 19, 98, 1);
				if(Language.English()) {
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				}
			}else{
				g.SetColor(255, 237, 36);
				GraphicsEx.FillRectEx(g, 25, 87, 37, 13);
				g.SetColor(112, 136, 0);
				if(Language.English()) {
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE-2);
				}
				GraphicsEx.DrawStringEx(g, LT("入院中"), 26, 98, 1);
				if(Language.English()) {
					GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
				}
			}
			
			GraphicsEx.ClearClipEx(g);
		}

		/// <summary>
		/// 品質向上できるかのチェックして
		/// </summary>
		/// <returns><c>true</c>, if quality up was proed, <c>false</c> otherwise.</returns>
		private bool ProQualityUp() {
			return false;
		}

		/// <summary>
		/// 漫画を読んだときの結果.
		/// </summary>
		/// <returns><c>true</c>, if read one result was proed, <c>false</c> otherwise.</returns>
		public bool ProReadOneResult(Comic com){
			// State 9 means a one-shot result is ready. A greeting popup from the comic's
			// publisher is queued, then the result window, and the method returns true. Any other
			// state queues nothing and returns false.
			if(com.comicState_ == 9){
				// Publishers are looked up by the player's current road (`myRoad_`) and the
				// comic's `publisherIndex_`. The same pair is used in every method below.
				Publisher pu = ap_.publishData_[ap_.player.myRoad_][com.publisherIndex_];

				string scpname = pu.name;
				string mes = LT("こんにちは\n<0>の者です。",scpname);
				ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, pu.headID_, pu.bodyID_, mes, 1, 0));
				ap_.subEvent.AddElement(EventWindow.CreateReadOneResult(-1, com));
				return true;
			}
			return false;
		}


		/// <summary>
		/// 漫画の判定
		/// </summary>
		/// <param name="com">Com.</param>
		public bool Pro15Hour(Comic com) {
			// 漫画の投稿になってから判定する！
			if(com.comicState_ == 2 ||
					com.comicState_ == 19) {
				Publisher pu = ap_.publishData_[ap_.player.myRoad_][com.publisherIndex_];
				if(pu.releaseDate_[0] == com.contributeJudgeDay_) {
					// State 19 judges with flag 0 and state 2 with flag 1. `judgemanData[0]` is
					// the grade (4, 3, 2 or lower) and `judgemanData[1]` is the money shown and
					// paid.
					int srlFlag = 1;
					if(com.comicState_ == 19) {
						srlFlag = 0;
					}
					int[] judgemanData = pu.GetPointJudgment(srlFlag, pu.ColComicPoint(com, false), com);

					if(main.AppData.DEBUG_INFO) {
						if(main.AppData.GetDebugFlag(40)) {
							CanvasEx.ShowDialog("", main.AppData.debugComicStr_);
							main.AppData.debugComicStr_ = "";
						}
					}

					string scpname = pu.name;
					string mes = LT("こんにちは\n<0>の者です。",scpname);
					ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, pu.headID_, pu.bodyID_, mes, 1, 0));
					// A publisher with `confidence_` 0 takes the newcomer-award path. Every other
					// publisher falls through to the one-shot publication result further down.
					if(pu.confidence_ == 0) {	// 新人賞
						int oldconf = pu.confidence_;
						int rank = int.MinValue;
						string[] listMes = {
							LT("なんと…\n新人大賞を受賞しました!"
								+"<page>"
								+"このあと表彰式が行われます。\n\n"
								+"おめでとうございます。"),
							LT("佳作を受賞しました!\n"
								+"こちらが賞金になります。\n\n"+
								"おめでとうございます。"),
							LT("最終候補賞を受賞しました!\n"
								+"こちらが賞金になります。")
							};
						int tryToken = 0;
						// Grade 4 gives the grand prize: confidence 3, state 17 and 15 tokens.
						// Grade 3 gives honourable mention: confidence 2, state 16 and 9 tokens.
						// Grade 2 gives final candidate: confidence 1, state 15 and 6 tokens. Any
						// lower grade leaves `rank` at `int.MinValue`, which selects the rejection
						// branch.
						if(judgemanData[0] == 4) {
							rank = 0;
							pu.confidence_ = 3;
							com.comicState_ = 17;
							tryToken = 15;
						}else if(judgemanData[0] == 3) {
							rank = 1;
							pu.confidence_ = 2;
							com.comicState_ = 16;
							tryToken = 9;
						}else if(judgemanData[0] == 2) {
							rank = 2;
							pu.confidence_ = 1;
							com.comicState_ = 15;
							tryToken = 6;
						}
						if(rank != int.MinValue) {	// 受賞！
							string[] newBieMes = {
								LT("この度は、<0>に投稿ありがとうございます。", pu.magazineName),
								LT("今回の選考では<0>先生の作品が…",
												ap_.player.GetFamilyName(true)),
								listMes[rank],
							};
							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, pu.headID_, pu.bodyID_, pu.GetName(), newBieMes, ""));

							// For the grand prize the queue order is: trophy announcement, prize
							// money, experience. The money goes into `eventAfterAddMoney_` as well
							// as the window's `eventPayPrice_`. The tokens are added to
							// `STATE_EXP_STOCK` straight away.
							if(rank == 0) {	// 新人大賞のときトロフィーを表示
								string str = LT("<0>新人大賞を\n受賞しました", pu.magazineName);
								ap_.subEvent.AddElement(EventWindow.CreateEventWindow(-1, 3, str, "\n", 4, ap_.trophyList_[pu.ID*3].imgID_));

								EventWindow ew1;
								ew1 = EventWindow.CreateEventWindow(
										-1, 2,
										LT("賞金<0>万円を入手", judgemanData[1]),
										"\n",
										-1, -1);
								ew1.eventPayPrice_ = judgemanData[1];
								ap_.eventAfterAddMoney_ += judgemanData[1];

								ap_.subEvent.AddElement(ew1);

								ap_.player.stateList[Player.STATE_EXP_STOCK] += tryToken;

								// 新人大賞だと直接トロフィーGET
								pu.getTrophyFlag_[0] = 0;
								ap_.player.openTrophy_[pu.ID*3] = 0;
								int setTrophyIndex = pu.ID*3;

								ap_.trophyList_[setTrophyIndex].getYear_ =
										ap_.player.stateList[Player.STATE_YEAR];
								ap_.trophyList_[setTrophyIndex].getMonth_ =
										ap_.player.stateList[Player.STATE_MONTH];
								ap_.trophyList_[setTrophyIndex].getDate_ =
										ap_.player.stateList[Player.STATE_DATE];
								ap_.trophyList_[setTrophyIndex].getCompany_ =
										pu.ID;

								ap_.subEvent.AddElement(EventWindow.CreateTrophy(-1, setTrophyIndex));
								java.util.Vector v1 = new java.util.Vector();
								v1.AddElement(new int[] { ap_.trophyList_[setTrophyIndex].effectScr_ });
								ap_.subEvent.AddElement(EventWindow.CreateNewFind(-1, v1));

								ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, tryToken, ""));
							}
							// Honourable mention and final candidate each queue only the money and
							// experience windows, with 9 or 6 tokens.
							if(rank == 1) {
								EventWindow ew1Kasaku;
								ew1Kasaku = EventWindow.CreateEventWindow(
										-1, 2,
										LT("賞金<0>万円を入手", judgemanData[1]),
										"\n",
										-1, -1);
								ew1Kasaku.eventPayPrice_ = judgemanData[1];
								ap_.eventAfterAddMoney_ += judgemanData[1];

								ap_.subEvent.AddElement(ew1Kasaku);
								ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, tryToken, ""));
								ap_.player.stateList[Player.STATE_EXP_STOCK] += tryToken;
							}
							if(rank == 2) {
								EventWindow ew1Last;

								ew1Last = EventWindow.CreateEventWindow(
										-1, 2,
										LT("賞金<0>万円を入手", judgemanData[1]),
										"\n",
										-1, -1);
								ew1Last.eventPayPrice_ = judgemanData[1];
								ap_.eventAfterAddMoney_ += judgemanData[1];

								ap_.subEvent.AddElement(ew1Last);
								ap_.subEvent.AddElement(EventWindow.CreateGetExp(-1, tryToken, ""));
								ap_.player.stateList[Player.STATE_EXP_STOCK] += tryToken;
							}

							// 受賞数が 1社受賞だと入賞　2社以上受賞だと佳作イベントを入れる
							int getAwardNum = 0;
							for (int i=0 ; i<ap_.publishData_[ap_.player.myRoad_].Length ; i++) {
								if(ap_.publishData_[ap_.player.myRoad_][i].confidence_ != 0) {
									getAwardNum++;
								}
							}
							if(getAwardNum <= 1) {
								if(ap_.CheckExeEvent(16)) {
									ap_.ExeFixedEvent(ap_.subEvent, 16, true, "", com, pu);
								}
								if(ap_.CheckExeEvent(9)) {
									ap_.ExeFixedEvent(9);
								}
							}else{
								// 2社以上受賞のとき
								ap_.ExeFixedEvent(ap_.subEvent, 17, true, "", com, pu);
							}

							if(rank == 0) {
								// 新人大賞取ったなら状態受け取り
								int[] ratingStateGetSelect = new int[]{
									3,
									4,
								};
								// The grand prize also picks option 3 or 4 at random. State
								// entries are collected from every `rankData_` entry whose mode
								// matches the road and whose rank threshold the player's
								// `comicRank_` meets. Option 3 maps to state kind 1 and option 4
								// to kind 2. The window is only queued if something was collected.
								int useBtn = ratingStateGetSelect[CanvasEx.GetRandInt(gc_, ratingStateGetSelect.Length)];

								Vector setVector = new Vector();
								for (int i=0 ; i<ap_.rankData_.Length ; i++) {
									if(ap_.rankData_[i].mode_ == ap_.player.myRoad_ &&
											ap_.player.comicRank_ >= ap_.rankData_[i].rank_) {
										ap_.rankData_[i].GetList(setVector, useBtn);
									}
								}
								int setStateKind = -1;
								if(useBtn == 3) {
									setStateKind = 1;
								}
								if(useBtn == 4) {
									setStateKind = 2;
								}
								if(0 < setVector.Size()) {
									ap_.subEvent.AddElement(EventWindow.CreateGetState(-1, setStateKind, setVector));
								}
							}

							// `oldconf` is 0 on this path and each award sets `confidence_` to
							// 1–3, so the confidence-change window is always queued after an
							// award.
							if(oldconf < pu.confidence_) {	// 会社の信頼度が上がった場合
								ap_.subEvent.AddElement(EventWindow.CreateConfidenceChange(-1, pu, 1));
							}
						}else{	// 裏へ
							// A rejected newcomer entry moves to state 18 and gets only the
							// consolation talk. Nothing is paid and no confidence changes.
							com.comicState_ = 18;

							string[] newBieMes = {
								LT("この度は、<0>に投稿ありがとうございます。", pu.magazineName),
								LT("今回の選考では<0>先生の作品は…",
												ap_.player.GetFamilyName(true)),
								LT("残念ながら最終候補賞にも残りませんでした…。\n" +
									"才能はあると思いますので頑張ってください。"),
							};
							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, pu.headID_, pu.bodyID_, pu.GetName(), newBieMes, ""));
						}

						return true;
					}

					string[] stringList = {
							LT("とてつもなく好評でしたよ！\n\n"+
									"この人気は、本物かもしれません。\n"+
									"こちらが原稿料になります。"),
							LT("なかなかの評判でしたよ。\n\n"+
												"ファンが少しずつ着いてきていますね。\n"+
												"こちらが原稿料になります。"),
							LT("そうですね。\n"+
												"まぁまぁな評判でした。\n"+
												"可もなく不可もなくといった所でしょうか。\n"+
												"こちらが原稿料になります。"),
							LT("出来が良くないので、不採用となりました。\n"+
												"もう少し知識を入れてほしかったですね…。\n"+
												"それでは失礼します。"),
					};
					// きちんと判定
					int resultRank = 0;
					// For a publisher that already has confidence, the grades map to result rank
					// and tokens as 4→(0,15), 3→(1,9), 2→(2,6), and anything else→(3,3). Rank 3 is
					// the rejection message.
					int resultToken = 0;
						if(judgemanData[0] == 4) {
							resultRank = 0;
							resultToken = 15;
						}else if(judgemanData[0] == 3) {
							resultRank = 1;
							resultToken = 9;
						}else if(judgemanData[0] == 2) {
							resultRank = 2;
							resultToken = 6;
						}else{
							resultRank = 3;
							resultToken = 3;
						}

					string[] resultMes = {
						LT("この間は原稿をありがとうございました。\n"+
							"先生は新人ではないので読切作品として掲載しました。"),
						LT("その結果…"),
						stringList[resultRank],
					};
					ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, pu.headID_, pu.bodyID_, pu.GetName(), resultMes, ""));
					// Money is paid for every result except rejection. The experience tokens are
					// granted only while `addExpFirstFlag_` is 1; that flag is then cleared, so
					// each publisher gives this bonus once.
					if(resultRank != 3) {	// 不採用じゃない場合 原稿料が入る
						EventWindow evw1;
						evw1 = EventWindow.CreateEventWindow(
							-1, 2,
							LT("原稿料<0>万円を入手", judgemanData[1]),
							"\n",
							-1, -1);
						evw1.eventPayPrice_ = judgemanData[1];
						ap_.eventAfterAddMoney_ += judgemanData[1];
						ap_.subEvent.AddElement(evw1);

						if(pu.addExpFirstFlag_ == 1) {
							pu.addExpFirstFlag_ = 0;
							ap_.player.stateList[Player.STATE_EXP_STOCK] += resultToken;
							ap_.subEvent.AddElement(
								EventWindow.CreateGetExp(-1, resultToken, ""));
						}
					}
					// The comic ends in state 20 whatever the grade, which stops it from being
					// judged again.
					com.comicState_ = 20;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ゲーム終了時の処理.
		/// </summary>
		/// <returns><c>true</c>, if finish was ined, <c>false</c> otherwise.</returns>
		public override bool Finish() {
			return true;
		}

		/// <summary>
		/// ゲーム再開時の処理.
		/// </summary>
		/// <returns><c>true</c>, if resume was ined, <c>false</c> otherwise.</returns>
		public override bool Resume() {
			// 音もリプレイ効かせる
			if(ap_.sndMana_ != null) {
				// Replays the sound manager's slot 1 when the game resumes; with no sound manager
				// the call is skipped.
				ap_.sndMana_.Replay(1);
			}
			return true;
		}

		/// <summary>
		/// 納品が可能かどうかチェック.
		/// </summary>
		/// <returns><c>true</c>, if delivery ok was checkd, <c>false</c> otherwise.</returns>
		public bool CheckDeliveryOK() {
			// 依頼状態と連載生成IDで判断する
			if(ap_.player.requestIndex_ == int.MinValue) return false;
			int reqState = ap_.player.requestState_[ap_.player.requestIndex_];
			// 原稿が存在しているとき
			bool checkFlag = true;
			if(ap_.player.serialIndex_ == int.MinValue) {
				checkFlag = false;
			}else{
				for (int i=0 ; i<ap_.comicList_.Size() ; i++) {
					Comic com = (Comic)ap_.comicList_.ElementAt(i);
					if(com.createID_ == ap_.player.serialIndex_ &&
							com.serialNum_ == 0) {
						checkFlag = false;
					}
				}
			}
			// 連載の場合ストーリー仕掛けを俺期間中は出さない
			bool createCheckFlag = false;
			if(ap_.player.createType_ == 2) {
				Comic com = ap_.GetComic(ap_.player.serialIndex_);
				createCheckFlag = com.createEndFlag_ == 0;
			}
			// 漫画制作中かどうか
			int geterNum = 0;
			for (int i=0 ; i<ap_.comicList_.Size() ; i++) {
				Comic com = (Comic)ap_.comicList_.ElementAt(i);
				if(com.comicState_ == 4) {
					geterNum ++;
				}
			}
			// Returns true only when the request state is 1, `checkFlag` is false and at least one
			// comic is in state 4. For example, request state 1, no serial and one comic in state
			// 4 gives true. The same case with no comic in state 4 gives false.
			if(reqState == 1 && checkFlag == false) {
				return (0<geterNum)? true:false;
			}
			return false;
		}

		/// <summary>
		/// 〆切が来たときの処理
		/// </summary>
		/// <returns><c>true</c>, if line exe was deaded, <c>false</c> otherwise.</returns>
		public bool DeadLineExe(bool delivery) {
			// Acts only when there is a request in state 1 or 2; state 2 is the serial case.
			// `pu.deadLine_` chooses the branch: 0 or below is the deadline itself, 5 and 4 are
			// the days before it, and 3 is used for a serial that does not exist yet.
			if(ap_.player.requestIndex_ != int.MinValue) {
				if(ap_.player.requestState_[ap_.player.requestIndex_] == 1 ||
						ap_.player.requestState_[ap_.player.requestIndex_] == 2) {
					Publisher pu = ap_.publishData_[ap_.player.myRoad_][ap_.player.requestIndex_];
					int test = ap_.player.requestState_[ap_.player.requestIndex_];
					// For a serial, editorial events run before the deadline checks on every call.
					// Event 37 runs when no serial exists yet and the deadline is 3. Otherwise the
					// newest `knowEffectHistory_` entry chooses the event: 0 gives event 84, an
					// effect of type 1 gives 86, and type 2 gives 85.
					if(test == 2) {	// 連載なら
									// 編集部の仕掛けですねこれ
						if(ap_.player.serialIndex_ == int.MinValue) {
							if(pu.deadLine_ == 3) {
								ap_.ExeFixedEvent(ap_.subEvent, 37, true, ""+pu.maxSerialNum_, null, null);
							}
						}
						// 次回ネタづくり編集部内
						if(ap_.player.serialIndex_ != int.MinValue) {
							Comic com = ap_.GetComic(ap_.player.serialIndex_);
							if(com.knowEffectHistory_[com.knowEffectHistory_.Length-1] == 0) {
								if(ap_.CheckExeEvent(84)) {
									ap_.ExeFixedEvent(84);
								}
							}else{
								int setData = com.knowEffectHistory_[com.knowEffectHistory_.Length-1];
								if(setData != int.MinValue) {
									if(ap_.knowEffect_[setData].effectType_ ==
											1) {
										// 設定作り
										if(ap_.CheckExeEvent(86)) {
											ap_.ExeFixedEvent(86);
										}
									}
									if(ap_.knowEffect_[setData].effectType_ ==
													2) {
										if(ap_.CheckExeEvent(85)) {
											ap_.ExeFixedEvent(85);
										}
									}
								}
							}
						}
					}

					// 原稿をあげたら期限が後一日へ
					if(pu.deadLine_ <= 0) {
						// A negative deadline is clamped to 0. `serialFlag` is then computed the
						// same way as `checkFlag` in `CheckDeliveryOK`.
						pu.deadLine_ = 0;

						bool serialFlag = true;
						if(ap_.player.serialIndex_ == int.MinValue) {
							serialFlag = false;
						}else{
							for (int i=0 ; i<ap_.comicList_.Size() ; i++) {
								Comic com = (Comic)ap_.comicList_.ElementAt(i);
								if(com.createID_ == ap_.player.serialIndex_ &&
										com.serialNum_ == 0) {
									serialFlag = false;
								}
							}
						}
						// 連載の場合ストーリー仕掛けを俺期間中は出さない
						bool createCheckFlag = false;
						if(ap_.player.createType_ == 2) {
							Comic com = ap_.GetComic(ap_.player.serialIndex_);
							createCheckFlag = com.createEndFlag_ == 0;
						}

						// 一応フラグ立て　リクエスト処理だけだし
						if(test == 1 || (test == 2 && serialFlag == false)) {
							string scpname = pu.name;
							string mes = LT("こんにちは\n<0>の者です。",scpname);
							ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, pu.headID_, pu.bodyID_, mes, 1, 0));
							ap_.subEvent.AddElement(EventWindow.CreateDeadLine(-1, delivery));
							return true;
						}else if(test == 2 && ap_.player.createType_ == 2
								&& createCheckFlag) {
							// 制作依頼だが連載持っている場合 → クラスチェンジ
							pu.deadLinePlus_ = 0;
							pu.deadLine_ = 0;
							Comic comic = ap_.GetComic(ap_.player.serialIndex_);	// 元連載漫画
							// 原稿を受け取る処理変更
							int knowEffect = int.MinValue;	// 先生イベント
							for (int i=0 ; i<ap_.knowEffect_.Length ; i++) {
								if(knowEffect == int.MinValue) {
									if(ap_.knowEffect_[i].CheckExEffect(comic)) {
										knowEffect = i;
									}
								}
							}
							ap_.subEvent.AddElement(EventWindow.CreateRecieveSerial(-1, pu, comic));
							if(knowEffect != int.MinValue && comic.serialState_ != 2) {	// 先生のイベントがあるとき
								ap_.subEvent.AddElement(EventWindow.CreateKnowEvent(-1, comic));
							}else{											// 終了
								ap_.subEvent.AddElement(EventWindow.CreateNextSerial(-1));
							}
							return true;
						}else if(test == 2 && ap_.player.createType_ == 3) {
							// 原作子先生からのサポートなら
							ap_.subEvent.AddElement(EventWindow.CreateNextSerial(-1));
							return true;
						}else if(pu.deadLinePlus_ == 0) {
							// The first missed deadline grants a single one-day extension:
							// `deadLinePlus_` becomes 1 and the deadline becomes 1. Only the
							// warning talk is queued, and the method returns false.
							pu.deadLinePlus_ = 1;
							pu.deadLine_ = 1;

							string[] mesN = {
								LT("今日が〆切ですが・・・え！？完成してないんですか？！\n"
										+"・・・"),
								LT("・・・"),
								LT("なんとか明日まで〆切を延ばせましたが・・・これ以上は無理です!"),
								LT("もし完成しなかったら\n"+
										"私にはどうしようもないかもしれません・・・。"),
							};

							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, pu.headID_, pu.bodyID_, pu.GetName(), mesN, ""));
						}else{
							// A second missed deadline clears the extension. If event 74 is
							// available, the comic is kept and rolled back: `createType_` becomes
							// 3, all params are zeroed, `restCount_` goes up by one, the creation
							// period resets, `serialNum_` goes down by one, and
							// `knowEffectHistory_` is reset through `IntArrayStartSetData` using
							// its first entry. Both deadline counters are then cleared.
							pu.deadLinePlus_ = 0;
							Comic com = ap_.GetComic(ap_.player.serialIndex_);
							if(ap_.CheckExeEvent(74)) {
								ap_.systemLoadDOGEZAFlag_ = 0;
								ap_.SaveSettingData();

								ap_.ExeFixedEvent(ap_.subEvent, 74, true, "", com, pu);
								// 連載の俺はいったん面倒になるので
								ap_.player.createType_ = 3;
								for (int i=0 ; i<com.param_.Length ; i++) {
									com.param_[i] = 0;
								}
								com.restCount_ ++;
								com.createNowPeriod_ = 0;
								com.serialNum_ --;

								main.AppData.IntArrayStartSetData(com.knowEffectHistory_,
											com.knowEffectHistory_[0]);
								// 数値を戻しておく
								pu.deadLinePlus_ = 0;
								pu.deadLine_ = 0;
								int knowEffect = int.MinValue;	// 先生イベント
								for (int i=0 ; i<ap_.knowEffect_.Length ; i++) {
									if(knowEffect == int.MinValue) {
										if(ap_.knowEffect_[i].CheckExEffect(com)) {
											knowEffect = i;
										}
									}
								}
								ap_.player.actionState[1] = 1;
								if(knowEffect != int.MinValue && com.serialState_ != 2) {
									ap_.subEvent.AddElement(EventWindow.CreateKnowEvent(-1, com));
								}else{
									ap_.subEvent.AddElement(EventWindow.CreateNextSerial(-1));
								}
								return true;
							}
							// Without event 74 the request fails. Publisher confidence drops to 1
							// with a visit wait of 2, the comic moves to state 13, and the
							// player's creation type, request state and serial index are all
							// cleared. The settings are saved first, just as on the event-74 path.
							ap_.systemLoadDOGEZAFlag_ = 0;
							ap_.SaveSettingData();

							pu.deadLine_ = 0;
							int selectConf = pu.confidence_;	// 後に比較する
							pu.confidence_ = 1;
							pu.visitWait_ = 2;
							com.comicState_ = 13;

							ap_.player.createType_ = 0;

							ap_.player.requestState_[ap_.player.requestIndex_] = 0;
							ap_.player.actionState[1] = 1;
							ap_.player.serialIndex_ = int.MinValue;

							string[] mes = {
								LT("結局完成しませんでしたね…\n"
									+"編集部や印刷所は大変な騒ぎでしたよ。"),
								LT("代わりの原稿は他の先生がなんとか間に合わせてくれましたよ。"),
								LT("次があるかわかりませんが、またお会いしましょう。\n"
									+"失礼します。 ")
							};
							ap_.subEvent.AddElement(EventWindow.CreateTalkWindow(-1, pu.headID_, pu.bodyID_, pu.GetName(), mes, ""));

							// The confidence-change window appears only when confidence actually
							// fell. For example, a publisher at 3 drops to 1 and gets the window;
							// one that was already at 1 does not.
							if(selectConf > pu.confidence_) {	// 信頼度が今契約
								ap_.subEvent.AddElement(EventWindow.CreateConfidenceChange(-1, pu, 2));
							}
						}
					}else if(test == 2 && pu.deadLine_ == 5) {	// 連載の締め切り
						// Five days before a serial deadline, with `createType_` 0, events 93 to
						// 101 are tried in order. A greeting popup is queued for each event that
						// passes `CheckExeEvent`, even when `ExeFixedEvent` then returns false.
						// The method returns at the first event that runs.
						if(ap_.player.createType_ == 0) {
							for (int i=93 ; i<=101 ; i++) {
								if(ap_.CheckExeEvent(i)) {
									string scpname = pu.name;
									string mes = LT("こんにちは\n<0>の者です。",scpname);
									ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, pu.headID_, pu.bodyID_, mes, 1, 0));

									if(ap_.ExeFixedEvent(ap_.subEvent, i, true, "", null, pu)){
										return true;
									}
								}
							}
						}
					}else if(test == 2 && pu.deadLine_ == 4) {	// 連載の〆切前日
						if((ap_.player.createType_ == 2 ||	// 原作担当
								ap_.player.createType_ == 3) &&
									pu.deadLine_ == 4) {
							Comic com = ap_.GetComic(ap_.player.serialIndex_);
							// Four days before the deadline, with `createType_` 2 or 3 and on the
							// second serial episode, the first value of the first `rankHistory`
							// entry picks the ranking event. A value of 16 or more gives 23, 11–15
							// gives 22, 6–10 gives 21, 2–5 gives 20, and anything lower gives 19.
							// For example, 12 gives event 22, and the value is passed to the event
							// as text.
							if(com.serialNum_ == 2) {		// 今回が2回目応援人気ランキングイベント
								int setPoint =((int[])com.rankHistory.ElementAt(0))[0];
								int evExe = int.MinValue;
								if(16 <= setPoint) {	// 1位
									evExe = 23;
								}else if(11 <= setPoint) {
									evExe = 22;
								}else if(6 <= setPoint) {
									evExe = 21;
								}else if(2 <= setPoint) {
									evExe = 20;
								}else{	// ランク外
									evExe = 19;
								}
								string scpname = pu.name;
								string mes = LT("こんにちは\n<0>の者です。",scpname);
								ap_.subEvent.AddElement(EventWindow.CreatePopUpMessage(-1, pu.headID_, pu.bodyID_, mes, 1, 0));
								ap_.ExeFixedEvent(ap_.subEvent, evExe, true, ""+setPoint, com, pu);
							}
						}
					}
				}
			}
			// Paths that only queue events without returning true end here with false: the
			// extension, the failed request and the pre-deadline events.
			return false;
		}
	}
}
