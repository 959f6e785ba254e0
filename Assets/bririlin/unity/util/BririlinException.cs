namespace bririlin.unity.util
{
	/// <summary>
	/// 例外の基底クラス。ユーザーに見せるメッセージを持ちます。
	/// </summary>
	public class BririlinException : System.Exception
	{
		/// <summary>
		/// 表示用メッセージ
		/// </summary>
		protected string displayMessage_;

		public BririlinException(string message, string displayMessage, System.Exception exception) : base(message, exception)
		{
			displayMessage_ = displayMessage;
		}
	}
}
