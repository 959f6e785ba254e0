// Stand-in for the game's servers, which can't be had here: the game server (<host>/android/gm20/cgi/*.php),
// the common server (com/cgi/appli.php, lineup.php, langpack.php), the payment server (vc/cgi/virtual_currency.php,
// the virtual currency), the purchase log (regist_market_purchase.php, get_market_purchase.php), the backup server (cgi/server.php,
// savedata.php), the friend CGIs (friend/*.php) and the old score CGIs (cgi/regist_score.php, ranking.php) in one plain HTTP server on 127.0.0.1.
// It speaks the wire format the code reads (HttpObject, BririlinBase.MakeUrl): the encrypted query `_1` with its
// checks `_2`/`_3`, bodies "OK" + one byte + data (or [int32 length][bytes] chunks), errors "NG\n" + "code\ntext".
// Everything it answers comes from what it was sent (or given by its host through the Add*/Set* members), kept in
// memory only. The licence CGI regist.php is not served: the code answers it through the licence check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using bririlin.unity.util;

namespace StandIn.Server
{
	public class GameServer
	{
		// a row of game data (t_gamedata and the other tables)
		private class Row
		{
			public int userId, friendId, number, pid;
			public Dictionary<string, byte[]> values = new Dictionary<string, byte[]>();
		}

		private class User
		{
			public string userId, friendId, country, pkg, name;
			public bool root;
			public HashSet<string> gifts = new HashSet<string>();
			public Dictionary<string, long> counters = new Dictionary<string, long>();
			public byte[] backup;
			public long money;
			public int minute;
			public HashSet<string> orders = new HashSet<string>();
			public Dictionary<string, string[]> market = new Dictionary<string, string[]>();
		}

		private class Score
		{
			public string uid;
			public long score;
			public DateTime time;
		}

		private class Migration
		{
			public byte[] data;
			public int state;
		}

		private static readonly byte[] KEY = new byte[] { 0, 0, 0 };
		private const int PAGE_SIZE = 10;

		private readonly HttpListener listener_ = new HttpListener();
		private readonly object lock_ = new object();
		private readonly Thread thread_;

		private readonly List<User> users_ = new List<User>();
		private readonly List<string> packages_ = new List<string>();
		private readonly Dictionary<string, long> counters_ = new Dictionary<string, long>();
		private readonly Dictionary<string, string[]> gifts_ = new Dictionary<string, string[]>();
		private readonly Dictionary<string, List<Row>> tables_ = new Dictionary<string, List<Row>>();
		private readonly Dictionary<string, Migration> migrations_ = new Dictionary<string, Migration>();
		private readonly Dictionary<string, List<Score>> scores_ = new Dictionary<string, List<Score>>();
		private readonly Dictionary<string, string[]> langPacks_ = new Dictionary<string, string[]>();
		private readonly List<byte[]> lineup_ = new List<byte[]>();
		private readonly Dictionary<string, byte[]> lineupImages_ = new Dictionary<string, byte[]>();
		private readonly List<string> notifications_ = new List<string>();
		private readonly List<string> calls_ = new List<string>();
		// friend requests and friendships: from friend id, to friend id, approved
		private readonly List<Tuple<string, string, bool>> friends_ = new List<Tuple<string, string, bool>>();
		private byte[] appList_;
		private int appListDate_;
		private int nextUser_ = 100001;
		private int nextFriend_ = 500001;
		private int nextMigration_ = 7301;

		/// <summary>The port it listens on.</summary>
		public int Port { get; private set; }

		/// <summary>http://127.0.0.1:port/ : the address to give the program as every server address.</summary>
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>The published version answered by login.php and version.php (0: the version the app sends).</summary>
		public int LatestVersion { get; set; }

		/// <summary>The package name of the official app (null: every package is official).</summary>
		public string OfficialPackage { get; set; }

		/// <summary>Where one line a request is written (the CGI, the user id it came with, the answer); null: nowhere.</summary>
		public System.IO.TextWriter Log { get; set; }

		/// <summary>The argument line given at login (comma separated, empty: none).</summary>
		public string Arguments { get; set; } = string.Empty;

		private GameServer(int port)
		{
			Port = port;
			listener_.Prefixes.Add(BaseUrl);
			listener_.Start();
			thread_ = new Thread(Listen) { IsBackground = true, Name = "server stand-in" };
			thread_.Start();
		}

		/// <summary>Starts a server on 127.0.0.1:port (0: a free port) and returns it.</summary>
		public static GameServer Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			return new GameServer(port);
		}

		public void Stop()
		{
			try
			{
				listener_.Stop();
				listener_.Close();
			}
			catch (Exception)
			{
			}
		}

