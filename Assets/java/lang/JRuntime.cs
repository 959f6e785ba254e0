using System;

namespace java.lang
{
	/// <summary>
	/// 実行環境の情報
	/// </summary>
	public sealed class JRuntime
	{
		private static readonly JRuntime runtime_ = new JRuntime();

		private JRuntime()
		{
		}

		public static JRuntime GetRuntime()
		{
			return runtime_;
		}

		/// <summary>
		/// ヒープの空きバイト数を返す
		/// </summary>
		public long FreeMemory()
		{
			long free = GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetTotalMemory(false);
			return free > 0 ? free : 0;
		}
	}
}
