using bririlin.unity.native;
using bririlin.unity.ui;
using main;
using resource;
using script;
using Xunit;
using static GameDriver;

[Collection("IApplication")]
public class ComicTests
{
	private const int KEY_RHYTHM = 1 << 25;
	private const int KEY_CREATE = 1 << 26;

	[Theory]
	[InlineData(2)]
	[InlineData(1)]
	public void ComicFromTheCreateShortcutIsTitledWorkedOverTheDaysAndEnteredForThePrizeOrBrought(int destination)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		int comics = ap.comicList_.Size();
		Press(app, KEY_CREATE);
		CloseMessages(app, ap, 1);
		Press(app, Canvas.KEY_UP);
		Press(app, Canvas.KEY_ENTER);
		BririlinPlugin.NextText = "Hero";
		Frames(app, 2);
		for (int i = 0; i < 5; i++)
		{
			Press(app, Canvas.KEY_DOWN);
		}
		Press(app, Canvas.KEY_ENTER);
		app.Frame();
		Press(app, Canvas.KEY_ENTER);
		Assert.Equal(comics + 1, ap.comicList_.Size());
		Comic comic = (Comic)ap.comicList_.LastElement();
		Assert.StartsWith("Hero", comic.name_);
		Assert.Equal(Comic.STATE_CREATE_NOW, comic.comicState_);
		int day = ap.player.stateList[resource.Player.STATE_DATE];

		for (int f = 0; f < 40000 && comic.createNowPeriod_ < comic.createEndPeriod_; f++)
		{
			app.Frame();
			if (comic.createNowPeriod_ < comic.createEndPeriod_)
			{
				CloseMessages(app, ap, 0);
			}
		}
		Assert.Equal(comic.createEndPeriod_, comic.createNowPeriod_);
		// 描き上がりの窓を待つ(その時に体力が尽きていれば先に入院し、退院してから描き上がる)
		for (int i = 0; i < 6000 && !(0 < ap.subEvent.Size() && ((EventWindow)ap.subEvent.ElementAt(0)).GetWindowType() == 22); i++)
		{
			app.Frame();
			if (0 < ap.subEvent.Size() && ((EventWindow)ap.subEvent.ElementAt(0)).GetWindowType() != 22)
			{
				Frames(app, 60);
				Press(app, Canvas.KEY_ENTER);
			}
		}
		Assert.NotEqual(day, ap.player.stateList[resource.Player.STATE_DATE]);
		Assert.Equal(22, ((EventWindow)ap.subEvent.ElementAt(0)).GetWindowType());

