using System;
using System.Text;

using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.ui;

using cfg;
using form;
using main;
using objects;
using resource;
using surface;
using system;

namespace mySystem.main
{
	/// <summary>
	/// ゲームのアプリケーションです.<br/>
	/// シーンの"Main"オブジェクトの MainBehaviour が生成し、エンジンはフレームワークのMonoBehaviourから毎フレーム呼び出します.
	/// 起動時に通信サービス、データ、サーフェース、最初のフォームを用意し、タイトルから新しいゲームを始めます.
	/// </summary>
	public class Main : IApplication
	{
		/// <summary>
		/// アプリのバージョン(サーバに送る値)
		/// </summary>
		public const int APPLI_VERSION = 112;

		/// <summary>
		/// 通信の要求度(オフラインでも遊べる)
		/// </summary>
		public const int NETWORK_LEVEL = BririlinBase.NETLEVEL_LOW;

		/// <summary>
		/// ROOT利用でのBANを有効にするか
		/// </summary>
		public const bool ROOT_BAN = true;

		/// <summary>
		/// サーバアドレスの設定ファイル(同梱データ)
		/// </summary>
		public const string SERVER_SETTING = "server.txt";

		// タイトルのウインドウ(新しいゲームが始まるまで)
		private EventWindow title_;

		// エンディングのキャラ作成(タイトルのモード1、閉じたらタイトルから次のゲーム)
		private EventWindow ending_;

		// ジングル
		private static int jingleWait_;
		private static bool jingle_;

		public Main()
		{
			packageName_ = MyConfig.APPLI_NAME;
			sourceURL_ = GetSetting("sourceURL", string.Empty);
		}

		/// <returns> 起動中のアプリケーションを返します. </returns>
		public static Main GetInstance()
		{
			return GetCurrentApp() as Main;
		}

		//======================================
		// 起動
		//======================================
		public override void Start()
		{
			// 通信サービス(サーバに届かなければオフラインで続けます)
			BririlinBase.SetServerAddress(GetSetting("commonServer", null), GetSetting("saveServer", null), GetSetting("paymentServer", null));
			KairoService service = KairoService.GetInstance();
			service.Init(APPLI_VERSION, GetSetting("devHost", string.Empty), GetSetting("pubHost", string.Empty), null, NETWORK_LEVEL, ROOT_BAN);
			if (IsTermination())
			{
				return;
			}
			service.Start();
			if (IsTermination())
			{
				return;
			}

			// ハイスコアの文字とスコアCGIの場所(アプリの取得元から)
			NetRank.Init();

			// データテーブル、画像、サウンド、フォーム
			AppData ap = AppData.GetInstance();
			ap.InitResource();

			// 画面
			SurfaceManager.Setup();

			// 最初のフォーム(ゲーム画面)、その上にタイトル
			ap.NewGame(0);
			title_ = EventWindow.CreateTitle(-1, 0);
			ap.subEvent.AddElement(title_);
			GetFormManager().Push(ap.forms_[AppData.FORMID_GAME]);
		}

		public override bririlin.unity.form.FormManagerBase GetFormManager()
		{
			return FormManager.GetInstance();
		}

		//======================================
		// フレームの後処理(エンジンのLateUpdate)
		//======================================
		internal void LateUpdate()
		{
			if (IsTermination())
			{
				return;
			}

			// タイトルが閉じたら新しいゲーム
			if (title_ != null && !AppData.GetInstance().subEvent.Contains(title_))
			{
				EventWindow title = title_;
				title_ = null;
				if (title.titleSelectType_ == 1)
				{
					StartNewGame(title);
				}
				else
				{
					ContinueGame();
				}
			}

			// エンディングのキャラ作成が閉じたら、引き継ぎの漫画家で次のゲームを始めるタイトル
			AppData ap = AppData.GetInstance();
			if (ending_ == null)
			{
				for (int i = 0; i < ap.subEvent.Size(); i++)
				{
					EventWindow w = (EventWindow)ap.subEvent.ElementAt(i);
					if (w != title_ && w.GetWindowType() == EventWindow.TYPE_TITLE)
					{
						ending_ = w;
					}
				}
			}
			else if (!ap.subEvent.Contains(ending_))
			{
				ending_ = null;
				title_ = EventWindow.CreateTitle(-1, 0);
				ap.subEvent.AddElement(title_);
			}

			// ジングルが終わったらBGMを戻す
			if (jingle_)
			{
				if (jingleWait_ > 0)
				{
					jingleWait_--;
				}
				else
				{
					SoundPlayer.GetInstance().UpdateJingle();
				}
			}
		}

		/// <summary>
		/// タイトルで選んだ主人公と道で新しいゲームを始めます.
		/// </summary>
		private void StartNewGame(EventWindow title)
		{
			AppData ap = AppData.GetInstance();
			if (!title.nextGameFlag_)
			{
				// 新しい漫画家
				int gender = title.newGameGender_;
				ap.nextGamePlayerFamilyName_ = title.newGameFamilyName_;
				ap.nextGamePlayerName_ = title.newGameName_;
				ap.nextGamePlayerGender_ = (byte)gender;
				ap.nextGamePlayerHeadID_ = (byte)Array.IndexOf(Human.exHeadImgID[gender], Human.headImgID[gender][0]);
				ap.nextGamePlayerBodyID_ = (byte)Array.IndexOf(Human.exBodyImgID[gender], Human.bodyImgID[gender][title.newGameImgType_]);
				ap.nextGamePlayerBirthMonth_ = (byte)title.newGameBirthMonth_;
				ap.nextGamePlayerBirthDay_ = (byte)title.newGameBirthDay_;
			}
			ap.NewGame(title.newGameRoadSelectFocus_);
			GetFormManager().ChangeCurrentForm(ap.forms_[AppData.FORMID_GAME]);
		}

		/// <summary>
		/// タイトルを「戻る」で閉じたら、セーブしたゲームの続きを始めます(セーブが無ければタイトルに戻ります).
		/// </summary>
		private void ContinueGame()
		{
			AppData ap = AppData.GetInstance();
			if (ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] != 0)
			{
				title_ = EventWindow.CreateTitle(-1, 0);
				ap.subEvent.AddElement(title_);
				return;
			}
			ap.LoadSaveData(true);
			GetFormManager().ChangeCurrentForm(ap.forms_[AppData.FORMID_GAME]);
		}

		//======================================
		// ジングル
		//======================================
		/// <summary>
		/// ジングルを鳴らし、鳴り終わるまでBGMを下げます.
		/// </summary>
		/// <param name="sound"> ジングル </param>
		/// <param name="wait"> 鳴り終わりを確かめ始めるまでのフレーム数 </param>
		public static void SetJingle(SoundBase sound, int wait)
		{
			SoundPlayer.GetInstance().PlayJingle(sound);
			jingle_ = sound != null;
			jingleWait_ = wait;
		}

		//======================================
		// 設定
		//======================================
		/// <summary>
		/// 同梱の設定ファイル(1行に「名前=値」)の値を返します.
		/// </summary>
		private static string GetSetting(string name, string def)
		{
			byte[] data = Storage.Read(StorageType.RESOURCE, false, SERVER_SETTING);
			if (data == null)
			{
				return def;
			}
			foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
			{
				string s = line.Trim();
				int n = s.IndexOf('=');
				if (s.StartsWith("#") || n <= 0)
				{
					continue;
				}
				if (s.Substring(0, n).Trim() == name)
				{
					return s.Substring(n + 1).Trim();
				}
			}
			return def;
		}
	}
}
