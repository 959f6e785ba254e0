using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using mySystem.io;
using resource;
using StandIn.Server;
using system;
using Xunit;

// The network jobs of the program (KairoService on BririlinBase, HttpObject, MyConnection) against the servers' stand-in.
[Collection("IApplication")]
public class ServerTests : IDisposable
{
	// 通信サービスを作り直せるようにする(テストの後はユーザIDの無い状態に戻す)
	internal class FreshService : KairoService
	{
		public static void Clear()
		{
			instance_ = null;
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

	internal static GameServer server_;
	internal static readonly string PREFS = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid() + ".json");

	public void Dispose()
	{
		server_?.Stop();
		FreshService.Clear();
		File.Delete(PREFS);
	}

	// 新しいスタンドインに向けて通信サービスを初期化し直す
	internal static KairoService Service(bool login = true)
	{
		server_?.Stop();
		server_ = GameServer.Start(0);
		StandIn.Host.PrefsFile = PREFS;
		new NetApp(server_.BaseUrl + "app/bin/manga.jar");
		BririlinBase.SetServerAddress(server_.BaseUrl, server_.BaseUrl, server_.BaseUrl);
		FreshService.Clear();
		KairoService service = KairoService.GetInstance();
		service.Init(112, server_.BaseUrl, server_.BaseUrl, null, BririlinBase.NETLEVEL_LOW, true);
		if (login)
		{
			Assert.True(service.ConnectLogin(true));
		}
		return service;
	}

	private static GameDataRecord Record(BririlinBase service, int number, long v0)
	{
		GameDataRecord g = new GameDataRecord();
		g.friendId_ = new SecureInt(service.GetFriendIdInt());
		g.number_ = new SecureInt(number);
		g.isInsert_ = true;
		g.Add("v0", v0);
		return g;
	}

	private static long Long(byte[] b)
	{
		return b.Aggregate(0L, (l, x) => (l << 8) | x);
	}

	private static byte[] Value(GameDataRecord g, string name)
	{
		return (byte[])g.dataSet_.Cast<object[]>().First(d => (string)d[0] == name)[1];
	}

	[Fact]
	public void LoginTakesTheIdsTheServerGivesAndKeepsThemOnTheNextLogin()
	{
		KairoService service = Service();
		string user = service.GetUserId();
		Assert.True(service.CheckUserId() && service.CheckFriendId());
		Assert.NotEqual(user, service.GetFriendId());
		Assert.True(service.ConnectLogin());
		Assert.Equal(user, service.GetUserId());
		Assert.False(service.IsIllegalPackage());
	}

	[Fact]
	public void AccessCountersAreSentAndSummedOnTheServer()
	{
		KairoService service = Service();
		service.AccessCounter(BririlinBase.ACCESSCOUNT_COMMON, "tutorial", 2);
		service.AccessCounter(BririlinBase.ACCESSCOUNT_USER, "play", 3);
		service.ConnectAccessCounter();
		Assert.Equal(2, server_.Counter("tutorial"));
		Assert.Equal(1, server_.Counter("boot"));
		Assert.Equal(3, server_.Counter("play", service.GetUserId()));
	}

