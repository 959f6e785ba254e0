// Stand-in for the Unity engine (UnityEngine.Color): the engine can't run here; r, g, b, a are fields, and
// ToString gives Unity's fixed text (the project keys material caches on it).
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		internal static string F(float v, string format)
		{
			return v.ToString(format, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return "RGBA(" + F(r, "F3") + ", " + F(g, "F3") + ", " + F(b, "F3") + ", " + F(a, "F3") + ")";
		}
	}
}
