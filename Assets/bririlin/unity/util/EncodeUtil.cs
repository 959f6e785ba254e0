namespace bririlin.unity.util
{
	/// <summary>
	/// バイト列と数値の変換
	/// </summary>
	public class EncodeUtil
	{
		private EncodeUtil() { }

		/// <summary>
		/// 最大4バイトのバイト列を int にします
		/// </summary>
		/// <param name="bigEndian">true: 先頭が上位バイト</param>
		public static int ByteAryToInt(byte[] data, bool bigEndian)
		{
			int v = 0;
			for (int i = 0; i < data.Length && i < 4; i++) {
				int b = data[bigEndian ? i : data.Length - 1 - i];
				v = (v << 8) | b;
			}
			return v;
		}
	}
}
