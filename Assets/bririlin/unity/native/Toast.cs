namespace bririlin.unity.native
{
	/// <summary>
	/// トーストの表示時間です（BririlinPlugin.ShowToastの第二引数）。
	/// </summary>
	public static class Toast
	{
		public const int LENGTH_SHORT = 0;
	}
}
