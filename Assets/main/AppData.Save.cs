using System;
using java.io;
using java.util;
using bririlin.unity.io;
using bririlin.unity.util;
using mySystem.io;
using mySystem.lib.geom;
using objects;
using resource;
using script;

namespace main
{
	//=====================================================
	// アプリケーションデータ：セーブ・ロード
	//=====================================================
	public partial class AppData
	{
		private const string SAVE_ID_SYSTEM = "ssss";	//!< 設定データの識別子
		private const string SAVE_ID_GAME = "gsav";		//!< ゲームデータの識別子

		//======================================
		// 暗号キー
		//======================================
		public static void InitEncryptionKey()
		{
			byte[] key = System.Text.Encoding.UTF8.GetBytes("manga_ippon_en");
			ENCRYPTION_KEY = new SecureByteArray(key);
		}

		//======================================
		// レコードの読み書き
		//======================================
		private static string RecordName(int rsId, int rcId)
		{
			return "rs/" + rsId + "/" + rcId + ".rec";
		}

		private static void WriteRecord(int rsId, int rcId, byte[] data)
		{
			Storage.Write(StorageType.INTERNAL_STORAGE, true, RecordName(rsId, rcId), data);
		}

		//======================================
		// 設定データのセーブ
		//======================================
		public void SaveSettingData()
		{
			ByteArrayOutputStream bout = new ByteArrayOutputStream();
			DataOutputStream dout = new DataOutputStream(bout);
			try
			{
				MyConnection.WriteString(dout, SAVE_ID_SYSTEM);
				MyConnection.WriteIntArray(dout, systemSettingInfo_);
				MyConnection.WriteByteArray(dout, systemGameModeClearFlag_);
				MyConnection.WriteByteArray(dout, goOutFirstFlag_);
				MyConnection.WriteByteArray(dout, problemFirstFlag_);
				for (int i = 0; i < ROAD_NUM; i++)
				{
					MyConnection.WriteString(dout, highscoreName_[i]);
					netRankPoint_[i].Save(dout);
				}

				// 次のゲームへの引き継ぎ
				MyConnection.WriteString(dout, nextGamePlayerName_);
				MyConnection.WriteString(dout, nextGamePlayerFamilyName_);
				MyConnection.WriteByte(dout, nextGamePlayerGender_);
				MyConnection.WriteByte(dout, nextGamePlayerHeadID_);
				MyConnection.WriteByte(dout, nextGamePlayerBodyID_);
				MyConnection.WriteByte(dout, nextGamePlayerBirthMonth_);
				MyConnection.WriteByte(dout, nextGamePlayerBirthDay_);
				MyConnection.WriteByteArray(dout, nextGameAssiLv);
				MyConnection.WriteByteDoubleArray(dout, nextGameAssiParam);
				MyConnection.WriteByteArray(dout, nextGameObjeLv_);
				MyConnection.WriteByteArray(dout, nextGameComicTheme_);
				MyConnection.WriteByteArray(dout, nextGameComicStage_);
				MyConnection.WriteByteDoubleArray(dout, nextGameComicCombiFirstFlag_);
				MyConnection.WriteByteArray(dout, nextGameOpenPlan_);

				// ヘルプの既読
				for (int i = 0; i < helpData_.Length; i++)
				{
					helpData_[i].Save(dout);
				}
				dout.Flush();
				WriteRecord(RS_SYSTEM, RSSYS_SYSSAVE, bout.ToByteArray());
			}
			catch (Exception e)
			{
				if (DEBUG_INFO)
				{
					Log.Info("設定データ保存失敗", null);
					Log.Info(e);
				}
			}
		}

