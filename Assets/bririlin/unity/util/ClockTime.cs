namespace bririlin.unity.util
{
	/// <summary>
	/// サーバーに合わせた時刻.
	/// 端末の時計とサーバー時刻の差を覚えておき、補正した時刻を返します。
	/// </summary>
	public class ClockTime
	{
		private static long offset_ = 0;

		private ClockTime() { }

		/// <summary>
		/// 現在時刻(ミリ秒)
		/// </summary>
		public static long GetTime()
		{
			return java.lang.JSystem.CurrentTimeMillis() + offset_;
		}

		/// <summary>
		/// 現在時刻を合わせます
		/// </summary>
		/// <param name="time">サーバーの現在時刻</param>
		/// <param name="digits">time の桁数(10:秒, 13:ミリ秒)</param>
		public static void SetTime(long time, int digits)
		{
			for (int i = digits; i < 13; i++) {
				time *= 10;
			}
			offset_ = time - java.lang.JSystem.CurrentTimeMillis();
		}
	}
}
