using System;
using System.IO;
using bririlin.unity.system;
using bririlin.unity.io;
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.unity.util;
using StandIn.Server;
using system;
using system.form;
using system.friend;
using system.friend.ui;
using Xunit;

// The friend job (FriendData, MyFriend, Friend, FriendForm) against the servers' stand-in.
[Collection("IApplication")]
public class FriendTests : IDisposable
{
	// フレンドデータを作り直す
	private static class FreshFriend
	{
		public static MyFriend Make()
		{
			typeof(FriendData).GetField("instance_", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			return MyFriend.GetInstance();
		}
	}

	public void Dispose()
	{
		ServerTests.server_?.Stop();
		ServerTests.FreshService.Clear();
		FreshFriend.Make();
		File.Delete(ServerTests.PREFS);
	}

	// ログインした通信サービスと、名前を登録したフレンドデータ
	private static MyFriend Registered(string name = "Aki")
	{
		ServerTests.Service();
		MyFriend friend = FreshFriend.Make();
		if (name != null)
		{
			friend.SetFriendName(name);
			friend.CgiRegistFriend(name, 30);
		}
		return friend;
	}

	[Fact]
	public void APlayerFindsAnotherByIdAppliesApprovesAndRefuses()
	{
		MyFriend me = Registered();
		Assert.Equal(BririlinBase.GetInstance().GetFriendId(), me.GetFriendID());
		string mio = ServerTests.server_.AddFriendPlayer("Mio", 50);
		Friend found = me.CgiSearchFriend(mio);
		Assert.Equal("Mio\b", found.name_.ToString());
		me.CgiApplyFriend(mio);
		string ren = ServerTests.server_.AddFriendPlayer("Ren", 10), sora = ServerTests.server_.AddFriendPlayer("Sora", 0);
		ServerTests.server_.ApplyFriend(ren, me.GetFriendID());
		ServerTests.server_.ApplyFriend(sora, me.GetFriendID());
		me.RefreshFriendList();
		Assert.Equal(2, me.applyList_.Size());
		me.CgiApproveFriend(ren);
		me.CgiRefuseFriend(sora);
		me.RefreshFriendList();
		Assert.Equal(ren, ((Friend)me.friendList_.ElementAt(0)).friendId_.ToString());
		Assert.Equal(0, me.applyList_.Size());
	}

