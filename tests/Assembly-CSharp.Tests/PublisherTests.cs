using System.Reflection;
using bririlin.unity.native;
using bririlin.unity.ui;
using main;
using resource;
using script;
using Xunit;
using static GameDriver;

[Collection("IApplication")]
public class PublisherTests
{
	// 信頼度1の編集部が刊行曜日の13時に訪ね、読切の依頼を出すまで時を進めます
	private static Publisher AwaitRequest(IApplication app, AppData ap)
	{
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		pu.confidence_ = 1;
		pu.visitWait_ = 0;
		int[] state = ap.player.stateList;
		for (int f = 0; f < 60000 && Window(ap, EventWindow.TYPE_REQUEST) == null; f++)
		{
			app.Frame();
			if (Window(ap, EventWindow.TYPE_REQUEST) == null)
			{
				CloseMessages(app, ap, 0);
			}
		}
		Assert.Equal(13, state[resource.Player.STATE_HOUR]);
		Assert.Equal(pu.releaseDate_[0], state[resource.Player.STATE_WEEK]);
		Assert.Equal(2, ap.subEvent.Size());
		CloseMessages(app, ap, 1);
		Assert.Contains("今日は原稿の依頼に来ました", Text(app));
		return pu;
	}

	private static int Step(EventWindow win)
	{
		return (int)typeof(EventWindow).GetField("winExeNum_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(win);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void PublishersRequestArrivesAndIsAcceptedOrDeclined(int answer)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = AwaitRequest(app, ap);
		Answer(app, ap, answer);
		if (answer == 0)
		{
			// 受ければ依頼中になり、編集部の〆切が走る
			Assert.Equal(pu.ID, ap.player.requestIndex_);
			Assert.Equal(1, ap.player.requestState_[pu.ID]);
			Assert.True(0 < pu.deadLine_);
			int dl = pu.deadLine_;
			for (int f = 0; f < 20000 && pu.deadLine_ == dl; f++)
			{
				app.Frame();
				CloseMessages(app, ap, 0);
			}
			Assert.Equal(dl - 1, pu.deadLine_);
		}
		else
		{
			// 断れば依頼はなく、都道府県誌の編集部はそれ以上断れないようにする
			Assert.Equal(int.MinValue, ap.player.requestIndex_);
			Assert.Equal(0, ap.player.requestState_[pu.ID]);
			Assert.Equal(0, pu.noRequestModeFlag_);
		}
	}

	// 窓の選択肢から上からchoice番目を選び、次の問いにも同じ答えで、窓が閉じるまで読み進めます
	private static void ChooseTwice(IApplication app, AppData ap, EventWindow win, int choice)
	{
		Assert.Equal(1, Step(win));
		for (int i = 0; i < choice; i++)
		{
			Press(app, Canvas.KEY_DOWN);
		}
		for (int n = 0; n < 2; n++)
		{
			Press(app, Canvas.KEY_ENTER);
			for (int i = 0; i < 10 && ap.subEvent.Contains(win) && Step(win) != 1; i++)
			{
				Frames(app, 60);
				Press(app, Canvas.KEY_ENTER);
			}
		}
		Assert.False(ap.subEvent.Contains(win));
	}

	// 依頼の窓を読み、はい(0)かいいえ(1)を選び、窓が閉じるまで読み進めます
	private static void Answer(IApplication app, AppData ap, int answer)
	{
		EventWindow win = (EventWindow)ap.subEvent.ElementAt(0);
		for (int i = 0; i < 10 && Step(win) == 0; i++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
		Assert.Equal(1, Step(win));
		if (answer == 1)
		{
			Press(app, Canvas.KEY_RIGHT);
		}
		Press(app, Canvas.KEY_ENTER);
		for (int i = 0; i < 10 && ap.subEvent.Contains(win); i++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
		Assert.False(ap.subEvent.Contains(win));
	}

	// 〆切の日の20時に編集部が原稿を取りに来ます: 原稿を渡す(0)、〆切を延長(1)、渡さない(2)
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void AcceptedRequestsDeadlineComesAndTheChoiceHasItsConsequence(int choice)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = AwaitRequest(app, ap);
		Answer(app, ap, 0);
		CloseMessages(app, ap, 0);
		Comic stock = new Comic();
		stock.name_ = "Stock";
		stock.comicState_ = 4;
		for (int i = 0; i < 4; i++)
		{
			stock.param_[i] = 4000;
		}
		ap.comicList_.AddElement(stock);
		pu.confidence_ = 3;
		pu.deadLine_ = 0;
		int[] state = ap.player.stateList;
		for (int f = 0; f < 20000 && ap.subEvent.Size() == 0; f++)
		{
			app.Frame();
		}
		Assert.Equal(20, state[resource.Player.STATE_HOUR]);
		CloseMessages(app, ap, 1);
		EventWindow win = (EventWindow)ap.subEvent.ElementAt(0);
		for (int i = 0; i < 10 && Step(win) == 0; i++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
		ChooseTwice(app, ap, win, choice);
		if (choice == 0)
		{
			// 渡した原稿は3日後の14時に読切として判定され、採用なら稿料が入る
			Assert.Equal(9, stock.comicState_);
			Assert.Equal(3, ap.player.requestState_[pu.ID]);
			long money = ap.player.haveMoney;
			for (int f = 0; f < 40000 && stock.comicState_ == 9; f++)
			{
				app.Frame();
				CloseMessages(app, ap, 0);
			}
			Assert.Equal(14, state[resource.Player.STATE_HOUR]);
			Assert.Equal(10, stock.comicState_);
			CloseMessages(app, ap, 0);
			app.Frame();
			Assert.True(money < ap.player.haveMoney);
			Assert.Equal(0, ap.player.requestState_[pu.ID]);
		}
		else if (choice == 1)
		{
			// 一度だけ一日延びる
			Assert.Equal(1, ap.player.requestState_[pu.ID]);
			Assert.Equal(1, pu.deadLine_);
			Assert.Equal(1, pu.deadLinePlus_);
		}
		else
		{
			// 二度断れば依頼は消え、信頼度は1に落ちる
			Assert.Equal(0, ap.player.requestState_[pu.ID]);
			Assert.Equal(1, pu.confidence_);
			Assert.Equal(2, pu.visitWait_);
			Assert.Equal(4, stock.comicState_);
		}
	}

	// 読切が載ると、読者からのﾌｧﾝﾚﾀｰが確率で3〜7日後の昼に届き、読むとﾌｧﾝが増える
	[Fact]
	public void FanLetterArrivesByChanceAfterAOneShotAndIsRead()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic com = new Comic();
		com.name_ = "OneShot";
		com.comicState_ = 10;
		ap.comicList_.AddElement(com);
		int tries = 0;
		while (ap.player.fanLetterStack_.Size() == 0 && tries++ < 100)
		{
			ap.player.PublishFanLetter(0, com, pu);
		}
		Assert.Equal(1, ap.player.fanLetterStack_.Size());
		FanLetterEvent letter = (FanLetterEvent)ap.player.fanLetterStack_.ElementAt(0);
		Assert.InRange(letter.wait_, 3 * 24, 7 * 24);
		Assert.Equal("OneShot", letter.comic_.name_);
		long fans = ap.player.playerFan_;
		int[] state = ap.player.stateList;
		for (int f = 0; f < 40000 && ap.player.fanLetterStack_.Size() == 1; f++)
		{
			app.Frame();
			if (ap.player.fanLetterStack_.Size() == 1)
			{
				CloseMessages(app, ap, 0);
			}
		}
		Assert.Equal(0, ap.player.fanLetterStack_.Size());
		Assert.InRange(state[resource.Player.STATE_HOUR], 11, 15);
		Assert.Equal(3, ap.subEvent.Size());
		CloseMessages(app, ap, 0);
		Assert.Equal(0, ap.subEvent.Size());
		Assert.True(fans < ap.player.playerFan_);
	}

	// 連載の売上: 毎時、売上率だけ部数が伸び、率は順位の履歴で落ち、その 1/220 がお金になる
	[Fact]
	public void SerialSalesGrowByTheRateWhichDecaysByTheRanksAndPayAFraction()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic serial = new Comic();
		serial.name_ = "Serial";
		serial.createID_ = 99;
		serial.comicState_ = 12;
		serial.comicSaleNum_ = 1;
		serial.comicSaleRate_ = 22001;
		serial.rankHistory.AddElement(new int[] { 1 });
		serial.rankHistory.AddElement(new int[] { 1 });
		ap.comicList_.AddElement(serial);
		ap.player.createType_ = 2;
		ap.player.serialIndex_ = 99;
		ap.player.requestIndex_ = pu.ID;
		ap.player.requestState_[pu.ID] = 2;
		pu.deadLine_ = 12;
		long money = ap.player.haveMoney;
		for (int f = 0; f < 2000 && serial.comicSaleAllNum_ == 0; f++)
		{
			app.Frame();
		}
		Assert.Equal(22001, serial.comicSaleAllNum_);
		Assert.Equal(22000, serial.comicSaleRate_);
		Assert.Equal(money + 100, ap.player.haveMoney);
	}

	// 自動お断り: 読切の依頼を断る設定の編集部は、刊行曜日の13時にも訪ねて来ない
	[Fact]
	public void AutoRefusalKeepsThePublisherFromVisiting()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		pu.confidence_ = 1;
		pu.visitWait_ = 0;
		pu.readOneAutoDenial_ = 0;
		int[] state = ap.player.stateList;
		int day = state[resource.Player.STATE_DATE];
		for (int f = 0; f < 20000 && state[resource.Player.STATE_DATE] == day; f++)
		{
			pu.releaseDate_[0] = state[resource.Player.STATE_WEEK];
			app.Frame();
			CloseMessages(app, ap, 0);
		}
		Assert.NotEqual(day, state[resource.Player.STATE_DATE]);
		Assert.Equal(int.MinValue, ap.player.requestIndex_);
		Assert.Equal(0, pu.visitWait_);
	}

