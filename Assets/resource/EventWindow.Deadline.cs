/*
 * Runs three scripted event windows: a publisher's deadline visit, the editorial verdict on a
 * one-shot manuscript, and a house move. Each static Create* builds an EventWindow, usually with a
 * talk dialog_ already in place. The matching Pro* is called once per frame, advances the step in
 * winExeNum_, and returns true when the event ends. Draw* renders whichever step is current.
 * Instance fields such as deadLineStock_, deadLinePub_, resultPub_, winCom_ and moveBlackCount_
 * carry state between these calls. Follow-up windows are queued on ap_.subEvent, either appended
 * or inserted at index 0.
 */
using java.util;

using Graphics = bririlin.unity.ui.Graphics;
using bririlin.unity.util;
using mySystem.resource;
using main;
using mySystem.lib.counter;
using mySystem.ui;
using objects;
using form;

using bririlin.unity.surface;

using script;

namespace resource {

public partial class EventWindow {

	/**
	 * 〆切イベント
	 *
	 * @return イベントクラス
	 */
	public static EventWindow CreateDeadLine(int after, bool delivery = false) {
		EventWindow c = new EventWindow(EventWindow.TYPE_DEAD_LINE, after, 2);
		// The request state at the player's current requestIndex_ picks the greeting's second
		// line: 1 gives the one-shot pickup line and 2 the first-serial-chapter line. Any other
		// value leaves an empty string.
		int m = c.ap_.player.requestState_[c.ap_.player.requestIndex_];
		int i = c.ap_.player.requestIndex_;
		c.deadLineStock_ = new Vector();
		// The visiting publisher is looked up by the player's road and the same requestIndex_, so
		// that index must be valid in that publisher row.
		Publisher pub = c.ap_.publishData_[c.ap_.player.myRoad_][i];
		c.deadLinePub_ = pub;
		string str = string.Empty;
		if (m == 1) {
			str = system.KairoText.LT("先日依頼した読切原稿を頂きに来ました。");
		}
		if (m == 2) {
			str = system.KairoText.LT("先日依頼した連載漫画の一話目を頂きに参りました。");
		}
		string[] msg = { system.KairoText.LT("こんにちは\n<0>のものです。",
				pub.name), str };
		c.dialog_ = EventWindow.CreateTalkWindow(after, pub.headID_,
				pub.bodyID_, pub.GetName(), msg, string.Empty);
		c.deliveryFlag_ = delivery;
		// Delivery mode gathers every comic in state 4, the ones the menu counts as stock. If any
		// exist, the event starts directly at the selection step 2, skipping the greeting and the
		// menu. With no stock the flag is cleared and the event runs normally from step 0.
		if (delivery) {
			c.deadLineStock_.RemoveAllElements();
			for (int j = 0; j < c.ap_.comicList_.Size(); j++) {
				Comic com = (Comic) c.ap_.comicList_.ElementAt(j);
				if (com.comicState_ == 4) {
					c.deadLineStock_.AddElement(com);
				}
			}
			if (0 < c.deadLineStock_.Size()) {
				c.winExeNum_ = 2;
			} else {
				c.deliveryFlag_ = false;
			}
		}
		return c;
	}