		//======================================
		// 設定データのロード
		//======================================
		public bool LoadSettingData()
		{
			byte[] b = RecordStore.ReadRecord(RS_SYSTEM, RSSYS_SYSSAVE);
			if (b == null || b.Length == 0)
			{
				return false;
			}
			DataInputStream din = null;
			try
			{
				din = new DataInputStream(new ByteArrayInputStream(b));
				string id = MyConnection.ReadString(din);
				if (id == null || !id.Equals(SAVE_ID_SYSTEM))
				{
					return false;
				}
				int[] ints = MyConnection.ReadIntArray(din);
				int[] info = new int[SYS_INFO_NUM];
				Array.Copy(ints, 0, info, 0, Math.Min(ints.Length, info.Length));
				systemSettingInfo_ = info;
				systemGameModeClearFlag_ = MyConnection.ReadByteArray(din);
				goOutFirstFlag_ = Fit(MyConnection.ReadByteArray(din), goOutData_.Length);
				problemFirstFlag_ = Fit(MyConnection.ReadByteArray(din), problemData_.Length);
				for (int i = 0; i < ROAD_NUM; i++)
				{
					highscoreName_[i] = MyConnection.ReadString(din);
					netRankPoint_[i] = new NetRankPoint();
					netRankPoint_[i].Load(din);
				}

				nextGamePlayerName_ = MyConnection.ReadString(din);
				nextGamePlayerFamilyName_ = MyConnection.ReadString(din);
				nextGamePlayerGender_ = MyConnection.ReadByte(din);
				nextGamePlayerHeadID_ = MyConnection.ReadByte(din);
				nextGamePlayerBodyID_ = MyConnection.ReadByte(din);
				nextGamePlayerBirthMonth_ = MyConnection.ReadByte(din);
				nextGamePlayerBirthDay_ = MyConnection.ReadByte(din);
				nextGameAssiLv = MyConnection.ReadByteArray(din);
				nextGameAssiParam = MyConnection.ReadByteDoubleArray(din);
				nextGameObjeLv_ = MyConnection.ReadByteArray(din);
				nextGameComicTheme_ = MyConnection.ReadByteArray(din);
				nextGameComicStage_ = MyConnection.ReadByteArray(din);
				nextGameComicCombiFirstFlag_ = MyConnection.ReadByteDoubleArray(din);
				nextGameOpenPlan_ = MyConnection.ReadByteArray(din);

				for (int i = 0; i < helpData_.Length; i++)
				{
					helpData_[i].Load(din);
				}
			}
			catch (Exception e)
			{
				if (DEBUG_INFO)
				{
					Log.Info("設定データ読込失敗", null);
					Log.Info(e);
				}
				return false;
			}
			finally
			{
				MyConnection.StreamSafeClose(din);
			}
			return true;
		}

		private static byte[] Fit(byte[] src, int n)
		{
			byte[] ans = new byte[n];
			if (src != null)
			{
				Array.Copy(src, 0, ans, 0, Math.Min(src.Length, n));
			}
			return ans;
		}

		//======================================
		// ゲームデータのセーブ
		// autoSave：自動セーブ（朝）か、メニューからのセーブか
		//======================================
		public void Save(bool autoSave)
		{
			if (player == null)
			{
				return;
			}
			ByteArrayOutputStream bout = new ByteArrayOutputStream();
			DataOutputStream dout = new DataOutputStream(bout);
			try
			{
				MyConnection.WriteString(dout, SAVE_ID_GAME);
				player.Save(dout);

				// 作品
				MyConnection.WriteInt(dout, comicList_.Size());
				for (int i = 0; i < comicList_.Size(); i++)
				{
					((Comic)comicList_.ElementAt(i)).Save(dout);
				}

				// 登場人物
				MyConnection.WriteInt(dout, human_.Size());
				for (int i = 0; i < human_.Size(); i++)
				{
					((Human)human_.ElementAt(i)).Save(dout);
				}

				// 部屋
				int rows = room_ == null ? 0 : room_.Length;
				MyConnection.WriteInt(dout, rows);
				for (int i = 0; i < rows; i++)
				{
					MyConnection.WriteInt(dout, room_[i].Length);
					for (int j = 0; j < room_[i].Length; j++)
					{
						room_[i][j].Save(dout);
					}
				}

				// データテーブルの変化
				for (int i = 0; i < assiData_.Length; i++)
				{
					assiData_[i].Save(dout);
				}
				for (int i = 0; i < comTheme_.Length; i++)
				{
					comTheme_[i].Save(dout);
				}
				for (int i = 0; i < comStage_.Length; i++)
				{
					comStage_[i].Save(dout);
				}
				for (int i = 0; i < comSetting_.Length; i++)
				{
					comSetting_[i].Save(dout);
				}
				for (int i = 0; i < publishData_.Length; i++)
				{
					for (int j = 0; j < publishData_[i].Length; j++)
					{
						publishData_[i][j].Save(dout);
					}
				}
				for (int i = 0; i < planData_.Length; i++)
				{
					planData_[i].Save(dout);
				}
				for (int i = 0; i < objData_.Length; i++)
				{
					for (int j = 0; j < objData_[i].Length; j++)
					{
						objData_[i][j].Save(dout);
					}
				}
				for (int i = 0; i < goOutData_.Length; i++)
				{
					goOutData_[i].Save(dout);
				}
				for (int i = 0; i < comEvent_.Length; i++)
				{
					comEvent_[i].Save(dout);
				}
				for (int i = 0; i < seEvent_.Length; i++)
				{
					seEvent_[i].Save(dout);
				}
				for (int i = 0; i < ranking_.Length; i++)
				{
					ranking_[i].Save(dout);
				}
				for (int i = 0; i < trophyList_.Length; i++)
				{
					trophyList_[i].SaveTrophy(dout);
				}

				// アプリの状態
				mainCurPos_.Save(dout);
				MyConnection.WriteInt(dout, scale_);
				MyConnection.WriteInt(dout, lifeRyhthm_);
				MyConnection.WriteInt(dout, plagiarismWait_);
				MyConnection.WriteInt(dout, noRequestModeCount_);
				MyConnection.WriteByte(dout, (byte)(firstAddRoomFlag_ ? 1 : 0));
				MyConnection.WriteLong(dout, eventAfterAddMoney_);
				dout.Flush();
				WriteRecord(RS_SYSTEM, RSSYS_GAMESAVE, bout.ToByteArray());
			}
			catch (Exception e)
			{
				if (DEBUG_INFO)
				{
					Log.Info("ゲームデータ保存失敗", null);
					Log.Info(e);
				}
				return;
			}

			// ゲームデータありを記録
			systemSettingInfo_[SYS_INFO_NO_SAVE] = 0;
			SaveSettingData();
		}

