using System;

namespace java.io
{
	/// <summary>
	/// バイト入力ストリーム
	/// </summary>
	public abstract class InputStream
	{
		/// <summary>
		/// 1バイト読み込む
		/// </summary>
		/// <returns>0〜255 の値、終端では -1</returns>
		public abstract int Read();

		/// <summary>
		/// 最大 len バイトを b の off の位置に読み込む
		/// </summary>
		/// <returns>読み込んだバイト数、終端では -1</returns>
		public virtual int Read(byte[] b, int off, int len)
		{
			if (off < 0 || len < 0 || len > b.Length - off)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (len == 0)
			{
				return 0;
			}
			int c = Read();
			if (c == -1)
			{
				return -1;
			}
			b[off] = (byte)c;
			int i = 1;
			for (; i < len; i++)
			{
				c = Read();
				if (c == -1)
				{
					break;
				}
				b[off + i] = (byte)c;
			}
			return i;
		}

		/// <summary>
		/// ブロックせずに読み込めるバイト数を返す
		/// </summary>
		public virtual int Available()
		{
			return 0;
		}

		public virtual void Close()
		{
		}
	}
}