		//------------------------------------------------------------------
		// What the host gives and reads
		//------------------------------------------------------------------

		/// <summary>Holds a gift code: each user receives its lines once.</summary>
		public void AddGift(string pw, params string[] lines)
		{
			lock (lock_) gifts_[pw] = lines;
		}

		/// <summary>Holds the app list (as appli.php sends it) with its date.</summary>
		public void SetAppList(byte[] list, int date)
		{
			lock (lock_) { appList_ = list; appListDate_ = date; }
		}

		/// <summary>Holds a house-ad entry (as lineup.php mode=list sends it) and its image files.</summary>
		public void AddLineup(byte[] entry, string file, byte[] image)
		{
			lock (lock_) { lineup_.Add(entry); if (file != null) lineupImages_[file] = image; }
		}

		/// <summary>The sum of a common access counter (counter.php), or of a user's counter (user_counter.php).</summary>
		public long Counter(string name, string userId = null)
		{
			lock (lock_)
			{
				Dictionary<string, long> c = userId == null ? counters_ : FindUser(userId)?.counters;
				long v = 0;
				return c != null && c.TryGetValue(name, out v) ? v : 0;
			}
		}

		/// <summary>The backup last uploaded by a user (savedata.php mode=set), as sent.</summary>
		public byte[] Backup(string userId)
		{
			lock (lock_) return FindUser(userId)?.backup;
		}

		/// <summary>The payment server answers that it is under maintenance.</summary>
		public bool PaymentMaintenance { get; set; }

		/// <summary>A user's virtual currency on the payment server (vc/cgi/virtual_currency.php).</summary>
		public long Money(string userId)
		{
			lock (lock_) return FindUser(userId)?.money ?? 0;
		}

		/// <summary>Registers another player with a friend name and play minutes; returns its friend id.</summary>
		public string AddFriendPlayer(string name, int minute)
		{
			lock (lock_)
			{
				User u = new User { userId = (nextUser_++).ToString(), friendId = (nextFriend_++).ToString(), name = name, minute = minute };
				users_.Add(u);
				return u.friendId;
			}
		}

		/// <summary>The player with friend id `from` applies to be the friend of `to`.</summary>
		public void ApplyFriend(string from, string to)
		{
			lock (lock_)
			{
				friends_.Add(Tuple.Create(from, to, false));
			}
		}

		/// <summary>The CGI names called so far, in order (the calls inside batch.php too).</summary>
		public string[] Calls()
		{
			lock (lock_) return calls_.ToArray();
		}

