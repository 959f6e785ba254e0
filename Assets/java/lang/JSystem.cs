using System;

namespace java.lang
{
	/// <summary>
	/// システム関連の機能
	/// </summary>
	public static class JSystem
	{
		/// <summary>
		/// 1970/01/01 00:00:00 UTC からの経過ミリ秒を返す
		/// </summary>
		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>
		/// 配列の要素をコピーする (コピー元とコピー先が重なっていてもよい)
		/// </summary>
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		/// <summary>
		/// ガベージコレクタを実行する
		/// </summary>
		public static void Gc()
		{
			GC.Collect();
		}
	}
}
