/*
 * Keeps a byte array in memory only in masked form. Set clones the input and keeps the clone for
 * comparison. It then stores each byte XORed with a random mask. Get unmasks the bytes into a
 * reused buffer and checks them against the kept copy. On any difference it increments the
 * inherited hacking_ counter and adopts the unmasked bytes. The conversions, ToArray and the
 * static helpers all go through Set and Get.
 */
using java.util;
using java.lang;

namespace bririlin.unity.util
{
	/// <summary>
	/// SecureByteArray.
	/// byte[]のコードをオブジェクト上に難読化する。
	/// 
	/// byte[]をSecureByteArrayに保存したとき、保存時にコピーを作るため、
	/// 外からの書き換えが無効になり、Get()によって難読化コードが走る。
	/// 最終的にbyte[]として取り出される。
	/// </summary>
	public sealed class SecureByteArray : SecureNumber
	{
		public static implicit operator byte[] (SecureByteArray s)
		{
			return s.ToArray();
		}
		public static implicit operator SecureByteArray (byte[] s)
		{
			return new SecureByteArray(s);
		}

		/// <summary>
		/// original_ is the plain copy used for the check in Get. value_ holds the masked bytes,
		/// and buffer_ is the output array that every Get call reuses.
		/// </summary>
		private byte[] original_;
		private byte[] value_;
		private byte[] buffer_;
		
		public int length;
		public byte this[int index] {
			get {
				// Unmasks a single byte without the comparison that Get performs.
				return Generate(value_[index]);
			}
		}

		public SecureByteArray() 
		{
			Set(new byte[0]);
		}
		public SecureByteArray(byte[] ary) 
		{
			Set(ary);
		}
		public SecureByteArray(SecureByteArray src) 
		{
			Set(src.Get());
		}

		public SecureByteArray Set(byte[] ary)
		{
			if (random_ == null) {
				random_ = new JRandom();
			}
			// A fresh mask is drawn on every Set, so setting the same data again stores different
			// masked bytes.
			bitmask_ = 34 | random_.NextInt();
			
			// The clone means later changes to the caller's array do not reach this object.
			original_ = (byte[])ary.Clone();
			
			value_ = new byte[ary.Length];
			Generate(original_, value_);
			length = value_.Length;
			
			return this;
		}
		public byte[] Get()
		{
			if (buffer_ == null || buffer_.Length != value_.Length) {
				buffer_ = new byte[value_.Length];
			}
			Generate(value_, buffer_);
			for (int i=0; i<buffer_.Length; ++i) {
				if (buffer_[i] != original_[i]) {
					++hacking_;
					// Adopting the unmasked bytes makes later Get calls match again, so one change
					// is counted once.
					JSystem.Arraycopy(buffer_, 0, original_, 0, buffer_.Length);
					break;
				}
			}
			// Returns buffer_ itself, so the next Get overwrites what an earlier caller received.
			return buffer_;
		}
		public byte[] ToArray()
		{
			return Get();
		}

		private void Generate(byte[] from, byte[] to)
		{
			for (int i=0; i<from.Length; ++i) {
				to[i] = Generate(from[i]);
			}
		}
		private byte Generate(byte value)
		{
			// Equivalent to value XOR bitmask_ keeping only the low 8 bits. With a low mask byte
			// of 0x5A, 0x0F becomes 0x55 and 0x55 turns back into 0x0F, so this one method both
			// masks and unmasks.
			return (byte)(~(value | ~bitmask_) | value & ~bitmask_);
		}
		/** java**/
		public static void Arraycopy(SecureByteArray srcArray, int srcIndex,
		                             SecureByteArray dstArray, int dstIndex, int length)
		{
			// Unmasks the destination, copies into that array, then Set re-masks it under a new
			// mask.
			byte[] array = dstArray.ToArray();
			JSystem.Arraycopy(srcArray.ToArray(), srcIndex, array, dstIndex, length);
			dstArray.Set(array);
		}
		public static SecureByteArray ValueOf(byte[] ary)
		{
			if (ary==null) {
				return null;
			}
			return new SecureByteArray(ary);
		}
		public static byte[] ToArray(SecureByteArray ary)
		{
			if (ary==null) {
				return null;
			}
			return ary.Get();
		}
	}
}