	// 信頼度4の編集部は連載を持ちかけ、受けると12日後の〆切にストック原稿を渡して連載が始まり、
	// 原稿料が入って、次回を続けるか休む(1)か終える(2)かを選ぶ: どちらも一度は考え直すよう言われる
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void SerialOfferAcceptedStartsTheSerialWhichThenRestsOrEnds(int choice)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		pu.confidence_ = 4;
		pu.visitWait_ = 0;
		int[] state = ap.player.stateList;
		for (int f = 0; f < 20000 && ap.subEvent.Size() == 0; f++)
		{
			pu.releaseDate_[0] = state[resource.Player.STATE_WEEK];
			app.Frame();
		}
		CloseMessages(app, ap, 1);
		Answer(app, ap, 0);
		Assert.Equal(2, ap.player.requestState_[pu.ID]);
		Assert.Equal(12, pu.deadLine_);
		CloseMessages(app, ap, 0);
		Comic stock = new Comic();
		stock.name_ = "Stock";
		stock.createID_ = 77;
		stock.comicState_ = 4;
		ap.comicList_.AddElement(stock);
		pu.deadLine_ = 0;
		for (int f = 0; f < 20000 && ap.subEvent.Size() == 0; f++)
		{
			app.Frame();
		}
		CloseMessages(app, ap, 1);
		EventWindow win = (EventWindow)ap.subEvent.ElementAt(0);
		for (int i = 0; i < 10 && Step(win) == 0; i++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
		long money = ap.player.haveMoney;
		Press(app, Canvas.KEY_ENTER);
		Press(app, Canvas.KEY_ENTER);
		Assert.Equal(12, stock.comicState_);
		Assert.Equal(77, ap.player.serialIndex_);
		Assert.Equal(2, ap.player.createType_);
		Assert.True(money < ap.player.haveMoney);
		CloseMessages(app, ap, 1);
		win = (EventWindow)ap.subEvent.ElementAt(0);
		ChooseTwice(app, ap, win, choice);
		if (choice == 1)
		{
			Assert.Equal(3, ap.player.createType_);
			Assert.Equal(1, stock.restCount_);
			Assert.Equal(7, pu.deadLine_);
		}
		else
		{
			Assert.Equal(13, stock.comicState_);
			Assert.Equal(0, ap.player.requestState_[pu.ID]);
			Assert.Equal(int.MinValue, ap.player.serialIndex_);
			Assert.Equal(2, pu.confidence_);
		}
	}

