using System.Linq;
using bririlin.unity.ui;
using main;
using resource;
using script;
using StandIn;
using Xunit;
using static GameDriver;

// 外出・修行と買い物・体力切れの入院
[Collection("IApplication")]
public class GoOutTests : System.IDisposable
{
	private IApplication app_;

	// ゲーム画面を片付け、次のテストに残さない
	public void Dispose()
	{
		AppData ap = AppData.GetInstance();
		ap.subEvent.RemoveAllElements();
		ap.workWindow_ = null;
		form.FormManager.GetInstance().RemoveAllForms();
		app_.Frame();
	}

	// 起動クラスでゲームを始め、タイトルを閉じてスタジオに入る
	private IApplication Studio(long money)
	{
		IApplication app = app_ = new mySystem.main.Main();
		Step(app);
		AppData ap = AppData.GetInstance();
		ap.subEvent.RemoveAllElements();	// タイトル(新しいゲームはStartで始まっている)
		ap.player.haveMoney = money;
		for (int i = 0; i < 5; i++)
		{
			Step(app);
		}
		return app;
	}

	// 外出先を選んで決定し、帰宅するまで決定を押し続ける
	private static string GoOut(IApplication app, int place, int frames = 3000)
	{
		AppData ap = AppData.GetInstance();
		EventWindow ew = EventWindow.CreateGoOutHome(-1);
		ap.workWindow_ = ew;
		string seen = string.Empty;
		for (int i = 0; i < place; i++)
		{
			seen += Step(app, Canvas.KEY_DOWN);
		}
		string last = Step(app, Canvas.KEY_ENTER);
		seen += last;
		for (int i = 0; i < frames && ap.workWindow_ == ew; i++)
		{
			int key = last.Contains("無料") || last.Contains("帰宅しますか") ? Canvas.KEY_SOFT2 : 0;	// 一覧に戻ったら戻る、途中の帰宅は｢いいえ｣
			last = Step(app, last.Contains("了解") || 0 < ap.subEvent.Size() ? Canvas.KEY_ENTER : key);
			seen += last;
		}
		return seen;
	}

	// 修行・買い物のウインドウを開き(最初の案内は閉じておく)、下へdown回動かして一度決定し、frames待つ
	private static string Problem(IApplication app, int menu, int down, int frames = 120, bool press = false)
	{
		AppData ap = AppData.GetInstance();
		EventWindow ew = EventWindow.GetMenuWindow(menu);
		ap.subEvent.RemoveAllElements();
		ap.subEvent.AddElement(ew);
		string seen = Step(app);
		for (int i = 0; i < down; i++)
		{
			seen += Step(app, Canvas.KEY_DOWN) + Step(app);
		}
		seen += Step(app, Canvas.KEY_ENTER);
		for (int i = 0; i < frames; i++)
		{
			seen += Step(app, (press || ap.subEvent.ElementAt(0) != ew) && i % 10 == 9 ? Canvas.KEY_ENTER : 0);
		}
		return seen;
	}

