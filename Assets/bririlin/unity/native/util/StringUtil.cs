using System;
using System.Collections.Generic;
using System.Text;
namespace bririlin.unity.native.util {
	public static class StringUtil
	{
		/// <summary>
		/// エスケープ文字
		/// </summary>
		private const string ESCAPES = ",&@\\";

		/// <summary>
		/// 文字列をエスケープする
		/// </summary>
		/// <param name="str">文字列</param>
		/// <returns>エスケープした文字</returns>
		static private string Escape(string str)
		{
			if (str == null)
			{
				return "";
			}
			StringBuilder buf = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if (ESCAPES.IndexOf(c) != -1)
				{
					buf.Append('\\');
				}
				buf.Append(c);
			}
			return "\"" + buf.ToString() + "\"";
		}

		/// <summary>
		/// エスケープ文字を直す
		/// </summary>
		/// <param name="str">チェックする文字</param>
		/// <returns>変更した文字</returns>
		static private string Unescape(string str)
		{
			if( str.Length==0 )
				return null;	// Android SDK側と同じ仕様

			StringBuilder buf = new StringBuilder(str.Length);
			for (int i = 1; i < str.Length-1; i++)
			{
				char c = str[i];
				if (ESCAPES.IndexOf(c) != -1)
				{
					c = str[++i];
				}
				buf.Append(c);
			}
			return buf.ToString();
		}

		/// <summary>
		/// 分離させる
		/// </summary>
		/// <param name="src">文字列</param>
		/// <param name="sep">分離に使用する文字列</param>
		/// <returns>分離した文字列配列</returns>
		static private string[] SplitUnescape(string src, char sep)
		{
			string[] tmp = Split(src, sep);
			for (int i = 0; i < tmp.Length; i++)
			{
				tmp[i] = Unescape(tmp[i]);
			}
			return tmp;
		}

		static private string[] Split(string src, char sep)
		{
			List<string> list = new List<string>();
			int st = 0;
			for (int i = 0; i < src.Length; i++)
			{
				char c = src[i];
				if (c == '\\')
				{
					i++;
				}
				else if (c == sep)
				{
					list.Add(src.Substring(st, i - st));
					st = i + 1;
				}
			}
			if (st <= src.Length)
			{
				list.Add(src.Substring(st));
			}
			string[] ary = new string[list.Count];
			for (int i = 0; i < ary.Length; i++)
			{
				ary[i] = list[i];
			}
			return ary;
		}

		/// <summary>
		/// 文字列に変換する
		/// </summary>
		/// <param name="ary">文字列配列</param>
		/// <returns>文字列</returns>
		public static String GetString(String[] ary)
		{
			if (ary == null)
			{
				return null;
			}
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < ary.Length; i++)
			{
				if (i != 0)
				{
					buf.Append(',');
				}
				buf.Append(Escape(ary[i]));
			}
			return buf.ToString();
		}

		/// <summary>
		/// 文字列に変換する
		/// </summary>
		/// <param name="ary">文字列配列</param>
		/// <returns>文字列</returns>
		public static String GetString(String[][] ary)
		{
			if (ary == null)
			{
				return null;
			}
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < ary.Length; i++)
			{
				if (i != 0)
				{
					buf.Append(",");
				}
				for (int j = 0; j < ary[i].Length; j++)
				{
					if (j != 0)
					{
						buf.Append("&");
					}
					buf.Append(Escape(ary[i][j]));
				}
			}
			return buf.ToString();
		}

		/// <summary>
		/// 文字列に変換する
		/// </summary>
		/// <param name="ary">文字列配列</param>
		/// <returns>文字列</returns>
		public static String GetString(String[][][] ary)
		{
			if (ary == null)
			{
				return null;
			}
			StringBuilder buf = new StringBuilder();
			for (int i = 0; i < ary.Length; i++)
			{
				if (i != 0)
				{
					buf.Append(",");
				}
				for (int j = 0; j < ary[i].Length; j++)
				{
					if (j != 0)
					{
						buf.Append("&");
					}
					for (int k = 0; k < ary[i][j].Length; k++)
					{
						if (k != 0)
						{
							buf.Append("@");
						}
						buf.Append(Escape(ary[i][j][k]));
					}
				}
			}
			return buf.ToString();
		}

		/// <summary>
		/// 文字列配列に変換する
		/// </summary>
		/// <param name="src">文字列</param>
		/// <returns>文字列配列</returns>
		public static String[] GetStrArray(String src)
		{
			if (src == null)
			{
				return null;
			}
			String[] tmp = Split(src, ',');
			String[] result = new String[tmp.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Unescape(tmp[i]);
			}
			return result;
		}

		/// <summary>
		/// 文字列配列に変換する
		/// </summary>
		/// <param name="src">文字列</param>
		/// <returns>文字列配列</returns>
		public static String[][] GetStrArray2(String src)
		{
			if (src == null)
			{
				return null;
			}
			String[] tmp = Split(src, ',');
			String[][] result = new String[tmp.Length][];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = SplitUnescape(tmp[i], '&');
			}
			return result;
		}

		/// <summary>
		/// 文字列配列に変換する
		/// </summary>
		/// <param name="src">文字列</param>
		/// <returns>文字列配列</returns>
		public static String[][][] GetStrArray3(String src)
		{
			if (src == null)
			{
				return null;
			}
			String[] tmp = Split(src, ',');
			String[][][] result = new String[tmp.Length][][];
			for (int i = 0; i < result.Length; i++)
			{
				String[] mid = Split(tmp[i], '&');
				result[i] = new String[mid.Length][];
				for (int j = 0; j < mid.Length; j++)
				{
					result[i][j] = SplitUnescape(mid[j], '@');
				}
			}
			return result;
		}
	}
}
