using bririlin.unity.util;
using UnityEngine;
using java.lang;
using java.io;

namespace bririlin.unity.io
{
	/// <summary>
	/// バイナリからビット単位で値を取得できる機能を実装したクラス
	/// </summary>
	public class BitArrayInputStream
	{
		protected byte[] buf_;
		protected int index_;
		protected int bit_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BitArrayInputStream(byte[] buf) {
			this.buf_ = buf;
			this.bit_ = 0;
		}

		public BitArrayInputStream(byte[] buf, int offset) {
			this.buf_ = buf;
			this.index_ = offset;
			this.bit_ = 0;
		}

		/// <summary>
		/// 値を1bitデータで返す
		/// </summary>
		/// <returns>読み込んだ値</returns>
		public int Read() {
			// Returns -1 once every byte is consumed. After Close the buffer is null, so this line
			// throws instead.
			if (index_ >= buf_.Length) {
				return -1;
			}
			// Bits are read least significant first: byte 0x06 reads as 0,1,1,0,0,0,0,0, and the
			// index moves to the next byte after the eighth bit.
			var ret = buf_[index_] >> bit_ & 0x01;
			if (++this.bit_ >= 8) {
				this.index_++;
				this.bit_ = 0;
			}
			return ret;
		}

		public void Close() {
			buf_ = null;
		}

		/// <summary>
		/// Returns how many bits were actually skipped, which is fewer than n at the end of the
		/// buffer. A zero or negative n skips nothing.
		/// </summary>
		public long Skip(long n) {
			long sgSkipped = 0;
			long sgLength = n;
			while (sgSkipped < sgLength) {
				if (Read() == -1)
					break;
				sgSkipped++;
			}
			return sgSkipped;
		}
	}
}
