using System.Linq;
using bririlin.unity.ui;
using main;
using objects;
using resource;
using script;
using StandIn;
using Xunit;
using static GameDriver;

// アシスタントの採用・育成・解雇と毎月の給料
[Collection("IApplication")]
public class AssistantTests : System.IDisposable
{
	private IApplication app_;

	// ゲーム画面を片付け、次のテストに残さない
	public void Dispose()
	{
		AppData.GetInstance().subEvent.RemoveAllElements();
		form.FormManager.GetInstance().RemoveAllForms();
		app_.Frame();
	}

	// ウインドウを開き、条件が満たされるか開いたウインドウが閉じるまで決定を押す
	private static string Open(IApplication app, EventWindow ew, System.Func<bool> done)
	{
		AppData ap = AppData.GetInstance();
		ap.subEvent.AddElement(ew);
		string seen = string.Empty;
		for (int i = 0; i < 40 && !done() && ap.subEvent.Contains(ew); i++)
		{
			seen += Step(app, Canvas.KEY_ENTER);
		}
		return seen;
	}

	// 戻るでウインドウを全部閉じる
	private static void CloseAll(IApplication app)
	{
		for (int i = 0; i < 40 && 0 < AppData.GetInstance().subEvent.Size(); i++)
		{
			Step(app, i % 2 == 0 ? Canvas.KEY_ENTER : Canvas.KEY_SOFT2);
		}
	}

	private static int Assistants(AppData ap)
	{
		int n = 0;
		for (int i = 0; i < ap.human_.Size(); i++)
		{
			n += ((Human)ap.human_.ElementAt(i)).GetDefType() == 1 ? 1 : 0;
		}
		return n;
	}

	private static int Desks(AppData ap, int id)
	{
		java.util.Vector all = ap.GetRoomAllObj();
		int n = 0;
		for (int i = 0; i < all.Size(); i++)
		{
			n += ((RoomObject)all.ElementAt(i)).deskRegistNum_ == id ? 1 : 0;
		}
		return n;
	}

	// 月末の23時から月が替わるまで時計を進める(出てきたウインドウは決定で閉じる)
	private static void ToNextMonth(IApplication app, AppData ap)
	{
		int[] state = ap.player.stateList;
		state[resource.Player.STATE_MONTH] = 4;
		state[resource.Player.STATE_DATE] = 30;
		state[resource.Player.STATE_HOUR] = 23;
		for (int i = 0; i < 3000 && state[resource.Player.STATE_MONTH] == 4; i++)
		{
			Step(app, 0 < ap.subEvent.Size() ? Canvas.KEY_ENTER : 0);
		}
		Assert.Equal(5, state[resource.Player.STATE_MONTH]);
	}

	// 起動クラスでゲームを始め、タイトルを閉じてスタジオに入る
	private IApplication Studio(bool assiRoom, long money)
	{
		IApplication app = app_ = new mySystem.main.Main();
		Step(app);
		AppData ap = AppData.GetInstance();
		ap.subEvent.RemoveAllElements();	// タイトル(新しいゲームはStartで始まっている)
		if (assiRoom)
		{
			ap.room_[0][2] = new Room(4, 2, 0);	// 増築したｱｼｽﾀﾝﾄ部屋(机2つ)
		}
		ap.player.haveMoney = money;
		for (int i = 0; i < 5; i++)
		{
			Step(app);
		}
		return app;
	}

	[Fact]
	public void AssistantHiredFromTheMenuIsTrainedPaidAtTheMonthsEndAndFiredFromTheDesk()
	{
		IApplication app = Studio(true, 300);
		AppData ap = AppData.GetInstance();

		Open(app, EventWindow.GetMenuWindow(9), () => Assistants(ap) == 1);
		CloseAll(app);
		AssistantData assi = ap.assiData_[0];
		Assert.Equal(300 - 3, ap.player.haveMoney);
		Assert.Equal(2, Desks(ap, 0));
		Assert.Equal(0, ap.player.openPlan_[assi.havePlan_]);

		EventWindow grow = EventWindow.CreateGrowAssi(-1);
		Open(app, grow, () => ap.subEvent.Size() == 1 && !ap.subEvent.Contains(grow));
		for (int i = 0; i < 200; i++)
		{
			Step(app);
		}
		CloseAll(app);
		Assert.Equal(2, assi.Lv_);
		Assert.Equal(new[] { 3, 4, 3, 4, 3 }, assi.param_);
		Assert.Equal(4, assi.pay_);

		long money = ap.player.haveMoney;
		ToNextMonth(app, ap);
		Assert.Equal(money - 4, ap.player.haveMoney);

		Open(app, EventWindow.GetMenuWindow(10), () => Assistants(ap) == 0);
		CloseAll(app);
		Assert.Equal(0, Desks(ap, 0));
	}

	[Fact]
	public void HiringWithoutAFreeDeskOrTheMoneyShowsWhyAndHiresNobody()
	{
		IApplication app = Studio(false, 300);
		AppData ap = AppData.GetInstance();
		Assert.Contains("席が空いていません", Open(app, EventWindow.GetMenuWindow(9), () => false));
		CloseAll(app);
		Assert.Equal(0, Assistants(ap));

		app = Studio(true, 2);
		ap = AppData.GetInstance();
		Assert.Contains("お金が足りません", Open(app, EventWindow.GetMenuWindow(9), () => false));
		CloseAll(app);
		Assert.Equal(0, Assistants(ap));
		Assert.Equal(2, ap.player.haveMoney);
	}

	[Fact]
	public void MonthsEndTakesEverySalaryOnlyWithAssistantsAndEachLevelRaisesPayByHalf()
	{
		IApplication app = Studio(true, 300);
		AppData ap = AppData.GetInstance();
		ToNextMonth(app, ap);
		Assert.Equal(300, ap.player.haveMoney);

		for (int id = 0; id < 2; id++)
		{
			Human h = new Human();
			h.AssistantInit(ap.assiData_[id]);
			ap.human_.AddElement(h);
		}
		ToNextMonth(app, ap);
		Assert.Equal(300 - 3 - 4, ap.player.haveMoney);

		AssistantData assi = ap.assiData_[0];
		assi.ColLvUpPay(3);
		Assert.Equal(3 * 3 / 2 * 3 / 2, assi.pay_);
	}
}
