using System;
using bririlin.unity.util;
using java.io;
using mySystem.io;
using mySystem.lib.counter;
using mySystem.lib.geom;
using objects;
using script;
using Xunit;

public class DataTests
{
	// The rows of a shipped table, read as the game reads them.
	static string[] Rows(string file)
	{
		JarInflater jar = new JarInflater("data");
		string[] rows = MyConnection.LoadStringArray(jar, file, "\n");
		Assert.NotEmpty(rows);
		return rows;
	}

	[Fact]
	public void AssistantsLoadWithTheirTalksPayAndParameters()
	{
		string[] rows = Rows("assistant.txt");
		Assert.Equal(48, rows.Length);
		AssistantData a = new AssistantData();
		a.Load(rows[0]);
		Assert.Equal("青木", a.name);
		Assert.Equal("ﾃﾝﾎﾟよく描けます,背景が得意です。", a.introduce);
		Assert.Equal(new[] { 10 }, a.adoptTalk);
		Assert.Equal(new[] { 11 }, a.dismissTalk);
		Assert.Equal(3, a.pay_);
		Assert.Equal(new[] { 2, 3, 2, 3, 2 }, a.param_);
		Assert.Equal(0, a.defEquip_);	// open from the start
		a.Load(rows[47]);
		Assert.Equal(1, a.defEquip_);
		a.ColLvUpPay(3);
		Assert.Equal(a.defPay_ * 3 / 2 * 3 / 2, a.pay_);
	}

