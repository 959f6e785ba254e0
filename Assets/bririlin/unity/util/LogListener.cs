namespace bririlin.unity.util
{
	/// <summary>
	/// Log の出力を受け取るリスナー
	/// </summary>
	public interface LogListener
	{
		void OnRecvLog(string text);
	}
}
