using System;
using System.Globalization;
using System.Text;

namespace java.lang
{
	/// <summary>
	/// 文字列の関数 (インデックスと文字コードの扱いは Java の String と同じ、既定の文字コードは UTF-8)
	/// </summary>
	public static class StringEx
	{
		public static int Length(this string s)
		{
			return s.Length;
		}

		public static char CharAt(this string s, int index)
		{
			return s[index];
		}

		public static string SubstringJ(this string s, int beginIndex)
		{
			return s.Substring(beginIndex);
		}

		/// <summary>
		/// beginIndex から endIndex の手前までの部分文字列を返す
		/// </summary>
		public static string SubstringJ(this string s, int beginIndex, int endIndex)
		{
			return s.Substring(beginIndex, endIndex - beginIndex);
		}

		/// <summary>
		/// UTF-8 のバイト列を返す (null には null を返す)
		/// </summary>
		public static byte[] GetBytes(this string s)
		{
			return (s == null) ? null : Encoding.UTF8.GetBytes(s);
		}

		public static byte[] GetBytes(this string s, string charsetName)
		{
			return (s == null) ? null : Encoding.GetEncoding(charsetName).GetBytes(s);
		}

		/// <summary>
		/// 文字コード ch が最初に現れる位置を返す (なければ -1)
		/// </summary>
		public static int IndexOf(string s, int ch)
		{
			return IndexOf(s, ch, 0);
		}

		public static int IndexOf(string s, int ch, int fromIndex)
		{
			if (fromIndex < 0)
			{
				fromIndex = 0;
			}
			if (fromIndex >= s.Length)
			{
				return -1;
			}
			if (ch < 0x10000)
			{
				return s.IndexOf((char)ch, fromIndex);
			}
			return s.IndexOf(char.ConvertFromUtf32(ch), fromIndex, StringComparison.Ordinal);
		}

		/// <summary>
		/// 文字コード ch が最後に現れる位置を返す (なければ -1)
		/// </summary>
		public static int LastIndexOf(string s, int ch)
		{
			return LastIndexOf(s, ch, s.Length - 1);
		}

		public static int LastIndexOf(string s, int ch, int fromIndex)
		{
			if (fromIndex >= s.Length)
			{
				fromIndex = s.Length - 1;
			}
			if (fromIndex < 0)
			{
				return -1;
			}
			if (ch < 0x10000)
			{
				return s.LastIndexOf((char)ch, fromIndex);
			}
			string pair = char.ConvertFromUtf32(ch);
			for (int i = Math.Min(fromIndex, s.Length - 2); i >= 0; i--)
			{
				if (s[i] == pair[0] && s[i + 1] == pair[1])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// toffset の位置から prefix で始まるかを返す
		/// </summary>
		public static bool StartsWith(string s, string prefix, int toffset)
		{
			if (toffset < 0 || toffset > s.Length - prefix.Length)
			{
				return false;
			}
			return string.CompareOrdinal(s, toffset, prefix, 0, prefix.Length) == 0;
		}

		public static bool EqualsIgnoreCase(string s, string anotherString)
		{
			return anotherString != null && s.Length == anotherString.Length
				&& string.Equals(s, anotherString, StringComparison.OrdinalIgnoreCase);
		}

		public static string ToLowerCase(this string s)
		{
			return s.ToLowerInvariant();
		}

		public static string ToUpperCase(string s)
		{
			return s.ToUpperInvariant();
		}

		public static string ValueOf(int i)
		{
			return i.ToString(CultureInfo.InvariantCulture);
		}
	}
}
