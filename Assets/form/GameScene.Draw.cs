using bririlin.unity.graphics;
using bririlin.unity.ui;
using java.util;
using main;
using mySystem.ui;
using objects;
using resource;

namespace form
{
	//*****************************************************
	// 画面クラス(GameScene) 描画と演出
	//*****************************************************
	public partial class GameScene : MyFormBase
	{
		const int SCALE_MIN = 50;			//!< 表示倍率の下限(％)
		const int SCALE_MAX = 200;			//!< 表示倍率の上限(％)
		const int ACHIEVE_SHOW_COUNT = 30;	//!< 売上達成メッセージを出す時計の進み数
		const int READER_NUM = 3;			//!< 読者の人数
		const int READER_Y = 150;			//!< 読者の立つ高さ
		const int READER_COMMENT_FRAME = 40;	//!< 読者の感想を出すフレーム数
		const int MEETING_NUM = 3;			//!< 会議に出る編集者の人数
		const int DEPTH_HUMAN = 1;			//!< 奥行き並べ替えの種類 人
		const int DEPTH_OBJECT = 0;			//!< 奥行き並べ替えの種類 物

		//======================================
		// 描画
		//======================================
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			// オフスクリーンに描けていればそれを貼る、まだなら直接描く
			if (offscreenObject_ != null && !offscreenObject_.IsEmpty)
			{
				g.DrawImage(offscreenObject_.Image, 0, 0);
			}
			else
			{
				DynamicRender(g, offscreenObject_);
			}
		}

		//======================================
		// タッチで決まる値は処理中のウインドウ([0])のもの、ダイアログを出していればそのダイアログのもの
		//======================================
		private EventWindow TouchWindow()
		{
			EventWindow w = (EventWindow)ap_.subEvent.ElementAt(0);
			return w.dialog_ != null ? w.dialog_ : w;
		}

		public override int GetTouchValue(int type, int index)
		{
			return 0 < ap_.subEvent.Size() ? TouchWindow().GetTouchValue(type, index) : base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			if (0 < ap_.subEvent.Size())
			{
				TouchWindow().SetTouchValue(type, value);
			}
			base.SetTouchValue(type, value);
		}

		//-----------------------------------------------------
		// 画面の中身を描く(オフスクリーンから毎フレーム)
		//-----------------------------------------------------
		private bool DynamicRender(Graphics g, Offscreen offscreen)
		{
			if (ap_ == null || ap_.room_ == null)
			{
				return false;
			}
			ResetTouchList();
			DrawSky(g);

			// 部屋と人は表示倍率をかけてカメラ位置で描く
			float viewScale = g.GetScale();
			g.Scale(viewScale * ap_.scale_ / 100f);
			GraphicsEx.SetCamera(ap_.mainCamera_);
			GraphicsEx.UseCamera();
			DrawRooms(g);
			for (int i = 0; i < ap_.moveIcon_.Size(); i++)
			{
				((ObjectBase)ap_.moveIcon_.ElementAt(i)).Draw(g);
			}
			GraphicsEx.UnuseCamera();
			g.Scale(viewScale);

			_drawRescueCar(g);
			if (AppData.DEBUG_INFO && debugWalkPointMode)
			{
				DrawAdjustWalkPoint(g);
			}
			if (0 <= readingProduction_)
			{
				DrawReader(g);
			}
			if (0 <= meetingProduction_)
			{
				DrawMeeting(g);
			}
			DrawUpInfoBar(g);
			DrawDownInfoBar(g);
			if (0 < ap_.popUpMessasge.Size())
			{
				((EventWindow)ap_.popUpMessasge.ElementAt(0)).Draw(g);
			}
			if (ap_.workWindow_ != null)
			{
				ap_.workWindow_.Draw(g);
			}
			// 積まれたウインドウは奥から、処理中の[0]を一番手前に
			for (int i = ap_.subEvent.Size() - 1; 0 <= i; i--)
			{
				((EventWindow)ap_.subEvent.ElementAt(i)).Draw(g);
			}
			if (ap_.subEvent.Size() == 0)
			{
				AttachTouchList(g);
			}
			return true;
		}