		//======================================
		// ゲームデータのロード
		// all：部屋と登場人物まで戻す（false はプレイヤーと作品まで）
		//======================================
		public void LoadSaveData(bool all)
		{
			byte[] b = RecordStore.ReadRecord(RS_SYSTEM, RSSYS_GAMESAVE);
			if (b == null || b.Length == 0)
			{
				return;
			}
			DataInputStream din = null;
			try
			{
				din = new DataInputStream(new ByteArrayInputStream(b));
				string id = MyConnection.ReadString(din);
				if (id == null || !id.Equals(SAVE_ID_GAME))
				{
					return;
				}
				if (all)
				{
					ResetGameState();
				}
				Player p = new Player();
				p.Load(din);
				player = p;

				int n = MyConnection.ReadInt(din);
				Vector comics = new Vector();
				for (int i = 0; i < n; i++)
				{
					Comic com = new Comic();
					com.Load(din);
					comics.AddElement(com);
				}
				comicList_ = comics;
				if (!all)
				{
					return;
				}

				n = MyConnection.ReadInt(din);
				human_ = new Vector();
				for (int i = 0; i < n; i++)
				{
					Human h = new Human();
					h.Load(din);
					human_.AddElement(h);
				}

				int rows = MyConnection.ReadInt(din);
				room_ = rows == 0 ? null : new Room[rows][];
				for (int i = 0; i < rows; i++)
				{
					room_[i] = new Room[MyConnection.ReadInt(din)];
					for (int j = 0; j < room_[i].Length; j++)
					{
						room_[i][j] = new Room();
						room_[i][j].Load(din);
					}
				}

				for (int i = 0; i < assiData_.Length; i++)
				{
					assiData_[i].Load(din);
				}
				for (int i = 0; i < comTheme_.Length; i++)
				{
					comTheme_[i].Load(din);
				}
				for (int i = 0; i < comStage_.Length; i++)
				{
					comStage_[i].Load(din);
				}
				for (int i = 0; i < comSetting_.Length; i++)
				{
					comSetting_[i].Load(din);
				}
				for (int i = 0; i < publishData_.Length; i++)
				{
					for (int j = 0; j < publishData_[i].Length; j++)
					{
						publishData_[i][j].Load(din);
					}
				}
				for (int i = 0; i < planData_.Length; i++)
				{
					planData_[i].Load(din);
				}
				for (int i = 0; i < objData_.Length; i++)
				{
					for (int j = 0; j < objData_[i].Length; j++)
					{
						objData_[i][j].Load(din);
					}
				}
				for (int i = 0; i < goOutData_.Length; i++)
				{
					goOutData_[i].Load(din);
				}
				for (int i = 0; i < comEvent_.Length; i++)
				{
					comEvent_[i].Load(din);
				}
				for (int i = 0; i < seEvent_.Length; i++)
				{
					seEvent_[i].Load(din);
				}
				for (int i = 0; i < ranking_.Length; i++)
				{
					ranking_[i].Load(din);
				}
				for (int i = 0; i < trophyList_.Length; i++)
				{
					trophyList_[i].LoadTrophy(din);
				}

				mainCurPos_ = new Vector2D();
				mainCurPos_.Load(din);
				scale_ = MyConnection.ReadInt(din);
				lifeRyhthm_ = MyConnection.ReadInt(din);
				plagiarismWait_ = MyConnection.ReadInt(din);
				noRequestModeCount_ = MyConnection.ReadInt(din);
				firstAddRoomFlag_ = MyConnection.ReadByte(din) != 0;
				eventAfterAddMoney_ = MyConnection.ReadLong(din);

				// 部屋が無いセーブは GameScene で作り直す
				loadFlag_ = room_ == null ? 1 : 0;
			}
			catch (Exception e)
			{
				if (DEBUG_INFO)
				{
					Log.Info("ゲームデータ読込失敗", null);
					Log.Info(e);
				}
			}
			finally
			{
				MyConnection.StreamSafeClose(din);
			}
		}

