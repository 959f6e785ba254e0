using System.Text;
using bririlin.unity.util;
using Xunit;

public class UtilTests
{
	[Fact]
	public void Base64GivesTheKnownValueAndDecodesWhatItEncoded()
	{
		Assert.Equal("TWFuZ2E=", Base64.Encode("Manga"));
		byte[] data = { 0, 1, 2, 250, 255, 128 };
		Assert.Equal(data, Base64.Decode(Base64.Encode(data)));
		Assert.Equal("Manga", Encoding.UTF8.GetString(Base64.Decode("TWFuZ2E=")));
	}

	[Fact]
	public void Md5GivesTheKnownValue()
	{
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5.GetValue(new byte[0]));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.GetValue(Encoding.UTF8.GetBytes("abc")));
	}
}