	/// <summary>
	/// Steps: 0 is the greeting, 1 the three-choice menu, 2 choosing a stock comic, 4 the extension
	/// reply, and 5 the refusal reply. Returns true only when the whole event is over. n1 records
	/// the step on entry so that any change triggers a background refresh at the end.
	/// </summary>
	bool ProDeadLine() {
		int n1 = winExeNum_;
		if (winExeNum_ == 0) {
			if (dialog_.Process())

			{
				refreshBackImgFlag_ = true;
				winExeNum_++;
				dialog_ = null;
			}
		} else if (winExeNum_ == 1) {
			gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
			// Focus wraps over three options, matching the labels drawn for step 1: 0 hands over,
			// 1 extends and 2 refuses.
			winFocus_[0] = FocusPro(winFocus_[0], 3, 0);
			if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)) {
				refreshBackImgFlag_ = true;
				if (winFocus_[0] == 0) {
					// The stock is rebuilt from comicList_ at the moment of choosing. If it is
					// empty, a notice dialog goes to the front of subEvent and the menu stays at
					// step 1.
					deadLineStock_.RemoveAllElements();
					for (int j = 0; j < ap_.comicList_.Size(); j++) {
						Comic com = (Comic) ap_.comicList_.ElementAt(j);
						if (com.comicState_ == 4) {
							deadLineStock_.AddElement(com);
						}
					}
					if (0 < deadLineStock_.Size()) {
						refreshBackImgFlag_ = true;
						winExeNum_ = 2;
					} else {
						ap_.subEvent
								.InsertElementAt(
										CreateDialogWindow(
												-1,
												system.KairoText.LT("原稿のストックがありません"),
												0), 0);
					}
				} else if (winFocus_[0] == 1) {
					string[] dump = null;
					// deadLinePlus_ of 0 means no extension has been granted yet, so this reply
					// agrees to one day. Any other value gets the refusal reply, and step 4 then
					// returns to the menu.
					if (deadLinePub_.deadLinePlus_ == 0) {
						dump = new string[] {
								system.KairoText.LT("うーん…\nじゃあなんとか一日だけ延ばしますので"),
								system.KairoText.LT("必ず明日には完成させておいて下さい。") };
					} else {
						dump = new string[] {
								system.KairoText.LT("先生、勘弁して下さい！\nもう延長できませんよ・・・"),
								system.KairoText.LT("\n原稿をおねがいします！！") };
					}
					winExeNum_ = 4;
					dialog_ = CreateTalkWindow(-1, deadLinePub_.headID_,
							deadLinePub_.bodyID_, deadLinePub_.GetName(), dump,
							string.Empty);
				} else if (winFocus_[0] == 2) {
					string[] dump = null;
					// deadLineDontPassCount_ counts refusals. The first only scolds, and step 5
					// returns to the menu. The second ends the visit, and step 5 lowers the
					// publisher's confidence.
					if (deadLineDontPassCount_ == 0) {
						dump = new string[] {
								system.KairoText.LT("え!?\n\n何を言ってるんですか!?"),
								system.KairoText.LT("今日が〆切ですよ。\n早く渡してください。") };
					} else {
						dump = new string[] {
								system.KairoText.LT("…そうですか\n原稿を渡してもらえませんか…"),
								system.KairoText.LT("とても残念です…。\n編集部には私から話をしますが…"),
								system.KairoText.LT("今後・・・原稿の依頼はないかもしれません。\n失礼します。") };
						deadLinePub_.deadLinePlus_ = 0;
					}

					dialog_ = CreateTalkWindow(-1, deadLinePub_.headID_,
							deadLinePub_.bodyID_, deadLinePub_.GetName(), dump,
							string.Empty);
					winExeNum_ = 5;
				}
			}
		} else if (winExeNum_ == 2) {
			if (deliveryFlag_) {
				gc_.SetSoftLabel(string.Empty, string.Empty, null, null);
			} else {
				gc_.SetSoftLabel(string.Empty, system.KairoText.LT("戻る"), null,
						null);
			}
			// Soft key 2 goes back to the menu. In delivery mode its label is blank, but the key
			// is still read.
			if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_SOFT2)) {
				refreshBackImgFlag_ = true;
				winExeNum_ = 1;
			}
			// winFocus_[1] indexes deadLineStock_, and DrawDeadLine reads the same index to show
			// the current comic.
			winFocus_[1] = FocusPro(winFocus_[1], deadLineStock_.Size(), 1);
			if (CanvasEx.GetKeyD(gc_, bririlin.unity.ui.Canvas.KEY_ENTER)) {
				// The chosen comic is tagged with this publisher's ID, and the extension counter
				// is reset for the next deadline.
				Comic winCom = (Comic) deadLineStock_.ElementAt(winFocus_[1]);
				winCom.publisherIndex_ = deadLinePub_.ID;
				deadLinePub_.deadLinePlus_ = 0;
				string[] dump = null;
				// A one-shot request sets the comic to state 9 with readOneWait_ 3 and moves the
				// request to state 3. Because the request leaves state 1 here, the serial branch
				// below cannot also fire in the same call.
				if (ap_.player.requestState_[ap_.player.requestIndex_] == 1) {
					winCom.comicState_ = 9;
					winCom.readOneWait_ = 3;
					ap_.player.requestState_[ap_.player.requestIndex_] = 3;
					dump = new string[] {
							system.KairoText.LT("はい、確かに頂きました。\nさっそく、編集部に持ち帰ります。"),
							system.KairoText.LT("ありがとうございました。") };
					ap_.subEvent.AddElement(CreateTalkWindow(-1,
							deadLinePub_.headID_, deadLinePub_.bodyID_,
							deadLinePub_.GetName(), dump, string.Empty));
				}
				// A serial request makes this comic the player's serial at episode 1. It clears
				// the serial plan history and request plans, drops every comic in state 1, and
				// then queues the talk and the next-serial event, in that order.
				if (ap_.player.requestState_[ap_.player.requestIndex_] == 2) {

					ap_.player.serialIndex_ = winCom.createID_;
					ap_.player.createType_ = 2;
					winCom.serialNum_ = 1;
					winCom.comicState_ = 12;
					for (int i = 0; i < ap_.player.serialPlanHistory_.Length; i++) {
						ap_.player.serialPlanHistory_[i] = 0;
					}
					ap_.player.requestPlanList_.RemoveAllElements();
					deadLinePub_.deadLinePlus_ = 0;
					bool isInstance = false;
					// The loop iterates backwards so that removing an element never shifts a comic
					// that has not been checked yet.
					for (int i = ap_.comicList_.Size() - 1; 0 <= i; i--) {
						Comic com = (Comic) ap_.comicList_.ElementAt(i);
						if (com.comicState_ == 1) {
							ap_.comicList_.RemoveElement(com);
							isInstance = true;
						}
					}
					// When nothing was dropped, a single space is passed instead, so the talk has
					// no notice about abandoning the current manuscript.
					string inst = " ";
					if (isInstance) {
						inst = system.KairoText
								.LT("連載が始まりますので今描いてる原稿はやめにして<page>");
					}
					dump = new string[] { system.KairoText.LT("", inst) };
					ap_.subEvent.AddElement(CreateTalkWindow(-1,
							deadLinePub_.headID_, deadLinePub_.bodyID_,
							deadLinePub_.GetName(), dump, string.Empty));
					ap_.subEvent.AddElement(CreateNextSerial(-1));
				}
				return true;
			}
		} else if (winExeNum_ == 4) {
			if (dialog_.Process()) {
				// The first extension sets deadLine_ to 1, marks deadLinePlus_ and ends the event.
				// If an extension was already used, the player is sent back to the menu.
				if (deadLinePub_.deadLinePlus_ == 0) {
					deadLinePub_.deadLine_ = 1;
					deadLinePub_.deadLinePlus_ = 1;
					return true;
				} else {
					winExeNum_ = 1;
					dialog_ = null;
				}
			}
		} else if (winExeNum_ == 5) {
			if (dialog_.Process()) {
				if (deadLineDontPassCount_ == 0) {
					deadLineDontPassCount_++;
					winExeNum_ = 1;
					dialog_ = null;
				} else {
					// After a second refusal, confidence is forced to 1, the request is cleared
					// and the serial index is reset. A confidence-change window is queued only if
					// confidence actually fell: a publisher at 3 gets one, a publisher already at
					// 1 does not.
					int saveConfi = deadLinePub_.confidence_;
					deadLinePub_.confidence_ = 1;
					deadLinePub_.visitWait_ = 2;
					ap_.player.requestState_[ap_.player.requestIndex_] = 0;
					ap_.player.serialIndex_ = int.MinValue;
					if (saveConfi > deadLinePub_.confidence_) {
						ap_.subEvent.AddElement(
								CreateConfidenceChange(-1, deadLinePub_, 2));
					}
					return true;
				}
			}
		}
		// Any step change in this frame, including those made above, forces the background to be
		// redrawn.
		if (n1 != winExeNum_) {
			refreshBackImgFlag_ = true;
		}
		return false;
	}

	void DrawDeadLine(Graphics g) {
		if (winExeNum_ == 0) {
			dialog_.Draw(g);
		}
		if (winExeNum_ == 1) {
			string[] op = { system.KairoText.LT("原稿を渡す"),
					system.KairoText.LT("〆切を延長"), system.KairoText.LT("渡さない") };
			int w = DISP_DIALOG_WITDH;
			int h = DISP_DIALOG_HEIGHT;
			// The window title inserts the magazine name of the visiting publisher.
			AppData.DrawWindow(g, 0, system.KairoText.LT("<0>〆切",
					deadLinePub_.magazineName), w, h, 0, null, true, true);
			// 選択肢描画
			if (Language.English()) {
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
			}
			for (int i = 0; i < op.Length; i++) {
				// The focused option uses the left 64-pixel half of sprite 129 and the others the
				// right half. Options sit 69 pixels apart starting at x 15, which gives x 15, 84
				// and 153.
				int flag = i == winFocus_[0] ? 0 : 1;
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(129), 15
						+ 69 * i, 29,
						64 * flag, 0, 64,
						64);
				// Icon sprite 130 holds one 32-pixel cell per option, picked by option index i.
				GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(130), 15
						+ 69 * i + 14, 35, 0
						+ 32 * i, 0, 32, 32);
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				GraphicsEx.DrawAnchorString(g, op[i], 15
						+ 69 * i, 87, 64, 0,
						GraphicsEx.ANCHOR_WIDTH_CENTER);
				// The touch id ORs the option index into a constant so that each of the three
				// tiles reports its own index.
				AddTouchListEx(
						10,
						15 + 69 * i,
						29,
						64,
						64,
						196608 | i,
						TouchOption.Create().Margin(0, 0, 0, 0));
			}
			if (Language.English()) {
				GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
			}
			// ストック原稿数
			g.SetColor(22, 110, 255);
			GraphicsEx.DrawStringEx(g, system.KairoText.LT("ｽﾄｯｸ原稿数"),
					60, 116, 1);
			// The stock count is recounted from comicList_ on every frame rather than taken from
			// deadLineStock_, so it is correct even before the stock list is built.
			int stockNum = 0;
			for (int i = 0; i < ap_.comicList_.Size(); i++) {
				Comic com = (Comic) ap_.comicList_.ElementAt(i);
				if (com.comicState_ == 4) {
					stockNum++;
				}
			}
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, system.KairoText.LT("", stockNum), 161, 116, 4);

		}
		if (winExeNum_ == 2) {
			int w = DISP_WINDOW_WITDH;
			int h = 218;
			string header = system.KairoText.LT("どの作品を渡しますか");
			bool pageFlag = false;
			// A page counter is shown only when there is more than one stock comic. For example,
			// focus 0 out of 3 comics gives "1/3".
			if (1 < deadLineStock_.Size()) {
				header = header + "　" + (winFocus_[1] + 1) + "/"
						+ deadLineStock_.Size();
				pageFlag = true;
			}
			AppData.DrawWindow(g, -1, header, w, h, 1, null, true, false);
			// 原稿詳細
			AppData.DrawBox(g, 8, 26, 218, 158);
			// ページ移動
			if (pageFlag) {
				AppData.DrawMoveArrow(g, 1, 2, 20, 5, DISP_PAGE_ARRORW_SPACE);

				// These two touch areas split the top 48-pixel band into left and right halves of
				// 120 pixels each for paging.
				AddTouchListEx(1, 0, 0, 120, 48,
						65552, TouchOption.Create(4)
								.Margin(0, 0, 15, 0));
				AddTouchListEx(1, 120, 0, 120, 48,
						65554, TouchOption.Create(4)
								.Margin(0, 0, 15, 0));
			}
			// Step 2 is entered only when the stock is non-empty, so this index lookup has an
			// element to read.
			Comic com = (Comic) deadLineStock_.ElementAt(winFocus_[1]);
			// The comic's three setting indices are resolved to names and joined by tabs into one
			// argument for the coloured format string.
			string str = system.KairoText.LT("<co=3d64c8><0></co> × <co=3d64c8><1></co>  × <co=3d64c8><2></co>",
					ap_.comSetting_[ap_.player.myRoad_].settingName[com.setting_[0]]
							+ "\t" + ap_.comTheme_[com.setting_[1]].name
							+ "\t" + ap_.comStage_[com.setting_[2]].name);
			// マンガイメージ
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE - 1);
			g.DrawString2(str, 120, 40
					+ GraphicsEx.GetOffSetPosY() + GraphicsEx.GetFontOffset(g), 2);
			GraphicsEx.SetFontSize(g, GraphicsEx.DEFUALT_FONT_SIZE);
			GraphicsEx.DrawImageEx(g, ap_.commonImg.GetImg(145), 15,
					46);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
			GraphicsEx.DrawStringEx(g, system.KairoText.LT("作品名"), 22, 62,
					1);
			g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
			GraphicsEx.DrawAnchorString(g, com.name_, 20, 62, w, 0,
					GraphicsEx.ANCHOR_WIDTH_CENTER);
			DrawComicState(g, com, 1, w, h, false);
		}
		if (winExeNum_ == 4) {
			dialog_.Draw(g);
		}
		if (winExeNum_ == 5) {
			dialog_.Draw(g);
		}
	}

	/**
	 *
	 * 編集部 評価
	 *
	 * @return イベント
	 */
	public static EventWindow CreateReadOneResult(int after, Comic com) {
		// The judgment tier type follows confidence: 1 maps to 2, 2 to 3 and 3 to 4. Any other
		// confidence leaves it at -1.
		EventWindow c = new EventWindow(TYPE_READ_ONE_RESULT, after,
				0);
		int comp = com.publisherIndex_;
		Publisher pu = c.ap_.publishData_[c.ap_.player.myRoad_][comp];
		c.resultPub_ = pu;
		// The pending request is cleared as soon as the result event is created, whether or not
		// the manuscript is accepted.
		c.ap_.player.requestState_[c.ap_.player.requestIndex_] = 0;
		int type = -1;
		if (pu.confidence_ == 1) {
			type = 2;
		}
		if (pu.confidence_ == 2) {
			type = 3;
		}
		if (pu.confidence_ == 3) {
			type = 4;
		}
		c.winCom_ = com;
		int[] point = pu.GetPointJudgment(type,
				pu.ColComicPoint(com, false), com);
		string[] msg = null;
		c.readOneResult_ = 1;
		// point[0] equal to 1 is treated as rejection, as the rejection talk in the else branch
		// shows. Any other value is accepted, with point[1] as the base pay and a fixed 9
		// experience.
		if (point[0] != 1) {
			com.comicState_ = 10;
			c.readOneResult_ = 0;
			c.readOneResultPay_ = point[1];
			c.readOneResultExp_ = 9;
			Adopt adp = null;
			// When several adoption entries match the publisher and the tier, the last one wins.
			for (int i = 0; i < c.ap_.adoptList_.Length; i++) {
				Adopt a = c.ap_.adoptList_[i];
				if (pu.ID == a.companyID_ && a.type_ == type) {
					adp = a;
				}
			}
			// テーマ相性
			ComicData themeDat = c.ap_.comTheme_[com.setting_[1]];
			// 舞台相性
			ComicData stageDat = c.ap_.comStage_[com.setting_[2]];
			int coef = 0;
			// Each fan layer of the adoption entry adds 2 if it matches the theme's good fan and 2
			// if it matches the stage's. A nonzero coef multiplies the pay. For example, base pay
			// 100 with one layer matching both gives coef 4 and pay 400.
			for (int i = 0; i < adp.fanLayer_.Length; i++) {
				if (themeDat.goodFan_ == adp.fanLayer_[i]) {
					coef += 2;
				}
				if (stageDat.goodFan_ == adp.fanLayer_[i]) {
					coef += 2;
				}
				if (AppData.DEBUG_INFO) {
					AppData.debugComicStr_ += system.KairoText
							.LT("相性=<0>\n", Publisher.fanLisrStr[adp.fanLayer_[i]]);
				}
			}
			if (coef != 0) {
				if (AppData.DEBUG_INFO) {
					Log.Info("基本稿料=" + c.readOneResultPay_, null);
					AppData.debugComicStr_ += system.KairoText.LT("基本稿料=<0>",
							c.readOneResultPay_);
				}
				c.readOneResultPay_ *= coef;
				if (AppData.DEBUG_INFO) {
					Log.Info("加工稿料=" + c.readOneResultPay_, null);
					AppData.debugComicStr_ += system.KairoText.LT("加工稿料=<0>",
							c.readOneResultPay_);
				}
			}
			if (point[0] == 4) {
				c.readOneResultType_ = 0;
			}
			if (point[0] == 3) {
				c.readOneResultType_ = 1;
			}
			if (point[0] == 2) {
				c.readOneResultType_ = 2;
			}
			// While trophy flag 2 is 0, pay is fixed at payDef_ times 8 and coef is zeroed, so the
			// bonus comment below cannot appear.
			if (pu.getTrophyFlag_[2] == 0) {
				coef = 0;
				c.readOneResultPay_ = pu.payDef_ * 8;
			}
			string payComment = string.Empty;
			if (coef == 4) {
				payComment = system.KairoText.LT("いただいた原稿が弊社のﾌｧﾝ層と合っていて非常に魅力的でした!!<page>今回の原稿料は少し上乗せしておきましたよ。");
			}
			msg = new string[] {
					system.KairoText.LT("以前は読切原稿を描いて頂き、お世話になりました。"),
					system.KairoText.LT("無事今週号に掲載できて人気も上々ですよ。"),
					system.KairoText.LT("また頼むことがあると思うのでよろしくお願いします。"),
					system.KairoText.LT("", payComment) };
			AppData s = AppData.GetInstance();
			s.player.PublishFanLetter(0, com, pu);
		} else {
			// A rejected comic goes to state 11, delays the publisher's next visit, and keeps
			// readOneResult_ at 1, so no pay step follows.
			com.comicState_ = 11;
			pu.visitWait_ = 2;
			msg = new string[] {
					system.KairoText.LT("編集部で検討したのですが…\nこの原稿はおもしろくないということで"),
					system.KairoText.LT("不採用になりました。\n私は面白いと思ったんですけども…。"),
					system.KairoText.LT("実力はあると思うので次の機会に期待してます。"),
					system.KairoText.LT("ボツですので・・・原稿料はありません。\nそれでは失礼します。"), };
		}
		// The debug text accumulated above is shown once and then emptied.
		if (AppData.DEBUG_INFO && AppData.GetDebugFlag(40)) {
			CanvasEx.ShowDialog(string.Empty, AppData.debugComicStr_);
			AppData.debugComicStr_ = string.Empty;
		}
		c.dialog_ = CreateTalkWindow(-1, pu.headID_, pu.bodyID_,
				pu.GetName(), msg, string.Empty);
		return c;
	}

	/// <summary>
	/// Step 0 plays the verdict talk. For an accepted comic, step 1 plays the pay window and then
	/// grants fans, stats, experience and confidence. point is recomputed on every call with the
	/// same inputs as at creation.
	/// </summary>
	bool ProReadOneResult() {
		// 原稿採点
		int type = -1;
		if (resultPub_.confidence_ == 1) {
			type = 2;
		}
		if (resultPub_.confidence_ == 2) {
			type = 3;
		}
		if (resultPub_.confidence_ == 3) {
			type = 4;
		}
		int[] point = resultPub_.GetPointJudgment(type,
				resultPub_.ColComicPoint(winCom_, false), winCom_);
		// 金額表示
		if (winExeNum_ == 0) {
			// When accepted, the pay window replaces the talk and the pay is added to
			// eventAfterAddMoney_. When rejected, only the evaluation window is queued at the
			// front, and the event ends.
			if (dialog_.Process()) {
				if (readOneResult_ == 0) {
					winExeNum_++;
					dialog_ = CreateEventWindow(-1, 2,
							system.KairoText.LT("", readOneResultPay_), "\n", -1, -1);
					dialog_.eventPayPrice_ = readOneResultPay_;
					ap_.eventAfterAddMoney_ += readOneResultPay_;
					winExeNum_ = 1;
				} else {
					dialog_ = null;
					AppData.GetInstance().subEvent.InsertElementAt(CreateEvaluation(-1, winCom_,
							resultPub_, point[0]), 0);
					return true;
				}
			}
		} else if (winExeNum_ == 1) {
			if (dialog_.Process()) {
				// fanAddCount_[0][0] caps this fan gain at three results per publisher.
				if (resultPub_.fanAddCount_[0][0] < 3) {
					resultPub_.fanAddCount_[0][0]++;
					if (AppData.DEBUG_INFO) {
						Log.Info("親密度=" + resultPub_.confidence_, null);
					}
					if (AppData.DEBUG_INFO) {
						Log.Info("type" + readOneResultType_, null);
					}
					// 小数点を取って確率を出す
					int index = resultPub_.confidence_;
					// Confidence is clamped to the last row of the rate table. With four rows, a
					// confidence of 5 uses row 3.
					if (Publisher.readOneAddFanRate.Length - 1 < index) {
						index = Publisher.readOneAddFanRate.Length - 1;
					}
					int rate = Publisher.readOneAddFanRate[index][readOneResultType_];
					if (AppData.DEBUG_INFO) {
						Log.Info("rate" + rate, null);
					}
					int addPop = 0;
					for (int i = 0; i < resultPub_.fanLayer_.Length; i++) {
						// Each layer contributes its [1] value times rate percent, using integer
						// division. Layers of 150 and 50 at rate 10 give 15 + 5 = 20. A total of 0
						// is raised to 1.
						addPop += resultPub_.fanLayer_[i][1] * rate / 100;
					}
					if (addPop <= 0) {
						addPop = 1;
					}
					if (AppData.DEBUG_INFO) {
						Log.Info("pop add=" + addPop, null);
					}
					// Only the first slot carries the gain; the slots after it stay zero.
					int[] k = new int[resultPub_.fanLayer_.Length + 1];
					k[0] = addPop;
					ap_.subEvent.AddElement(CreateFunList(-1,
							resultPub_, k));
				}
				Adopt adp = null;
				for (int i = 0; i < ap_.adoptList_.Length; i++) {
					Adopt a = ap_.adoptList_[i];
					if (resultPub_.ID == a.companyID_ && a.type_ == type) {
						adp = a;
					}
				}
				// A random bonus kind is drawn from the adoption entry, then remapped as 1 to 3, 2
				// to 4 and 3 to 2 before listing rewards. It is then mapped again to the stat type
				// for CreateGetState: 3 gives 1, 4 gives 2 and 2 gives 0.
				int stKind = adp.bonusList_[mySystem.ui.CanvasEx
						.GetRandInt(gc_, adp.bonusList_.Length)];
				// 0自分のいる雑誌 1同系列雑誌 2一般 3雑誌指定 4系列指定
				if (stKind == 1) {
					stKind = 3;
				} else if (stKind == 2) {
					stKind = 4;
				} else if (stKind == 3) {
					stKind = 2;
				}

				Vector disp = new Vector();
				// Only rank entries for the player's road and at or below the player's comicRank_
				// add rewards to disp.
				for (int i = 0; i < ap_.rankData_.Length; i++) {
					if (ap_.rankData_[i].mode_ == ap_.player.myRoad_
							&& ap_.player.comicRank_ >= ap_.rankData_[i].rank_) {
						ap_.rankData_[i].GetList(disp, stKind);
					}
				}
				int stType = -1;
				if (stKind == 3) {
					stType = 1;
				}
				if (stKind == 4) {
					stType = 2;
				}
				if (stKind == 2) {
					stType = 0;
				}
				if (0 < disp.Size()) {
					ap_.subEvent.AddElement(CreateGetState(-1, stType,
							disp));
				}
				ap_.subEvent.AddElement(CreateGetExp(-1,
						readOneResultExp_, string.Empty));
				ap_.player.stateList[Player.STATE_EXP_STOCK]
						+= readOneResultExp_;
				// cb keeps the old confidence so that a confidence-change window is queued after
				// the increment.
				int cb = resultPub_.confidence_;
				resultPub_.confidence_++;
				if (ap_.CheckExeEvent(44)) {
					ap_.ExeFixedEvent(44);
				}
				// The evaluation is inserted at index 0, ahead of the windows appended above.
				AppData.GetInstance().subEvent.InsertElementAt(
						CreateEvaluation(-1, winCom_, resultPub_, point[0]), 0);
				if (cb < resultPub_.confidence_) {
					ap_.subEvent.AddElement(CreateConfidenceChange(-1,
							resultPub_, 1));
				}
				dialog_ = null;
				return true;
			}
		}
		return false;
	}

	void DrawReadOneResult(Graphics g) {
		dialog_.Draw(g);
	}

	/**
	 *
	 * 引越しイベント
	 *
	 * @return イベント
	 */
	public static EventWindow CreateMove(int after) {
		// moveBlackCount_ starts at 255 for the fade. The mover name is stored because the closing
		// talk in ProMove reuses it.
		EventWindow c = new EventWindow(TYPE_MOVE, after, 0);
		c.moveBlackCount_ = 255;
		string[] msg = { system.KairoText.LT("毎度こんにちは\n森野引越しｾﾝﾀｰの者です。"),
				system.KairoText.LT("この度は、数ある引越し会社からわが社を選定していただきありがとうございました。"),
				system.KairoText.LT("それでは、作業をはじめたいと思います。しばらくお待ちください。") };
		c.moverName_ = system.KairoText.LT("森野引越しｾﾝﾀｰ");
		c.dialog_ = CreateTalkWindow(-1, int.MinValue,
				int.MinValue, c.moverName_, msg, string.Empty);
		return c;
	}

	bool ProMove() {
		if (winExeNum_ == 0) {
			if (dialog_.Process()) {
				// BGM volume is halved while the move runs and restored at the end of step 2.
				ap_.sndMana_.SetVolBgm(SoundManager.ToVol(ap_.systemSettingInfo_[1] / 2));
				winExeNum_++;
				dialog_ = null;
			}
		} else if (winExeNum_ == 1) {
			refreshBackImgFlag_ = true;
			// 暗転
			moveBlackCount_ -= 25;
			if (moveBlackCount_ < -150) {
				moveBlackCount_ = 0;
				winExeNum_++;
				// 引っ越し
				// デザイン情報保存
				Vector oldRoomDefObj = ap_.GetRoomAllObj();
				// Wall objects with a nonzero objType_ and all floor objects are saved in list
				// order, so their designs can be reapplied to the new room.
				Vector wallObj = new Vector();
				Vector floorObj = new Vector();
				for (int i = 0; i < oldRoomDefObj.Size(); i++) {
					RoomObject obj = (RoomObject) oldRoomDefObj.ElementAt(i);
					if (obj.defType == 2
							&& obj.objType_ != 0) {
						wallObj.AddElement(new int[] { obj.objType_ });
					}
					if (obj.defType == 4) {
						floorObj.AddElement(new int[] { obj.objType_ });
					}
				}
				// The room level advances and wraps to 0 after the last entry of AppData.roomSet.
				ap_.player.stateList[Player.STATE_ROOM_LV] = (ap_.player.stateList[Player.STATE_ROOM_LV] + 1)
						% AppData.roomSet.Length;
				GameScene gScen = (GameScene) CanvasEx
						.GetExeProcess(gc_);
				// 部屋情報書き換え
				gScen.MoveInit(ap_.player.stateList[Player.STATE_ROOM_LV]);
				// 人間初期位置セット
				for (int i = 0; i < ap_.human_.Size(); i++) {
					Human hum = (Human) ap_.human_.ElementAt(i);
					hum.MoveStateInit();
					// People are re-placed with staggered waits of 5, 10, 15 and so on.
					hum.moveWait_ = (i + 1) * 5;
				}
				// デザイン情報再生成
				oldRoomDefObj = ap_.GetRoomAllObj();
				int wallIndex = 0;
				int floorIndex = 0;
				// Saved types are reapplied in order to the new room's wall and floor objects.
				// Objects beyond the saved count keep their defaults.
				for (int i = 0; i < oldRoomDefObj.Size(); i++) {
					RoomObject obj = (RoomObject) oldRoomDefObj.ElementAt(i);
					if (obj.defType == 2
							&& wallIndex < wallObj.Size()) {
						int[] save = (int[]) wallObj.ElementAt(wallIndex);
						obj.Init(obj.defType, save[0], obj.angle_);
						wallIndex++;

					}
					if (obj.defType == 4
							&& floorIndex < floorObj.Size()) {
						int[] save = (int[]) floorObj.ElementAt(floorIndex);
						obj.Init(obj.defType, save[0], obj.angle_);
						floorIndex++;
					}
				}
				// Only on reaching room level 1 are the item counters adjusted. The first floor
				// object of type 0 becomes type 2, the loop stops, and equipment is recalculated.
				if (ap_.player.stateList[Player.STATE_ROOM_LV] == 1) {
					// 無料チケを削除
					ap_.player.itemList[4][2][1] = 0;
					ap_.player.itemList[4][2][2]++;
					Vector roomObj = ap_.GetRoomAllObj();
					// 家具屋の不具合回避で全てを削除しない
					bool isChair = false;
					for (int i = 0; i < roomObj.Size(); i++) {
						objects.RoomObject o = (objects.RoomObject) roomObj
								.ElementAt(i);
						if (o.defType == 4
								&& o.objType_ == 0) {
							o.Init(o.defType, 2,
									o.angle_);
							isChair = true;
							break;
						}
					}
					ap_.player.UpdateEquip();
				}
			}
		} else if (winExeNum_ == 2) {
			refreshBackImgFlag_ = true;
			// The fade back runs from 0 by 25 per frame: 11 frames reach 275, which is clamped to
			// 255 before step 3 begins.
			moveBlackCount_ += 25;
			if (255 < moveBlackCount_) {
				moveBlackCount_ = 255;
				winExeNum_++;
				int i = ap_.player.stateList[Player.STATE_ROOM_LV];
				// titleStr is indexed by the new room level, and level 0 uses the empty entry.
				// Only msg[0] is shown.
				string[] titleStr = { string.Empty,
						system.KairoText.LT("初めて家具に傷をつけずに引っ越せました。\nホントよかったです。"),
						system.KairoText.LT("奇跡的に忘れ物せずに引っ越せました。\nホントよかったです。"),
						system.KairoText.LT("ここはデバッグルーム") };
				string[][] msg = {
						new string[] {
								system.KairoText.LT("ふー、<0>", titleStr[i]),
								system.KairoText.LT("それでは、本日はありがとうございました。\n報酬は例の口座に頼むよ。") },
						new string[] { system.KairoText.LT("増築工事が無事に完了しました。") } };
				dialog_ = CreateTalkWindow(-1, int.MinValue,
						int.MinValue, moverName_, msg[0], string.Empty);
				ap_.sndMana_.SetVolBgm(SoundManager.ToVol(ap_.systemSettingInfo_[1]));
			}
		}
		// This is a plain if rather than else-if, so step 3 starts processing in the same frame
		// that step 2 sets it.
		if (winExeNum_ == 3) {
			if (dialog_.Process()) {
				// 連続移動完了のイベントチェック
				if (ap_.CheckExeEvent(64)) {
					ap_.ExeFixedEvent(64);
				}
				dialog_ = null;
				return true;
			}
		}
		return false;
	}

	void DrawMove(Graphics g) {
		if (winExeNum_ == 0 || winExeNum_ == 3) {
			dialog_.Draw(g);
		}
		if (winExeNum_ == 1 || winExeNum_ == 2) {
			// The count dips below 0 and can pass 255 only transiently, so it is clamped to 0..255
			// before being used as the fill level.
			int block = moveBlackCount_;
			if (block < 0) {
				block = 0;
			}
			if (255 < block) {
				block = 255;
			}
			ap_.FillScreen(g, Graphics.GetColorOfRGB(0, 0, 0), block);
		}
	}

}

}
