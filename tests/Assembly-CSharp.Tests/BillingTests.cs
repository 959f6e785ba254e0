using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using bririlin.unity.native;
using bririlin.unity.system;
using bririlin.unity.system.payment;
using bririlin.unity.ui;
using StandIn.Server;
using system;
using system.billing;
using system.billing.ui;
using system.billing.util;
using Xunit;

// In-app purchase and restore (BillingManager on StoreBase) against the store's and the servers' stand-ins.
[Collection("IApplication")]
public class BillingTests : IDisposable
{
	private class SaveService : KairoService
	{
		public Action onSaveAll;

		public static void Use(SaveService s)
		{
			instance_ = s;
		}

		public override void SaveAll()
		{
			onSaveAll?.Invoke();
		}
	}

	// ゲームのプレイ中を切り替えられ、付与の回数を数える課金管理
	private class PlayBilling : MyBilling
	{
		public bool playing_;
		public int provisions_;

		public override bool CheckPlayingGame()
		{
			return playing_;
		}

		public override void Provisioning(ApplyTask task)
		{
			provisions_++;
			base.Provisioning(task);
		}
	}

	private class NetApp : IApplication
	{
		public NetApp(string source)
		{
			packageName_ = "jp.manga.studio";
			sourceURL_ = source;
		}

		public override void Start()
		{
		}
	}

	// id, フラグ(消費型,ゲーム中のみ), プロダクトID, 名前, 価格, 種別, 説明
	private static readonly string[][] DATA = {
		new[] { "0", "00", "adoff_on", "広告削除", "", "0", "" },
		new[] { "1", "11", "coin_500", "コイン500枚", "", "0", "" },
		new[] { "2", "10", "payment_100", "100ポイント", "", "0", "" },
		new[] { "3", "10", "coin_100_base", "テスト", "", "0", "" },
	};

	private static GameServer server_;
	private static readonly string PREFS = Path.Combine(Path.GetTempPath(), "billing-tests-" + Guid.NewGuid() + ".json");
	private SaveService service_;

	public void Dispose()
	{
		server_?.Stop();
		SaveService.Use(null);
		StorePlugin.Clear();
		StorePlugin.Prices.Clear();
		File.Delete(PREFS);
	}

	private PlayBilling Billing(bool playing = false)
	{
		server_?.Stop();
		server_ = GameServer.Start(0);
		StandIn.Host.PrefsFile = PREFS;
		new NetApp(server_.BaseUrl + "app/bin/manga.jar");
		BririlinBase.SetServerAddress(server_.BaseUrl, server_.BaseUrl, server_.BaseUrl);
		service_ = new SaveService();
		SaveService.Use(service_);
		service_.Init(112, server_.BaseUrl, server_.BaseUrl, null, BririlinBase.NETLEVEL_LOW, true);
		Assert.True(service_.ConnectLogin(true));
		StorePlugin.Clear();
		PlayBilling b = new PlayBilling { playing_ = playing };
		b.Init(DATA);
		b.UpdateBillingItems(true);
		return b;
	}

	// 購入は通信するのでUIスレッドの外で行い、その間フレームを進める (ゲームと同じ)
	private static T Run<T>(Func<T> f)
	{
		T result = default(T);
		Exception error = null;
		Thread t = new Thread(() => { try { result = f(); } catch (Exception e) { error = e; } });
		t.Start();
		while (!t.Join(1))
		{
			IApplication.GetCurrentApp().Frame();
		}
		if (error != null)
		{
			ExceptionDispatchInfo.Capture(error).Throw();
		}
		return result;
	}

	[Fact]
	public void ItemsShowTheStorePricesAPurchaseEndsUnpaidAndRestoreFindsNothing()
	{
		StorePlugin.Prices["adoff_on"] = "¥250";
		PlayBilling b = Billing();
		Assert.Equal(new[] { "adoff_on:¥250", "payment_100:¥120" }, b.GetSales().Select(i => i.GetProductId() + ":" + i.GetPrice()));

		BillingItem adoff = b.GetItem("adoff_on");
		Assert.False(Run(() => b.LaunchPurchaseFlow(adoff)));
		Assert.Equal(BillingItem.STATE_SALE, adoff.GetState());
		Assert.False(adoff.CheckProvision(true));
		Assert.Equal(0, b.GetPurchaseLog().Size());

		string message;
		Assert.True(b.CallRestoreFlow(out message));
		Assert.Equal("復元する購入履歴がありません。", message);
		Assert.Equal(BillingItem.STATE_SALE, adoff.GetState());
	}

	// 消費型: 消費の前に全体セーブ、付与は一度、購入履歴は付与まで記録される。セーブに失敗すると消費しない
	[Fact]
	public void AReportedPurchaseIsSavedBeforeItIsConsumedAndProvisionedOnce()
	{
		PlayBilling b = Billing(true);
		BillingItem coin = b.GetItem("coin_500");
		int ownedAtSave = -1;
		service_.onSaveAll = () => { if (ownedAtSave < 0) ownedAtSave = StorePlugin.GetPurchases().Length; };
		StorePlugin.ReportPurchase("coin_500", "GPA.1", "tok1");

		Assert.True(Run(() => b.LaunchPurchaseFlow(coin)));
		Assert.Equal(1, ownedAtSave);
		Assert.Equal(new[] { "tok1" }, StorePlugin.Consumed());
		Assert.Equal(1, b.provisions_);
		b.UpdateBillingItems(false);
		b.UpdateApplyTask(true);
		Assert.Equal(1, b.provisions_);
		PurchaseRecord record = (PurchaseRecord)b.GetPurchaseLog().ElementAt(0);
		Assert.Equal(1, b.GetPurchaseLog().Size());
		Assert.All(record.timestamp_, t => Assert.True(t > 0));

		service_.onSaveAll = () => throw new IOException("disk full");
		StorePlugin.ReportPurchase("coin_500", "GPA.2", "tok2");
		Assert.True(Run(() => b.LaunchPurchaseFlow(coin)));
		Assert.Equal(new[] { "tok1" }, StorePlugin.Consumed());
		Assert.Single(StorePlugin.GetPurchases());
		Assert.Equal(1, b.provisions_);
	}

	// payment商品: 通貨サーバに一度だけ加算され、同じ注文の二度目の報告は不正購入として拒否される
	[Fact]
	public void APaymentIsCreditedOnceAndASecondReportOfTheSameOrderIsRefused()
	{
		PlayBilling b = Billing();
		BillingItem pay = b.GetItem("payment_100");
		StorePlugin.ReportPurchase("payment_100", "GPA.7", "tokA");
		StorePlugin.ReportPurchase("payment_100", "GPA.7", "tokA");

		Assert.True(Run(() => b.LaunchPurchaseFlow(pay)));
		Assert.Equal(100, server_.Money(service_.GetUserId()));
		Assert.Equal(1, b.provisions_);
		Assert.False(b.HasIncompletePayments());

		BririlinPlugin.Shown.Clear();
		Assert.Throws<IllegalPurchaseException>(() => Run(() => b.LaunchPurchaseFlow(pay)));
		Assert.Contains(BririlinPlugin.Shown, s => s.Contains("購入が正常に完了しませんでした。"));
		Assert.Equal(100, server_.Money(service_.GetUserId()));
		Assert.Equal(1, b.provisions_);
	}
}