		//------------------------------------------------------------------
		// HTTP
		//------------------------------------------------------------------
		private void Listen()
		{
			while (listener_.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener_.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			try
			{
				byte[] post = null;
				if (ctx.Request.HasEntityBody)
				{
					MemoryStream ms = new MemoryStream();
					ctx.Request.InputStream.CopyTo(ms);
					post = ms.ToArray();
				}
				byte[] body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query, post);
				if (body == null)
				{
					ctx.Response.StatusCode = 404;
					body = new byte[0];
				}
				ctx.Response.ContentType = "application/octet-stream";
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.OutputStream.Close();
			}
			catch (Exception)
			{
				try
				{
					ctx.Response.StatusCode = 500;
					ctx.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The body answering a CGI, found by the last part of its path; null when it is not served.
		/// </summary>
		private byte[] Answer(string path, string rawQuery, byte[] post)
		{
			string cgi = path.Substring(path.LastIndexOf('/') + 1);
			Dictionary<string, string> q = ParseQuery(rawQuery);
			bool encrypted = q.ContainsKey("_1");
			if (encrypted)
			{
				string b64 = q["_1"];
				string md5;
				if (!q.TryGetValue("_2", out md5) || md5 != MD5.GetValue(Encoding.UTF8.GetBytes(b64)))
				{
					return Error(-2, "query check failed");
				}
				if (post != null && (!q.TryGetValue("_3", out md5) || md5 != MD5.GetValue(post)))
				{
					return Error(-2, "post check failed");
				}
				byte[] enc = Base64.Decode(b64);
				Encrypter.Decode(enc, KEY);
				foreach (KeyValuePair<string, string> p in ParseQuery(Encoding.UTF8.GetString(enc)))
				{
					q[p.Key] = p.Value;
				}
			}
			lock (lock_)
			{
				calls_.Add(cgi);
				byte[] body = Route(cgi, q, post);
				if (Log != null)
				{
					string text = body == null ? "(not served)" : Encoding.UTF8.GetString(body, 0, Math.Min(body.Length, 80));
					Log.WriteLine(cgi + " userid=" + (Get(q, "userid") ?? Get(q, "uid") ?? "") + (Get(q, "mode") != null ? " mode=" + Get(q, "mode") : "") + " -> " + Regex.Replace(text, @"[\x00-\x1f]+", " "));
					Log.Flush();
				}
				return body;
			}
		}

		private byte[] Route(string cgi, Dictionary<string, string> q, byte[] post)
		{
			switch (cgi)
			{
				case "login.php": return Login(q, post);
				case "counter.php": return AddCounters(counters_, q);
				case "user_counter.php": return AddCounters(GetUser(q).counters, q);
				case "time.php": return Ok(Text(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
				case "version.php": return Ok(Text(Version(q).ToString()));
				case "gift.php": return Gift(q);
				case "gamedata.php": return GameData(q, post);
				case "batch.php": return Batch(post);
				case "server.php": return Ok(new byte[0]);
				case "savedata.php": return SaveData(q, post);
				case "migration.php": return MigrationCgi(q, post);
				case "notification.php":
					notifications_.Add(Get(q, "mode") + "\t" + Get(q, "friendid") + "\t" + Get(q, "to_friendid") + "\t" + (post == null ? Get(q, "gcmid") : Encoding.UTF8.GetString(post)));
					return Ok(new byte[0]);
				case "appli.php": return Ok(appList_ != null && appListDate_ > Int(q, "date", 0) ? appList_ : new byte[0]);
				case "lineup.php": return Lineup(q);
				case "langpack.php": return LangPack(q, post);
				case "regist_score.php": return RegistScore(q);
				case "ranking.php": return Ranking(q);
				case "virtual_currency.php": return VirtualCurrency(q, post);
				case "regist_market_purchase.php": return RegistMarketPurchase(q, post);
				case "get_market_purchase.php": return GetMarketPurchase(q);
				case "regist_friend.php": return RegistFriend(q);
				case "friend_get.php": return FriendGet(q);
				case "friend_search.php": return Ok(Text(FriendLine(FindFriend(Get(q, "friendid")), 0)));
				case "friend_apply.php": return FriendApply(q);
				case "friend_approve.php": return FriendApprove(q);
				case "friend_refuse.php":
					friends_.RemoveAll(f => Pair(f, GetUser(q).friendId, Get(q, "friendid")));
					return Ok(new byte[0]);
				case "friend_random.php": return FriendRandom(q);
			}
			return null;
		}

		//------------------------------------------------------------------
		// Payment server and purchase log
		//------------------------------------------------------------------

		// Lines "mode,orderId,productId,package,amount,action,time,token[,1]" (tab separated). Answers a 4-byte
		// result: the balance (mode 1), 1 credited / 2 an order already credited / 3 no purchase token (mode 2),
		// 1 used / 3 not enough (mode 3).
		private byte[] VirtualCurrency(Dictionary<string, string> q, byte[] post)
		{
			if (PaymentMaintenance)
			{
				return Error(-1, "サーバーメンテナンス中です。");
			}
			User u = GetUser(q);
			if (u.userId == null || post == null)
			{
				return Error(-1, "no user");
			}
			int ret = 1;
			foreach (string line in Encoding.UTF8.GetString(post).Split('\t'))
			{
				string[] f = line.Split(',');
				int mode = int.Parse(f[0]);
				long amount = f.Length > 4 ? long.Parse(f[4]) : 0;
				if (mode == 1)
				{
					return Ok(Int32((int)u.money));
				}
				if (mode == 2)
				{
					if (u.orders.Contains(f[1])) { ret = 2; continue; }
					if (f.Length < 8 || f[7].Trim().Length == 0) { ret = 3; continue; }
					u.orders.Add(f[1]);
					u.money += amount;
				}
				else if (mode == 3)
				{
					if (u.money < amount) { ret = 3; continue; }
					u.money -= amount;
				}
			}
			return Ok(Int32(ret));
		}

		// Lines "productId,orderId,state,time..." (tab separated): the latest state of each order.
		private byte[] RegistMarketPurchase(Dictionary<string, string> q, byte[] post)
		{
			User u = GetUser(q);
			if (post != null)
			{
				foreach (string line in Encoding.UTF8.GetString(post).Split('\t'))
				{
					string[] f = line.Split(',');
					if (f.Length >= 3) u.market[f[1]] = new[] { f[0], f[2] };
				}
			}
			return Ok(new byte[0]);
		}

		// "productId,orderId" lines of the orders whose latest state is the one asked for.
		private byte[] GetMarketPurchase(Dictionary<string, string> q)
		{
			string state = Get(q, "state") ?? "0";
			User u = GetUser(q);
			return Ok(Text(string.Join("\n", u.market.Where(m => m.Value[1] == state).Select(m => m.Value[0] + "," + m.Key))));
		}

		//------------------------------------------------------------------
		// Wire format
		//------------------------------------------------------------------
		private static byte[] Ok(byte[] data)
		{
			return Concat(Text("OK\n"), data);
		}

		private static byte[] OkSplit(IEnumerable<byte[]> chunks)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(Text("OK\n"));
			foreach (byte[] c in chunks)
			{
				ms.Write(Int32(c.Length));
				ms.Write(c);
			}
			return ms.ToArray();
		}

		private static byte[] Error(int code, string text)
		{
			return Text("NG\n" + code + "\n" + text.Replace("\n", "|"));
		}

		private static byte[] Text(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		private static byte[] Int32(int v)
		{
			return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}

		private static byte[] Int64(long v)
		{
			byte[] b = new byte[8];
			for (int i = 0; i < 8; i++) b[i] = (byte)(v >> (56 - i * 8));
			return b;
		}

		private static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}

		private static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> q = new Dictionary<string, string>();
			foreach (string part in query.TrimStart('?').Split('&'))
			{
				if (part.Length == 0) continue;
				int n = part.IndexOf('=');
				string name = Decode(n < 0 ? part : part.Substring(0, n));
				q[name] = n < 0 ? string.Empty : Decode(part.Substring(n + 1));
			}
			return q;
		}

		private static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		private static string Get(Dictionary<string, string> q, string name)
		{
			string v;
			return q.TryGetValue(name, out v) ? v : null;
		}

		private static int Int(Dictionary<string, string> q, string name, int def)
		{
			int v;
			return int.TryParse(Get(q, name), out v) ? v : def;
		}

		//------------------------------------------------------------------
		// Users, login, counters, version, gifts
		//------------------------------------------------------------------
		private User FindUser(string userId)
		{
			return users_.FirstOrDefault(u => u.userId == userId);
		}

		private User GetUser(Dictionary<string, string> q)
		{
			return FindUser(Get(q, "userid") ?? Get(q, "uid")) ?? new User();
		}

		private int Version(Dictionary<string, string> q)
		{
			return LatestVersion > 0 ? LatestVersion : Int(q, "ver", 0);
		}

		private byte[] Login(Dictionary<string, string> q, byte[] signature)
		{
			User u = FindUser(Get(q, "userid") ?? string.Empty);
			if (u == null)
			{
				u = new User { userId = (nextUser_++).ToString(), friendId = (nextFriend_++).ToString() };
				users_.Add(u);
			}
			u.country = Get(q, "c");
			u.pkg = Get(q, "pkg");
			u.root = Get(q, "r") == "1";
			if (!packages_.Contains(u.pkg ?? string.Empty)) packages_.Add(u.pkg ?? string.Empty);
			bool illegal = OfficialPackage != null && OfficialPackage != u.pkg;
			string lines = Version(q) + "\n" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "\n" + u.userId + "\n" + u.friendId + "\n" +
				(packages_.IndexOf(u.pkg ?? string.Empty) + 1) + "\n" + (illegal ? "1" : "0");
			if (Arguments.Length > 0) lines += "\n" + Arguments;
			return Ok(Text(lines));
		}

		private static byte[] AddCounters(Dictionary<string, long> counters, Dictionary<string, string> q)
		{
			foreach (string v in (Get(q, "values") ?? string.Empty).Split(','))
			{
				Match m = Regex.Match(v, @"^(.+?)([+-][0-9]+)$");
				if (!m.Success) continue;
				long c;
				counters.TryGetValue(m.Groups[1].Value, out c);
				counters[m.Groups[1].Value] = c + long.Parse(m.Groups[2].Value.TrimStart('+'));
			}
			return Ok(new byte[0]);
		}

		private byte[] Gift(Dictionary<string, string> q)
		{
			User u = GetUser(q);
			string pw = Get(q, "pw") ?? string.Empty;
			string[] lines;
			if (!gifts_.TryGetValue(pw, out lines) || !u.gifts.Add(pw))
			{
				return Ok(new byte[0]);
			}
			return Ok(Text(string.Join("\n", lines)));
		}

		//------------------------------------------------------------------
		// Game data (gamedata.php)
		//------------------------------------------------------------------
		private List<Row> Table(Dictionary<string, string> q)
		{
			string name = Get(q, "tbname") ?? "t_gamedata";
			List<Row> t;
			if (!tables_.TryGetValue(name, out t)) tables_[name] = t = new List<Row>();
			return t;
		}

		private byte[] GameData(Dictionary<string, string> q, byte[] post)
		{
			List<Row> table = Table(q);
			User u = GetUser(q);
			int userId = int.TryParse(u.userId, out userId) ? userId : 0;
			int friendId = int.TryParse(u.friendId, out friendId) ? friendId : 0;
			string mode = Get(q, "mode") ?? string.Empty;
			if (mode == "search") return OkSplit(Search(table, q));
			if (mode == "rank") return OkSplit(Rank(table, q, friendId));
			if (mode == "num")
			{
				return Ok(Text(table.Count(r => r.userId == userId) + "," + table.Count));
			}

			// set, upd, get: the groups of records sent, in the order of the modes
			List<byte[]> chunks = new List<byte[]>();
			MemoryStream ins = new MemoryStream(post ?? new byte[0]);
			foreach (string m in mode.Split(','))
			{
				int n = ReadInt(ins);
				for (int i = 0; i < n; i++)
				{
					int fid = ReadInt(ins);
					int number = ReadInt(ins);
					int num = ReadInt(ins);
					List<KeyValuePair<string, byte[]>> values = new List<KeyValuePair<string, byte[]>>();
					for (int j = 0; j < num; j++)
					{
						string name = ReadString(ins);
						int len = ReadInt(ins);
						values.Add(new KeyValuePair<string, byte[]>(name, len < 0 ? null : ReadBytes(ins, len)));
					}
					if (fid == 0) fid = friendId;
					Row row = table.FirstOrDefault(r => r.friendId == fid && r.number == number);
					if (m == "set" || m == "upd")
					{
						if (fid != friendId) continue;
						if (row == null)
						{
							row = new Row { userId = userId, friendId = fid, number = number, pid = Int(q, "pid", 0) };
							table.Add(row);
						}
						foreach (KeyValuePair<string, byte[]> v in values.Where(v => v.Value != null)) row.values[v.Key] = v.Value;
					}
					if (row != null)
					{
						chunks.Add(PackRow(row, values.Select(v => v.Key)));
					}
				}
			}
			return OkSplit(chunks);
		}

		private static byte[] PackRow(Row row, IEnumerable<string> names)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(Int32(row.userId));
			ms.Write(Int32(row.friendId));
			ms.Write(Int32(row.number));
			List<string> list = names.ToList();
			ms.Write(Int32(list.Count));
			foreach (string name in list)
			{
				WriteValue(ms, Text(name));
				WriteValue(ms, Column(row, name));
			}
			return ms.ToArray();
		}

		private static void WriteValue(MemoryStream ms, byte[] v)
		{
			ms.Write(Int32(v == null ? -1 : v.Length));
			if (v != null) ms.Write(v);
		}

		// a column of a row: the system columns as 8-byte numbers, then the values kept
		private static byte[] Column(Row row, string name)
		{
			switch (name)
			{
				case "userid": return Int64(row.userId);
				case "friendid": return Int64(row.friendId);
				case "number": return Int64(row.number);
				case "pid": return Int64(row.pid);
				case "ban": return Int64(0);
				case "is_alive": return Int64(1);
				case "reg_friend": return Int64(1);
			}
			byte[] v;
			return row.values.TryGetValue(name, out v) ? v : null;
		}

		// a column compared as a number (8 bytes) or as text
		private static IComparable Key(Row row, string name)
		{
			byte[] v = Column(row, name);
			if (v == null) return null;
			if (v.Length == 8)
			{
				long l = 0;
				foreach (byte b in v) l = (l << 8) | b;
				return l;
			}
			return Encoding.UTF8.GetString(v);
		}

		private static int Compare(IComparable a, string text)
		{
			if (a == null) return text.Length == 0 ? 0 : -1;
			long l;
			if (a is long && long.TryParse(text, out l)) return ((long)a).CompareTo(l);
			return string.CompareOrdinal(a.ToString(), text.Trim('\'').Replace("''", "'"));
		}

		private static List<Row> Where(List<Row> table, string where)
		{
			IEnumerable<Row> rows = table;
			foreach (string w in (where ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				Match m = Regex.Match(w, @"^\s*([A-Za-z0-9_]+)\s*(<=>|<>|!=|>=|<=|=|>|<)\s*(.*)$");
				if (!m.Success) continue;
				string name = m.Groups[1].Value, op = m.Groups[2].Value, text = m.Groups[3].Value.Trim();
				rows = rows.Where(r =>
				{
					int c = Compare(Key(r, name), text);
					switch (op)
					{
						case "<>": case "!=": return c != 0;
						case ">=": return c >= 0;
						case "<=": return c <= 0;
						case ">": return c > 0;
						case "<": return c < 0;
						default: return c == 0;
					}
				});
			}
			return rows.ToList();
		}

		private static List<Row> Order(List<Row> rows, string order)
		{
			IOrderedEnumerable<Row> sorted = null;
			foreach (string o in (order ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = o.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string name = p[0];
				bool desc = p.Length > 1 && p[1].ToUpperInvariant() == "DESC";
				Func<Row, IComparable> key = r => Key(r, name);
				Comparer<IComparable> cmp = Comparer<IComparable>.Create((a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : a.CompareTo(b));
				if (sorted == null) sorted = desc ? rows.OrderByDescending(key, cmp) : rows.OrderBy(key, cmp);
				else sorted = desc ? sorted.ThenByDescending(key, cmp) : sorted.ThenBy(key, cmp);
			}
			return sorted == null ? rows : sorted.ToList();
		}

		private IEnumerable<byte[]> Search(List<Row> table, Dictionary<string, string> q)
		{
			string[] gets = (Get(q, "get") ?? "friendid,number,v0").Split(',');
			List<Row> rows = Order(Where(table, Get(q, "where")), Get(q, "order"));
			string column = Get(q, "value");
			if (column != null)
			{
				// near a value: the rows whose column lies between low and high, nearest first
				string[] cv = column.Split(',');
				long low = long.Parse(Get(q, "low") ?? "0"), high = long.Parse(Get(q, "high") ?? "0");
				long value = cv.Length > 1 ? long.Parse(cv[1]) : low + (high - low) / 2;
				rows = rows.Where(r => Key(r, cv[0]) is long && (high <= low || ((long)Key(r, cv[0]) >= low && (long)Key(r, cv[0]) <= high)))
					.OrderBy(r => Math.Abs((long)Key(r, cv[0]) - value)).ToList();
			}
			string[] count = (Get(q, "count") ?? string.Empty).Split(',');
			int skip = 0, take = int.MaxValue;
			if (count.Length == 2) { int.TryParse(count[0], out skip); int.TryParse(count[1], out take); }
			else if (count[0].Length > 0) int.TryParse(count[0], out take);
			foreach (Row r in rows.Skip(skip).Take(take))
			{
				MemoryStream ms = new MemoryStream();
				ms.Write(Int32(r.friendId));
				ms.Write(Int32(r.number));
				foreach (string g in gets) WriteValue(ms, Column(r, g.Trim()));
				yield return ms.ToArray();
			}
		}

		private IEnumerable<byte[]> Rank(List<Row> table, Dictionary<string, string> q, int self)
		{
			string[] gets = (Get(q, "get") ?? "friendid,number,v0").Split(',');
			string column = Get(q, "column") ?? "v0";
			List<Row> rows = Order(Where(table, Get(q, "where")).Where(r => Key(r, column) != null).ToList(), column + " " + (Get(q, "order") ?? "DESC"));
			int friendId = Int(q, "friendid", self);
			int top = Int(q, "top", 0);
			yield return RankList(rows, rows.Take(top), column, gets);
			if (Get(q, "self") == "1")
			{
				yield return RankList(rows, rows.Where(r => r.friendId == friendId), column, gets);
			}
		}

		// the rank is 1 + the number of rows placed before with another value
		private static byte[] RankList(List<Row> all, IEnumerable<Row> rows, string column, string[] gets)
		{
			List<Row> list = rows.ToList();
			MemoryStream ms = new MemoryStream();
			ms.Write(Int32(list.Count));
			foreach (Row r in list)
			{
				IComparable k = Key(r, column);
				int rank = 1 + all.TakeWhile(o => o != r).Count(o => Key(o, column).CompareTo(k) != 0);
				ms.Write(Int32(r.friendId));
				ms.Write(Int32(r.number));
				ms.Write(Int32(rank));
				foreach (string g in gets) WriteValue(ms, Column(r, g.Trim()));
			}
			return ms.ToArray();
		}

		private static int ReadInt(Stream s)
		{
			byte[] b = ReadBytes(s, 4);
			return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
		}

		private static byte[] ReadBytes(Stream s, int len)
		{
			byte[] b = new byte[len];
			int n = 0;
			while (n < len)
			{
				int r = s.Read(b, n, len - n);
				if (r <= 0) throw new EndOfStreamException();
				n += r;
			}
			return b;
		}

		private static string ReadString(Stream s)
		{
			int len = ReadInt(s);
			return len < 0 ? null : Encoding.UTF8.GetString(ReadBytes(s, len));
		}

		//------------------------------------------------------------------
		// Request batching (batch.php): each request answered in its own chunk
		//------------------------------------------------------------------
		private byte[] Batch(byte[] post)
		{
			MemoryStream ins = new MemoryStream(post ?? new byte[0]);
			int n = ReadInt(ins);
			List<byte[]> chunks = new List<byte[]>();
			for (int i = 0; i < n; i++)
			{
				Uri url = new Uri(ReadString(ins));
				int len = ReadInt(ins);
				byte[] send = len < 0 ? null : ReadBytes(ins, len);
				chunks.Add(Answer(url.AbsolutePath, url.Query, send) ?? new byte[0]);
			}
			return OkSplit(chunks);
		}

		//------------------------------------------------------------------
		// Backup (savedata.php) and moving a save (migration.php)
		//------------------------------------------------------------------
		private byte[] SaveData(Dictionary<string, string> q, byte[] post)
		{
			User u = FindUser(Get(q, "userid"));
			if (u == null) return Error(-3, "unknown user");
			if (Get(q, "mode") == "set")
			{
				if (post == null) return Error(-4, "no data");
				u.backup = post;
				return Ok(new byte[0]);
			}
			return u.backup == null ? Error(-5, "no backup") : Ok(u.backup);
		}

		private byte[] MigrationCgi(Dictionary<string, string> q, byte[] post)
		{
			string pw = Get(q, "pw") ?? string.Empty;
			Migration m;
			migrations_.TryGetValue(pw, out m);
			switch (Get(q, "mode"))
			{
				case "start":
					if (post == null) return Error(-4, "no data");
					pw = (nextMigration_++).ToString() + (Math.Abs(post.Length * 7919 + migrations_.Count * 104729) % 10000).ToString("D4");
					migrations_[pw] = new Migration { data = post, state = 0 };
					return Ok(Text(pw));
				case "read":
					return m == null || m.state != 0 ? Error(-5, "no such code\nask for a new code") : Ok(m.data);
				case "complete":
					if (m == null || m.state != 0) return Ok(Text("0"));
					m.state = 1;
					return Ok(Text("1"));
				case "cancel":
					if (m == null || m.state != 0) return Ok(Text("0"));
					migrations_.Remove(pw);
					return Ok(Text("1"));
				default:
					return Ok(Text(m == null ? "-1" : m.state.ToString()));
			}
		}

		//------------------------------------------------------------------
		// House ads (lineup.php) and language packs (langpack.php)
		//------------------------------------------------------------------
		private byte[] Lineup(Dictionary<string, string> q)
		{
			if (Get(q, "mode") == "img")
			{
				List<byte[]> images = new List<byte[]>();
				foreach (string f in (Get(q, "files") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					byte[] img;
					images.Add(lineupImages_.TryGetValue(f, out img) ? img : new byte[0]);
				}
				return OkSplit(images);
			}
			return OkSplit(lineup_);
		}

		//------------------------------------------------------------------
		// Friends
		//------------------------------------------------------------------
		private User FindFriend(string friendId)
		{
			return users_.FirstOrDefault(u => u.friendId == friendId && !string.IsNullOrEmpty(u.name));
		}

		private static bool Pair(Tuple<string, string, bool> f, string a, string b)
		{
			return (f.Item1 == a && f.Item2 == b) || (f.Item1 == b && f.Item2 == a);
		}

		// friendid|name|state|minute|updated (state 1: applied to me, 2: waiting for the other, 3: friend)
		private static string FriendLine(User u, int state)
		{
			return u == null ? string.Empty : u.friendId + "|" + WebUtility.UrlEncode(u.name) + "|" + state + "|" + u.minute + "|0";
		}

		private byte[] RegistFriend(Dictionary<string, string> q)
		{
			User u = GetUser(q);
			if (Get(q, "name") != null) u.name = Get(q, "name");
			u.minute = Int(q, "m", u.minute);
			return Ok(new byte[0]);
		}

		private byte[] FriendGet(Dictionary<string, string> q)
		{
			string me = GetUser(q).friendId;
			IEnumerable<string> lines = friends_.Where(f => f.Item1 == me || f.Item2 == me).Select(f =>
				FriendLine(FindFriend(f.Item1 == me ? f.Item2 : f.Item1), f.Item3 ? 3 : f.Item2 == me ? 1 : 2));
			return Ok(Text(string.Join(",", lines)));
		}

		private int FriendCount(string friendId)
		{
			return friends_.Count(f => f.Item3 && (f.Item1 == friendId || f.Item2 == friendId));
		}

		private byte[] FriendApply(Dictionary<string, string> q)
		{
			User u = GetUser(q);
			string to = Get(q, "friendid");
			if (FindFriend(to) == null || to == u.friendId) return Error(1, "no such friend id");
			if (FriendCount(u.friendId) >= Int(q, "max", 5)) return Error(2, "too many friends");
			if (!friends_.Any(f => Pair(f, u.friendId, to))) friends_.Add(Tuple.Create(u.friendId, to, false));
			return Ok(new byte[0]);
		}

		private byte[] FriendApprove(Dictionary<string, string> q)
		{
			User u = GetUser(q);
			int i = friends_.FindIndex(f => f.Item1 == Get(q, "friendid") && f.Item2 == u.friendId);
			if (i < 0) return Error(1, "no such request");
			if (FriendCount(u.friendId) >= Int(q, "max", 5)) return Error(2, "too many friends");
			friends_[i] = Tuple.Create(friends_[i].Item1, friends_[i].Item2, true);
			return Ok(new byte[0]);
		}

		private byte[] FriendRandom(Dictionary<string, string> q)
		{
			string me = GetUser(q).friendId;
			User u = users_.FirstOrDefault(x => x.friendId != me && !string.IsNullOrEmpty(x.name) && !friends_.Any(f => Pair(f, me, x.friendId)));
			return Ok(Text(FriendLine(u, 0)));
		}

		private byte[] LangPack(Dictionary<string, string> q, byte[] post)
		{
			string file = Get(q, "file") ?? string.Empty;
			string[] pack;
			langPacks_.TryGetValue(file, out pack);
			switch (Get(q, "mode"))
			{
				case "check":
					// 1: not held with this version and hash yet (the app sends it)
					return Ok(Text(pack != null && pack[0] == Get(q, "ver") && pack[1] == Get(q, "hash") ? "0" : "1"));
				case "set":
					langPacks_[file] = new string[] { Get(q, "ver"), Get(q, "hash"), post == null ? string.Empty : Encoding.UTF8.GetString(post) };
					return Ok(new byte[0]);
				case "lib":
					return OkSplit(langPacks_.Select(p => Text(p.Key + "\n" + p.Value[2])));
			}
			return pack == null ? null : Text(pack[2]);
		}

		//------------------------------------------------------------------
		// Score ranking (regist_score.php, ranking.php): today, last week, last month, all time
		//------------------------------------------------------------------
		private static readonly TimeSpan[] PERIODS = { TimeSpan.FromDays(1), TimeSpan.FromDays(7), TimeSpan.FromDays(30), TimeSpan.MaxValue };

		private List<Score> Best(string mode, int period)
		{
			List<Score> list;
			if (!scores_.TryGetValue(mode, out list)) return new List<Score>();
			DateTime now = DateTime.UtcNow;
			return list.Where(s => PERIODS[period] == TimeSpan.MaxValue || now - s.time <= PERIODS[period])
				.GroupBy(s => s.uid).Select(g => g.OrderByDescending(s => s.score).First())
				.OrderByDescending(s => s.score).ThenBy(s => s.time).ToList();
		}

		private byte[] RegistScore(Dictionary<string, string> q)
		{
			string uid = Get(q, "uid") ?? Get(q, "userid") ?? string.Empty;
			string mode = Get(q, "m") ?? "0";
			long score;
			if (uid.Length == 0 || !long.TryParse(Get(q, "s"), out score)) return Error(-4, "no score");
			List<Score> list;
			if (!scores_.TryGetValue(mode, out list)) scores_[mode] = list = new List<Score>();
			list.Add(new Score { uid = uid, score = score, time = DateTime.UtcNow });
			List<string> ranks = new List<string>();
			for (int p = 0; p < PERIODS.Length; p++)
			{
				List<Score> best = Best(mode, p);
				ranks.Add((best.FindIndex(s => s.uid == uid) + 1) + "|" + best.Count);
			}
			return Ok(Text(string.Join(",", ranks) + "\n" + Best(mode, PERIODS.Length - 1).First(s => s.uid == uid).score));
		}

		private byte[] Ranking(Dictionary<string, string> q)
		{
			string uid = Get(q, "uid") ?? Get(q, "userid") ?? string.Empty;
			List<Score> best = Best(Get(q, "m") ?? "0", Math.Clamp(Int(q, "r", 0), 0, PERIODS.Length - 1));
			int page = Int(q, "p", 0);
			if (page < 0) page = Math.Max(0, best.FindIndex(s => s.uid == uid)) / PAGE_SIZE;
			int next = (page + 1) * PAGE_SIZE < best.Count ? page + 1 : -1;
			IEnumerable<string> rows = best.Skip(page * PAGE_SIZE).Take(PAGE_SIZE).Select((s, i) =>
				(page * PAGE_SIZE + i + 1) + "|" + s.score + "|" + Base64.Encode(Text(FindUser(s.uid)?.name ?? s.uid)));
			return Ok(Text(page + "," + next + "\n" + string.Join(",", rows)));
		}
	}
}
