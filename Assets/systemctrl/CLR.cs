namespace systemctrl
{
	/// <summary>
	/// キー入力のビット（Canvas のキー状態）
	/// </summary>
	public enum CLR
	{
		/// <summary>
		/// 上
		/// </summary>
		UP = 1 << 17,

		/// <summary>
		/// 下
		/// </summary>
		DOWN = 1 << 19,

		/// <summary>
		/// 決定
		/// </summary>
		A = 1 << 20,

		/// <summary>
		/// 画面タップで閉じる（右ソフトキー「戻る」）
		/// </summary>
		TAP = 1 << 22,
	}
}