		//======================================
		// 最高得点（道ごと）
		// 設定データの整数配列に上位・下位の２つで持つ
		//======================================
		public static long GetLocalHighscore(int mode, int[] ints)
		{
			return GetLong(ints, SYS_INFO_LOCAL_SCORE + mode * 2);
		}

		public long GetLocalHighscore(int mode)
		{
			return GetLong(systemSettingInfo_, SYS_INFO_LOCAL_SCORE + mode * 2);
		}

		public void SetLocalHighscore(int mode, long score)
		{
			SetLong(systemSettingInfo_, SYS_INFO_LOCAL_SCORE + mode * 2, score);
		}

		public long GetNetHighscore(int mode)
		{
			return GetLong(systemSettingInfo_, SYS_INFO_NET_SCORE + mode * 2);
		}

		public void SetNetHighscore(int mode, long score)
		{
			SetLong(systemSettingInfo_, SYS_INFO_NET_SCORE + mode * 2, score);
		}

		public long GetLookHighscore(int mode)
		{
			return GetLong(systemSettingInfo_, SYS_INFO_LOOK_SCORE + mode * 2);
		}

		public void SetLookHighscore(int mode, long score)
		{
			SetLong(systemSettingInfo_, SYS_INFO_LOOK_SCORE + mode * 2, score);
		}

		public string GetHighscoreName(int mode)
		{
			return highscoreName_[mode];
		}

		public void SetHighscoreName(int mode, string name)
		{
			highscoreName_[mode] = name == null ? string.Empty : name;
		}

		private static long GetLong(int[] ints, int index)
		{
			if (ints == null || ints.Length <= index + 1)
			{
				return 0L;
			}
			return ((long)ints[index] << 32) | (uint)ints[index + 1];
		}

		private static void SetLong(int[] ints, int index, long value)
		{
			ints[index] = (int)(value >> 32);
			ints[index + 1] = (int)value;
		}

		//======================================
		// 今のプレイの得点を最高得点に反映
		//======================================
		public void UpdateHighPlayPoint()
		{
			if (player == null)
			{
				return;
			}
			NetRankPoint net = player.netRank_;
			if (net.maxMoney_ < player.maxHaveMoney_)
			{
				net.maxMoney_ = player.maxHaveMoney_;
			}
			for (int i = 0; i < comicList_.Size(); i++)
			{
				Comic com = (Comic)comicList_.ElementAt(i);
				if (net.maxSaleNum_ < com.comicSaleAllNum_)
				{
					net.maxSaleNum_ = com.comicSaleAllNum_;
				}
			}
			net.comicRank_ = player.comicRank_;
			net.createComicNum_ = player.createAllNum_;
			int openPlan = 0;
			for (int i = 0; i < player.openPlan_.Length; i++)
			{
				if (player.openPlan_[i] == 0)
				{
					openPlan++;
				}
			}
			net.openPlanNum_ = openPlan;
			net.name_ = player.GetFullName();
			net.hightScore = net.ColHightScore();

			int road = player.myRoad_;
			if (GetLocalHighscore(road) < net.hightScore)
			{
				SetLocalHighscore(road, net.hightScore);
				SetHighscoreName(road, net.name_);
				netRankPoint_[road].Copy(net);
			}
		}
	}
}
