using System.Linq;
using System.Reflection;
using bririlin.unity.io;
using bririlin.unity.ui;
using main;
using resource;
using StandIn;
using UnityEngine;
using Xunit;
using Canvas = bririlin.unity.ui.Canvas;
using Player = resource.Player;

// システムメニュー: セーブと次の起動でのロード、設定と音、6年目のエンディングと次のゲーム
[Collection("IApplication")]
public class SystemMenuTests : System.IDisposable
{
	private IApplication app_;

	public void Dispose()
	{
		AppData ap = AppData.GetInstance();
		ap.subEvent.RemoveAllElements();
		ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] = 1;	// 後のテストは新しいインストールから
		form.FormManager.GetInstance().RemoveAllForms();
		app_.Frame();
	}

	// 1フレーム(エンジンの Update と LateUpdate)進めて描く
	private void Step(int key = 0)
	{
		if (key != 0)
		{
			Canvas.GetInstance().KeyClick(key);
		}
		app_.Frame();
		typeof(mySystem.main.Main).GetMethod("LateUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app_, null);
		app_.Paint();
		Host.BeginFrame();
	}

	// 起動してタイトルの奥の新しいゲーム(スタジオ)に入る
	private AppData Start(string data)
	{
		Storage.SetRoot(StorageType.INTERNAL_STORAGE, data);
		app_ = new mySystem.main.Main();
		Step();
		AppData ap = AppData.GetInstance();
		return ap;
	}

	// 起動してタイトルから新しい漫画家(初めの名前)で新しいゲームを始め、始まりのメッセージを閉じる
	private AppData Studio(string data)
	{
		AppData ap = Start(data);
		foreach (int key in new[] { Canvas.KEY_ENTER, Canvas.KEY_UP, Canvas.KEY_ENTER, Canvas.KEY_ENTER })
		{
			Step(key);
		}
		for (int i = 0; i < 300 && (i < 60 || ap.subEvent.Size() > 0); i++)
		{
			Step(i % 10 == 9 && ap.subEvent.Size() > 0 ? Canvas.KEY_ENTER : 0);
		}
		Assert.Null(Top(ap));
		return ap;
	}

	private static EventWindow Top(AppData ap)
	{
		return ap.subEvent.Size() > 0 ? (EventWindow)ap.subEvent.ElementAt(0) : null;
	}

	private static AudioSource[] Sources()
	{
		object ports = typeof(SoundPlayer).GetField("port_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundPlayer.GetInstance());
		return ((System.Array)ports).Cast<object>()
			.Select(p => (AudioSource)p.GetType().GetField("component", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).ToArray();
	}

	private static string NewDir()
	{
		return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sysmenu-" + System.Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void SaveFromTheStudioComesBackWhenTheNextStartsTitleIsLeftWithBack()
	{
		string data = NewDir();
		AppData ap = Studio(data);
		ap.player.haveMoney = 54321;
		ap.player.stateList[Player.STATE_MONTH] = 9;
		ap.player.stateList[Player.STATE_DATE] = 12;
		Comic com = new Comic();
		com.name_ = "鉄腕";
		com.createID_ = 3;
		ap.comicList_.AddElement(com);
		Step(Canvas.KEY_SOFT1);	// ｾｰﾌﾞ
		Step();
		Step(Canvas.KEY_ENTER);
		Assert.Equal(0, ap.subEvent.Size());

		// 次の起動: タイトルの奥は新しいゲーム、タイトルを「戻る」で続きから
		Start(data);
		Assert.Equal(0, ap.comicList_.Size());
		Assert.Equal(29, Top(ap).GetWindowType());
		Step(Canvas.KEY_SOFT2);
		Step();
		Assert.Equal(54321L, ap.player.haveMoney);
		Assert.Equal(new[] { 9, 12 }, new[] { ap.player.stateList[Player.STATE_MONTH], ap.player.stateList[Player.STATE_DATE] });
		Assert.Equal("鉄腕", ap.GetComic(3).name_);
		Assert.Null(Top(ap));

		// セーブの無いインストールでは「戻る」でタイトルに戻る
		ap = Start(NewDir());
		ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] = 1;
		Step(Canvas.KEY_SOFT2);
		Step();
		Assert.Equal(29, Top(ap).GetWindowType());
	}

	private static int Minutes(AppData ap, int frames, System.Action step)
	{
		int[] st = ap.player.stateList;
		int start = st[Player.STATE_DATE] * 1440 + st[Player.STATE_HOUR] * 60 + st[Player.STATE_MINUTE];
		for (int i = 0; i < frames; i++)
		{
			step();
		}
		return st[Player.STATE_DATE] * 1440 + st[Player.STATE_HOUR] * 60 + st[Player.STATE_MINUTE] - start;
	}

	// ゲーム画面(240x400)の X,Y に当たる画面の点を1フレーム押して次のフレームで離す(横長の画面では上の240まで)
	private void Tap(int x, int y)
	{
		surface.GameView view = surface.GameView.GetInstance();
		float sx = view.GetX() + x * view.GetScaleRatio() / 100, sy = Screen.height - (view.GetY() + y * view.GetScaleRatio() / 100);
		Host.SetMouse(sx, sy, true);
		Host.TouchCount = 1;
		Step();
		Host.SetMouse(sx, sy, false);
		Host.TouchCount = 0;
		Step();
	}

	[Fact]
	public void SettingsTappedInTheSystemMenuReachTheSoundAndTheClockAndAreKept()
	{
		AppData ap = Studio(NewDir());
		int[] was = (int[])ap.systemSettingInfo_.Clone();
		AudioSource bgm = Sources().Single(s => s.isPlaying && s.loop);
		// ﾒﾆｭｰ、ｼｽﾃﾑ、設定変更
		foreach (int key in new[] { Canvas.KEY_SOFT2, Canvas.KEY_DOWN, Canvas.KEY_DOWN, Canvas.KEY_DOWN, Canvas.KEY_DOWN, Canvas.KEY_ENTER, Canvas.KEY_DOWN, Canvas.KEY_DOWN, Canvas.KEY_ENTER })
		{
			Step(key);
			Step();
		}
		Assert.Contains(Host.LastFrame(), t => t.text == "設定");

		// 音量(初め3)はスライダーの左右、SE は変えるたびに鳴る: 0 は鳴っている音も消音
		for (int i = 0; i < 3; i++)
		{
			Tap(85, 124);
			Tap(85, 156);
		}
		Assert.True(bgm.isPlaying);
		Assert.DoesNotContain(Sources(), s => s.isPlaying && s.volume > 0f);
		Tap(220, 124);
		Tap(220, 156);
		Assert.Equal(51f / 255f, bgm.volume);
		Assert.Contains(Sources(), s => s.isPlaying && !s.loop && s.volume == 51f / 255f);

		// 描画は中から低、速さは高速(右の矢印)、「戻る」で設定を保存
		Tap(210, 60);
		Tap(210, 92);
		Step(Canvas.KEY_SOFT2);
		Step();
		Assert.Null(Top(ap));

		// 締め切りの迫った依頼があると曲が替わり、スタジオの曲は止まる
		Assert.Equal("bgm2", bgm.clip.name);
		ap.player.requestIndex_ = 0;
		ap.player.requestState_[0] = 2;
		Step();
		ap.player.requestIndex_ = int.MinValue;
		ap.player.requestState_[0] = 0;
		Assert.Equal("bgm1", Sources().Single(s => s.isPlaying && s.loop).clip.name);
		int fast = Minutes(ap, 40, () => Step());
		ap.systemSettingInfo_[0] = 0;
		int normal = Minutes(ap, 40, () => Step());
		Assert.True(fast > normal * 3 / 2, fast + " / " + normal);
		ap.systemSettingInfo_[1] = 3;
		Assert.True(ap.LoadSettingData());
		Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { ap.systemSettingInfo_[8], ap.systemSettingInfo_[0], ap.systemSettingInfo_[1], ap.systemSettingInfo_[2] });
		was.CopyTo(ap.systemSettingInfo_, 0);
		ap.SaveSettingData();
	}

	[Fact]
	public void SixthBirthdayEndsTheGameAndTheNextGameKeepsTheArtistAndTheOpenedThemes()
	{
		AppData ap = Studio(NewDir());
		byte[] themes = (byte[])ap.nextGameComicTheme_.Clone(), cleared = (byte[])ap.systemGameModeClearFlag_.Clone();
		int theme = System.Array.FindIndex(ap.player.comicTheme_, t => t != 0);
		ap.player.comicTheme_[theme] = 0;	// このゲームで開いたテーマ
		ap.player.haveMoney = 99999;
		int[] st = ap.player.stateList;
		st[Player.STATE_AGE] = 24;
		st[Player.STATE_BIRTH_MONTH] = st[Player.STATE_MONTH];
		st[Player.STATE_BIRTH_DAY] = st[Player.STATE_DATE];
		st[Player.STATE_HOUR] = 7;

		// 25歳(6年目)の誕生日の9時: 得点、エンディングのキャラ作成(「次へ」で閉じる)
		for (int i = 0; i < 3000 && !(Top(ap)?.GetWindowType() == 29); i++)
		{
			Step(i % 5 != 4 || Top(ap) == null ? 0 : Top(ap).GetWindowType() == 53 ? Canvas.KEY_SOFT2 : Canvas.KEY_ENTER);	// 得点は「戻る」で閉じる
		}
		Assert.Equal(29, Top(ap).GetWindowType());
		Assert.Equal(0, ap.systemGameModeClearFlag_[0]);
		Step(Canvas.KEY_UP);
		Step(Canvas.KEY_ENTER);
		for (int i = 0; i < 100 && Top(ap)?.GetWindowType() != 29; i++)
		{
			Step(i % 5 == 4 ? Canvas.KEY_ENTER : 0);
		}

		// タイトル: 既存の漫画家を使用、道を選ぶと引き継ぎで次のゲーム
		Assert.Equal(29, Top(ap).GetWindowType());
		foreach (int key in new[] { Canvas.KEY_DOWN, Canvas.KEY_ENTER, Canvas.KEY_ENTER })
		{
			Step(key);
		}
		for (int i = 0; i < 300 && (i < 60 || ap.subEvent.Size() > 0); i++)
		{
			Step(i % 10 == 9 && ap.subEvent.Size() > 0 ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal("ふじお", ap.player.name_);
		Assert.Equal(1, ap.player.stateList[Player.STATE_YEAR]);
		Assert.NotEqual(99999L, ap.player.haveMoney);
		Assert.Equal(0, ap.player.comicTheme_[theme]);

		themes.CopyTo(ap.nextGameComicTheme_, 0);
		cleared.CopyTo(ap.systemGameModeClearFlag_, 0);
		ap.SaveSettingData();
	}

	[Fact]
	public void MorningAutoSaveSiteAndQuitRunAsTheMenuAndTheBackButtonSayAndTheDebugMenuStaysOff()
	{
		AppData ap = Studio(NewDir());
		int[] st = ap.player.stateList;

		// 朝6時、ウインドウが無ければ自動セーブ
		ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] = 1;
		st[Player.STATE_HOUR] = 5;
		st[Player.STATE_MINUTE] = 40;
		for (int i = 0; i < 600 && ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE] == 1; i++)
		{
			Step(i % 5 == 4 && Top(ap) != null ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal(0, ap.systemSettingInfo_[AppData.SYS_INFO_NO_SAVE]);
		Assert.Equal(6, st[Player.STATE_HOUR]);

		// サイト: 「はい」でURLを端末のブラウザへ
		ap.subEvent.RemoveAllElements();
		ap.subEvent.AddElement(EventWindow.CreateSystemMenuWindow(-1, 5));
		Step();
		Step(Canvas.KEY_ENTER);
		Step();
		Assert.Contains(NetRank.siteURL, bririlin.unity.native.BririlinPlugin.Opened);

		// 終了: 「いいえ」のタップで続き、「はい」でフォームを全部閉じる
		EventWindow quit = EventWindow.GetMenuWindow(20);
		ap.subEvent.AddElement(quit);
		Step();
		Tap(155, 237);
		Assert.False(ap.subEvent.Contains(quit));
		Assert.Equal(1, form.FormManager.GetInstance().GetFormsNum());
		ap.subEvent.AddElement(EventWindow.GetMenuWindow(20));
		Step();
		Step(Canvas.KEY_ENTER);
		Step();
		Assert.Equal(0, form.FormManager.GetInstance().GetFormsNum());

		// 端末の戻るボタン: 端末の確認ダイアログで「はい」ならアプリを終える
		bririlin.unity.native.BririlinPlugin.NextButton = bririlin.unity.native.BririlinPlugin.BUTTON_YES;
		Host.SetKey(KeyCode.Escape, true);
		Step();
		Host.SetKey(KeyCode.Escape, false);
		for (int i = 0; i < 100 && !app_.IsTermination(); i++)
		{
			Step();
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(app_.IsTermination());

		// デバッグメニューは出ない(リリース)
		Assert.False(AppData.DEBUG_INFO);
		Assert.False(bririlin.common.cfg.Config.DEBUG);
	}

	[Fact]
	public void InfoScreensPlayPointsAndHelpShowTheirPagesAndCloseWithBack()
	{
		AppData ap = Studio(NewDir());
		var shown = new[] { (13, "プロフィール"), (14, "作品がありません"), (EventWindow.CALL_MENU_PRIZE, "漫画賞一覧　1/4"), (25, "ﾗｲﾊﾞﾙ001"), (19, "遊び方　1/1") };
		foreach ((int type, string text) in shown)
		{
			EventWindow w = EventWindow.GetMenuWindow(type);
			ap.subEvent.AddElement(w);
			Step();
			Step();
			Assert.Contains(Host.LastFrame(), t => t.text == text);
			for (int i = 0; i < 10 && ap.subEvent.Contains(w); i++)
			{
				Step(Canvas.KEY_SOFT2);
			}
			Assert.False(ap.subEvent.Contains(w));
		}

		// ﾌﾟﾚｲﾎﾟｲﾝﾄ: セーブの後、ハイスコアの「詳細を見る」で今のプレイの得点の内訳
		Step(Canvas.KEY_SOFT1);
		Step();
		Step(Canvas.KEY_ENTER);
		EventWindow rank = EventWindow.GetMenuWindow(EventWindow.CALL_MENU_NETRANK);
		ap.subEvent.AddElement(rank);
		Step();
		Step();
		Assert.Contains(Host.LastFrame(), t => t.text == "詳細を見る");
		Step(Canvas.KEY_ENTER);
		Step();
		Assert.Contains(Host.LastFrame(), t => t.text == "現在のﾌﾟﾚｲの詳細");
		for (int i = 0; i < 10 && ap.subEvent.Contains(rank); i++)
		{
			Step(Canvas.KEY_SOFT2);
		}
		Assert.False(ap.subEvent.Contains(rank));
	}
}
