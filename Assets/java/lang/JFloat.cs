using System.Globalization;

namespace java.lang
{
	/// <summary>
	/// float 値の関数
	/// </summary>
	public static class JFloat
	{
		/// <summary>
		/// 文字列を float 値に変換する ("1.5f"、"NaN"、"Infinity" も可)
		/// </summary>
		public static float ParseFloat(string s)
		{
			s = s.Trim();
			if (s.Length > 1 && "fFdD".IndexOf(s[s.Length - 1]) >= 0)
			{
				s = s.Substring(0, s.Length - 1);
			}
			if (s.EndsWith("Infinity", System.StringComparison.Ordinal))
			{
				return s[0] == '-' ? float.NegativeInfinity : float.PositiveInfinity;
			}
			return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static bool IsNaN(float v)
		{
			return float.IsNaN(v);
		}

		public static bool IsInfinite(float v)
		{
			return float.IsInfinity(v);
		}
	}
}
