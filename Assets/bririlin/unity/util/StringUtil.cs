/*
 * Static string helpers: substituting numbered placeholders, splitting with optional trimming and
 * backslash escapes, joining that flattens arrays, padding by encoded byte width, loading
 * newline-separated lists from a stream or jar entry, converting ASCII to fullwidth, and guessing
 * a byte array's character encoding. Replace with tab-separated args, SplitIntegers and both
 * stream-based LoadStringArray overloads go through the five-argument Split. GetString depends on
 * GetCode, whose final choice can hinge on Config.APPLI_TYPE.
 */
using bririlin.common.cfg;
using java.lang;
using System;
using System.Text;

namespace bririlin.unity.util {
	public class StringUtil {
		/// <summary>
		/// The private constructor keeps the class from being instantiated, so every member is used
		/// statically.
		/// </summary>
		private StringUtil() { }

		/// <summary>
		/// 置換を行います。diffrent from Actionscript
		/// </summary>
		/// <param name='value'>文字列</param>
		/// <param name='args'>置換データです。空文字はtabで表現してください</param>
		/// <return>置換された文字列です</return>

		public static string Replace(string value, string args) {
			// Trim is off, so spaces inside each tab-separated piece are kept; an empty args
			// string yields no pieces and nothing is replaced.
			string[] a = Split(args, "\t", false, false, false);
			for (int i = 0; i < a.Length; i++) {
				// Piece i replaces "<i>", so args "x\ty" fills "<0>" from "x" and "<1>" from "y",
				// each first passed through Language.TranslateText.
				value = Replace(value, "<" + i + ">", Language.TranslateText(a[i], false));
			}
			return value;
		}

		public static string Replace(string value, string oldStr, string newStr) {
			int start = 0;
			// An empty oldStr skips the loop and returns value unchanged.
			while (oldStr.Length > 0) {
				int n = value.IndexOf(oldStr, start);
				if (n == -1) {
					break;
				}
				value = value.SubstringJ(0, n) + newStr + value.SubstringJ(n + oldStr.Length);
				// The search resumes after the inserted text, so replacement text is never
				// rescanned; replacing "a" with "aa" in "aa" gives "aaaa" rather than looping.
				start = n + newStr.Length;
			}
			return value;
		}

		/// <summary>
		/// 文字列を分割します
		/// 末端の空白要素はスキップされます
		/// </summary>
		/// <param name="value">分割する文字列</param>
		/// <param name="sep">分割に利用する区切り文字列</param>
		/// <returns>分割した文字列</returns>
		public static string[] Split(string value, string sep) {
			return Split(value, sep, true, false, false);
		}

		/// <summary>
		/// 文字列を区切り文字で分割を行います。
		/// </summary>
		/// <param name='value'>分割対象の文字列</param>
		/// <param name='sep'>分割文字</param>
		/// <param name="zeroSkip">trueの時長さ0の場合スキップする</param>
		public static string[] Split(string value, string sep, bool zeroSkip) {
			return Split(value, sep, true, zeroSkip, false);
		}

		/// <summary>
		/// 文字列を分割します
		/// 分割後はtrim処理され、escapeによる\処理もされます
		/// </summary>
		public static string[] Split(string text, string sep, bool trim, bool excludeZeroLength, bool escape) {
			if (text == null || text.Length == 0) {
				return new string[0];
			}

			FastVector v = new FastVector();
			int i = 0;
			string token = "";
			while (true) {
				// Each loop pass builds one token, ending at the next separator or at the end of
				// the text.
				int n = text.IndexOf(sep, i);
				if (n == -1) {
					token += text.Substring(i);
				} else {
					if (escape) {
						bool escaped = true;
						// This counts the run of backslashes directly before the separator; each
						// backslash flips the flag, so an odd count leaves it false.
						for (int j = n - 1; j >= i; j--) {
							if (text.CharAt(j) != '\\') {
								break;
							}
							escaped = !escaped;
						}
						if (!escaped) {
							// With an odd count, one backslash is dropped and the separator is
							// kept as text, so with sep "," the input a\,b becomes the single
							// token "a,b", while a\\,b still splits.
							token += text.SubstringJ(i, n - 1) + sep;
							i = n + sep.Length;
							continue;
						}
					}
					token += text.SubstringJ(i, n);
					i = n + sep.Length;
				}

				if (escape) {
					// Escape runs after escaped separators are handled, so remaining backslash
					// pairs collapse to one and \t and \n become control characters.
					token = Escape(token);
				}
				if (trim) {
					int start;
					for (start = 0; start < token.Length; start++) {
						// Any character at or below ' ' counts as blank, so tabs, newlines and
						// other control characters are trimmed along with spaces.
						if (token[start] > ' ') {
							break;
						}
					}
					int end;
					for (end = token.Length - 1; end >= 0; end--) {
						if (token[end] > ' ') {
							break;
						}
					}
					// An all-blank token leaves end below start, giving an empty token.
					if ((end - start) < 0) {
						token = "";
					} else {
						token = token.Substring(start, (end - start) + 1);
					}
				}
				// When excludeZeroLength is false, empty tokens are kept, so "a,,b" with sep ","
				// yields three entries and a trailing separator yields a final empty entry.
				if (!excludeZeroLength || token.Length > 0) {
					v.AddElement(token);
				}
				token = "";

				if (n == -1) {
					break;
				}
			}
			string[] array = new string[v.Size()];
			for (int i1 = 0; i1 < array.Length; i1++) {
				array[i1] = (string)v.ElementAt(i1);
			}
			return array;
		}