	[Fact]
	public void ThemesStagesAndEachRoadsSettingsLoad()
	{
		ComicData t = new ComicData();
		t.Load(ComicData.TYPE_THEME, Rows("theme.txt")[0]);
		Assert.Equal("冒険", t.name);
		Assert.Equal(new[] { 1, 1, 1 }, t.defEquip_);
		Assert.Equal(400, t.price_);
		Assert.Equal(20, t.GetPopular(0));
		Assert.Equal(8, Rows("stage.txt").Length);

		string[] settings = Rows("setting.txt");
		Assert.Equal(3, settings.Length);
		ComicData s = new ComicData();
		s.Load(ComicData.TYPE_SETTING, settings[2]);
		Assert.Equal("ｷﾞｬｸﾞﾏﾝｶﾞ", s.name);
		Assert.Equal(5, s.settingName.Length);
		Assert.Equal("ﾂｯｺﾐの物語です。\n読者の心をつかみます,きっと。", s.explain[0]);
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, s.settingDefEquip);
	}

	[Fact]
	public void FixedEventsAreOneMessageEachAndGoOutPlacesCarryTheirEffects()
	{
		string[] ev = Rows("fixevent.txt");
		Assert.True(108 <= ev.Length);
		FixEvent f = new FixEvent();
		f.Load(ev[74]);
		Assert.Equal(new[] { new[] { FixEvent.EVENT_TYPE_MESSAGE, 74 } }, f.script);
		Assert.Equal(0, f.defWait_);

		GoOutData g = new GoOutData();
		g.Load(Rows("goout.txt")[4]);
		Assert.Equal("ｱﾙﾊﾞｲﾄ", g.name_);
		Assert.Equal(0, g.defOpen_);
		Assert.Equal(new[] { "ｱﾙﾊﾞｲﾄ代" }, g.effectName_);
		Assert.Equal(new[] { 100, 0, 3, 8, 0 }, g.effectScr_[0]);
	}

	[Fact]
	public void AdoptRulesAndFanLettersLoad()
	{
		string[] adopt = Rows("adopt.txt");
		Assert.Equal(35, adopt.Length);
		Adopt a = new Adopt();
		a.Load(adopt[6]);
		Assert.Equal(1, a.companyID_);
		Assert.Equal(Adopt.TYPE_APPLY, a.type_);
		Assert.Equal(new[] { 50, 50 }, a.judge_[0]);
		Assert.Equal(4, a.talkList_.Length);

		FanLetter l = new FanLetter();
		l.Load(Rows("fanletter.txt")[1]);
		Assert.Equal(FanLetter.MODE_GIRL, l.mode_);
		Assert.Equal(new[] { new[] { 7, 100 } }, l.bonusScr_);
		Assert.Equal(string.Empty, l.bonusRepParam_);
		FanLetterTable text = new FanLetterTable();
		text.Load(Rows("fanlettertext.txt")[l.letter_[0]]);
		Assert.Equal("次の話が待ちきれません,早く読みたい!", text.text_);
	}

	[Fact]
	public void PlansProblemsAndKnowledgeEffectsLoad()
	{
		string[] plans = Rows("plan.txt");
		PlanData p = new PlanData();
		p.Load(0, plans[0]);
		Assert.Equal("漫画企画書", p.name);
		Assert.Equal(new[] { 3, 6, 10, 20 }, p.levelUpNum_);
		Assert.Equal(new[] { 0, 100 }, p.GetUsePoint());
		Assert.Equal(new[] { new[] { 2, 4, 1, 2 } }, p.GetMoveScript());
		Assert.Equal(new[] { 0, 0, 0 }, p.defEquip_);	// open on every road
		Assert.Equal("漫画企画書で原稿を盛り上げます。\n連載で使えます。", p.expTxt_);
		Assert.True(p.addUseNum(3));
		Assert.Equal(2, p.level_);

		ProblemData q = new ProblemData();
		q.Load(Rows("problem.txt")[6]);
		Assert.Equal("ｱｼｽﾀﾝﾄ研修", q.name);
		Assert.Equal(new[] { new[] { new[] { 1, 5 } } }, q.termScript);
		Assert.Equal(new[] { 4, 0 }, q.moveScript[0][0]);
		Assert.Equal(0, q.defEquip_);

		string[] ke = Rows("knoweffect.txt");
		KnowEffect k = new KnowEffect();
		k.Load(ke[1]);
		Assert.Equal("ひらめき", k.name_);
		Assert.Equal(new[] { 10, 49 }, k.useKnow_);
		Assert.Equal(new[] { 1, 1, 20 }, k.moveScr_[0]);
		Assert.Equal((int)KnowEffect.EFFECT_TYPE.BUFF, k.effectType_);
		k.Load(ke[0]);
		Assert.Equal((int)KnowEffect.EFFECT_TYPE.DEBUFF, k.effectType_);
	}

	[Fact]
	public void ObjectsSerialEventsFindsRanksTalksAndHelpLoad()
	{
		ObjectData o = new ObjectData();
		o.Load(Rows("object.txt")[10]);
		Assert.Equal(2, o.type);
		Assert.Equal("ｽｷｬﾅｰ", o.name);
		Assert.Equal(new[] { 20, -99 }, o.LvUpScr_[0]);
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 3 }, o.GetParam());
		Assert.Equal("能力が上がる\n(機材)", o.effectWord_);
		o.LvUp();
		Assert.Equal(4, o.GetParam(5));

		SerialEvent s = new SerialEvent();
		s.Load(Rows("serialevent.txt")[0]);
		Assert.Equal("人気急上昇", s.name_);
		Assert.Equal(new[] { 9, 18 }, s.exeTime_);
		Assert.Equal(new[] { 1, 1, 1 }, s.termScr_[0]);
		Assert.Equal(new[] { 0 }, s.evasionTermScr_[0]);
		Assert.Equal(new[] { 1, 100 }, s.moveScr_[0]);	// 100万円
		Assert.Equal("連載が好調です", s.moveRepParam_);

		FindData f = new FindData();
		f.Load(Rows("find.txt")[0]);
		Assert.Equal(FindData.COMMAND_GO_OUT, f.getScr[0][0]);
		Assert.Equal(3, f.findMode_);

		RankData r = new RankData();
		r.Load(Rows("rank.txt")[1]);
		Assert.Equal(2, r.rank_);
		Assert.Equal(new[] { 1, 20000 }, r.termScr_[0]);
		Assert.Equal(3, r.shopList_.Length);
		Ranking rival = new Ranking();
		rival.Load(Rows("ranking.txt")[0]);
		Assert.Equal(50000L, rival.money_);

		TalkData t = new TalkData();
		t.Load(Rows("talk.txt")[109]);
		Assert.Equal(new[] { "締め切りだ…", "腹ごしらえして乗り切ろう!" }, t.talkList);
		ObjectBase trophy = ObjectBase.LoadTrophy(Rows("trophy.txt")[3]);
		Assert.Equal("新人賞", trophy.name_);
		Assert.Equal(1, trophy.mode_);	// publisher 1 of the road
		Help h = new Help();
		h.Load(Rows("help.txt")[1]);
		Assert.Equal("創作", h.tag);
		Assert.Equal("ﾒﾆｭｰの「創作」で原稿を描きます。\n設定・ﾃｰﾏ・舞台を選びます。", h.text);
	}

	[Fact]
	public void PublishersLoadIntoTheirRoads()
	{
		main.AppData ap = main.AppData.GetInstance();
		for (int road = 0; road < 3; road++)
		{
			Assert.Equal(7, ap.publishData_[road].Length);
			Assert.All(ap.publishData_[road], p => Assert.Equal(road, p.roadID_));
		}
		Publisher pub = new Publisher();
		pub.Load(Rows("publisher.txt")[10]);
		Assert.Equal("ﾏｰｶﾞﾚｯﾄ夢社", pub.name);
		Assert.Equal(1, pub.roadID_);
		Assert.Equal("ﾏﾝｶﾞ雑誌を出している出版社です。\n新人を歓迎しています。", pub.explain);
		Assert.Equal(new[] { 2 }, pub.releaseDate_);	// 刊行曜日
		Assert.Equal(new[] { 6, 100 }, pub.fanLayer_[0]);
		Assert.Equal(65, pub.passingDefPoint_);
		Assert.Equal(50, pub.payDef_);	// 原稿料 50万円
		Assert.Equal(new[] { 1, 50 }, pub.nominatOKMove_[0]);
		Assert.Equal(new[] { 1, 100 }, pub.winnigOKMove_[2]);
		Assert.Equal(1, pub.defOpen_);	// found later in the game
		Assert.Equal("企画が通りました,おめでとう!", pub.nominatOKStr_);
		Assert.Equal(ap.comEvent_.Length, pub.fanAddCount_[2].Length);
	}

	[Fact]
	public void TextCursorReadsFieldsInOrderAndRefusesToReadPastTheEnd()
	{
		MyConnection.SetStrStream("a| 12 ||-3", "|");
		Assert.Equal("a", MyConnection.GetStrStreamStr());
		Assert.Equal(12, MyConnection.GetStrStreamInt());
		Assert.Equal(0, MyConnection.GetStrStreamInt());
		Assert.Equal(-3, MyConnection.GetStrStreamInt());
		Assert.Throws<IndexOutOfRangeException>(() => MyConnection.GetStrStreamStr());
	}

	[Fact]
	public void SavedValuesReadBackTheSameIncludingNullArraysAndSignedBytes()
	{
		ByteArrayOutputStream bos = new ByteArrayOutputStream();
		DataOutputStream dos = new DataOutputStream(bos);
		MyConnection.WriteString(dos, "漫画 works");
		MyConnection.WriteLong(dos, -5000000000L);
		MyConnection.WriteIntTripleArray(dos, new[] { new[] { new[] { 1, -2 }, null } });
		MyConnection.WriteIntArray(dos, null);
		MyConnection.WriteByteArray(dos, new sbyte[] { -1, 5 });
		MyConnection.WriteByteDoubleArray(dos, new[] { new byte[] { 200 } });
		new Vector2D(3, -4).Save(dos);

		DataInputStream dis = new DataInputStream(new ByteArrayInputStream(bos.ToByteArray()));
		Assert.Equal("漫画 works", MyConnection.ReadString(dis));
		Assert.Equal(-5000000000L, MyConnection.ReadLong(dis));
		Assert.Equal(new[] { new[] { new[] { 1, -2 }, null } }, MyConnection.ReadIntTripleArray(dis));
		Assert.Null(MyConnection.ReadIntArray(dis));
		Assert.Equal(new sbyte[] { -1, 5 }, MyConnection.ReadByteArray(dis, true));
		Assert.Equal(new[] { new byte[] { 200 } }, MyConnection.ReadByteDoubleArray(dis));
		Vector2D v = new Vector2D();
		v.Load(dis);
		Assert.True(v.Equals(new Vector2D(3, -4)));
		Assert.Throws<System.IO.EndOfStreamException>(() => MyConnection.ReadInt(dis));
	}

	[Fact]
	public void NetRankUrlIsNotSentWhileThePlayerHasNoUserId()
	{
		ServerTests.FreshService.Clear();
		Assert.Throws<System.IO.IOException>(() =>
			MyConnection.Connect("http://127.0.0.1:9/cgi/regist.php?uid=NULLGWDOCOMO&pid=20", null, true));
		Assert.Equal(bririlin.unity.io.Http.HTTP_NG, MyConnection.errorCode_);
		Assert.NotEmpty(MyConnection.GetHttpErrorText());
	}

	[Fact]
	public void EasingRunsFromStartToEndAndEasesOut()
	{
		Assert.Equal(100, bririlin.unity.graph.Graph.Easing(100, 79, 10, -5, 0));
		Assert.Equal(50, bririlin.unity.graph.Graph.Easing(0, 100, 10, 5, 0));
		Assert.Equal(75, bririlin.unity.graph.Graph.Easing(0, 100, 10, 5, 100));
		Assert.Equal(79, bririlin.unity.graph.Graph.Easing(100, 79, 10, 30, 0));
	}

	[Fact]
	public void CounterAdvancesEveryIntervalBlinksLoopsAndStops()
	{
		Counter c = new Counter(3);
		for (int i = 0; i < 5; i++) c.Count();
		Assert.Equal(1, c.GetPassCount());
		c.Count();
		Assert.Equal(2, c.GetPassCount());
		Assert.True(c.GetFlag());	// the count moved on this frame

		Counter blink = new Counter(2);
		Assert.False(blink.BlinkCount());
		Assert.True(blink.BlinkCount());
		Assert.True(blink.BlinkCount());
		Assert.False(blink.BlinkCount());

		Counter loop = new Counter(0);
		for (int i = 0; i < 3; i++) loop.CountTypePassCountLoop(false, 2);
		Assert.Equal(0, loop.GetPassCount());	// 1, 2, then back to 0
		loop.CountTypePassCountLoop(false, 2);
		Assert.Equal(1, loop.GetPassCount());

		loop.StopCount();
		loop.Count();
		Assert.Equal(1, loop.GetPassCount());
		loop.StartCount();
		Assert.Equal(2, loop.Count());

		ByteArrayOutputStream bos = new ByteArrayOutputStream();
		c.Save(new DataOutputStream(bos));
		Counter back = Counter.Load(new DataInputStream(new ByteArrayInputStream(bos.ToByteArray())));
		back.Count();
		c.Count();
		Assert.Equal(c.GetPassCount(), back.GetPassCount());
		Assert.Equal(c.GetFlag(), back.GetFlag());
	}

	[Fact]
	public void ContainerPluginReadsTheHighscoresOfTheSettingSave()
	{
		bririlin.unity.io.Storage.SetRoot(bririlin.unity.io.StorageType.INTERNAL_STORAGE, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "container-" + Guid.NewGuid()));
		main.ContainerPlugin plugin = new main.ContainerPlugin();
		Assert.Null(plugin.GetGamePlayData("highscores"));
		main.AppData ap = main.AppData.GetInstance();
		ap.SetLocalHighscore(1, 5000000000L);
		ap.SaveSettingData();
		long[][] scores = (long[][])plugin.GetGamePlayData("highscores")["highscores"];
		Assert.Equal(new long[] { 1, 5000000000L }, scores[1]);
		Assert.Equal(3, scores.Length);
	}
}
