using System.Reflection;
using bririlin.unity.secure;
using Xunit;

public class SecureTests
{
	[Fact]
	public void TamperedXIntIsDetectedAndCountedInXConfig()
	{
		int before = XConfig.HackingCount;
		Assert.Equal(1234, (int)new XInt(1234));
		Assert.Equal(before, XConfig.HackingCount);
		object boxed = new XInt(1234);
		FieldInfo field = typeof(XInt).GetField("value_", BindingFlags.NonPublic | BindingFlags.Instance);
		field.SetValue(boxed, (int)field.GetValue(boxed) ^ 0x10);
		Assert.Equal(1234 ^ 0x10, (int)(XInt)boxed);
		Assert.Equal(before + 1, XConfig.HackingCount);
	}

	// 幅の違う保護された数でも、同じ値なら等しく、大小は値で比べる
	[Fact]
	public void ProtectedNumbersOfOtherWidthsCompareByValue()
	{
		object[] fives = { new XByte((sbyte)5), new XShort((short)5), new XInt(5), new XLong(5L) };
		object[] sixes = { new XByte((sbyte)6), new XShort((short)6), new XInt(6), new XLong(6L) };
		Assert.All(new[] { fives[0], fives[2], fives[3] }, a => Assert.All(fives, b => Assert.True(a.Equals(b))));
		Assert.True(fives[1].Equals(fives[3]));
		Assert.Equal(-1, new XByte((sbyte)5).CompareTo(sixes[3]));
		Assert.Equal(-1, new XShort((short)5).CompareTo(sixes[3]));
		Assert.All(sixes, b => Assert.Equal(-1, new XInt(5).CompareTo(b)));
		Assert.All(sixes, b => Assert.Equal(-1, new XLong(5L).CompareTo(b)));
	}
}
