using System.Globalization;
using System.Text;

namespace java.lang
{
	/// <summary>
	/// 文字列を作る関数 (既定の文字コードは UTF-8)
	/// </summary>
	public static class JString
	{
		public static string New(string s)
		{
			return new string(s.ToCharArray());
		}

		public static string New(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		public static string New(byte[] bytes, string charsetName)
		{
			return Encoding.GetEncoding(charsetName).GetString(bytes);
		}

		public static string New(byte[] bytes, int offset, int length)
		{
			return Encoding.UTF8.GetString(bytes, offset, length);
		}

		public static string New(byte[] bytes, int offset, int length, string charsetName)
		{
			return Encoding.GetEncoding(charsetName).GetString(bytes, offset, length);
		}

		/// <summary>
		/// 値の文字列表現を返す (null は "null"、bool は "true"/"false")
		/// </summary>
		public static string ValueOf(object obj)
		{
			if (obj is bool)
			{
				return ValueOf((bool)obj);
			}
			return (obj == null) ? "null" : obj.ToString();
		}

		public static string ValueOf(int i)
		{
			return StringEx.ValueOf(i);
		}

		public static string ValueOf(long l)
		{
			return l.ToString(CultureInfo.InvariantCulture);
		}

		public static string ValueOf(char c)
		{
			return c.ToString();
		}

		public static string ValueOf(bool b)
		{
			return b ? "true" : "false";
		}

		public static string ValueOf(char[] data)
		{
			return new string(data);
		}

		public static string ValueOf(char[] data, int offset, int count)
		{
			return new string(data, offset, count);
		}
	}
}