		/// <summary>
		/// 指定した文字列を連結して返却します。
		/// </summary>
		/// <returns>連結された文字列</returns>
		/// <param name="sep">連結に用いる文字列</param>
		/// <param name="args">引数</param>
		public static string Join(string sep, params object[] args) {
			StringBuilder sb = new StringBuilder();
			Join(sb, sep, args);
			return sb.ToString();
		}

		private static void Join(StringBuilder sb, string sep, params object[] args) {
			for (int i = 0; i < args.Length; i++) {
				// Array arguments are flattened recursively, element by element, in place of the
				// array itself.
				if (args[i] != null && args[i].GetType().IsArray) {
					Array ary = (Array)args[i];
					for (int j = 0; j < ary.Length; j++) {
						Join(sb, sep, ary.GetValue(j));
					}
				} else {
					// A separator is added only once the builder holds text, so leading nulls or
					// empty strings add nothing, while a later null still adds a separator;
					// Join(",", "a", new[]{1,2}, null) gives "a,1,2,".
					if (sb.Length > 0) {
						sb.Append(sep);
					}
					if (args[i] != null) {
						sb.Append(args[i]);
					}
				}
			}
		}

		/// <summary>
		/// エスケープ文字列の処理を行います
		/// </summary>
		/// <param name="text">エスケープ文字列</param>
		/// <returns>エスケープされた文字列</returns>
		public static string Escape(string text) {
			StringBuilder text2 = new StringBuilder();
			for (int i = 0; i < text.Length; ) {
				int n = text.IndexOf('\\', i);
				if (n == -1) {
					text2.Append(text.Substring(i));
					break;
				}
				text2.Append(text.SubstringJ(i, n));
				// Only \\, \t and \n are translated; any other escaped character is dropped
				// together with its backslash, and a trailing lone backslash is dropped too.
				if (n + 1 < text.Length) {
					char ch = text.CharAt(n + 1);
					if (ch == '\\') {
						text2.Append('\\');
					} else if (ch == 't') {
						text2.Append('\t');
					} else if (ch == 'n') {
						text2.Append('\n');
					}
				}
				// Skipping two characters moves past both the backslash and the character it
				// escapes.
				i = n + 2;
			}
			return text2.ToString();
		}

		public static string FormatString(string value, int len) {
			return FormatString(value, len, ' ', false);
		}

		public static string FormatString(string value, int len, char padding) {
			return FormatString(value, len, padding, false);
		}

		public static string FormatString(string value, int len, char padding, bool left) {
			string added = "";
			// Padding is counted in encoded bytes, not characters, so a multi-byte padding
			// character fills several bytes per step.
			int check = JString.ValueOf(padding).GetBytes().Length;
			int rest = len - value.GetBytes().Length;
			int filled = 0;
			// The loop can overshoot len by part of a multi-byte padding character; a value
			// already at or beyond len gets no padding and is never truncated.
			while (filled < rest) {
				added += padding;
				filled += check;
			}
			// With left true the value stays on the left and padding goes after it;
			// FormatString("ab", 5) gives "   ab".
			if (left) {
				return value + added;
			} else {
				return added + value;
			}
		}

		/// <summary>
		/// jarを読み込んで文字リストを組みます
		/// </summary>
		/// <param name="jar">jarファイル</param>
		/// <param name="fileName">文字リストファイル名</param>
		/// <returns>文字リスト</returns>
		public static string[] LoadStringArray(JarInflater jar, string fileName) {
			return LoadStringArray(jar, fileName, false);
		}

		/// <summary>
		/// jarを読み込んで文字リストを組みます
		/// </summary>
		/// <param name="jar">jarファイル</param>
		/// <param name="fileName">文字リストファイル名</param>
		/// <param name="zeroSkip">true: 文字列が空の場合は無視する</param>
		/// <returns>文字リスト</returns>
		public static string[] LoadStringArray(JarInflater jar, string fileName, bool zeroSkip) {
			java.io.InputStream stream = null;
			try {
				stream = jar.GetInputStream(fileName);
				// A missing jar entry returns null rather than an empty array.
				if(stream == null) {
					return null;
				}
				return LoadStringArray(stream, zeroSkip);
			} finally {
				if (stream != null) {
					stream.Close();
				}
				stream = null;
			}
		}

