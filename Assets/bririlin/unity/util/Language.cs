using System;
using System.Collections.Generic;
using System.Text;
using bririlin.common.cfg;
using bririlin.unity.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// 言語(ローカライズ).
	/// ソースの文字列(日本語)を、選ばれた言語パックの訳に置き換えます。
	/// 言語パックは1行1件の CSV で、先頭の「#名前=値」行にパックの情報を持ちます。
	///   #title=English
	///   #author=...
	///   #code=en
	///   #version=100
	///   "元の文字列","訳"
	/// 改行は \n、\ は \\ と書きます。
	/// 同梱のパックは lang/言語コード.csv、言語設定は language.txt(LanguageConfig の形式)、
	/// 取り込んだパックはアプリ領域の _custom_lang_pack.csv に置きます。
	/// </summary>
	public class Language
	{
		/// <summary>
		/// 言語パックの情報
		/// </summary>
		public class LanguagePackInfo
		{
			public string Title;
			public string Author;
			public string Code;
			public int Version;
		}

		private const string CONFIG_FILE = "language.txt";
		private const string PACK_FOLDER = "lang/";
		private const string CUSTOM_FILE = "_custom_lang_pack.csv";
		private const string SETTING_FILE = "_lang_pack.txt";

		private static readonly object lock_ = new object();
		private static LanguageConfig config_;
		private static string code_;
		private static string packFile_;
		private static string customLocation_;
		private static Dictionary<string, string> table_ = new Dictionary<string, string>();
		private static List<string> recorded_ = new List<string>();
		private static HashSet<string> recordedSet_ = new HashSet<string>();

		private Language() { }

		//---------------------------------------------------------------------
		// 現在の言語
		//---------------------------------------------------------------------
		public static bool Japanese()
		{
			return GetLanguageCode().StartsWith("ja");
		}

		/// <summary>
		/// 日本語以外(コード中の英語の文言を使う)
		/// </summary>
		public static bool English()
		{
			return !Japanese();
		}

		/// <summary>
		/// 言語番号 0:日本語, 1:それ以外
		/// </summary>
		public static int Get()
		{
			return Japanese() ? 0 : 1;
		}

		public static string GetLanguageCode()
		{
			Setup();
			return code_;
		}

		//---------------------------------------------------------------------
		// 翻訳
		//---------------------------------------------------------------------
		public static string LT(string text)
		{
			return TranslateText(text, true);
		}

		/// <summary>
		/// 翻訳して &lt;0&gt;... を置き換えます(引数はtab区切り)
		/// </summary>
		public static string LT(string text, string args)
		{
			if (args.Length == 0) {
				args = "\t";
			}
			return StringUtil.Replace(LT(text), args);
		}

		public static string TranslateText(string text)
		{
			return TranslateText(text, true);
		}

		/// <summary>
		/// 翻訳します。訳が無ければそのまま返します
		/// </summary>
		/// <param name="record">true: 言語パックのひな形に載せる文字列として覚えます</param>
		public static string TranslateText(string text, bool record)
		{
			if (text == null || text.Length == 0) {
				return text;
			}
			Setup();
			lock (lock_) {
				if (record && recordedSet_.Add(text)) {
					recorded_.Add(text);
				}
				string t;
				if (table_.TryGetValue(text, out t) && t.Length > 0) {
					return t;
				}
			}
			return text;
		}

		/// <summary>
		/// ソフトキーのラベルにします(1行)
		/// </summary>
		public static string TranslateSoftLabel(string label)
		{
			if (label == null) {
				return null;
			}
			return label.Replace("<br>", "").Replace("\n", "");
		}

		//---------------------------------------------------------------------
		// 言語パック
		//---------------------------------------------------------------------
		/// <summary>
		/// 言語の切り替えができるか
		/// </summary>
		public static bool IsLanguageSwitch()
		{
			LanguageConfig.Settings s = GetSettings();
			return s.Check(LanguageConfig.Flag.Switch) && !s.Check(LanguageConfig.Flag.Disable);
		}

		/// <summary>
		/// 言語パックの作成ができるか
		/// </summary>
		public static bool IsLanguageCreate()
		{
			LanguageConfig.Settings s = GetSettings();
			return s.Check(LanguageConfig.Flag.Create) && !s.Check(LanguageConfig.Flag.Disable);
		}

		/// <summary>
		/// 同梱の言語 { 表示名, 言語コード } の一覧
		/// </summary>
		public static List<string[]> GetSystemLanguagePackFiles()
		{
			Setup();
			List<string[]> list = new List<string[]>();
			lock (lock_) {
				List<LanguageConfig.Settings> settings = new List<LanguageConfig.Settings>(config_.settings_);
				settings.Sort((a, b) => b.priority_ - a.priority_);
				foreach (LanguageConfig.Settings s in settings) {
					if (!s.Check(LanguageConfig.Flag.Disable) || s.flag_ == LanguageConfig.Flag.Empty) {
						list.Add(new string[] { GetDisplayName(s.code_), s.code_ });
					}
				}
				if (list.Count == 0) {
					string code = GetBaseCode();
					list.Add(new string[] { GetDisplayName(code), code });
				}
			}
			return list;
		}

		/// <summary>
		/// 取り込んだ言語パックの取得元。無ければ null
		/// </summary>
		public static string GetCustomLanguagePackLocation()
		{
			Setup();
			return customLocation_;
		}

		/// <summary>
		/// 選択中の言語パック(同梱なら言語コード、取り込んだものなら取得元)
		/// </summary>
		public static string GetLanguagePackFile()
		{
			Setup();
			return packFile_;
		}

		/// <summary>
		/// 言語パックの情報を読み取ります
		/// </summary>
		public static LanguagePackInfo GetLanguagePackInfo(byte[] data)
		{
			LanguagePackInfo info = new LanguagePackInfo();
			ParsePack(data, info);
			return info;
		}

		/// <summary>
		/// 言語パックを切り替えます
		/// </summary>
		/// <param name="file">同梱の言語コード、または取り込むパックの取得元</param>
		/// <param name="data">取り込むパックの中身(同梱・取り込み済みなら null)</param>
		/// <param name="save">true: 選択を保存します</param>
		/// <returns>切り替わったか</returns>
		public static bool SetLanguagePack(string file, byte[] data, bool save)
		{
			Setup();
			lock (lock_) {
				bool changed = data != null || file != packFile_;
				if (data != null) {
					if (ParsePack(data, new LanguagePackInfo()).Count == 0) {
						return false;
					}
					Storage.Write(StorageType.INTERNAL_STORAGE, true, CUSTOM_FILE, data);
					customLocation_ = file;
				}
				if (!LoadPack(file)) {
					return false;
				}
				if (save) {
					Storage.Write(StorageType.INTERNAL_STORAGE, true, SETTING_FILE,
						Encoding.UTF8.GetBytes(packFile_ + "\n" + (customLocation_ ?? "")));
				}
				return changed;
			}
		}

		/// <summary>
		/// 言語パックのひな形を作ります
		/// </summary>
		/// <param name="japanese">true: 訳の欄に日本語、false: 今の訳(無ければ元の文字列)を入れます</param>
		/// <param name="version">パックのバージョン</param>
		/// <param name="file">ひな形のファイル名</param>
		/// <param name="orgData">ひな形</param>
		/// <param name="copyData">取り込んだパックを使用中なら、その訳を入れた写し。それ以外は null</param>
		/// <param name="withCopy">true: 写しも作ります</param>
		public static void MakeLangPackTemplate(bool japanese, int version, out string file, out string orgData, out string copyData, bool withCopy)
		{
			Setup();
			lock (lock_) {
				string lang = japanese ? "ja" : "en";
				file = "langpack_" + Config.PID + "_" + lang + "_" + version + ".csv";
				StringBuilder org = new StringBuilder();
				org.Append("#title=\n#author=\n#code=\n#version=" + version + "\n");
				foreach (string text in recorded_) {
					string t;
					string value = japanese || !table_.TryGetValue(text, out t) ? text : t;
					org.Append(Quote(text)).Append(',').Append(Quote(value)).Append('\n');
				}
				orgData = org.ToString();
				copyData = null;
				if (withCopy && customLocation_ != null && packFile_ == customLocation_) {
					byte[] data = Storage.Read(StorageType.INTERNAL_STORAGE, true, CUSTOM_FILE);
					if (data != null) {
						copyData = Encoding.UTF8.GetString(data);
					}
				}
			}
		}

		//---------------------------------------------------------------------
		// 内部処理
		//---------------------------------------------------------------------
		private static void Setup()
		{
			lock (lock_) {
				if (code_ != null) {
					return;
				}
				code_ = GetBaseCode();
				packFile_ = code_;
				config_ = new LanguageConfig();
				byte[] cfg = Storage.Read(StorageType.RESOURCE, false, CONFIG_FILE);
				if (cfg != null) {
					config_.Load(cfg);
					config_.enable_ = true;
				}
				string file = code_;
				try {
					byte[] setting = Storage.Read(StorageType.INTERNAL_STORAGE, true, SETTING_FILE);
					if (setting != null) {
						string[] s = Encoding.UTF8.GetString(setting).Split('\n');
						file = s[0];
						customLocation_ = (1 < s.Length && s[1].Length > 0) ? s[1] : null;
					}
				}
				catch (Exception) {
				}
				if (!LoadPack(file)) {
					LoadPack(code_);
				}
			}
		}

		/// <summary>
		/// 言語コード(同梱)または取り込み元のパックを読み込みます
		/// </summary>
		private static bool LoadPack(string file)
		{
			byte[] data;
			if (file != null && file == customLocation_) {
				data = Storage.Read(StorageType.INTERNAL_STORAGE, true, CUSTOM_FILE);
				if (data == null) {
					return false;
				}
			}
			else {
				data = Storage.Read(StorageType.RESOURCE, false, PACK_FOLDER + file + ".csv");
			}
			LanguagePackInfo info = new LanguagePackInfo();
			Dictionary<string, string> table = data == null ? new Dictionary<string, string>() : ParsePack(data, info);
			table_ = table;
			packFile_ = file;
			code_ = (info.Code != null && info.Code.Length > 0) ? info.Code.ToLower().Trim() : (file == customLocation_ ? code_ : file);
			return true;
		}

		private static string GetBaseCode()
		{
			if (Config.LANGUAGE == 0) {
				return "ja";
			}
			if (Config.LANGUAGE == 1) {
				return "en";
			}
			string code = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return (code == null || code.Length != 2 || code == "iv") ? "en" : code;
		}

		private static LanguageConfig.Settings GetSettings()
		{
			string code = GetLanguageCode();
			lock (lock_) {
				return config_.GetLanguageSettings(code);
			}
		}

		private static string GetDisplayName(string code)
		{
			try {
				return System.Globalization.CultureInfo.GetCultureInfo(code).NativeName;
			}
			catch (Exception) {
				return code;
			}
		}

		/// <summary>
		/// 言語パックを読み取ります
		/// </summary>
		private static Dictionary<string, string> ParsePack(byte[] data, LanguagePackInfo info)
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			foreach (string raw in StringUtil.GetString(data).Split('\n')) {
				string line = raw.TrimEnd('\r');
				if (line.StartsWith("#")) {
					int n = line.IndexOf('=');
					if (n == -1) {
						continue;
					}
					string key = line.Substring(1, n - 1).Trim().ToLower();
					string value = line.Substring(n + 1).Trim();
					if (key == "title") info.Title = value;
					if (key == "author") info.Author = value;
					if (key == "code") info.Code = value;
					if (key == "version") int.TryParse(value, out info.Version);
					continue;
				}
				List<string> f = SplitCsv(line);
				if (f.Count >= 2 && f[0].Length > 0) {
					table[f[0]] = f[1];
				}
			}
			return table;
		}

		private static List<string> SplitCsv(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++) {
				char c = line[i];
				if (quoted) {
					if (c == '"') {
						if (i + 1 < line.Length && line[i + 1] == '"') {
							sb.Append('"');
							i++;
						}
						else {
							quoted = false;
						}
					}
					else {
						sb.Append(c);
					}
				}
				else if (c == '"') {
					quoted = true;
				}
				else if (c == ',') {
					fields.Add(Unescape(sb.ToString()));
					sb.Length = 0;
				}
				else {
					sb.Append(c);
				}
			}
			fields.Add(Unescape(sb.ToString()));
			return fields;
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					i++;
					sb.Append(s[i] == 'n' ? '\n' : s[i]);
				}
				else {
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		private static string Quote(string s)
		{
			return "\"" + s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\"\"") + "\"";
		}
	}
}
