namespace bririlin.unity.util
{
	/// <summary>
	/// 他のアプリへ渡すデータの加工
	/// </summary>
	public class IntentUtil
	{
		private IntentUtil() { }

		/// <summary>
		/// 送信データを暗号化して文字列にします
		/// </summary>
		public static SecureString PackSendData(byte[] data)
		{
			byte[] enc = (byte[])data.Clone();
			Encrypter.Encode(enc);
			return new SecureString(Base64.Encode(enc));
		}
	}
}