	// 知らないIDは見つからず、申請と上限(5人)を超える承認は通信の失敗になり、フレンド画面は通信できない旨と人数の上限を出す
	[Fact]
	public void AnUnknownIdOrASixthFriendFailsAndTheFormGivesItsMessage()
	{
		MyFriend me = Registered();
		Assert.Null(me.CgiSearchFriend("999999"));
		Assert.ThrowsAny<Exception>(() => me.CgiApplyFriend("999999"));
		for (int i = 0; i < 6; i++)
		{
			ServerTests.server_.ApplyFriend(ServerTests.server_.AddFriendPlayer("P" + i, 0), me.GetFriendID());
		}
		me.RefreshFriendList();
		for (int i = 0; i < 5; i++)
		{
			me.CgiApproveFriend(((Friend)me.applyList_.ElementAt(i)).friendId_.ToString());
		}
		Assert.ThrowsAny<Exception>(() => me.CgiApproveFriend(((Friend)me.applyList_.ElementAt(5)).friendId_.ToString()));
		FriendForm f = new FriendForm(FriendForm.TYPE_SEARCH);
		f.Init();
		FriendForm error = (FriendForm)f.MakeErrorDialog();
		Assert.Equal(FriendForm.TYPE_ERROR_MSG, error.type_);
		Assert.Equal("ﾌﾚﾝﾄﾞは5人まで登録できます", typeof(FriendForm).GetField("text_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(error));
	}

	[Fact]
	public void WithoutANameNoFriendCgiIsCalledAndTheFormAsksForTheName()
	{
		MyFriend me = Registered(null);
		Assert.ThrowsAny<Exception>(() => me.CgiSearchFriend("500001"));
		Assert.Null(me.CgiRandomFriend());
		Assert.Equal(FriendForm.TYPE_INPUT_NAME, me.GetCurrentForm().type_);
		me.SetFriendName("Aki");
		Assert.Equal(FriendForm.TYPE_FRIEND_LIST, me.GetCurrentForm().type_);
	}

	[Fact]
	public void ARandomFriendIsAPlayerNotYetLinked()
	{
		MyFriend me = Registered();
		Assert.False(me.UpdateRandomFriend());
		string mio = ServerTests.server_.AddFriendPlayer("Mio", 50);
		Assert.True(me.UpdateRandomFriend());
		Assert.Equal(mio, me.GetRandomFriend().friendId_.ToString());
		me.CgiApplyFriend(mio);
		Assert.False(me.UpdateRandomFriend());
	}

	[Fact]
	public void FriendsPlayTimeGivesOneBonusPer40MinutesUpTo20()
	{
		MyFriend me = Registered();
		ServerTests.server_.ApplyFriend(ServerTests.server_.AddFriendPlayer("Mio", 85), me.GetFriendID());
		me.RefreshFriendList();
		me.CgiApproveFriend(((Friend)me.applyList_.ElementAt(0)).friendId_.ToString());
		me.RefreshFriendList();
		Assert.Equal(2, me.GetPlayBonus());
		Assert.Equal(1, me.newFriendList_.Size());
		me.friSave_.ints[3] = new SecureInt(40 * 25);
		Assert.Equal(20, me.GetPlayBonus());
	}

	// 言語選択を進め、言語パックの切り替えを待つ
	private static void ChooseLanguage(string file, Func<bool> done = null)
	{
		form.FormManager fm = form.FormManager.GetInstance();
		fm.Push(new LanguageForm());
		for (int i = 0; i < 200 && (done != null ? !done() : Language.GetLanguagePackFile() != file); i++)
		{
			fm.Update();
			System.Threading.Thread.Sleep(5);
		}
		fm.RemoveAllForms();
	}

	// 言語選択: 取得元を入れると置かれたパックを落として使い、同梱の言語を選ぶと元に戻る
	[Fact]
	public void TheLanguageFormDownloadsAPackFromTheServerAndSwitchesBackToTheBuiltInLanguage()
	{
		Storage.SetRoot(StorageType.INTERNAL_STORAGE, Path.Combine(Path.GetTempPath(), "friend-tests-" + Guid.NewGuid()));
		Registered(null);
		Assert.True(Language.IsLanguageSwitch() && Language.IsLanguageCreate());	// language.txt
		string builtIn = Language.GetLanguagePackFile();
		string pack = "#title=Test\n#code=fr\n\"原稿を描く\",\"Dessiner\"\n";
		BririlinBase.GetInstance().ConnectLangPackSet("fr.csv", 100, 1, pack);
		string url = ServerTests.server_.BaseUrl + "com/cgi/langpack.php?file=fr.csv";
		BririlinPlugin.NextLanguageAnswer = new string[] { "-1", url };
		ChooseLanguage(url);
		Assert.Equal(url, Language.GetLanguagePackFile());
		Assert.Equal("Dessiner", system.KairoText.LT("原稿を描く"));
		BririlinPlugin.NextLanguage = 0;
		ChooseLanguage(builtIn);
		Assert.Equal(builtIn, Language.GetLanguagePackFile());
		Assert.Equal("原稿を描く", system.KairoText.LT("原稿を描く"));

		// 翻訳のひな形を作って送り、ウェブの編集ページを開く
		int opened = BririlinPlugin.Opened.Count;
		BririlinPlugin.NextLanguageAnswer = new string[] { "-2", "en" };
		ChooseLanguage(null, () => BririlinPlugin.Opened.Count > opened);
		Assert.Contains("langpack.php?file=langpack_", BririlinPlugin.Opened[opened]);
		Assert.StartsWith("#title=", new System.Net.Http.HttpClient().GetStringAsync(BririlinPlugin.Opened[opened]).Result);
	}

	[Fact]
	public void RegistNamesMustHaveVisibleCharactersAndFitTheMaximum()
	{
		Assert.True(FriendData.IsEffectiveRegistName("Aki"));
		Assert.False(FriendData.IsEffectiveRegistName("   "));
		Assert.False(FriendData.IsEffectiveRegistName(null));
		Assert.False(FriendData.IsEffectiveRegistName("Akihiro", 4));
	}
}
