namespace mySystem.ui
{
	/// <summary>
	/// 文字・画像の配置アンカー（GraphicsEx.GetAnchorPos / DrawAnchorString のビット）
	/// </summary>
	public static class DisplayAnchorPos
	{
		/// <summary>
		/// 左寄せ
		/// </summary>
		public const int LEFT_SIDE = 1;

		/// <summary>
		/// 右寄せ
		/// </summary>
		public const int RIGHT_SIDE = 4;

		/// <summary>
		/// 下端・横中央
		/// </summary>
		public const int BOTTOM_CENTER = 64 | 256;
	}
}
