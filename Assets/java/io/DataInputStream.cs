using System.IO;
using System.Text;

namespace java.io
{
	/// <summary>
	/// ビッグエンディアンの基本型と修正 UTF-8 の文字列を読み込む入力ストリーム (DataOutputStream の形式)
	/// </summary>
	public class DataInputStream : InputStream
	{
		protected InputStream in_;

		public DataInputStream(InputStream input)
		{
			in_ = input;
		}

		public override int Read()
		{
			return in_.Read();
		}

		public override int Read(byte[] b, int off, int len)
		{
			return in_.Read(b, off, len);
		}

		public override int Available()
		{
			return in_.Available();
		}

		public override void Close()
		{
			in_.Close();
		}

		/// <summary>
		/// b の長さ分を読み込む (途中で終端になれば EndOfStreamException)
		/// </summary>
		public void ReadFully(byte[] b)
		{
			for (int n = 0; n < b.Length; )
			{
				int count = in_.Read(b, n, b.Length - n);
				if (count < 0)
				{
					throw new EndOfStreamException();
				}
				n += count;
			}
		}

		private int _readUnsignedByte()
		{
			int ch = in_.Read();
			if (ch < 0)
			{
				throw new EndOfStreamException();
			}
			return ch;
		}

		public byte ReadByte()
		{
			return (byte)_readUnsignedByte();
		}

		public short ReadShort()
		{
			int ch1 = _readUnsignedByte();
			int ch2 = _readUnsignedByte();
			return (short)((ch1 << 8) + ch2);
		}

		public int ReadInt()
		{
			int ch1 = _readUnsignedByte();
			int ch2 = _readUnsignedByte();
			int ch3 = _readUnsignedByte();
			int ch4 = _readUnsignedByte();
			return (ch1 << 24) + (ch2 << 16) + (ch3 << 8) + ch4;
		}

		public long ReadLong()
		{
			return ((long)ReadInt() << 32) + (ReadInt() & 0xFFFFFFFFL);
		}

		/// <summary>
		/// 2バイトの長さと修正 UTF-8 のバイト列から文字列を読み込む
		/// </summary>
		public string ReadUTF()
		{
			int utflen = ReadShort() & 0xFFFF;
			byte[] bytes = new byte[utflen];
			ReadFully(bytes);
			StringBuilder sb = new StringBuilder(utflen);
			for (int i = 0; i < utflen; )
			{
				int c = bytes[i] & 0xff;
				switch (c >> 4)
				{
				case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7:
					sb.Append((char)c);
					i++;
					break;
				case 12: case 13:
					if (i + 2 > utflen || (bytes[i + 1] & 0xC0) != 0x80)
					{
						throw new InvalidDataException("malformed input around byte " + i);
					}
					sb.Append((char)(((c & 0x1F) << 6) | (bytes[i + 1] & 0x3F)));
					i += 2;
					break;
				case 14:
					if (i + 3 > utflen || (bytes[i + 1] & 0xC0) != 0x80 || (bytes[i + 2] & 0xC0) != 0x80)
					{
						throw new InvalidDataException("malformed input around byte " + i);
					}
					sb.Append((char)(((c & 0x0F) << 12) | ((bytes[i + 1] & 0x3F) << 6) | (bytes[i + 2] & 0x3F)));
					i += 3;
					break;
				default:
					throw new InvalidDataException("malformed input around byte " + i);
				}
			}
			return sb.ToString();
		}
	}
}
