using System;

namespace java.io
{
	/// <summary>
	/// バイト出力ストリーム
	/// </summary>
	public abstract class OutputStream
	{
		protected OutputStream()
		{
		}

		/// <summary>
		/// b の下位8ビットを1バイト書き込む
		/// </summary>
		public abstract void Write(int b);

		public virtual void Write(byte[] b)
		{
			Write(b, 0, b.Length);
		}

		public virtual void Write(byte[] b, int off, int len)
		{
			if (off < 0 || len < 0 || len > b.Length - off)
			{
				throw new ArgumentOutOfRangeException();
			}
			for (int i = 0; i < len; i++)
			{
				Write(b[off + i]);
			}
		}

		public virtual void Flush()
		{
		}

		public virtual void Close()
		{
		}
	}
}
