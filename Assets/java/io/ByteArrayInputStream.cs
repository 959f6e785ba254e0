using System;

namespace java.io
{
	/// <summary>
	/// バイト配列から読み込む入力ストリーム
	/// </summary>
	public class ByteArrayInputStream : InputStream
	{
		protected byte[] buf_;
		protected int pos_;
		protected int count_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
			pos_ = 0;
			count_ = buf.Length;
		}

		public override int Read()
		{
			lock (this)
			{
				return (pos_ < count_) ? (buf_[pos_++] & 0xff) : -1;
			}
		}

		public override int Read(byte[] b, int off, int len)
		{
			if (off < 0 || len < 0 || len > b.Length - off)
			{
				throw new ArgumentOutOfRangeException();
			}
			lock (this)
			{
				if (pos_ >= count_)
				{
					return -1;
				}
				if (len > count_ - pos_)
				{
					len = count_ - pos_;
				}
				Array.Copy(buf_, pos_, b, off, len);
				pos_ += len;
				return len;
			}
		}

		public override int Available()
		{
			lock (this)
			{
				return count_ - pos_;
			}
		}
	}
}
