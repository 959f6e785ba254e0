using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace java.net
{
	/// <summary>
	/// application/x-www-form-urlencoded 形式のデコード ("+" は空白、"%XY" の並びは UTF-8 のバイト列)
	/// </summary>
	public static class URLDecoder
	{
		public static string Decode(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			MemoryStream bytes = new MemoryStream();
			for (int i = 0; i < s.Length; )
			{
				char c = s[i];
				if (c == '%')
				{
					bytes.SetLength(0);
					while (i < s.Length && s[i] == '%')
					{
						byte b;
						if (i + 3 > s.Length || !byte.TryParse(s.Substring(i + 1, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out b))
						{
							throw new ArgumentException("URLDecoder: illegal hex characters in escape (%) pattern");
						}
						bytes.WriteByte(b);
						i += 3;
					}
					sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
				}
				else
				{
					sb.Append(c == '+' ? ' ' : c);
					i++;
				}
			}
			return sb.ToString();
		}
	}
}
