namespace bririlin.unity.util
{
	/// <summary>
	/// 要素を object で保持する FastVector
	/// </summary>
	public class FastVector : FastVector<object>
	{
		public FastVector() : base()
		{
		}
	}
}