		//-----------------------------------------------------
		// 床と奥の壁、物と人を奥から、手前の壁
		//-----------------------------------------------------
		private void DrawRooms(Graphics g)
		{
			for (int i = 0; i < ap_.room_.Length; i++)
			{
				for (int j = 0; j < ap_.room_[i].Length; j++)
				{
					Room room = ap_.room_[i][j];
					room.Draw(g, room.pos_.x, room.pos_.y);
					room.DrawWallTop(g, true);
					room.DrawWallLeft(g, true);
				}
			}
			Vector objList = ap_.GetRoomAllObj();
			ap_.ZSrotListClear();
			for (int i = 0; i < objList.Size(); i++)
			{
				RoomObject obj = (RoomObject)objList.ElementAt(i);
				// 絨毯は床と一緒
				if (obj.defType == RoomObject.OBJ_CARPET)
				{
					obj.Draw(g);
					continue;
				}
				ap_.InsertGameObject(DEPTH_OBJECT, i, obj.pos_.x, obj.pos_.y + RoomObject.ITEM_H);
			}
			for (int i = 0; i < ap_.human_.Size(); i++)
			{
				Human h = (Human)ap_.human_.ElementAt(i);
				ap_.InsertGameObject(DEPTH_HUMAN, i, h.GetDrawX(), h.GetDrawY() + 27);
			}
			ap_.Zsort();
			for (int i = 0; i < ap_.ZSrotList.Length; i++)
			{
				int[] z = ap_.ZSrotList[i];
				if (z[0] == DEPTH_OBJECT)
				{
					((RoomObject)objList.ElementAt(z[1])).Draw(g);
				}
				else
				{
					Human h = (Human)ap_.human_.ElementAt(z[1]);
					h.Draw(g, ap_.cameraMode_ == 1 && ap_.curLockHumanIndex_ == z[1], curLockHumanTime_);
				}
			}
			for (int i = 0; i < ap_.room_.Length; i++)
			{
				for (int j = 0; j < ap_.room_[i].Length; j++)
				{
					ap_.room_[i][j].DrawWallTop(g, false);
					ap_.room_[i][j].DrawWallLeft(g, false);
				}
			}
		}

		//======================================
		// 表示倍率の変更(％)
		//======================================
		private void SetScale(int scale)
		{
			ap_.scale_ = AppData.Clamp(scale, SCALE_MIN, SCALE_MAX);
			pinchScaleValue_ = ap_.scale_;
		}

		//======================================
		// 売上部数の達成確認
		//======================================
		private void CheckComicAchieve(Comic com)
		{
			long now = com.comicSaleAllNum_;
			// 初回や別の作品に替わったときは基準だけ取る
			if (oldComicSaleAllNum_ < 0 || now < oldComicSaleAllNum_)
			{
				oldComicSaleAllNum_ = now;
				return;
			}
			for (int i = comicSaleAchieveList_.Length - 1; 0 <= i; i--)
			{
				if (oldComicSaleAllNum_ < comicSaleAchieveList_[i] && comicSaleAchieveList_[i] <= now)
				{
					comicSaleAchieveValue_ = comicSaleAchieveList_[i];
					comicSaleAchieveCount_ = ACHIEVE_SHOW_COUNT;
					ap_.sndMana_.PlaySe(7);
					break;
				}
			}
			oldComicSaleAllNum_ = now;
		}

		//======================================
		// 読者の演出(単行本の発売)
		//======================================
		private void InitReader(int type)
		{
			readerData.RemoveAllElements();
			for (int i = 0; i < READER_NUM + type; i++)
			{
				int gender = AppData.Random(2);
				int k = AppData.Random(Human.headImgID[gender].Length);
				int[] reader = new int[READER_KEY_END];
				reader[READER_KEY_ID] = i;
				reader[READER_KEY_HUMAN] = (Human.headImgID[gender][k] << 16) | Human.bodyImgID[gender][k];
				reader[READER_KEY_ANIME] = Human.ANIM_RIGHT_DOWN_WALK;
				reader[READER_KEY_FRAME] = 0;
				reader[READER_KEY_STATE] = 0;
				reader[READER_KEY_POSX] = -30 - i * 40;
				reader[READER_KEY_COMMENT] = -1;
				reader[READER_KEY_COM_FRAME] = 0;
				readerData.AddElement(reader);
			}
		}

