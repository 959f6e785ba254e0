using java.util;

namespace bririlin.unity.util
{
	/// <summary>
	/// SecureNumber.
	/// Secure系の基底クラス。値をビットマスクで難読化して保持し、
	/// 平文の控え(gk)が書き換えられたら改ざんとして数えます。
	/// </summary>
	public abstract class SecureNumber
	{
		protected static JRandom random_;
		protected static long hacking_;

		protected long bitmask_;
		protected long gk;
		private long value_;

		protected SecureNumber()
		{
			SetLong(0);
		}
		protected SecureNumber(long value)
		{
			SetLong(value);
		}

		protected long GetLong()
		{
			long v = ~(value_ | ~bitmask_) | value_ & ~bitmask_;
			if (v != gk) {
				++hacking_;
				gk = v;
			}
			return v;
		}
		protected void SetLong(long value)
		{
			if (random_ == null) {
				random_ = new JRandom();
			}
			bitmask_ = 34 | random_.NextLong();
			gk = value;
			value_ = ~(value | ~bitmask_) | value & ~bitmask_;
		}

		/// <summary>
		/// 改ざんを検出した回数を取得します
		/// </summary>
		public static long GetHackingCount()
		{
			return hacking_;
		}
	}
}
