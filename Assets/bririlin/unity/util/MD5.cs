using java.lang;
using System;
using System.Text;
using System.Security.Cryptography;

namespace bririlin.unity.util
{

	/// <summary>
	/// MD5.
	/// </summary>
	public class MD5
	{
		
		/// <summary>
		/// Prevents a default instance of the <see cref="bririlin.unity.util.MD5"/> class from being created.
		/// </summary>
		private MD5()
		{
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="buf">Buffer.</param>
		public static string GetValue(byte[] buf)
		{
			byte[] hbuf = System.Security.Cryptography.MD5.Create().ComputeHash(buf);
			// The byte array of MD5 is encoded intact, and converted into a character string
			StringBuilder buff = new StringBuilder();
			for (int i = 0; i < hbuf.Length; i++)
			{
				// The 0xFF mask keeps each byte in 0..255, and a single hex digit is padded. So
				// 0x0A gives "0a", and the 16-byte hash always yields 32 characters.
				string sTemp = JInteger.ToHexString(0xFF & hbuf[i]);
				if (StringEx.Length(sTemp) == 1)
				{
					sTemp = "0" + sTemp;
				}
				buff.Append(sTemp);
			}
			return buff.ToString();
		}
	}
}
