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

	[Fact]
	public void MatrixAndTransformComposeAndMapPointsAsTheMathsSays()
	{
		float x = 1, y = 1;
		bririlin.unity.ui.Matrix.Scale(2, 2).PostTranslate(10, 5).MapPoints(ref x, ref y);
		Assert.Equal(new[] { 12f, 7f }, new[] { x, y });
		x = 1; y = 1;
		bririlin.unity.ui.Matrix.Scale(2, 2).PreTranslate(10, 5).MapPoints(ref x, ref y);
		Assert.Equal(new[] { 22f, 12f }, new[] { x, y });
		Assert.True(bririlin.unity.ui.Matrix.Scale(2, 2).Equals(bririlin.unity.ui.Matrix.Scale(2, 2)));
		Assert.False(bririlin.unity.ui.Matrix.Scale(2, 2).Equals(bririlin.unity.ui.Matrix.Scale(2, 3)));

		bririlin.unity.m3d4.util3d.Transform t = new bririlin.unity.m3d4.util3d.Transform();
		t.Translate(1, 2, 3);
		t.Scale(2, 2, 2);
		float tx = 1, ty = 1, tz = 1;
		t.TransVector(ref tx, ref ty, ref tz);
		Assert.Equal(new[] { 3f, 4f, 5f }, new[] { tx, ty, tz });
	}

	private class Box : dalviren.bsp.IBspObject
	{
		public UnityEngine.Rect rect;
		private dalviren.bsp.BspKey key_;
		public dalviren.bsp.BspKey GetBspKey() { return key_; }
		public void SetBspKey(dalviren.bsp.BspKey key) { key_ = key; }
		public bool GetBspRect(out UnityEngine.Rect r) { r = rect; return true; }
	}

	[Fact]
	public void BspMapReturnsWhatLiesInARangeAndNotWhatLiesOutside()
	{
		dalviren.bsp.BspMap<Box> map = new dalviren.bsp.BspMap<Box>(100, 100);
		Box near = new Box { rect = new UnityEngine.Rect(10, 10, 20, 20) };
		Box far = new Box { rect = new UnityEngine.Rect(700, 700, 20, 20) };
		map.Add(near);
		map.Add(far);
		Assert.Equal(new[] { near }, map.GetRange(0, 0, 100, 100));
		far.rect = new UnityEngine.Rect(50, 50, 10, 10);
		map.Update(far);
		Assert.Equal(2, map.GetRange(0, 0, 100, 100).Length);
		map.Remove(near);
		Assert.Equal(new[] { far }, map.GetRange(0, 0, 100, 100));
	}
}
