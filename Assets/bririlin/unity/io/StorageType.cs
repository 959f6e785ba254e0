namespace bririlin.unity.io
{
	/// <summary>
	/// Storage の保存先の種類
	/// </summary>
	public class StorageType
	{
		/// <summary>
		/// アプリ専用の書き込める領域
		/// </summary>
		public const int INTERNAL_STORAGE = 1;

		/// <summary>
		/// アプリに同梱された読み込み専用のデータ
		/// </summary>
		public const int RESOURCE = 3;

		private StorageType() { }
	}
}