		/// <summary>
		///  ストリームを読み込んで、改行で配列にして返却します
		/// </summary>
		/// <param name="stream">ストリーム</param>
		public static string[] LoadStringArray(java.io.InputStream stream) {
			return LoadStringArray(stream, false);
		}

		/// <summary>
		/// ストリームを読み込んで、改行で配列にして返却します
		/// </summary>
		/// <param name="stream">ストリーム</param>
		/// <param name="zeroSkip">true: 文字列が空の場合は無視する</param>
		public static string[] LoadStringArray(java.io.InputStream stream, bool zeroSkip) {
			// Trim is off, so whitespace around each line, such as a carriage return before each
			// newline, stays in the entries.
			return StringUtil.Split(JString.New(StreamUtil.Read(stream)), "\n", false, zeroSkip, false);
		}

		/// <summary>
		/// ASCIIの表示可能文字を全角文字に変更します
		/// </summary>
		public static string ToWideString(string text) {
			string buf = "";
			for (int i = 0; i < text.Length; i++) {
				char c = text.CharAt(i);
				// 全角
				if ('!' <= c && c <= '~') {
					// Adding 0xFEE0 moves printable ASCII into the fullwidth block; 'A' (0x41)
					// becomes 0xFF21.
					c = (char)(0xff41 + (c - 0x61));
				}
				buf += c;
			}
			return buf;
		}

		/// <summary>
		/// 数値の配列文字列を読み込んで、数値配列に変換する
		/// </summary>
		/// <returns>The split integers.</returns>
		/// <param name="src">Source.</param>
		/// <param name="sep">Sep.</param>
		public static int[] SplitIntegers(string src, string sep) {
			// Blank entries are trimmed away and skipped, so "1, ,2" with sep "," gives {1, 2}.
			string[] x = StringUtil.Split(src, sep, true, true, false);
			int[] ints = new int[x.Length];
			for (int i = 0; i < ints.Length; i++) {
				ints[i] = JInteger.ParseInt(x[i]);
			}
			return ints;
		}

		/// <summary>
		/// byte配列から文字列に変換を行います。 文字コードは文字数によって自動判定されます。
		/// その際文字コードのByteからの判定はUTF-8を優先します
		/// </summary>
		/// <param name="bytes">byte配列</param>
		/// <returns>文字列</returns>
		public static string GetString(byte[] bytes) {
			string code = GetCode(bytes);
			if (code != null) {
				try {
					// If GetCode returns null or decoding with its result throws, the
					// single-argument JString.New is used instead.
					return JString.New(bytes, code);
				} catch (Exception) {
				}
			}
			return JString.New(bytes);
		}

