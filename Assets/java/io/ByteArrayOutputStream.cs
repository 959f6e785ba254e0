using System;

namespace java.io
{
	/// <summary>
	/// バイト配列に書き込む出力ストリーム
	/// </summary>
	public class ByteArrayOutputStream : OutputStream
	{
		protected byte[] buf_;
		protected int count_;

		public ByteArrayOutputStream() : base()
		{
			buf_ = new byte[32];
		}

		private void _ensureCapacity(int minCapacity)
		{
			if (minCapacity > buf_.Length)
			{
				Array.Resize(ref buf_, Math.Max(buf_.Length * 2, minCapacity));
			}
		}

		public override void Write(int b)
		{
			lock (this)
			{
				_ensureCapacity(count_ + 1);
				buf_[count_++] = (byte)b;
			}
		}

		public override void Write(byte[] b, int off, int len)
		{
			if (off < 0 || len < 0 || len > b.Length - off)
			{
				throw new ArgumentOutOfRangeException();
			}
			lock (this)
			{
				_ensureCapacity(count_ + len);
				Array.Copy(b, off, buf_, count_, len);
				count_ += len;
			}
		}

		/// <summary>
		/// 書き込んだ内容のコピーを返す
		/// </summary>
		public byte[] ToByteArray()
		{
			lock (this)
			{
				byte[] ret = new byte[count_];
				Array.Copy(buf_, ret, count_);
				return ret;
			}
		}
	}
}
