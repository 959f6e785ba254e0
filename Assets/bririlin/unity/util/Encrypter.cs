namespace bririlin.unity.util
{
	/// <summary>
	/// バイト配列の暗号化・復号.
	/// 鍵から作る乱数列と鍵そのものを重ねて排他的論理和を取ります。
	/// 渡した配列をそのまま書き換え、同じ配列を返します。同じ鍵で Decode すると元に戻ります。
	/// </summary>
	public class Encrypter
	{
		private static readonly byte[] DEFAULT_KEY = new byte[] { 0x62, 0x72, 0x69, 0x72, 0x69, 0x6c, 0x69, 0x6e };

		private Encrypter() { }

		public static byte[] Encode(byte[] data)
		{
			return Encode(data, DEFAULT_KEY);
		}

		public static byte[] Encode(byte[] data, byte[] key)
		{
			if (data == null) {
				return null;
			}
			int seed = 0x2f6b;
			for (int i = 0; i < key.Length; i++) {
				seed = seed * 31 + key[i];
			}
			for (int i = 0; i < data.Length; i++) {
				seed = seed * 1103515245 + 12345;
				data[i] ^= (byte)((seed >> 16) ^ key[i % key.Length]);
			}
			return data;
		}

		public static byte[] Decode(byte[] data)
		{
			return Encode(data, DEFAULT_KEY);
		}

		public static byte[] Decode(byte[] data, byte[] key)
		{
			return Encode(data, key);
		}
	}
}
