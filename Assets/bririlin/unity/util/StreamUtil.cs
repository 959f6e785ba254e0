using System.Text;
using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// ストリームの読み書き(Javaと同じビッグエンディアン).
	/// 文字列・可変長データは int の長さ(null は -1)に続けて中身を書きます。
	/// </summary>
	public class StreamUtil
	{
		private StreamUtil() { }

		//---------------------------------------------------------------------
		// 読み込み
		//---------------------------------------------------------------------
		/// <summary>
		/// 残りをすべて読み込みます
		/// </summary>
		public static byte[] Read(InputStream stream)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			for (int b = stream.Read(); b != -1; b = stream.Read()) {
				ms.WriteByte((byte)b);
			}
			return ms.ToArray();
		}

		/// <summary>
		/// 読み込みます
		/// </summary>
		/// <param name="length">true: 長さ付きで書かれたデータを読みます</param>
		public static byte[] Read(InputStream stream, bool length)
		{
			if (!length) {
				return Read(stream);
			}
			int len = ReadInt(stream);
			if (len < 0) {
				return null;
			}
			return Read(stream, len);
		}

		/// <summary>
		/// 指定バイト数を読み込みます
		/// </summary>
		public static byte[] Read(InputStream stream, int len)
		{
			byte[] data = new byte[len];
			for (int i = 0; i < len; i++) {
				data[i] = (byte)ReadUnsigned(stream);
			}
			return data;
		}

		public static bool ReadBoolean(InputStream stream)
		{
			return ReadByte(stream) != 0;
		}

		/// <summary>
		/// 1バイト読み込みます(Javaと同じ符号付き)
		/// </summary>
		public static sbyte ReadByte(InputStream stream)
		{
			return (sbyte)ReadUnsigned(stream);
		}

		public static short ReadShort(InputStream stream)
		{
			return (short)((ReadUnsigned(stream) << 8) | ReadUnsigned(stream));
		}

		public static int ReadInt(InputStream stream)
		{
			int v = 0;
			for (int i = 0; i < 4; i++) {
				v = (v << 8) | ReadUnsigned(stream);
			}
			return v;
		}

		public static long ReadLong(InputStream stream)
		{
			long v = 0;
			for (int i = 0; i < 8; i++) {
				v = (v << 8) | (long)ReadUnsigned(stream);
			}
			return v;
		}

		public static float ReadFloat(InputStream stream)
		{
			return System.BitConverter.Int32BitsToSingle(ReadInt(stream));
		}

		public static string ReadString(InputStream stream)
		{
			byte[] data = Read(stream, true);
			if (data == null) {
				return null;
			}
			return Encoding.UTF8.GetString(data);
		}

		private static int ReadUnsigned(InputStream stream)
		{
			int b = stream.Read();
			if (b == -1) {
				throw new System.IO.EndOfStreamException();
			}
			return b & 0xff;
		}

		//---------------------------------------------------------------------
		// 書き込み
		//---------------------------------------------------------------------
		/// <summary>
		/// 書き込みます
		/// </summary>
		/// <param name="length">true: 先頭に長さ(null は -1)を付けます</param>
		public static void Write(OutputStream stream, byte[] data, bool length = false)
		{
			if (length) {
				WriteInt(stream, data == null ? -1 : data.Length);
			}
			if (data != null && data.Length > 0) {
				stream.Write(data);
			}
		}

		public static void WriteBoolean(OutputStream stream, bool value)
		{
			stream.Write(value ? 1 : 0);
		}

		public static void WriteByte(OutputStream stream, byte value)
		{
			stream.Write(value);
		}

		public static void WriteShort(OutputStream stream, short value)
		{
			stream.Write((value >> 8) & 0xff);
			stream.Write(value & 0xff);
		}

		public static void WriteInt(OutputStream stream, int value)
		{
			for (int i = 24; i >= 0; i -= 8) {
				stream.Write((value >> i) & 0xff);
			}
		}

		public static void WriteLong(OutputStream stream, long value)
		{
			for (int i = 56; i >= 0; i -= 8) {
				stream.Write((int)((value >> i) & 0xff));
			}
		}

		public static void WriteFloat(OutputStream stream, float value)
		{
			WriteInt(stream, System.BitConverter.SingleToInt32Bits(value));
		}

		public static void WriteString(OutputStream stream, string value)
		{
			Write(stream, value == null ? null : Encoding.UTF8.GetBytes(value), true);
		}
	}
}
