using System.IO;
using System.IO.Compression;

namespace bririlin.unity.util
{
	/// <summary>
	/// バイト配列の圧縮・展開(zlib形式, JavaのDeflater/Inflaterと同じ)
	/// </summary>
	public class Compressor
	{
		private Compressor() { }

		/// <summary>
		/// 圧縮します
		/// </summary>
		public static byte[] Compress(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true)) {
				z.Write(data, 0, data.Length);
			}
			return ms.ToArray();
		}

		/// <summary>
		/// 展開します
		/// </summary>
		public static byte[] Expand(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			using (ZLibStream z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress)) {
				z.CopyTo(ms);
			}
			return ms.ToArray();
		}
	}
}
