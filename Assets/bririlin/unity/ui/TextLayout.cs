using System;
using System.Collections.Generic;
using System.Text;

namespace bririlin.unity.ui
{
	/// <summary>
	/// テキストボックス.<br/>
	/// 枠の幅で折り返し、SetSpeedの速さで一文字ずつ表示します(タイプライター表示)。<br/>
	/// 色タグ &lt;co=RRGGBB&gt;～&lt;/co&gt; を解釈します。
	/// </summary>
	public class TextLayout
	{
		private static bool pictographVisible_ = true;
		private static Dictionary<string, List<string>> cache_ = new Dictionary<string, List<string>>();

		private string text_ = "";
		private float width_ = 240, height_ = 0;
		private int speed_ = 1000;		// 1フレームに進む文字数の1000倍
		private int color_ = unchecked((int)0xFF000000);
		private int lineSpace_;
		private int anchor_ = Graphics.LEFT | Graphics.TOP;
		private int fontSize_ = -1;
		private bool localizeFont_ = true;
		private int shown_;				// 表示済み文字数の1000倍
		private int length_;			// タグを除いた文字数

		public TextLayout()
		{
		}

		public void SetText(string text)
		{
			text_ = text == null ? "" : text;
			length_ = RemoveColorTag(text_).Replace("\n", "").Length;
			shown_ = speed_ <= 0 ? length_ * 1000 : 0;
		}

		/// <summary>
		/// 表示速度(1フレームに進む文字数の1000倍、0以下で一度に全部)
		/// </summary>
		public void SetSpeed(int speed)
		{
			speed_ = speed;
		}