	[Fact]
	public void GoingToTheLibraryCostsItsMoneyAndStaminaAndBringsKnowledge()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		int know = ap.player.stateList[8];
		int hour = ap.player.stateList[resource.Player.STATE_HOUR];
		GoOut(app, 1);
		Assert.Null(ap.workWindow_);
		Assert.Equal(300 - 1, ap.player.haveMoney);
		Assert.Equal(250 - 3 * 10, ap.player.physicalPoint_);
		Assert.Equal(hour + 3, ap.player.stateList[resource.Player.STATE_HOUR]);
		Assert.True(know < ap.player.stateList[8]);
		Assert.Equal(1, ap.goOutData_[1].playNum);
	}

	[Fact]
	public void TrainingRaisesStaminaAndShoppingBuysAToneShelf()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		Problem(app, 22, 0);
		Assert.Equal(300 - 3, ap.player.haveMoney);
		Assert.True(25 < ap.player.skillState[0]);

		int[] tone = ap.player.itemList[2][1];
		int have = tone[resource.Player.ITEM_HAVE_NUM];
		Problem(app, 23, 3, 5);	// 引越し・増築・ﾍﾟﾝ立て・ﾄｰﾝ棚
		Assert.Equal(300 - 3 - 20, ap.player.haveMoney);
		Assert.Equal(have + 1, tone[resource.Player.ITEM_HAVE_NUM]);
	}

	[Fact]
	public void AThemeFromTheMonthsShopListIsBoughtWithKnowledge()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		ap.player.comicTheme_[0] = 1;	// ﾗﾝｸ1の売り場に並ぶﾃｰﾏ0はまだ持っていない
		ap.player.comicTheme_[1] = 1;	// ﾗﾝｸ2のﾃｰﾏ1も
		ap.player.comicRank_ = 2;
		ap.UpDataShopList();
		int row = System.Array.FindIndex(ap.problemData_, d => d.name == "ﾃｰﾏ購入");
		for (int i = 0; i < ap.problemData_.Length; i++)
		{
			if (ap.problemData_[i].attribute == 1 && i != row)
			{
				ap.player.problemList[i][0] = 0;	// 売り場にはﾃｰﾏだけ
			}
		}
		ap.player.problemList[row][0] = 1;
		ap.player.stateList[8] = 100;
		Problem(app, 23, 0, 35, true);
		Assert.Equal(0, ap.player.comicTheme_[0]);
		Assert.Equal(100 - 30, ap.player.stateList[8]);
		Assert.Equal(300, ap.player.haveMoney);
		Assert.Equal(1, ap.player.problemList[row][0]);	// 売り場にﾃｰﾏが残る間はﾃｰﾏ購入も残る
	}

	[Fact]
	public void WhenStaminaRunsOutThePlayerGoesToHospitalAndComesBackWithFullStamina()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		ap.player.physicalPoint_ = 10;
		string seen = string.Empty;
		for (int i = 0; i < 2000 && ap.player.actionState[3] == 1; i++)
		{
			seen += Step(app);
		}
		Assert.Equal(0, ap.player.actionState[3]);
		Assert.Contains("入院しました", seen + Step(app) + Step(app));

		ap.player.physicalPoint_ = 240;	// 入院中は1時間に6ずつ戻る
		seen = string.Empty;
		for (int i = 0; i < 2000 && ap.player.actionState[3] == 0; i++)
		{
			seen += Step(app, 0 < ap.subEvent.Size() && i % 10 == 0 ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal(1, ap.player.actionState[3]);
		Assert.Equal(ap.player.GetTotalParam()[0] * 10, ap.player.physicalPoint_);	// 体力の上限
		Assert.Contains("退院しました", seen + Step(app) + Step(app));
	}

	[Fact]
	public void ThePartTimeJobPaysThreeToEightEachFindButOnlyOneOnceTheStudioHoldsAThousand()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		GoOut(app, 3);
		Assert.Equal(1, ap.goOutData_[4].playNum);
		Assert.InRange(ap.player.haveMoney, 300 + 3, 300 + 8 * 3);
		Assert.Equal(250 - 6 * 10, ap.player.physicalPoint_);

		ap.player.haveMoney = 1000;
		GoOut(app, 3);
		Assert.InRange(ap.player.haveMoney, 1000 + 1, 1000 + 3);
	}

	[Fact]
	public void TooLittleMoneyOrStaminaRefusesTheTripOrTrainingAndChangesNothing()
	{
		IApplication app = Studio(0);
		AppData ap = AppData.GetInstance();
		Assert.Contains("お金が足りません", GoOut(app, 1));
		Assert.Contains("お金がたりません", Problem(app, 22, 0));
		Assert.Equal(0, ap.player.haveMoney);
		Assert.Equal(25, ap.player.skillState[0]);
		Assert.Equal(0, ap.goOutData_[1].playNum);

		ap.player.physicalPoint_ = 20;
		Assert.Contains("体力が足りません", GoOut(app, 0));
		Assert.Equal(20, ap.player.physicalPoint_);
		Assert.Equal(0, ap.goOutData_[0].playNum);
	}

	[Fact]
	public void AnAssistantRoomIsBuiltForItsPriceByTheBuilder()
	{
		IApplication app = Studio(5000);
		AppData ap = AppData.GetInstance();
		System.Func<int> rooms = () => ap.room_.Sum(r => r.Count(x => x != null && x.floorType_ != -1));
		Problem(app, 23, 1, 20);
		Step(app, Canvas.KEY_DOWN);	// 部屋の一覧から｢増築｣へ
		for (int i = 0; i < 150 && rooms() == 4; i++)
		{
			Step(app, i % 10 == 0 ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal(5, rooms());
		Assert.Equal(5000 - 3000, ap.player.haveMoney);
	}

	[Fact]
	public void MovingHouseFromTheShopTakesItsPriceAndTheMoverBringsTheWallEquipmentToTheMansion()
	{
		IApplication app = Studio(800);
		AppData ap = AppData.GetInstance();
		objects.RoomObject shelf = ap.room_[0][1].obj_[2];	// 仕事部屋の機材
		shelf.Init(shelf.defType, 1, shelf.angle_);
		string seen = Problem(app, 23, 0, 400, true);
		Assert.Contains("森野引越しｾﾝﾀｰ", seen);
		Assert.Equal(1, ap.player.stateList[11]);
		Assert.Equal(800 - 500, ap.player.haveMoney);
		Assert.Equal(5, ap.room_[0].Length);
		Assert.Equal(4, ap.room_[0][2].attribute_);	// ｱｼｽﾀﾝﾄ部屋がある
		Assert.Equal(1, ap.room_[0][1].obj_[2].objType_);
	}

	// 引越し先のﾏﾝｼｮﾝに移り、仕事部屋の機材置き場にｶｰｿﾙを合わせる
	private static objects.RoomObject MansionShelf(IApplication app)
	{
		AppData ap = AppData.GetInstance();
		ap.player.stateList[11] = 1;
		((form.GameScene)mySystem.ui.CanvasEx.GetExeProcess(Canvas.GetInstance())).MoveInit(1);
		objects.RoomObject shelf = ap.room_[0][1].obj_[2];
		ap.mainCurPos_.SetPos((shelf.pos_.x + 22) * 4096, (shelf.pos_.y + 11) * 4096);
		Step(app);
		return shelf;
	}

	// 決定で機材のｺﾏﾝﾄﾞを開き(最初の案内は読んで閉じる)、ｺﾏﾝﾄﾞを選ぶ
	private static string Command(IApplication app, int down)
	{
		AppData ap = AppData.GetInstance();
		string seen = Step(app, Canvas.KEY_ENTER);
		for (int i = 0; i < 400 && ((EventWindow)ap.subEvent.ElementAt(0)).GetWindowType() != 13; i++)
		{
			seen += Step(app, i % 60 == 59 ? Canvas.KEY_ENTER : 0);
		}
		for (int i = 0; i < down; i++)
		{
			seen += Step(app, Canvas.KEY_DOWN) + Step(app);
		}
		return seen + Step(app, Canvas.KEY_ENTER);
	}

	// ｷｰを押してから、開いたウインドウが全部閉じるまで決定を押し続ける
	private static string Close(IApplication app, int key = 0)
	{
		AppData ap = AppData.GetInstance();
		string seen = key == 0 ? string.Empty : Step(app, key);
		for (int i = 0; i < 600 && 0 < ap.subEvent.Size(); i++)
		{
			seen += Step(app, i % 20 == 19 ? Canvas.KEY_ENTER : 0);
		}
		return seen;
	}

	[Fact]
	public void EquipmentIsPlacedOnAShelfInspectedWatchedAndLevelledUpWithExperience()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		objects.RoomObject shelf = MansionShelf(app);
		int[] light = ap.player.itemList[2][2];	// 初めから持っているﾃﾞｽｸﾗｲﾄ
		int skill = ap.player.GetTotalParam()[2];

		string seen = Command(app, 0);	// 設置: なし・ﾃﾞｽｸﾗｲﾄ・本棚から選び、詳細を見る
		seen += Step(app, Canvas.KEY_DOWN) + Step(app) + Step(app, Canvas.KEY_SOFT1);
		for (int i = 0; i < 30; i++)
		{
			seen += Step(app);
		}
		Assert.Contains("機材の詳細", seen);
		Step(app, Canvas.KEY_SOFT2);
		Step(app);
		Close(app, Canvas.KEY_ENTER);	// ﾃﾞｽｸﾗｲﾄを設置
		Assert.Equal(2, shelf.objType_);
		Assert.Equal(0, light[resource.Player.ITEM_HAVE_NUM]);
		Assert.Equal(skill + 3, ap.player.GetTotalParam()[2]);

		Command(app, 1);	// 注目
		Assert.Equal(0, shelf.watchPlayerFlag_);
		Close(app);
		script.ObjectData data = ap.objData_[2][2];
		for (int i = 0; i < 5000 && data.materMaxExpCount_ == 0; i++)
		{
			Step(app, 0 < ap.subEvent.Size() && i % 20 == 19 ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal(1, data.materMaxExpCount_);	// 注目した機材を使って経験がたまる
		data.materMaxExpCount_ = data.LvUpScr_[0][0];	// 使い続けてﾒｰﾀｰが満ちた
		ap.player.stateList[resource.Player.STATE_EXP_STOCK] = 20 / 4 + 5 - 1;
		Assert.Contains("経験値が足りません", Command(app, 0) + Close(app));
		Assert.Equal(0, data.Lv);

		ap.player.stateList[resource.Player.STATE_EXP_STOCK] = 20 / 4 + 5;
		Assert.Contains("機材のレベルアップ", Command(app, 0) + Close(app));
		Assert.Equal(1, data.Lv);
		Assert.Equal(0, ap.player.stateList[resource.Player.STATE_EXP_STOCK]);
		Assert.Equal(skill + 3 + 1, ap.player.GetTotalParam()[2]);
	}

	[Fact]
	public void AnItemFoundOnEquipmentIsUsedForItsSkillsOrThrownAway()
	{
		IApplication app = Studio(300);
		AppData ap = AppData.GetInstance();
		objects.RoomObject shelf = MansionShelf(app);
		int[] skill = (int[])ap.player.skillState.Clone();
		shelf.item_ = objects.ObjectBase.CreateItem(2, shelf.pos_.x, shelf.pos_.y);	// 使っていて見つけた参考資料
		Assert.Contains("能力アップ", Command(app, 0) + Step(app) + Step(app, Canvas.KEY_ENTER) + Close(app));
		Assert.Null(shelf.item_);
		Assert.Equal(new[] { skill[2] + 1, skill[3] + 1 }, new[] { ap.player.skillState[2], ap.player.skillState[3] });

		shelf.item_ = objects.ObjectBase.CreateItem(2, shelf.pos_.x, shelf.pos_.y);
		Command(app, 0);
		Step(app, Canvas.KEY_SOFT1);	// 破棄、確かめの｢いいえ｣から｢はい｣へ
		Step(app, Canvas.KEY_LEFT);
		Close(app, Canvas.KEY_ENTER);
		Assert.Null(shelf.item_);
		Assert.Equal(skill[2] + 1, ap.player.skillState[2]);
	}
}
