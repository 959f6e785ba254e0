using System;
using System.Linq;
using bririlin.unity.io;
using java.io;
using java.lang;
using java.util;
using Xunit;

public class JavaLayerTests
{
	[Fact]
	public void ByteListOutputStreamKeepsBytesAcrossItsBlocks()
	{
		byte[] data = Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray();
		ByteListOutputStream os = new ByteListOutputStream();
		os.Write(data[0]);
		os.Write(data, 1, 299);
		os.Write(data.Skip(300).ToArray());
		os.Flush();
		Assert.Equal(600, os.Size());
		Assert.Equal(data, os.ToByteArray());
		Assert.Equal(data.Skip(250).Take(20).ToArray(), os.ToByteArray(250, 20));
	}

	[Fact]
	public void BitArrayInputStreamReadsBackWhatBitArrayOutputStreamWrote()
	{
		int[] bits = { 1, 0, 1, 1, 0, 0, 1, 0, 1, 1, 1 };
		BitArrayOutputStream os = new BitArrayOutputStream();
		foreach (int b in bits)
		{
			os.Write(b);
		}
		BitArrayInputStream input = new BitArrayInputStream(os.ToByteArray());
		Assert.Equal(bits, bits.Select(b => input.Read()).ToArray());
	}

	[Fact]
	public void VectorInsertsSetsAndRemovesInJavasOrder()
	{
		Vector v = new Vector();
		v.AddElement("b");
		v.AddElement("c");
		v.InsertElementAt("a", 0);
		v.InsertElementAt("x", 3);
		v.SetElementAt("C", 2);
		v.AddElement("a");
		v.RemoveElement("a");
		v.RemoveElementAt(1);
		Assert.Equal(new object[] { "b", "x", "a" }, ((Vector<object>)v).ToArray());
		Assert.Equal("b", v.FirstElement());
		Assert.Equal("a", v.LastElement());
		string[] copy = new string[4];
		v.CopyInto(copy);
		Assert.Equal(new[] { "b", "x", "a", null }, copy);
	}

	[Fact]
	public void DataStreamsUseJavasByteFormat()
	{
		ByteArrayOutputStream bos = new ByteArrayOutputStream();
		DataOutputStream dos = new DataOutputStream(bos);
		dos.WriteInt(0x01020304);
		dos.WriteInt(-2);
		dos.WriteShort(-2);
		dos.WriteLong(-0x0102030405060708L);
		dos.WriteUTF("A\u0000\u00e9\u6f2b\ud83d\ude00");
		dos.Close();
		byte[] bytes = bos.ToByteArray();
		Assert.Equal("01020304FFFFFFFEFFFEFEFDFCFBFAF9F8F8000E41C080C3A9E6BCABEDA0BDEDB880", Convert.ToHexString(bytes));
		DataInputStream dis = new DataInputStream(new ByteArrayInputStream(bytes));
		Assert.Equal(0x01020304, dis.ReadInt());
		Assert.Equal(-2, dis.ReadInt());
		Assert.Equal(-2, dis.ReadShort());
		Assert.Equal(-0x0102030405060708L, dis.ReadLong());
		Assert.Equal("A\u0000\u00e9\u6f2b\ud83d\ude00", dis.ReadUTF());
		Assert.Equal(0, dis.Available());
	}

	[Fact]
	public void SubstringJTakesAnEndIndex()
	{
		string s = "manga studio";
		Assert.Equal("manga", s.SubstringJ(0, 5));
		Assert.Equal("studio", StringEx.SubstringJ(s, 6, 12));
		Assert.Equal("studio", s.SubstringJ(6));
		Assert.Equal("", s.SubstringJ(3, 3));
	}

	[Fact]
	public void JCalendarCountsMonthsFromZero()
	{
		JCalendar c = JCalendar.GetInstance();
		c.SetTimeInMillis(new DateTimeOffset(new DateTime(2024, 1, 15, 10, 20, 30, DateTimeKind.Local)).ToUnixTimeMilliseconds());
		Assert.Equal(new[] { 2024, 0, 15, 15, 10, 20, 30 }, new[] { JCalendar.YEAR, JCalendar.MONTH, JCalendar.DATE, JCalendar.DAY_OF_MONTH, JCalendar.HOUR_OF_DAY, JCalendar.MINUTE, JCalendar.SECOND }.Select(c.Get));
	}

	[Fact]
	public void JRandomGivesJavasSequenceForASeed()
	{
		JRandom r = new JRandom(42);
		Assert.Equal(-1170105035, r.NextInt());
		Assert.Equal(3, r.NextInt(10));
		Assert.Equal(-5843495416241995736L, r.NextLong());
	}

	[Fact]
	public void JThreadCurrentThreadIsOneObjectPerThread()
	{
		Assert.Same(JThread.CurrentThread(), JThread.CurrentThread());
		JThread inner = null;
		System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim();
		JThread thread = new JThread(() => { inner = JThread.CurrentThread(); done.Set(); });
		thread.Start();
		Assert.True(done.Wait(5000));
		Assert.Same(thread, inner);
		Assert.NotSame(thread, JThread.CurrentThread());
	}

	[Fact]
	public void UrlEncodingFollowsJavasFormEncoding()
	{
		Assert.Equal("%E6%BC%AB%E7%94%BB+a.b-c*d_e%7Ef%2Bg%2Fh", java.net.URLEncoder.Encode("漫画 a.b-c*d_e~f+g/h", "UTF-8"));
		Assert.Equal("漫画 a/b", java.net.URLDecoder.Decode("%E6%BC%AB%E7%94%BB+a%2Fb"));
	}
}
