using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.IO.Compression;
using System.Text;
using bririlin.unity.io;
using bririlin.unity.secure;
using bririlin.unity.util;
using Xunit;

[Collection("IApplication")]
public class SupportTests
{
	[Fact]
	public void PropertySavedAndLoadedBackHoldsTheSameValues()
	{
		Property inner = new Property(null, new int[] { 7 }, null, new string[] { "漫画" }, null);
		Property p = new Property(new Property[] { inner }, new int[] { 1, -2, int.MaxValue }, new long[] { long.MinValue, 5 },
			new string[] { "Manga", "", "原稿" }, new byte[][] { new byte[] { 0, 255, 128 } });
		Property q = new Property();
		q.Load(p.ToByteArray());
		Assert.Equal(p.ints, q.ints);
		Assert.Equal(p.lngs, q.lngs);
		Assert.Equal(p.strs, q.strs);
		Assert.Equal(p.bins, q.bins);
		Assert.Equal(inner.ints, q.pros[0].ints);
		Assert.Equal(inner.strs, q.pros[0].strs);
	}

	[Fact]
	public void XPropertySavedAndLoadedBackHoldsTheSameValues()
	{
		XProperty x = new XProperty(null, new XInt[] { 3, -40 }, new XLong[] { 1234567890123L }, new XString[] { "Studio" }, new byte[][] { new byte[] { 9 } });
		XProperty y = new XProperty();
		y.Load(x.ToByteArray());
		Property p = y.Get();
		Assert.Equal(new int[] { 3, -40 }, p.ints);
		Assert.Equal(new long[] { 1234567890123L }, p.lngs);
		Assert.Equal(new string[] { "Studio" }, p.strs);
		Assert.Equal(new byte[] { 9 }, p.bins[0]);
	}

