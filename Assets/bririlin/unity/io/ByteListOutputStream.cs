/*
 * Collects written bytes in a growing list of fixed 256-byte chunks, so appending never copies
 * earlier data. clst_ and cidx_ mark the chunk and offset of the next write, and count_ holds the
 * total number of bytes written. The read methods copy the chunks back out into one contiguous
 * array.
 */
using bririlin.unity.io;
using java.lang;
using java.util;
namespace bririlin.unity.io
{
	public class ByteListOutputStream:java.io.OutputStream
	{
		protected const int BUFFER_SIZE = 256;
		protected byte[][] list_;
		protected int count_;
		protected int clst_;
		protected int cidx_;
		public ByteListOutputStream():base()
		{
			_init(1);
		}
		public ByteListOutputStream(int size) : base()
		{
			// Rounds up to whole chunks: size 300 gives (300+255)/256 = 2 chunks. Size 0 gives 0,
			// so one chunk is still made.
			int n = (size + BUFFER_SIZE - 1) / BUFFER_SIZE;
			_init(n > 0 ? n : 1);
		}
		protected void  _init(int listNum)
		{
			list_ = JTool.MakeArray<byte[][]>(new int[]{listNum, BUFFER_SIZE});
			count_ = 0;
			clst_ = cidx_ = 0;
		}
		public override void  Close()
		{
			for (int i = list_.Length - 1; i >= 1; --i)
			{
				list_[i] = null;
			}
			list_ = null;
			count_ = 0;
			clst_ = cidx_ = 0;
		}
		public void  Reset()
		{
			for (int i = list_.Length - 1; i >= 1; --i)
			{
				list_[i] = null;
			}
			// Keeps the first chunk for reuse; its old bytes are simply overwritten by later
			// writes.
			list_ = new byte[][]{list_[0]};
			count_ = 0;
			clst_ = cidx_ = 0;
		}
		public int Size()
		{
			return count_;
		}
		public byte[] ToByteArray()
		{
			byte[] ret = new byte[count_];
			// ret is sized by count_, so only the filled part of the last used chunk is copied.
			for (int i = 0, ofst = 0; i < list_.Length && ofst < ret.Length; ++i)
			{
				byte[] tar = list_[i];
				int len = ret.Length - ofst;
				if (len > tar.Length)
				{
					len = tar.Length;
				}
				JSystem.Arraycopy(tar, 0, ret, ofst, len);
				ofst += len;
			}
			return ret;
		}
		public byte[] ToByteArray(int index, int length)
		{
			return ToByteArray(index, length, null);
		}
		public byte[] ToByteArray(int index, int length, byte[] dst)
		{
			if (dst == null)
			{
				dst = new byte[length];
			}
			// Splits the flat index into a chunk and an offset: index 600 starts in chunk 2 at
			// offset 88. Every chunk after the first is then read from offset 0.
			int fidx = index / BUFFER_SIZE;
			index = index % BUFFER_SIZE;
			for (int i = 0, ofst = fidx; ofst < list_.Length && i < length; ++ofst)
			{
				byte[] tar = list_[ofst];
				int len = length - i;
				if (len > tar.Length - index)
				{
					len = tar.Length - index;
				}
				JSystem.Arraycopy(tar, index, dst, i, len);
				i += len;
				index = 0;
			}
			return dst;
		}
		public override void  Write(byte[] b, int off, int len)
		{
			int p = off;
			while (len > 0)
			{
				// The move to the next chunk happens only when another byte arrives, so filling a
				// chunk exactly does not allocate an empty one.
				if (cidx_ >= BUFFER_SIZE)
				{
					++clst_;
					cidx_ = 0;
					if (clst_ >= list_.Length)
					{
						_expand();
					}
				}
				int wlen = BUFFER_SIZE - cidx_;
				if (wlen > len)
				{
					wlen = len;
				}
				JSystem.Arraycopy(b, p, list_[clst_], cidx_, wlen);
				cidx_ += wlen;
				count_ += wlen;
				len -= wlen;
				p += wlen;
			}
		}
		public override void  Write(byte[] b)
		{
			Write(b, 0, b.Length);
		}
		public override void  Write(int b)
		{
			if (cidx_ >= BUFFER_SIZE)
			{
				++clst_;
				cidx_ = 0;
				if (clst_ >= list_.Length)
				{
					_expand();
				}
			}
			list_[clst_][cidx_] = (byte) ((b & 0xff));
			++cidx_;
			++count_;
		}
		public override void  Flush()
		{
			base.Flush();
		}
		protected void  _expand()
		{
			// Grows by one chunk at a time, copying only the chunk references.
			byte[][] tmp = new byte[list_.Length + 1][];
			JSystem.Arraycopy(list_, 0, tmp, 0, list_.Length);
			tmp[tmp.Length - 1] = new byte[BUFFER_SIZE];
			list_ = tmp;
		}
	}
}
