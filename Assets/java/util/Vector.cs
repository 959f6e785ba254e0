namespace java.util
{
	/// <summary>
	/// 要素を object で保持する可変長配列
	/// </summary>
	public class Vector : Vector<object>
	{
		public Vector() : base()
		{
		}

		public Vector(int initialCapacity) : base(initialCapacity)
		{
		}
	}
}