	[Fact]
	public void TamperedSecureValuesAreCaughtCountedAndRestored()
	{
		long before = SecureNumber.GetHackingCount();
		byte[] plain = { 10, 20, 30 };
		SecureByteArray s = new SecureByteArray(plain);
		Assert.Equal(new byte[] { 10, 20, 30 }, s.Get());
		Assert.Equal(before, SecureNumber.GetHackingCount());
		plain[1] = 99;
		Assert.Equal(new byte[] { 10, 20, 30 }, s.Get());
		Assert.Equal(before, SecureNumber.GetHackingCount());
		Assert.Equal(99, plain[1]);
		((byte[])typeof(SecureByteArray).GetField("original_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s))[1] = 99;
		Assert.Equal(new byte[] { 10, 20, 30 }, s.Get());
		Assert.Equal(before + 1, SecureNumber.GetHackingCount());

		SecureInt i = new SecureInt(-123456);
		i++;
		Assert.Equal(-123455, (int)i);
		Assert.Equal(long.MaxValue, new SecureLong(long.MaxValue).Get());
		Assert.Equal("原稿", new SecureString("原稿").Get());

	}

	[Fact]
	public void JarInflaterReadsBackTheEntriesOfAnArchive()
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true)) {
			foreach (string[] e in new string[][] { new[] { "strtbl.txt", "0\ttag\tこんにちは" }, new[] { "img/a.png", "PNG" } }) {
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(e[0]).Open())) {
					w.Write(e[1]);
				}
			}
		}
		JarInflater jar = new JarInflater(ms.ToArray());
		Assert.True(jar.Exist("img/a.png"));
		Assert.False(jar.Exist("none.txt"));
		Assert.Equal("PNG", Encoding.UTF8.GetString(jar.GetData("img/a.png")));
		Assert.Equal(Encoding.UTF8.GetByteCount("0\ttag\tこんにちは"), jar.GetSize("strtbl.txt"));
		Assert.Equal(-1, jar.GetSize("none.txt"));
		Assert.Null(jar.GetData("none.txt"));
		Assert.Null(jar.GetDirectory());
		Assert.Equal(new string[] { "0\ttag\tこんにちは" }, StringUtil.LoadStringArray(jar, "strtbl.txt"));
		jar.Close();
	}

	[Fact]
	public void ADownloadedLanguagePackTranslatesIsKeptAndCanBeLeft()
	{
		Storage.SetRoot(StorageType.INTERNAL_STORAGE, Path.Combine(Path.GetTempPath(), "support-tests-" + System.Guid.NewGuid()));
		byte[] pack = Encoding.UTF8.GetBytes("#title=Test\n#author=Tester\n#code=fr\n\"原稿を描く\",\"Dessiner\"\n\"<0>枚\",\"<0> pages\"\n");
		Language.LanguagePackInfo info = Language.GetLanguagePackInfo(pack);
		Assert.Equal("Test", info.Title);
		Assert.Equal("Tester", info.Author);

		Assert.True(Language.SetLanguagePack("http://127.0.0.1/pack.csv", pack, true));
		Assert.Equal("Dessiner", system.KairoText.LT("原稿を描く"));
		Assert.Equal("12 pages", system.KairoText.LT("<0>枚", 12));
		System.Threading.Tasks.Task<string> titled = System.Threading.Tasks.Task.Run(() => system.KairoText.LT("<0>枚", "<0>"));	// 差し込む文字列が <0> を含んでも止まらない
		Assert.True(titled.Wait(5000));
		Assert.Equal("<0> pages", titled.Result);
		Assert.Equal("fr", Language.GetLanguageCode());
		Assert.Equal("http://127.0.0.1/pack.csv", Language.GetLanguagePackFile());
		Assert.True(Storage.Exists(StorageType.INTERNAL_STORAGE, "_custom_lang_pack.csv"));
		Assert.False(Language.SetLanguagePack("http://127.0.0.1/bad.csv", Encoding.UTF8.GetBytes("not a pack"), true));

		Assert.True(Language.SetLanguagePack("en", null, true));
		Assert.Equal("原稿を描く", system.KairoText.LT("原稿を描く"));
		Assert.True(Language.English());
		Assert.Equal("http://127.0.0.1/pack.csv", Language.GetCustomLanguagePackLocation());
	}

	private class TestApp : bririlin.unity.ui.IApplication
	{
		public override void Start() { }
	}

	[Fact]
	public void HttpObjectReadsOkBodiesSplitChunksAndErrorBodiesFromALocalServer()
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port + "/";
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		new Thread(() => {
			try {
				while (true) {
					HttpListenerContext c = server.GetContext();
					MemoryStream body = new MemoryStream();
					string path = c.Request.Url.AbsolutePath;
					if (path == "/error.php") {
						body.Write(Encoding.UTF8.GetBytes("NG\n12\nServer|busy"));
					}
					else {
						body.Write(Encoding.ASCII.GetBytes("OK\n"));
						if (path == "/split.php") {
							body.Write(new byte[] { 0, 0, 0, 3 });
							body.Write(Encoding.ASCII.GetBytes("abc"));
							body.Write(new byte[] { 0, 0, 0, 2 });
							body.Write(Encoding.ASCII.GetBytes("de"));
						}
						else {
							body.Write(Encoding.ASCII.GetBytes("hello"));
						}
					}
					c.Response.OutputStream.Write(body.ToArray());
					c.Response.Close();
				}
			}
			catch (Exception) {
			}
		}) { IsBackground = true }.Start();
		try {
			new TestApp();
			bririlin.unity.io.HttpObject http = new bririlin.unity.io.HttpObject();
			Assert.Equal("hello", Encoding.ASCII.GetString(http.Connect(url + "ok.php", null, true)));

			byte[][] parts = http.Connect(url + "split.php", null, true, true);
			Assert.Equal(new string[] { "abc", "de" }, Array.ConvertAll(parts, b => Encoding.ASCII.GetString(b)));

			Assert.ThrowsAny<Exception>(() => http.Connect(url + "error.php", null, true));
			Assert.Equal(12, http.GetErrorCode());
			Assert.Equal("Server\nbusy", http.GetErrorText());
			Assert.StartsWith(url + "error.php?_ts=", http.GetErrorUrl());

			Assert.ThrowsAny<Exception>(() => http.Connect(url + "regist.php", null, true));
			Assert.Equal(-1, http.GetErrorCode());
			Assert.Contains("#licence", http.GetErrorText());
		}
		finally {
			server.Stop();
		}
	}

	private class SaveApp : bririlin.unity.ui.IApplication
	{
		public bririlin.unity.form.FormManagerBase forms_ = new SaveForms();
		public override void Start() { }
		public override bririlin.unity.form.FormManagerBase GetFormManager() { return forms_; }
	}

	private class SaveForms : bririlin.unity.form.FormManagerBase { }

	private class SaveForm : bririlin.unity.form.FormBase
	{
		public SaveForm() : base(1) { }
	}

	private class Recorder : bririlin.unity.ui.SaveRecorder
	{
		public Recorder() : base(true) { }
		public override void OnSaveGame(bool auto) { }
		public override void OnSaveSystem() { }
		public void AutoSave(Property p, PackMethod pack, PostSaveMethod post)
		{
			SaveGame(true, p, pack, null, post, null, null, false);
		}
	}

	// Runs frames while the auto save thread packs, until the packs stop for two seconds.
	private static int RunAutoSave(SaveApp app, Func<int, byte[]> pack, Action<byte[]> post)
	{
		int calls = 0;
		Property p = new Property();
		p.bins = new byte[][] { new byte[0], new byte[0] };
		new Recorder().AutoSave(p, id => { Thread.Sleep(20); return pack(Interlocked.Increment(ref calls)); }, b => post(b));
		int last = -1;
		for (DateTime quiet = DateTime.Now.AddMilliseconds(2000); DateTime.Now < quiet && calls < 100; Thread.Sleep(5)) {
			app.Frame();
			if (calls != last) {
				last = calls;
				quiet = DateTime.Now.AddMilliseconds(2000);
			}
		}
		return calls;
	}

	[Fact]
	public void AutoSaveRefusesPacksThatDifferAndWritesOnlyAgreeingOnes()
	{
		SaveApp app = new SaveApp();
		app.forms_.Push(new SaveForm());
		app.Frame();

		// The game runs on while packing and each pack differs: the first two packs are refused and
		// the save is written from packs made while the updates are held.
		int written = 0;
		Property saved = new Property();
		int calls = RunAutoSave(app, n => new byte[] { (byte)n }, b => { written++; saved.Load(b); });
		Assert.Equal(1, written);
		Assert.True(calls > 4);
		Assert.Equal(2, saved.bins.Length);

		// A pack that fails never agrees: nothing is written.
		written = 0;
		RunAutoSave(app, n => { throw new InvalidOperationException(); }, b => written++);
		Assert.Equal(0, written);
	}

	[Fact]
	public void BackupDataIsZipMarkedOnlyWhenCompressionPaysAndExpandsBack()
	{
		byte[] save = Encoding.UTF8.GetBytes(new string('漫', 500));
		byte[] packed = bririlin.unity.system.BririlinBase.Compress(save);
		Assert.Equal("ZIP", Encoding.ASCII.GetString(packed, 0, 3));
		Assert.True(packed.Length < save.Length);
		Assert.Equal(save, bririlin.unity.system.BririlinBase.Expand(packed));

		byte[] tiny = { 1, 2, 3, 4 };
		Assert.Same(tiny, bririlin.unity.system.BririlinBase.Compress(tiny));
		Assert.Same(tiny, bririlin.unity.system.BririlinBase.Expand(tiny));
	}
}