	// 連載中は14日ごとの12時に、連載の読者からのﾌｧﾝﾚﾀｰが確率ですぐ届く
	[Fact]
	public void SerialFanLetterArrivesByChanceEveryFourteenDaysAtNoon()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		StartSerial(ap, pu, 1);
		byte[] count = ap.player.fanLetterCount_;
		int[] state = ap.player.stateList;
		for (int f = 0; f < 200000 && System.Array.IndexOf(count, (byte)1) < 0; f++)
		{
			pu.deadLine_ = 99;
			app.Frame();
			if (System.Array.IndexOf(count, (byte)1) < 0)
			{
				CloseMessages(app, ap, 0);
			}
		}
		int id = System.Array.IndexOf(count, (byte)1);
		Assert.Contains(ap.fanLetter_[id].mode_, new int[] { ap.player.myRoad_, FanLetter.MODE_ALL });
		Assert.Equal(12, state[resource.Player.STATE_HOUR]);
		Assert.Equal(4, state[resource.Player.STATE_DATE] % 14);
		Assert.Equal(3, ap.subEvent.Size());
		long fans = ap.player.playerFan_;
		CloseMessages(app, ap, 0);
		Assert.True(fans < ap.player.playerFan_);
	}

	// 「すぐ渡す」: 読切の依頼中にストック原稿があれば、〆切を待たずに渡せる
	[Fact]
	public void DeliverNowHandsTheStockedComicBeforeTheDeadline()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Press(app, 1 << 29);
		Assert.Equal(0, ap.subEvent.Size());
		Publisher pu = AwaitRequest(app, ap);
		Answer(app, ap, 0);
		CloseMessages(app, ap, 0);
		Comic stock = new Comic();
		stock.name_ = "Stock";
		stock.comicState_ = 4;
		ap.comicList_.AddElement(stock);
		Press(app, 1 << 29);
		Assert.Equal(1, ap.subEvent.Size());
		for (int i = 0; i < 6 && stock.comicState_ == 4; i++)
		{
			Frames(app, 60);
			Press(app, Canvas.KEY_ENTER);
		}
		Assert.Equal(9, stock.comicState_);
		Assert.Equal(3, ap.player.requestState_[pu.ID]);
	}

	// 連載中の状態を作ります: 編集部0の連載 serialNum 話目、〆切はまだ先
	private static Comic StartSerial(AppData ap, Publisher pu, int serialNum)
	{
		Comic serial = new Comic();
		serial.name_ = "Serial";
		serial.createID_ = 99;
		serial.comicState_ = 12;
		serial.serialNum_ = serialNum;
		serial.createEndPeriod_ = 1000;
		serial.publisherIndex_ = pu.ID;
		serial.rankHistory.AddElement(new int[] { 5 });
		ap.comicList_.AddElement(serial);
		ap.player.createType_ = 2;
		ap.player.serialIndex_ = 99;
		ap.player.requestIndex_ = pu.ID;
		ap.player.requestState_[pu.ID] = 2;
		pu.deadLine_ = 99;
		return serial;
	}

	private static EventWindow Window(AppData ap, int type)
	{
		for (int i = 0; i < ap.subEvent.Size(); i++)
		{
			EventWindow w = (EventWindow)ap.subEvent.ElementAt(i);
			if (w.GetWindowType() == type)
			{
				return w;
			}
		}
		return null;
	}

	// 連載限定ｲﾍﾞﾝﾄ: 1話目の連載には「人気急上昇」だけが条件に合い、日に一度の抽選で9〜18時に起き、
	// 知らせを読み終えると賞金が入って、作品のｲﾍﾞﾝﾄ履歴に残る
	[Fact]
	public void SerialEventComesUpDuringTheSerialAndItsMoveRuns()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic serial = StartSerial(ap, pu, 1);
		Assert.Contains("5/20位発売まで6日", GameDriver.Step(app));
		int[] state = ap.player.stateList;
		for (int f = 0; f < 200000 && Window(ap, EventWindow.TYPE_SERIAL_EVENT) == null; f++)
		{
			pu.deadLine_ = 99;
			app.Frame();
			if (Window(ap, EventWindow.TYPE_SERIAL_EVENT) == null)
			{
				CloseMessages(app, ap, 0);
			}
		}
		Assert.Equal(1, serial.serialEventCount_[0]);
		Assert.Equal(1, System.Linq.Enumerable.Sum(serial.serialEventCount_));
		Assert.InRange(state[resource.Player.STATE_HOUR], 9, 18);
		Frames(app, 30);
		Assert.Contains("連載が好調です!", GameDriver.Step(app));
		long money = ap.player.haveMoney;
		CloseMessages(app, ap, 0);
		Assert.Equal(0, serial.serialEventFlag_[0]);
		Assert.Equal(money + 100, ap.player.haveMoney);
	}

	// 話を受けるかを尋ねる連載ｲﾍﾞﾝﾄ(ｱﾆﾒ化): はい(0)なら売上率が上がって履歴に残り、いいえ(1)なら何も起きない
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void SerialEventWithAQuestionRunsOnlyWhenAccepted(int answer)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic serial = StartSerial(ap, pu, 3);
		System.Array.Fill(serial.serialEventCount_, 1);
		ap.subEvent.AddElement(EventWindow.CreateSerialEvent(-1, ap.seEvent_[9], serial, pu));
		Frames(app, 2);
		Assert.Contains("ｱﾆﾒ化の話が来ています。", GameDriver.Step(app));
		int rate = serial.comicSaleRate_;
		if (answer == 1)
		{
			Press(app, Canvas.KEY_RIGHT);
		}
		Press(app, Canvas.KEY_ENTER);
		CloseMessages(app, ap, 0);
		Assert.Equal(0, ap.subEvent.Size());
		Assert.Equal(answer == 0 ? rate + 3000 : rate, serial.comicSaleRate_);
		Assert.Equal(answer, serial.serialEventFlag_[9]);
	}

	// 新人賞: 投稿した作品は15時に編集部が判定し、大賞なら賞金とﾄﾛﾌｨｰ、信頼度3で迎えられる
	[Fact]
	public void EntryForTheRookiePrizeIsJudgedAndTheGrandPrizeAnnounced()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic entry = new Comic();
		entry.name_ = "Entry";
		entry.comicState_ = 2;
		entry.publisherIndex_ = pu.ID;
		entry.contributeJudgeDay_ = pu.releaseDate_[0];
		for (int i = 0; i < 4; i++)
		{
			entry.param_[i] = 4000;
		}
		ap.comicList_.AddElement(entry);
		int[] judgment = pu.GetPointJudgment(1, pu.ColComicPoint(entry, false), entry);
		Assert.Equal(4, judgment[0]);
		for (int f = 0; f < 20000 && ap.subEvent.Size() == 0; f++)
		{
			app.Frame();
		}
		Assert.Equal(15, ap.player.stateList[resource.Player.STATE_HOUR]);
		Assert.Equal(17, entry.comicState_);
		Assert.Equal(3, pu.confidence_);
		Assert.Equal(0, pu.getTrophyFlag_[0]);
		Assert.NotNull(Window(ap, EventWindow.TYPE_TROPHY));
		long money = ap.player.haveMoney;
		CloseAll(app, ap);
		Assert.Equal(money + judgment[1], ap.player.haveMoney);
	}

	// 連載の賞ﾚｰｽ: 連載中は賞ﾚｰｽの状況を見られ、奇数月15日の11時に2話以上ならﾉﾐﾈｰﾄ、
	// 偶数月15日の11時に3話以上なら授賞式で大賞を受け、ﾄﾛﾌｨｰと賞金が入る
	[Fact]
	public void SerialIsNominatedAndWinsTheGrandPrizeAtTheCeremony()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic serial = StartSerial(ap, pu, 3);
		System.Array.Fill(serial.serialEventCount_, 1);
		Press(app, 1 << 30);
		Assert.NotNull(Window(ap, EventWindow.TYPE_AWARD_RACE));
		Assert.Contains("賞レースの状況", GameDriver.Step(app));
		Press(app, Canvas.KEY_ENTER);
		Assert.Equal(0, ap.subEvent.Size());

		long money = ap.player.haveMoney;
		AwaitEleven(app, ap, pu, 1);
		Assert.Equal(0, serial.nominationFlag_);
		Assert.Equal(0, pu.nominatFlag_);
		Assert.Contains("大賞にﾉﾐﾈｰﾄされました", Text(app));
		CloseAll(app, ap);
		Assert.Equal(money + 50, ap.player.haveMoney);

		AwaitEleven(app, ap, pu, 2);
		Assert.NotNull(Window(ap, EventWindow.TYPE_WINNING));
		Assert.NotNull(Window(ap, EventWindow.TYPE_TROPHY));
		CloseAll(app, ap);
		Assert.Equal(1, serial.nominationFlag_);
		Assert.Equal(0, pu.getTrophyFlag_[2]);
		Assert.Equal(0, ap.player.openTrophy_[pu.ID * 3 + 2]);
		Assert.Equal(money + 150, ap.player.haveMoney);
	}

	// その月の15日10時から、窓が出るまで時を進めます
	private static void AwaitEleven(IApplication app, AppData ap, Publisher pu, int month)
	{
		int[] state = ap.player.stateList;
		state[resource.Player.STATE_MONTH] = month;
		state[resource.Player.STATE_DATE] = 15;
		state[resource.Player.STATE_HOUR] = 10;
		for (int f = 0; f < 2000 && state[resource.Player.STATE_HOUR] < 11; f++)
		{
			pu.deadLine_ = 99;
			app.Frame();
			if (state[resource.Player.STATE_HOUR] < 11)
			{
				CloseMessages(app, ap, 0);
			}
		}
		Assert.Equal(11, state[resource.Player.STATE_HOUR]);
	}

	// 続けて出る窓をすべて読み終えて閉じます(漫画賞一覧は戻るで閉じる)
	private static void CloseAll(IApplication app, AppData ap)
	{
		for (int n = 0; n < 20 && 0 < ap.subEvent.Size(); n++)
		{
			if (((EventWindow)ap.subEvent.ElementAt(0)).GetWindowType() == EventWindow.TYPE_TROPHY)
			{
				Press(app, Canvas.KEY_SOFT2);
			}
			CloseMessages(app, ap, ap.subEvent.Size() - 1);
		}
		Assert.Equal(0, ap.subEvent.Size());
		app.Frame();
	}

	private static string Text(IApplication app)
	{
		Frames(app, 30);
		return GameDriver.Step(app);
	}

	// 連載の〆切(20時): 次の話が描き上がっていれば(0)原稿を受け取り、原稿料を払って次回を尋ねる。
	// 描けていなければ一日だけ延び、翌日も駄目なら固定ｲﾍﾞﾝﾄ74で一度だけ休載に救われ(1)、
	// それが済んでいれば(2)連載は打ち切られ、信頼度は1に落ちる
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void SerialDeadlineTakesTheEpisodeOrExtendsThenRescuesOnceOrEndsTheSerial(int state)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic serial = StartSerial(ap, pu, 1);
		System.Array.Fill(serial.serialEventCount_, 1);
		serial.createEndFlag_ = (byte)(state == 0 ? 0 : 1);
		serial.createEndPeriod_ = 1000000;
		if (state == 2)
		{
			ap.comEvent_[74].exeCount_ = 1;
		}
		pu.confidence_ = 4;
		pu.deadLine_ = 0;
		long money = ap.player.haveMoney;
		int fee = pu.GetPayDefault();
		AwaitDeadline(app, ap);
		if (state == 0)
		{
			Assert.NotNull(Window(ap, EventWindow.TYPE_RECIEVE_SERIAL));
			Assert.NotNull(Window(ap, EventWindow.TYPE_NEXT_SERIAL));
			Assert.Equal(money + fee, ap.player.haveMoney);
			return;
		}
		Assert.Equal(1, pu.deadLine_);
		Assert.Equal(1, pu.deadLinePlus_);
		CloseAll(app, ap);
		AwaitDeadline(app, ap);
		if (state == 1)
		{
			Assert.Equal(3, ap.player.createType_);
			Assert.Equal(1, serial.restCount_);
			Assert.Equal(0, serial.serialNum_);
			Assert.NotNull(Window(ap, EventWindow.TYPE_NEXT_SERIAL));
		}
		else
		{
			Assert.Equal(13, serial.comicState_);
			Assert.Equal(1, pu.confidence_);
			Assert.Equal(0, ap.player.requestState_[pu.ID]);
			Assert.Equal(int.MinValue, ap.player.serialIndex_);
		}
		Assert.Equal(money, ap.player.haveMoney);
	}

	// 次の20時に窓が出るまで時を進めます
	private static void AwaitDeadline(IApplication app, AppData ap)
	{
		int[] state = ap.player.stateList;
		for (int f = 0; f < 20000 && (ap.subEvent.Size() == 0 || state[resource.Player.STATE_HOUR] != 20); f++)
		{
			if (0 < ap.subEvent.Size())
			{
				CloseMessages(app, ap, 0);
			}
			app.Frame();
		}
		Assert.Equal(20, state[resource.Player.STATE_HOUR]);
	}
}
