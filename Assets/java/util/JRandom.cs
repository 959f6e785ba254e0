using System.Diagnostics;
using System.Threading;

namespace java.util
{
	/// <summary>
	/// 乱数生成 (Java の Random と同じ線形合同法で、同じシードから同じ値の列を返す)
	/// </summary>
	public class JRandom
	{
		private const long MULTIPLIER = 0x5DEECE66DL;
		private const long ADDEND = 0xBL;
		private const long MASK = (1L << 48) - 1;

		private static long seedUniquifier_ = 8682522807148012L;

		private long seed_;

		public JRandom() : this(_nextSeedUniquifier() ^ Stopwatch.GetTimestamp())
		{
		}

		public JRandom(long seed)
		{
			SetSeed(seed);
		}

		private static long _nextSeedUniquifier()
		{
			long current, next;
			do
			{
				current = Interlocked.Read(ref seedUniquifier_);
				next = unchecked(current * 181783497276652981L);
			}
			while (Interlocked.CompareExchange(ref seedUniquifier_, next, current) != current);
			return next;
		}

		public void SetSeed(long seed)
		{
			lock (this)
			{
				seed_ = (seed ^ MULTIPLIER) & MASK;
			}
		}

		protected int Next(int bits)
		{
			lock (this)
			{
				seed_ = unchecked(seed_ * MULTIPLIER + ADDEND) & MASK;
				return unchecked((int)(seed_ >> (48 - bits)));
			}
		}

		/// <summary>
		/// int の全範囲 (負の値も含む) から乱数を返す
		/// </summary>
		public int NextInt()
		{
			return Next(32);
		}

		/// <summary>
		/// 0 以上 bound 未満の乱数を返す
		/// </summary>
		public int NextInt(int bound)
		{
			if (bound <= 0)
			{
				throw new System.ArgumentException("bound must be positive");
			}
			int r = Next(31);
			int m = bound - 1;
			if ((bound & m) == 0)
			{
				return (int)((bound * (long)r) >> 31);
			}
			for (int u = r; unchecked(u - (r = u % bound) + m) < 0; u = Next(31))
			{
			}
			return r;
		}

		public long NextLong()
		{
			return unchecked(((long)Next(32) << 32) + Next(32));
		}
	}
}