		// 描き上がり: 次へ、行き先を選ぶ(最初の作品はストックできず新人賞へ)
		Press(app, Canvas.KEY_ENTER);
		Press(app, Canvas.KEY_ENTER);
		CloseMessages(app, ap, 2);
		Press(app, Canvas.KEY_ENTER);
		CloseMessages(app, ap, 2);
		Assert.Equal(Comic.STATE_CREATE_NOW, comic.comicState_);
		for (int i = 0; i < destination; i++)
		{
			Press(app, Canvas.KEY_DOWN);
		}
		Press(app, Canvas.KEY_ENTER);
		Press(app, Canvas.KEY_ENTER);
		if (destination == 1)
		{
			// 持ち込み: 編集者の判定(不採用 8、新人賞へ回す 19)と、その場面・評価の窓
			Assert.Contains(comic.comicState_, new int[] { 8, 19 });
			Assert.True(3 <= ap.subEvent.Size());
			return;
		}
		Frames(app, 80);
		Press(app, Canvas.KEY_ENTER);
		Assert.Equal(2, comic.comicState_);
		Assert.Equal(0, comic.publisherIndex_);
		Assert.Equal(ap.publishData_[ap.player.myRoad_][0].releaseDate_[0], comic.contributeJudgeDay_);
	}

	[Fact]
	public void RhythmShortcutSwitchesTheWorkRhythmAndTheBedTimeFollows()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		int[] state = ap.player.stateList;
		Press(app, KEY_RHYTHM);
		Assert.Equal(1, ap.subEvent.Size());
		Assert.Equal(resource.Player.LIFE_RHYTHM_NORMAL, state[resource.Player.STATE_LIFE_RHYTHM]);
		Press(app, Canvas.KEY_RIGHT);
		Assert.Equal(resource.Player.LIFE_RHYTHM_EASY, state[resource.Player.STATE_LIFE_RHYTHM]);
		Press(app, Canvas.KEY_RIGHT);
		Assert.Equal(resource.Player.LIFE_RHYTHM_HARD, state[resource.Player.STATE_LIFE_RHYTHM]);
		Press(app, Canvas.KEY_SOFT2);
		CloseMessages(app, ap, 0);
		Assert.Equal(0, ap.subEvent.Size());
		Assert.Equal(resource.Player.LIFE_RHYTHM_HARD, state[resource.Player.STATE_LIFE_RHYTHM]);

		// 描いている間は仕事のリズムで寝る時間が決まる
		ap.player.actionState[1] = 0;
		state[resource.Player.STATE_HOUR] = 20;
		Assert.False(ap.player.CheckSleepTime());
		state[resource.Player.STATE_LIFE_RHYTHM] = resource.Player.LIFE_RHYTHM_EASY;
		Assert.True(ap.player.CheckSleepTime());
	}

	[Fact]
	public void SubmittedComicIsJudgedOnThePublishersPolicyAndPassingPoint()
	{
		IApplication app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic com = new Comic();

		// 出版姿勢に合うパラメータは4割、ほかは2割5分
		for (int i = 0; i < com.param_.Length; i++)
		{
			com.param_[i] = (i == 4) ? 0 : 4000;
		}
		int expected = 0;
		for (int i = 0; i < 4; i++)
		{
			expected += (i == pu.policy_) ? 16 : 10;
		}
		Assert.Equal(expected, pu.ColComicPoint(com, false));

		// 通過点に届かなければ不採用で稿料なし、届けば採用で稿料がつき、大きく越えれば上の判定
		int[] low = pu.GetPointJudgment(0, pu.passingDefPoint_ - 1, com);
		Assert.Equal(new int[] { 1, 0 }, low);
		int[] pass = pu.GetPointJudgment(0, pu.passingDefPoint_, com);
		Assert.True(2 <= pass[0]);
		Assert.True(pu.payDef_ <= pass[1]);
		int[] high = pu.GetPointJudgment(0, pu.passingDefPoint_ * 10, com);
		Assert.Equal(4, high[0]);
		Assert.True(pass[1] <= high[1]);
		// 判定値と評価は通過点に割り増しを足した点: 通過点の1.3倍は上の判定(1.5倍)に届かない
		Assert.Equal(3, pu.GetPointJudgment(0, pu.passingDefPoint_ * 13 / 10, com)[0]);
		Assert.Equal(3, com.gradePoint_[0]);
	}

	[Fact]
	public void StartingAnotherComicWhileOneIsDrawnIsRefusedWithNoNewComic()
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Press(app, KEY_CREATE);
		CloseMessages(app, ap, 1);
		for (int i = 0; i < 4; i++)
		{
			Press(app, Canvas.KEY_DOWN);
		}
		Press(app, Canvas.KEY_ENTER);
		Press(app, Canvas.KEY_ENTER);
		int comics = ap.comicList_.Size();
		Assert.Equal(0, ap.player.actionState[1]);

		// 描いている間は創作の近道は何もせず、ﾒﾆｭｰの「創作」は「創作中です」で断る
		CloseMessages(app, ap, 0);
		Press(app, KEY_CREATE);
		Assert.Equal(0, ap.subEvent.Size());
		Press(app, Canvas.KEY_SOFT2);
		Assert.Contains("創作中です", Step(app, Canvas.KEY_ENTER) + Step(app));
		Press(app, Canvas.KEY_ENTER);
		CloseMessages(app, ap, 0);
		Assert.Equal(comics, ap.comicList_.Size());
	}

	[Theory]
	[InlineData(1000, 17)]
	[InlineData(1, 18)]
	public void PrizeEntryIsJudgedAtThreeOClockFromItsValues(int scale, int state)
	{
		mySystem.main.Main app = StartNewGame();
		AppData ap = AppData.GetInstance();
		Publisher pu = ap.publishData_[ap.player.myRoad_][0];
		Comic com = new Comic();
		for (int i = 0; i < 4; i++)
		{
			com.param_[i] = pu.passingDefPoint_ * scale;
		}
		com.comicState_ = 2;
		com.publisherIndex_ = 0;
		com.contributeJudgeDay_ = pu.releaseDate_[0];
		ap.comicList_.AddElement(com);
		int[] judgment = pu.GetPointJudgment(1, pu.ColComicPoint(com, false), com);

		// 15時に審査: 大賞(17)は賞金が窓のあとで入り、通過点に届かなければ落選(18)で賞金なし
		for (int f = 0; f < 3000 && com.comicState_ == 2; f++)
		{
			app.Frame();
			Assert.True(ap.player.stateList[resource.Player.STATE_HOUR] <= 15);
			if (0 < ap.subEvent.Size() && com.comicState_ == 2)
			{
				Frames(app, 60);
				Press(app, Canvas.KEY_ENTER);
			}
		}
		Assert.Equal(15, ap.player.stateList[resource.Player.STATE_HOUR]);
		Assert.Equal(state, com.comicState_);
		Assert.Equal(state == 17 ? judgment[1] : 0, ap.eventAfterAddMoney_);
		Assert.True(state != 17 || 0 < judgment[1]);
	}
}
