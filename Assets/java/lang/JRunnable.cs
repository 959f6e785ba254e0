namespace java.lang
{
	/// <summary>
	/// スレッドで実行する処理のインターフェース
	/// </summary>
	public interface JRunnable
	{
		void Run();
	}
}
