using System;
using java.util;
using bririlin.unity.util;
using mySystem.lib.geom;
using mySystem.ui;
using objects;
using resource;
using script;
using system;

namespace main
{
	//=====================================================
	// アプリケーションデータ：ゲームのきまり
	//=====================================================
	public partial class AppData
	{
		private static System.Random random_ = new System.Random();

		//======================================
		// 数値
		//======================================
		public static int Clamp(int v, int min, int max)
		{
			if (v < min)
			{
				return min;
			}
			if (max < v)
			{
				return max;
			}
			return v;
		}

		public static float Clamp(float v, float min, float max)
		{
			if (v < min)
			{
				return min;
			}
			if (max < v)
			{
				return max;
			}
			return v;
		}

		public static int ClampMax(int v, int max)
		{
			return v < max ? v : max;
		}

		public static int ClampMin(int v, int min)
		{
			return v < min ? min : v;
		}

		/// <summary>
		/// 0 以上 n 未満の乱数
		/// </summary>
		public static int Random(int n)
		{
			if (n <= 0)
			{
				return 0;
			}
			return random_.Next(n);
		}

		/// <summary>
		/// min 以上 max 以下の乱数
		/// </summary>
		public static int Random(int min, int max)
		{
			if (max < min)
			{
				int t = min;
				min = max;
				max = t;
			}
			return min + Random(max - min + 1);
		}

		/// <summary>
		/// 月の日数（誕生日の入力用なので２月は２９日）
		/// </summary>
		public static int MonthMaxDay(int month)
		{
			switch (month)
			{
				case 2:
					return 29;
				case 4:
				case 6:
				case 9:
				case 11:
					return 30;
				default:
					return 31;
			}
		}

		/// <summary>
		/// 数値を千・百・十・一の位に分ける
		/// </summary>
		public static int[] ColScore_4(int num)
		{
			num = Clamp(num, 0, 9999);
			return new int[] { num / 1000, num / 100 % 10, num / 10 % 10, num % 10 };
		}