		/// <summary>
		/// byte配列から文字コードを判定以下の文字コードを判定します
		/// UTF-8,Shift_JIS
		/// この中で一番多い文字コードを判定しその結果の文字コードを返却します
		/// </summary>
		/// <param name="bytes">byte配列</param>
		/// <returns>文字コード</returns>
		public static string GetCode(byte[] bytes) {
			string[] codes = new string[]{"UTF-8", "Shift_JIS"};
			if(bytes.Length == 0) {
				return codes[0];
			}

			// UTF-8,Shift_JISをなぞる
			for(int i = 0; i < codes.Length; i++) {
				string _src = JString.New(bytes, codes[i]);
				if(_src.Length == 0) {
					continue;
				}
				bool flag = false;
				for(int j = 0; j < _src.Length; j++) {
					// 不正文字の判別
					if(_src.CharAt(j) == 0xfffd) {
						flag = true;
						break;
					}
				}
				// 正常文字発見
				if(!flag) {
					return codes[i];
				}
			}

			int len = bytes.Length;
			int n;
			int m;
			int x;
			int check;
			bool flg_binary = false;

			// The first 0x00 followed by a byte at or below 0x7F returns "UTF-16" immediately;
			// otherwise any listed control byte makes the input count as binary and returns null.
			for(int i = 0; i < len; i++) {
				n = bytes[i] & 0xff;
				if(n <= 6 ||
					n == 0x7f ||
					n == 0xff) {
					flg_binary = true;
					if(n == 0x00 && i < len - 1 &&
						(bytes[i+1] & 0xff) <= 0x7f) {
						return "UTF-16";
					}
				}
			}
			if(flg_binary) {
				return null;
			}

			bool flg_ascii = true;
			for(int i = 0; i < len; i++) {
				n = bytes[i] & 0xff;
				if(n == 0x1b ||
					0x80 <= n) {
					flg_ascii = false;
					break;
				}
			}

			if(flg_ascii) {
				return "ASCII";
			}

			// A specific ESC-led byte sequence anywhere marks the input as "JIS".
			for(int i = 0; i < len-2; i++) {
				n = bytes[i]&0xff;
				m = bytes[i+1]&0xff;
				x = bytes[i+2]&0xff;
				if(n == 0x1b) {
					if(m == 0x24 && x == 0x40) {
						return "JIS";
					} else if(m == 0x24 && x == 0x42) {
						return "JIS";
					} else if(m == 0x28) {
						if(x == 0x42 || x == 0x4a) {
							return "JIS";
						}
					}
					if(m == 0x28 && x == 0x49) {
						return "JIS";
					}
					if(i < len-3) {
						check = bytes[i+3]&0xff;
						if(m == 0x24 && x == 0x28 && check == 0x44) {
							return "JIS";
						}
						if(i < len-5 &&
							m == 0x26 && x == 0x40 &&
							check == 0x1b && (bytes[i+4]&0xff) == 0x24 &&
							(bytes[i+5]&0xff) == 0x42) {
							return "JIS";
						}
					}
				}
			}

			int sjis         = 0;
			int euc          = 0;
			int utf8         = 0;

			for(int i = 0; i < len-1; i++) {
				n = bytes[i]&0xff;
				m = bytes[i+1]&0xff;
				if(((0x81 <= n && n <= 0x9f) || (0xe0 <= n && n <= 0xfc)) &&
					((0x40 <= m && m <= 0x7e) || (0x80 <= m && m <= 0xfc))) {
					sjis += 2;
					i++;
				}
			}
			for(int i = 0; i < len-1; i++) {
				n = bytes[i]&0xff;
				m = bytes[i+1]&0xff;
				if(((0xa1 <= n && n <= 0xfe) && (0xa1 <= m && m <= 0xfe)) ||
					(n == 0x8e && (0xa1 <= m && m <= 0xdf))) {
					euc += 2;
					i++;
				} else if(i < len-2) {
					check = bytes[i+2]&0xff;
					if(n == 0x8f && (0xa1 <= m && m <= 0xfe) &&
						(0xa1 <= check && check <= 0xfe)) {
						euc += 3;
						i += 2;
					}
				}
			}
			for(int i = 0; i < len-1; i++) {
				n = bytes[i]&0xff;
				m = bytes[i+1]&0xff;
				if((0xc0 <= n && n <= 0xdf) &&
					(0x80 <= m && m <= 0xbf)) {
					utf8 += 2;
					i++;
				} else if(i < len-2) {
					check = bytes[i+2]&0xff;
					if((0xe0 <= n && n <= 0xef) &&
						(0x80 <= m && m <= 0xbf) &&
						(0x80 <= check && check <= 0xbf)) {
						utf8 += 3;
						i += 2;
					}
				}
			}
			// Scores are scaled by ten so that the later +1 only breaks ties: APPLI_TYPE 2 or 3
			// favors UTF-8, any other value favors Shift_JIS. For example, utf8 = 6 and sjis = 4
			// give 60 and 40, so UTF-8 stays first.
			int[] codes_count = new int[]{utf8*10, sjis *10};
			string[] codes2 = new string[]{"UTF-8", "Shift_JIS"};
			if(Config.APPLI_TYPE == 2) {
				codes_count[0] += 1;
			} else if(Config.APPLI_TYPE == 3) {
				codes_count[0] += 1;
			} else {
				codes_count[1]++;
			}
			// This bubble sort orders the scores from highest to lowest and swaps names alongside
			// them, keeping each name paired with its score.
			for(int i = 0; i < codes_count.Length-1; i++) {
				for(int j = codes_count.Length-1; j > i; j--) {
					if(codes_count[j-1] < codes_count[j]) {
						int tmp = codes_count[j];
						codes_count[j] = codes_count[j-1];
						codes_count[j-1] = tmp;
						string tmp2 = codes2[j];
						codes2[j] = codes2[j-1];
						codes2[j-1] = tmp2;
					}
				}
			}

			// Candidates are decoded in score order, and the first without U+FFFD is returned;
			// null means both failed.
			for(int i = 0; i < codes2.Length; i++) {
				bool flg_err = false;
				string _src = JString.New(bytes, codes2[i]);
				for(int j = 0; j < _src.Length; j++) {
					// 不正文字の判別
					if(_src.CharAt(j) == 0xfffd) {
						flg_err = true;
						break;
					}
				}
				// 正常文字発見
				if(!flg_err) {
					return codes2[i];
				}
			}
			return null;
		}
	}
}
