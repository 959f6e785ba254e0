using System.Linq;
using bririlin.unity.native;
using bririlin.unity.ui;
using main;
using StandIn;
using Xunit;

// 起動クラスからゲームを進めるテストの共通の操作
public static class GameDriver
{
	public static void Press(IApplication app, int key)
	{
		Canvas.GetInstance().KeyClick(key);
		app.Frame();
	}

	public static void Frames(IApplication app, int n)
	{
		for (int i = 0; i < n; i++)
		{
			app.Frame();
		}
	}

	// ゲームの起動クラスで始め、タイトルの「はじめから」で新しい漫画家を作り、最初のお知らせを閉じます
	public static mySystem.main.Main StartNewGame()
	{
		// 新しいプロセスと同じく、ﾒﾆｭｰのカーソルは先頭から
		typeof(resource.EventWindow).GetField("menuMainFocus_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		mySystem.main.Main app = new mySystem.main.Main();
		app.Frame();
		Press(app, Canvas.KEY_ENTER);
		Frames(app, 2);
		Press(app, Canvas.KEY_DOWN);
		Press(app, Canvas.KEY_DOWN);
		Press(app, Canvas.KEY_ENTER);
		BririlinPlugin.NextText = "Taro";
		Frames(app, 3);
		Press(app, Canvas.KEY_UP);
		Press(app, Canvas.KEY_UP);
		Press(app, Canvas.KEY_UP);
		Press(app, Canvas.KEY_ENTER);
		Frames(app, 2);
		Press(app, Canvas.KEY_ENTER);
		Frames(app, 40);
		Press(app, Canvas.KEY_ENTER);
		AppData ap = AppData.GetInstance();
		for (int i = 0; i < 300 && ap.subEvent.Size() == 0; i++)
		{
			app.Frame();
		}
		Frames(app, 60);
		Press(app, Canvas.KEY_ENTER);
		Assert.Equal(0, ap.subEvent.Size());
		return app;
	}

	// 開いているウインドウを読み終えるまで待って決定で閉じます
	public static void CloseMessages(IApplication app, AppData ap, int keep)
	{
		for (int n = 0; n < 10 && keep < ap.subEvent.Size(); n++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
	}

	// 1フレーム進めて描き、描いた文字列をつなげて返す
	public static string Step(IApplication app, int key = 0)
	{
		if (key != 0)
		{
			Canvas.GetInstance().KeyClick(key);
		}
		app.Frame();
		app.Paint();
		Host.BeginFrame();
		return string.Concat(Host.LastFrame().Select(t => t.text));
	}
}
