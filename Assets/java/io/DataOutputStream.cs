using System.IO;

namespace java.io
{
	/// <summary>
	/// 基本型をビッグエンディアンで、文字列を修正 UTF-8 で書き込む出力ストリーム
	/// </summary>
	public class DataOutputStream : OutputStream
	{
		protected OutputStream out_;

		public DataOutputStream(OutputStream output) : base()
		{
			out_ = output;
		}

		public override void Write(int b)
		{
			out_.Write(b);
		}

		public override void Write(byte[] b, int off, int len)
		{
			out_.Write(b, off, len);
		}

		public override void Flush()
		{
			out_.Flush();
		}

		public override void Close()
		{
			try
			{
				Flush();
			}
			finally
			{
				out_.Close();
			}
		}

		public void WriteByte(int v)
		{
			Write(v);
		}

		public void WriteShort(int v)
		{
			Write(new byte[] { (byte)(v >> 8), (byte)v }, 0, 2);
		}

		public void WriteInt(int v)
		{
			Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
		}

		public void WriteLong(long v)
		{
			WriteInt((int)(v >> 32));
			WriteInt((int)v);
		}

		/// <summary>
		/// 2バイトの長さに続けて修正 UTF-8 (U+0000 は2バイト、サロゲートは各3バイト) で書き込む
		/// </summary>
		public void WriteUTF(string str)
		{
			int utflen = 0;
			foreach (char c in str)
			{
				utflen += (c >= 0x0001 && c <= 0x007F) ? 1 : (c <= 0x07FF) ? 2 : 3;
			}
			if (utflen > 65535)
			{
				throw new InvalidDataException("encoded string too long: " + utflen + " bytes");
			}
			byte[] bytes = new byte[utflen + 2];
			int n = 0;
			bytes[n++] = (byte)(utflen >> 8);
			bytes[n++] = (byte)utflen;
			foreach (char c in str)
			{
				if (c >= 0x0001 && c <= 0x007F)
				{
					bytes[n++] = (byte)c;
				}
				else if (c <= 0x07FF)
				{
					bytes[n++] = (byte)(0xC0 | ((c >> 6) & 0x1F));
					bytes[n++] = (byte)(0x80 | (c & 0x3F));
				}
				else
				{
					bytes[n++] = (byte)(0xE0 | ((c >> 12) & 0x0F));
					bytes[n++] = (byte)(0x80 | ((c >> 6) & 0x3F));
					bytes[n++] = (byte)(0x80 | (c & 0x3F));
				}
			}
			Write(bytes, 0, n);
		}
	}
}
