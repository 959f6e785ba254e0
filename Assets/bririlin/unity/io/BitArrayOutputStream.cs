/*
 * Packs single bits into bytes, least significant bit first, and passes each full byte to a
 * ByteListOutputStream. A partial byte stays in buf_ until ToByteArray pads it with zero high bits
 * and writes it out.
 */
using bririlin.unity.io;
namespace bririlin.unity.io
{
	public class BitArrayOutputStream
	{
		protected ByteListOutputStream blos_;
		protected int buf_;
		protected int len_;
		protected int count_;
		public BitArrayOutputStream() : base()
		{
			blos_ = new ByteListOutputStream();
		}
		public void  Close()
		{
			if (blos_ != null)
			{
				blos_.Close();
			}
			blos_ = null;
		}
		public void  Reset()
		{
			blos_.Reset();
			buf_ = len_ = count_ = 0;
		}
		public int Size()
		{
			return blos_.Size();
		}
		public int BitCount()
		{
			return count_;
		}
		public byte[] ToByteArray()
		{
			// The pending bits are written as a byte of their own, so bits written after this call
			// start a new byte.
			if (len_ > 0)
			{
				blos_.Write(buf_);
				buf_ = len_ = 0;
			}
			return blos_.ToByteArray();
		}
		public byte[] ToByteArray(int index, int length)
		{
			return ToByteArray(index, length, null);
		}
		public byte[] ToByteArray(int index, int length, byte[] dst)
		{
			if (len_ > 0)
			{
				blos_.Write(buf_);
				buf_ = len_ = 0;
			}
			return blos_.ToByteArray(index, length, dst);
		}
		public void  Write(int b)
		{
			// Only the low bit of b is kept. For example, writing 1, 0, 1 leaves buf_ as binary
			// 101, which is 5.
			buf_ |= (b & 1) << len_;
			count_++;
			int tmp = len_ + 1;
			len_ = tmp;
			if (tmp >= 8)
			{
				blos_.Write(buf_);
				buf_ = len_ = 0;
			}
		}
		public void  Flush()
		{
		}
	}
}