		public void SetSize(float width, float height)
		{
			width_ = width;
			height_ = height;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetLineSpace(int lineSpace)
		{
			lineSpace_ = lineSpace;
		}

		public void SetAnchor(int anchor)
		{
			anchor_ = anchor;
		}

		public void SetFontSize(int size)
		{
			fontSize_ = size;
		}

		public void SetLocalizeFontEnable(bool enable)
		{
			localizeFont_ = enable;
		}

		/// <summary>
		/// 1フレーム進めます.
		/// </summary>
		public void Frame()
		{
			if (IsEnd())
			{
				return;
			}
			shown_ += speed_ <= 0 ? length_ * 1000 : speed_;
			if (shown_ > length_ * 1000)
			{
				shown_ = length_ * 1000;
			}
		}

		public bool IsEnd()
		{
			return shown_ >= length_ * 1000;
		}

		/// <summary>
		/// 残りを一度に表示します.
		/// </summary>
		public void Flush()
		{
			shown_ = length_ * 1000;
		}

		/// <summary>
		/// 表示済みの部分を(x, y)の枠に描きます.
		/// </summary>
		public void Draw(Graphics g, int x, int y)
		{
			if (fontSize_ != -1)
			{
				g.PushFont(fontSize_);
			}
			Font.PushLocalizeSetting(localizeFont_);
			try
			{
				DrawLines(g, text_, x, y, width_, height_, color_, lineSpace_, anchor_, shown_ / 1000);
			}
			finally
			{
				Font.PopLocalizeSetting();
				if (fontSize_ != -1)
				{
					g.PopFont();
				}
			}
		}

		/// <summary>
		/// 文字列を枠(width, height)の中に折り返して描きます.
		/// </summary>
		public static void Draw(Graphics g, string text, int x, int y, float width, float height, int color, int lineSpace, int anchor)
		{
			DrawLines(g, text, x, y, width, height, color, lineSpace, anchor, int.MaxValue);
		}

		public static void Draw(TextFormat lf, Graphics g, string text, int x, int y, int width, int height, int color, int lineSpace, int anchor)
		{
			if (lf != null)
			{
				x = (int)lf.GetX(x);
				y = (int)lf.GetY(y);
				anchor = lf.GetAnchor(anchor);
				if (lf.GetFont() != -1)
				{
					g.PushFont(lf.GetFont());
					try
					{
						DrawLines(g, text, x, y, width, height, color, lineSpace, anchor, int.MaxValue);
					}
					finally
					{
						g.PopFont();
					}
					return;
				}
			}
			DrawLines(g, text, x, y, width, height, color, lineSpace, anchor, int.MaxValue);
		}

		// 折り返した行を枠内のアンカー位置に、先頭からcount文字まで描く
		private static void DrawLines(Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor, int count)
		{
			if (text == null)
			{
				return;
			}
			Font font = g.GetFont();
			List<string> lines = Layout(font, text, width);
			int lineHeight = font.GetHeight() + lineSpace;
			float total = lines.Count * lineHeight - lineSpace;
			float top = y;
			if ((anchor & Graphics.VCENTER) != 0)
			{
				top = y + (height - total) / 2;
			}
			else if ((anchor & Graphics.BOTTOM) != 0)
			{
				top = y + height - total;
			}
			int oldColor = g.GetColor();
			g.SetColor(color);
			try
			{
				int rest = count;
				for (int i = 0; i < lines.Count && rest > 0; i++)
				{
					string line = Cut(lines[i], rest);
					rest -= RemoveColorTag(lines[i]).Length;
					float lx = x;
					float lw = StringWidthF(null, font, lines[i]);
					if ((anchor & Graphics.HCENTER) != 0)
					{
						lx = x + (width - lw) / 2;
					}
					else if ((anchor & Graphics.RIGHT) != 0)
					{
						lx = x + width - lw;
					}
					if (line.Length > 0)
					{
						g.DrawString2(line, lx, top + i * lineHeight, Graphics.LEFT | Graphics.TOP);
					}
				}
			}
			finally
			{
				g.SetColor(oldColor);
			}
		}

		// タグを除いてcount文字までに切る(タグは残す)
		private static string Cut(string line, int count)
		{
			var sb = new StringBuilder();
			int n = 0;
			for (int i = 0; i < line.Length; i++)
			{
				int tag = TagLength(line, i);
				if (tag > 0)
				{
					sb.Append(line, i, tag);
					i += tag - 1;
					continue;
				}
				if (n >= count)
				{
					break;
				}
				sb.Append(line[i]);
				n++;
			}
			return sb.ToString();
		}

		// 幅で折り返す(英語は単語単位、それ以外は文字単位)
		private static List<string> Layout(Font font, string text, float width)
		{
			string key = font.GetHeight() + ":" + width + ":" + text;
			List<string> lines;
			if (cache_.TryGetValue(key, out lines))
			{
				return lines;
			}
			lines = new List<string>();
			foreach (string para in text.Split('\n'))
			{
				string line = "";
				int i = 0;
				while (i < para.Length)
				{
					int end = i + 1;
					int tag = TagLength(para, i);
					if (tag > 0)
					{
						end = i + tag;
					}
					else if (para[i] != ' ' && para[i] < 0x80)
					{
						while (end < para.Length && para[end] != ' ' && para[end] < 0x80 && TagLength(para, end) == 0)
						{
							end++;
						}
					}
					string word = para.Substring(i, end - i);
					if (width > 0 && line.Length > 0 && tag == 0 && StringWidthF(null, font, line + word) > width)
					{
						lines.Add(line.TrimEnd());
						line = word == " " ? "" : word;
					}
					else
					{
						line += word;
					}
					i = end;
				}
				lines.Add(line);
			}
			if (cache_.Count > 256)
			{
				cache_.Clear();
			}
			cache_[key] = lines;
			return lines;
		}

		// 位置iの色タグの長さ(タグでなければ0)
		private static int TagLength(string s, int i)
		{
			if (s[i] != '<')
			{
				return 0;
			}
			if (string.CompareOrdinal(s, i, "<co=", 0, 4) == 0 || string.CompareOrdinal(s, i, "</co>", 0, 5) == 0)
			{
				int end = s.IndexOf('>', i);
				return end == -1 ? 0 : end - i + 1;
			}
			return 0;
		}

		/// <summary>
		/// 色タグを除いた文字列を返します.
		/// </summary>
		public static string RemoveColorTag(string text)
		{
			if (text == null || text.IndexOf('<') == -1)
			{
				return text;
			}
			var sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				int tag = TagLength(text, i);
				if (tag > 0)
				{
					i += tag - 1;
					continue;
				}
				sb.Append(text[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// 色タグで区切った[文字列, 色]の並びを返します.
		/// </summary>
		internal static List<object[]> SplitColorTag(string text, int color)
		{
			var runs = new List<object[]>();
			var colors = new List<int>();
			var sb = new StringBuilder();
			int current = color;
			for (int i = 0; i < text.Length; i++)
			{
				int tag = TagLength(text, i);
				if (tag == 0)
				{
					sb.Append(text[i]);
					continue;
				}
				if (sb.Length > 0)
				{
					runs.Add(new object[] { sb.ToString(), current });
					sb.Length = 0;
				}
				if (text[i + 1] == '/')
				{
					current = colors.Count > 0 ? colors[colors.Count - 1] : color;
					if (colors.Count > 0)
					{
						colors.RemoveAt(colors.Count - 1);
					}
				}
				else
				{
					colors.Add(current);
					int rgb;
					if (int.TryParse(text.Substring(i + 4, tag - 5), System.Globalization.NumberStyles.HexNumber, null, out rgb))
					{
						current = (color & unchecked((int)0xFF000000)) | (rgb & 0xFFFFFF);
					}
				}
				i += tag - 1;
			}
			if (sb.Length > 0)
			{
				runs.Add(new object[] { sb.ToString(), current });
			}
			return runs;
		}

		/// <summary>
		/// タグを除いた文字列の幅(複数行なら最大の幅)を返します.
		/// </summary>
		public static float StringWidthF(TextFormat lf, Font font, string text)
		{
			float max = 0;
			foreach (string line in RemoveColorTag(text).Split('\n'))
			{
				float w = font.StringWidthF(lf, line);
				if (w > max)
				{
					max = w;
				}
			}
			return max;
		}

		public static bool IsPictographVisible()
		{
			return pictographVisible_;
		}

		public static void SetPictographVisible(bool visible)
		{
			pictographVisible_ = visible;
		}

		public static void ClearCache()
		{
			cache_.Clear();
		}
	}
}
