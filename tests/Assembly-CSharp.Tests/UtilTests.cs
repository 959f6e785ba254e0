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
}