	// 改ざんを検出した後のフレームで、通信サービスは不正ユーザになり、"cheat" を共通とユーザのカウンタに数える
	[Fact]
	public void AfterATamperedSecureValueTheNextFrameMarksTheUserACheaterAndCountsIt()
	{
		KairoService service = Service();
		Assert.False(service.IsCheater());
		SecureByteArray secure = new SecureByteArray(new byte[] { 1 });
		((byte[])typeof(SecureByteArray).GetField("original_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(secure))[0] = 2;
		secure.Get();
		IApplication.GetCurrentApp().Frame();
		Assert.True(service.IsCheater());
		service.ConnectAccessCounter();
		Assert.Equal(1, server_.Counter("cheat"));
		Assert.Equal(1, server_.Counter("cheat", service.GetUserId()));
	}

	[Fact]
	public void TimeAndVersionFollowTheServer()
	{
		KairoService service = Service();
		server_.LatestVersion = 113;
		service.ConnectVersion();
		service.ConnectTime();
		Assert.True(service.GetLatestVersion() > service.GetAppliVersion());
		Assert.InRange(ClockTime.GetTime() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -60000, 60000);
	}

	[Fact]
	public void AGiftCodeTheServerHoldsIsReceivedOnce()
	{
		KairoService service = Service();
		server_.AddGift("SPRING 2", "item,3", "money,100");
		Assert.Equal(new[] { "item,3", "money,100" }, service.ConnectGift("SPRING 2"));
		Assert.Empty(service.ConnectGift("SPRING 2"));
		Assert.Empty(service.ConnectGift("AUTUMN"));
	}

	[Fact]
	public void GameDataSetIsGotSearchedAndRanked()
	{
		KairoService service = Service();
		service.ConnectGameData(new[] { Record(service, 0, 300), Record(service, 1, 900), Record(service, 2, 500) });

		GameDataRecord get = Record(service, 1, 0).Copy(false);
		get.isInsert_ = false;
		GameDataRecord got = service.ConnectGameData(get);
		Assert.True(got.exist_);
		Assert.Equal(900, Long(Value(got, "v0")));

		GameDataRecord[] found = service.ConnectGameDataSearch("friendid,number,v0", "v0>=500", "v0 DESC", "10", 0);
		Assert.Equal(new long[] { 900, 500 }, found.Select(g => Long(Value(g, "v0"))));

		GameDataRecord[][] rank = service.ConnectGameDataRanking(service.GetFriendId(), null, null, "v0", "2", true, null);
		Assert.Equal(new[] { 1, 2 }, rank[0].Select(g => g.GetNumber()));
		Assert.Equal(3, Long(Value(rank[1].First(g => g.GetNumber() == 0), "_rank")));
		Assert.Equal(new[] { 3, 3 }, service.ConnectGameDataNumbers());
	}

	[Fact]
	public void RequestsRecordedForBatchingAreAnsweredFromOneBatchOnTheNextStart()
	{
		KairoService service = Service();
		server_.SetAppList(Encoding.UTF8.GetBytes("list"), 5);
		service.StartConnectBatching();
		service.ConnectAppList(0);
		service.EndConnectBatching();

		service.StartConnectBatching();
		int direct = server_.Calls().Count(c => c == "appli.php");
		Assert.Equal("list", Encoding.UTF8.GetString(service.ConnectAppList(0)));
		service.EndConnectBatching();
		Assert.Contains("batch.php", server_.Calls());
		Assert.Equal(direct, server_.Calls().Count(c => c == "appli.php"));
	}

	[Fact]
	public void ABackupUploadedIsTheSaveAndAMovedSaveIsReadBackByItsCode()
	{
		KairoService service = Service();
		byte[] save = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("manga studio save ", 40)));
		service.SetBackupMethod(() => save);
		Assert.True(service.BackupUpload());
		Assert.Equal(save, BririlinBase.Expand(server_.Backup(service.GetUserId())));

		string pw = service.ConnectMigrationStart(BririlinBase.Compress(save));
		Assert.Equal(BririlinBase.MIGRATION_START, service.ConnectMigrationState(pw));
		Assert.Equal(save, service.ConnectMigrationRead(pw));
		Assert.Equal(1, service.ConnectMigrationComplete(pw));
		Assert.Equal(BririlinBase.MIGRATION_COMPLETE, service.ConnectMigrationState(pw));
		Assert.Equal(BririlinBase.MIGRATION_NONE, service.ConnectMigrationState("0000"));
	}

	[Fact]
	public void TheAppListAndHouseAdsComeFromWhatTheServerHolds()
	{
		KairoService service = Service();
		Assert.Null(service.ConnectAppList(0));
		Assert.Null(service.ConnectLineupList("0"));
		server_.SetAppList(Encoding.UTF8.GetBytes("list"), 20260101);
		server_.AddLineup(Encoding.UTF8.GetBytes("ad"), "ad.png", new byte[] { 1, 2 });
		Assert.Equal("list", Encoding.UTF8.GetString(service.ConnectAppList(0)));
		Assert.Null(service.ConnectAppList(20260101));
		Assert.Equal("ad", Encoding.UTF8.GetString(service.ConnectLineupList("0")[0]));
		Assert.Equal(new byte[] { 1, 2 }, service.ConnectLineupImage("ad.png")[0]);
	}