		/// <summary>
		/// 配列をすべて同じ値にする
		/// </summary>
		public static void IntArrayStartSetData(int[] arr, int v)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = v;
			}
		}

		public static bool GetDebugFlag(int index)
		{
			return DEBUG_INFO && 0 <= index && index < debugFlag.Length && debugFlag[index] == 1;
		}

		//======================================
		// 当たり判定
		//======================================
		/// <summary>
		/// 点 p が三角形 abc の中（辺を含む）にあるか
		/// </summary>
		public static bool CheckHitPointTriangle(Vector2D p, Vector2D a, Vector2D b, Vector2D c)
		{
			long c1 = Cross(a, b, p);
			long c2 = Cross(b, c, p);
			long c3 = Cross(c, a, p);
			bool hasNeg = c1 < 0 || c2 < 0 || c3 < 0;
			bool hasPos = 0 < c1 || 0 < c2 || 0 < c3;
			return !(hasNeg && hasPos);
		}

		private static long Cross(Vector2D a, Vector2D b, Vector2D p)
		{
			return (long)(b.x - a.x) * (p.y - a.y) - (long)(b.y - a.y) * (p.x - a.x);
		}

		/// <summary>
		/// 点 (hx,hy) が矩形の中にあるか
		/// </summary>
		public static bool ColRect(int hx, int hy, int x, int y, int w, int h)
		{
			return x <= hx && hx < x + w && y <= hy && hy < y + h;
		}

		//======================================
		// 会話のキャラクター名
		//======================================
		private static readonly string[] TALK_PLAYER = { "主人公", "プレイヤー" };
		private static readonly string[] TALK_CHARGE = { "編集者", "担当", "担当編集" };

		/// <summary>
		/// 主人公のセリフか
		/// </summary>
		public static bool isTalkPlayer(string charName)
		{
			return IsTalkName(charName, TALK_PLAYER);
		}

		/// <summary>
		/// 担当編集のセリフか
		/// </summary>
		public static bool isTalkCharge(string charName)
		{
			return IsTalkName(charName, TALK_CHARGE);
		}

		private static bool IsTalkName(string charName, string[] list)
		{
			if (charName == null)
			{
				return false;
			}
			for (int i = 0; i < list.Length; i++)
			{
				if (charName.Equals(list[i]) || charName.Equals(KairoText.LT(list[i])))
				{
					return true;
				}
			}
			return false;
		}

		//======================================
		// 人・作品
		//======================================
		public Human GetPlayerHuman()
		{
			for (int i = 0; i < human_.Size(); i++)
			{
				Human h = (Human)human_.ElementAt(i);
				if (h.GetDefType() == Human.DEF_TYPE_PLAYER)
				{
					return h;
				}
			}
			return null;
		}

		/// <summary>
		/// 作品番号から作品を取得
		/// </summary>
		public Comic GetComic(int index)
		{
			for (int i = 0; i < comicList_.Size(); i++)
			{
				Comic com = (Comic)comicList_.ElementAt(i);
				if (com.createID_ == index)
				{
					return com;
				}
			}
			return null;
		}

		/// <summary>
		/// 作品の人気（テーマと舞台の人気と設定のランクから）
		/// </summary>
		public int GetColPopular(Comic com)
		{
			int popular = (comTheme_[com.setting_[1]].GetPopular(0) + comStage_[com.setting_[2]].GetPopular(0)) / 2;
			ComicData setting = comSetting_[player.myRoad_];
			int set = com.setting_[0];
			if (0 <= set && set < setting.settingLv.Length)
			{
				popular += setting.settingLv[set] * 4;
			}
			return Clamp(popular, 0, 119);
		}

		/// <summary>
		/// 単行本の売れ行きの伸び（人気と出版社の商品比率から）
		/// </summary>
		public int GetColSaleRate(Comic com, Publisher pub)
		{
			int popular = com.param_[4] / 100;
			int rate = popular * pub.commodityRatio_ / 100;
			int combi = ComicData.combiList[com.setting_[1]][com.setting_[2]];
			rate += combi * 5;
			return ClampMin(rate, 1);
		}

		//======================================
		// 知識ポイント
		//======================================
		public void AddKnowPoint(int add)
		{
			player.stateList[Player.STATE_KNOW] = Clamp(player.stateList[Player.STATE_KNOW] + add, 0, player.stateList[Player.STATE_KNOW_MAX]);
		}

		//======================================
		// ポップアップ
		//======================================
		public void AddPopup(EventWindow ew)
		{
			popUpMessasge.AddElement(ew);
		}

		//======================================
		// アシスタントの採用・解雇の後
		//======================================
		public void CheckAddOrDelAssi(bool add, string name)
		{
			// 作画力はアシスタントで変わる
			player.UpdateEquip();
			string msg;
			if (add)
			{
				msg = KairoText.LT("<0>さんが\nｱｼｽﾀﾝﾄになりました。", name);
			}
			else
			{
				msg = KairoText.LT("<0>さんが\n退職しました。", name);
			}
			AddPopup(EventWindow.CreatePopUpMessage(-1, player.headID_, player.bodyID_, msg, 0, 1));
		}

		//======================================
		// 効果リスト
		//======================================
		public void GetDataList(int effectNum)
		{
			if (effectNum < 0 || dataList_.Length <= effectNum)
			{
				growUpParam_ = new int[0][];
				return;
			}
			growUpParam_ = dataList_[effectNum];
		}

		//======================================
		// 固定イベント
		//======================================
		/// <summary>
		/// 固定イベントを実行できるか。一度きりのイベントは未実行の時だけ、
		/// 繰り返すイベント（待ち回数あり）は待ち回数を数え終えた時
		/// </summary>
		public bool CheckExeEvent(int id)
		{
			if (id < 0 || comEvent_.Length <= id)
			{
				return false;
			}
			FixEvent ev = comEvent_[id];
			if (ev.exeCount_ == 0)
			{
				return true;
			}
			if (ev.defWait_ <= 0)
			{
				return false;
			}
			ev.wait_--;
			return ev.wait_ <= 0;
		}

		public bool ExeFixedEvent(int id)
		{
			return ExeFixedEvent(subEvent, id);
		}

		public bool ExeFixedEvent(Vector stock, int id)
		{
			return ExeFixedEvent(stock, id, true, string.Empty, null, null);
		}

		/// <summary>
		/// 固定イベントのスクリプトを実行し、出るウインドウを stock に積む
		/// addLast：後ろに積む（false は先頭から順に差し込む）
		/// </summary>
		public bool ExeFixedEvent(Vector stock, int id, bool addLast, string rep, Comic com, Publisher pub)
		{
			if (id < 0 || comEvent_.Length <= id)
			{
				return false;
			}
			FixEvent ev = comEvent_[id];
			ev.exeCount_++;
			ev.wait_ = ev.defWait_;

			string repParam = player.GetFullName() + "\t" + player.GetFamilyName(true) + "\t"
				+ (com == null ? string.Empty : com.name_) + "\t"
				+ (pub == null ? string.Empty : pub.name) + "\t"
				+ (rep == null ? string.Empty : rep);

			Vector windows = new Vector();
			Vector find = new Vector();
			for (int i = 0; i < ev.script.Length; i++)
			{
				int command = ev.script[i][FixEvent.SCR_COMMAND];
				int param = ev.script[i][FixEvent.SCR_PARAM];
				switch (command)
				{
					case FixEvent.EVENT_TYPE_TALK:
						if (0 <= param && param < talkList_.Length)
						{
							windows.AddElement(CreateTalk(talkList_[param], repParam, pub));
						}
						break;
					case FixEvent.EVENT_TYPE_MESSAGE:
						if (0 <= param && param < evMessage_.Length)
						{
							windows.AddElement(EventWindow.CreateEventWindow(-1, param, repParam, pub));
						}
						break;
					case FixEvent.EVENT_TYPE_MONEY:
						eventAfterAddMoney_ += param;
						break;
					case FixEvent.EVENT_TYPE_DIALOG:
						if (0 <= param && param < dialogStr_.Length)
						{
							int type = dialogType_[param];
							if (type < 0 || 2 < type)
							{
								type = -1;
							}
							windows.AddElement(EventWindow.CreateDialogWindow(-1, dialogStr_[param], repParam, type, dialogPay_[param], param));
						}
						break;
					case FixEvent.EVENT_TYPE_NEWS:
						if (0 <= param && param < newsTxt_.Length)
						{
							windows.AddElement(EventWindow.CreateNewsWindow(-1, newsAttribute_[param], newsHeadLine_[param], newsTxt_[param], repParam));
						}
						break;
					case FixEvent.EVENT_TYPE_POPUP:
						if (0 <= param && param < evMessage_.Length)
						{
							AddPopup(EventWindow.CreatePopUpMessage(-1, player.headID_, player.bodyID_, CanvasEx.Replace(evMessage_[param], repParam), 0, 1));
						}
						break;
					case FixEvent.EVENT_TYPE_FIND:
						find.AddElement(new int[] { param });
						break;
					default:
						// EVENT_TYPE_STR_PARAM：置き換え文字の指定のみ
						break;
				}
			}
			if (0 < find.Size())
			{
				windows.AddElement(EventWindow.CreateNewFind(-1, find));
			}

			for (int i = 0; i < windows.Size(); i++)
			{
				if (addLast)
				{
					stock.AddElement(windows.ElementAt(i));
				}
				else
				{
					stock.InsertElementAt(windows.ElementAt(i), i);
				}
			}
			return true;
		}

		/// <summary>
		/// 会話ウインドウ（主人公・担当・アシスタントは今の人に置き換える）
		/// </summary>
		private EventWindow CreateTalk(TalkData data, string repParam, Publisher pub)
		{
			string name = data.charName;
			int headID = data.headID;
			int bodyID = data.bodyID;
			if (isTalkPlayer(data.charName))
			{
				name = player.GetFullName();
				headID = player.headID_;
				bodyID = player.bodyID_;
			}
			if (isTalkCharge(data.charName) && pub != null)
			{
				name = pub.GetName();
				headID = pub.headID_;
				bodyID = pub.bodyID_;
			}
			if (data.charName.Equals("アシスタント") || data.charName.Equals(KairoText.LT("Assistant")))
			{
				int assiID = data.assiID_;
				if (assiID == -99)
				{
					// 今いるアシスタントから一人
					Vector list = new Vector();
					for (int i = 0; i < human_.Size(); i++)
					{
						Human h = (Human)human_.ElementAt(i);
						if (h.GetDefType() == Human.DEF_TYPE_ASSISTANT)
						{
							list.AddElement(h);
						}
					}
					if (list.Size() == 0)
					{
						return EventWindow.CreateTalkWindow(-1, headID, bodyID, name, data.talkList, repParam);
					}
					assiID = ((Human)list.ElementAt(Random(list.Size()))).assistantID_;
				}
				AssistantData assi = assiData_[Clamp(assiID, 0, assiData_.Length - 1)];
				name = assi.name;
				headID = assi.headID;
				bodyID = assi.bodyID;
			}
			return EventWindow.CreateTalkWindow(-1, headID, bodyID, name, data.talkList, repParam);
		}

		//======================================
		// 買い物リスト・資産ランキング
		//======================================
		/// <summary>
		/// 漫画ランクに応じて買い物リストを作り直す
		/// </summary>
		public void UpDataShopList()
		{
			player.shopThemeList_.RemoveAllElements();
			player.shopStageList_.RemoveAllElements();
			player.shopPlanList_.RemoveAllElements();
			for (int i = 0; i < rankData_.Length; i++)
			{
				if (rankData_[i].mode_ == player.myRoad_ && rankData_[i].rank_ <= player.comicRank_)
				{
					rankData_[i].UpdataShopList();
				}
			}
		}

		/// <summary>
		/// 月初めにライバルの資産が増える
		/// </summary>
		public void UpDataRanking()
		{
			for (int i = 0; i < ranking_.Length; i++)
			{
				long add = ranking_[i].money_ * Random(1, 5) / 100;
				ranking_[i].money_ += add;
			}
		}
	}
}
