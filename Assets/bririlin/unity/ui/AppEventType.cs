namespace bririlin.unity.ui
{
	/// <summary>
	/// エンジンからアプリケーションに届くイベントの種類です.
	/// </summary>
	public enum AppEventType
	{
		/// <summary>
		/// アプリケーションが中断(バックグラウンドへ移動)しました.
		/// </summary>
		Suspend,

		/// <summary>
		/// アプリケーションが再開しました.
		/// </summary>
		Resume,

		/// <summary>
		/// 戻るキーが押されました.
		/// </summary>
		Back,
	}
}
