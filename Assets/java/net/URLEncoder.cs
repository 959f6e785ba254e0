using System.Text;

namespace java.net
{
	/// <summary>
	/// application/x-www-form-urlencoded 形式へのエンコード
	/// 英数字と ".-*_" はそのまま、空白は "+"、それ以外は文字コードのバイト毎に "%XY" にする
	/// </summary>
	public static class URLEncoder
	{
		private const string UNRESERVED = ".-*_";

		/// <summary>
		/// UTF-8 でエンコードする
		/// </summary>
		public static string Encode(string s)
		{
			return _encode(s, Encoding.UTF8);
		}

		/// <summary>
		/// 指定の文字コードでエンコードする (未対応の文字コードは ArgumentException)
		/// </summary>
		public static string Encode(string s, string enc)
		{
			return _encode(s, Encoding.GetEncoding(enc));
		}

		private static string _encode(string s, Encoding encoding)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (byte b in encoding.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || UNRESERVED.IndexOf(c) >= 0)
				{
					sb.Append(c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%').Append(b.ToString("X2"));
				}
			}
			return sb.ToString();
		}
	}
}
