using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// int 値を保持するオブジェクト
	/// </summary>
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		/// <summary>
		/// 符号付き10進数の文字列を int 値に変換する
		/// </summary>
		public static int ParseInt(string s)
		{
			return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}

		public static int ValueOf(string s)
		{
			return ParseInt(s);
		}

		/// <summary>
		/// 符号なし16進数 (小文字、ゼロ埋めなし) の文字列を返す
		/// </summary>
		public static string ToHexString(int i)
		{
			return ((uint)i).ToString("x", CultureInfo.InvariantCulture);
		}
	}
}
