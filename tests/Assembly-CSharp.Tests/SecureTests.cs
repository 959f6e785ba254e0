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
}