		// 読者が歩いてきて読み、感想を言って帰る
		private void ProReader()
		{
			if (readerData.Size() == 0)
			{
				InitReader(readingProductionType_);
			}
			for (int i = 0; i < readerData.Size(); i++)
			{
				int[] reader = readerData.ElementAt(i);
				reader[READER_KEY_FRAME]++;
				int goal = 40 + reader[READER_KEY_ID] * 60;
				switch (reader[READER_KEY_STATE])
				{
				case 0:	// 歩いてくる
					reader[READER_KEY_POSX] += 2;
					if (goal <= reader[READER_KEY_POSX])
					{
						reader[READER_KEY_POSX] = goal;
						reader[READER_KEY_STATE] = 1;
						reader[READER_KEY_ANIME] = Human.ANIM_RIGHT_DOWM_STOP;
					}
					break;
				case 1:	// 読んで感想
					if (reader[READER_KEY_COM_FRAME] <= 0 && AppData.Random(60) == 0)
					{
						reader[READER_KEY_COMMENT] = AppData.Random(commentList.Length);
						reader[READER_KEY_COM_FRAME] = READER_COMMENT_FRAME;
					}
					if (readingProduction_ < 120)
					{
						reader[READER_KEY_STATE] = 2;
						reader[READER_KEY_ANIME] = Human.ANIM_RIGHT_DOWN_WALK;
					}
					break;
				default:	// 帰る
					reader[READER_KEY_POSX] += 2;
					break;
				}
				if (0 < reader[READER_KEY_COM_FRAME])
				{
					reader[READER_KEY_COM_FRAME]--;
				}
			}
			if (readingProduction_ <= 0)
			{
				readerData.RemoveAllElements();
			}
		}

		private void DrawReader(Graphics g)
		{
			DrawProductionHumans(g, readerData, commentList);
		}

		//======================================
		// 編集会議の演出(投稿・持ち込みの審査中)
		//======================================
		private void InitMeeting(int type)
		{
			meetingData.RemoveAllElements();
			for (int i = 0; i < MEETING_NUM; i++)
			{
				int gender = (i + type) % 2;
				int k = (i * 5 + type) % Human.headImgID[gender].Length;
				int[] member = new int[READER_KEY_END];
				member[READER_KEY_ID] = i;
				member[READER_KEY_HUMAN] = (Human.headImgID[gender][k] << 16) | Human.bodyImgID[gender][k];
				member[READER_KEY_ANIME] = (i % 2 == 0) ? Human.ANIM_RIGHT_SIT : Human.ANIM_LEFT_SIT;
				member[READER_KEY_FRAME] = 0;
				member[READER_KEY_STATE] = 1;
				member[READER_KEY_POSX] = 40 + i * 60;
				member[READER_KEY_COMMENT] = -1;
				member[READER_KEY_COM_FRAME] = 0;
				meetingData.AddElement(member);
			}
		}

		// 審査中の作品について編集者が順に意見を言う
		private void ProMeeting()
		{
			if (meetingData.Size() == 0)
			{
				InitMeeting(meetingProductionType_);
			}
			for (int i = 0; i < meetingData.Size(); i++)
			{
				int[] member = meetingData.ElementAt(i);
				member[READER_KEY_FRAME]++;
				if (0 < member[READER_KEY_COM_FRAME])
				{
					member[READER_KEY_COM_FRAME]--;
				}
				else if (member[READER_KEY_FRAME] % (READER_COMMENT_FRAME * MEETING_NUM) == READER_COMMENT_FRAME * member[READER_KEY_ID])
				{
					member[READER_KEY_COMMENT] = AppData.Random(commentList2.Length);
					member[READER_KEY_COM_FRAME] = READER_COMMENT_FRAME;
				}
			}
		}

		private void DrawMeeting(Graphics g)
		{
			DrawProductionHumans(g, meetingData, commentList2);
		}

		// 演出の人物と感想の吹き出し
		private void DrawProductionHumans(Graphics g, Vector<int[]> list, string[] comments)
		{
			for (int i = 0; i < list.Size(); i++)
			{
				int[] h = list.ElementAt(i);
				int x = h[READER_KEY_POSX];
				Human.DrawHuman(g, h[READER_KEY_ANIME], h[READER_KEY_HUMAN] >> 16, h[READER_KEY_HUMAN] & 0xffff, x, READER_Y);
				if (0 < h[READER_KEY_COM_FRAME] && 0 <= h[READER_KEY_COMMENT])
				{
					string str = LT(comments[h[READER_KEY_COMMENT]]);
					int w = g.GetFont(null).StringWidth(str) + 8;
					g.SetColor(GraphicsEx.DEFAULT_COLOR_WHITE);
					GraphicsEx.FillRectEx(g, x + 12 - w / 2, READER_Y - 18, w, 16);
					g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
					GraphicsEx.DrawRectEx(g, x + 12 - w / 2, READER_Y - 18, w, 16);
					GraphicsEx.DrawAnchorString(g, str, x + 12, READER_Y - 5, 2);
				}
			}
		}
	}
}
