namespace bririlin.unity.ui
{
	/// <summary>
	/// Graphics.PushBlendModeの合成モード.
	/// </summary>
	public static class Paint
	{
		/// <summary>合成色を加算する</summary>
		public const int ADD = 1;
	}
}
