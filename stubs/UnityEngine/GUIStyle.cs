// Stand-in for the Unity engine (UnityEngine.GUIStyle): the engine can't run here and has no glyphs; CalcSize
// measures text from the font size: half the size for a narrow (ASCII or half-width) character, the full size
// for any other, and one size per line in height.
namespace UnityEngine
{
	public sealed class GUIStyle
	{
		public GUIStyle()
		{
		}

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }

		public GUIStyleState normal { get; set; } = new GUIStyleState();

		internal int UsedSize()
		{
			return fontSize > 0 ? fontSize : 13;
		}

		private static bool Narrow(char c)
		{
			return c < 0x2000 || (c >= 0xFF61 && c <= 0xFFDC);
		}

		public Vector2 CalcSize(GUIContent content)
		{
			string text = content == null ? null : content.text;
			if (string.IsNullOrEmpty(text))
			{
				return new Vector2(0f, UsedSize());
			}
			float size = UsedSize();
			float widest = 0f, line = 0f;
			int lines = 1;
			foreach (char c in text)
			{
				if (c == '\n')
				{
					lines++;
					line = 0f;
					continue;
				}
				line += Narrow(c) ? size / 2f : size;
				if (line > widest)
				{
					widest = line;
				}
			}
			if (fontStyle == FontStyle.Bold)
			{
				widest += text.Length * size / 16f;
			}
			return new Vector2(widest, lines * size);
		}
	}
}
