namespace bririlin.unity.util
{
	/// <summary>
	/// 画面の表示密度
	/// </summary>
	public class DisplayMetrics
	{
		private DisplayMetrics() { }

		/// <summary>
		/// 160dpiを1とした表示密度
		/// </summary>
		public static float Density
		{
			get { return UnityEngine.Screen.dpi > 0 ? UnityEngine.Screen.dpi / 160f : 1f; }
		}
	}
}
