using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// long 値を保持するオブジェクト
	/// </summary>
	public class JLong
	{
		private readonly long value_;

		public JLong(long value)
		{
			value_ = value;
		}

		public long LongValue()
		{
			return value_;
		}

		/// <summary>
		/// 符号付き10進数の文字列を long 値に変換する
		/// </summary>
		public static long ParseLong(string s)
		{
			return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}
}