	[Fact]
	public void ALanguagePackIsSentOnceAndListedInTheLibrary()
	{
		KairoService service = Service();
		Assert.True(service.ConnectLangPackCheck("lang(org).csv", 100, 77));
		service.ConnectLangPackSet("lang(org).csv", 100, 77, "あ,a");
		Assert.False(service.ConnectLangPackCheck("lang(org).csv", 100, 77));
		Assert.True(service.ConnectLangPackCheck("lang(org).csv", 100, 78));
		Assert.Equal("lang(org).csv\nあ,a", Encoding.UTF8.GetString(service.ConnectLangPackLib()[0]));
	}

	[Fact]
	public void AScoreRegisteredOnTheOldCgiIsInTheRankingAndRegistrationStaysBehindTheLicenceCheck()
	{
		KairoService service = Service();
		NetRank.Init();
		Assert.Equal(server_.BaseUrl + "app/bin/../../cgi/", NetRank.URL_CGI);
		string regist = Encoding.UTF8.GetString(MyConnection.Connect(NetRank.CgiRegistScoreURL("0", "1200", "0"), null, true));
		Assert.Equal("1|1,1|1,1|1,1|1\n1200", regist);
		string ranking = Encoding.UTF8.GetString(MyConnection.Connect(NetRank.CgiRankingURL("0", "3", "-1"), null, true));
		Assert.Equal("0,-1\n1|1200|" + Base64.Encode(Encoding.UTF8.GetBytes(service.GetUserId())), ranking);

		Assert.Throws<IOException>(() => NetRank.CgiRegist("0", "0"));
		Assert.Equal(-1, MyConnection.errorCode_);
		Assert.DoesNotContain("regist.php", server_.Calls());
	}

	[Fact]
	public void WithTheServerStoppedLoginFailsAndTheCodeGivesItsOwnMessage()
	{
		KairoService service = Service(false);
		server_.Stop();
		Assert.False(service.ConnectLogin());
		HttpObject http = new HttpObject();
		Assert.ThrowsAny<Exception>(() => http.Connect(server_.BaseUrl + "cgi/time.php", null, true));
		Assert.Equal(-98, http.GetErrorCode());
		Assert.Equal("Make sure to allow connection to network and<br>check your signal quality.", http.GetErrorText());
	}

	// Wire format: OK header, split chunks, the error body after the 3 header bytes, the encrypted query.
	[Fact]
	public void TheWireFormatOkHeaderSplitChunksErrorBodyAndEncryptedQuery()
	{
		KairoService service = Service();
		HttpObject http = new HttpObject();
		string time = service.MakeUrl("time.php");
		Assert.StartsWith("OK\n", Encoding.UTF8.GetString(http.Connect(time, null, false)));
		Assert.Matches("^[0-9]+$", Encoding.UTF8.GetString(http.Connect(time, null, true)));

		server_.AddLineup(new byte[] { 7 }, null, null);
		server_.AddLineup(new byte[0], null, null);
		byte[][] chunks = http.Connect(service.MakeUrl(server_.BaseUrl + "com/cgi/lineup.php?mode=list"), null, true, true);
		Assert.Equal(new[] { 1, 0 }, chunks.Select(c => c.Length));

		Assert.Throws<IOException>(() => http.Connect(service.MakeUrl("migration.php?mode=read&pw=none"), null, true));
		Assert.Equal(-5, http.GetErrorCode());
		Assert.Equal("no such code\nask for a new code", http.GetErrorText());

		string url = service.MakeUrl("gift.php?pw=SECRET");
		Assert.DoesNotContain("SECRET", url);
		Assert.Contains("?_1=", url);
		Assert.ThrowsAny<Exception>(() => http.Connect(url.Replace("&_2=", "&_2=0"), null, true));
		Assert.Equal(-2, http.GetErrorCode());
	}
}
