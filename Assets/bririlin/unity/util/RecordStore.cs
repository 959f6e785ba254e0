using bririlin.unity.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// レコードストア(MIDP形式).
	/// ストア番号・レコード番号ごとのデータを、アプリ領域の rs/ストア番号/レコード番号.rec に置きます。
	/// </summary>
	public class RecordStore
	{
		private RecordStore() { }

		/// <summary>
		/// レコードを読み込みます。無ければ null
		/// </summary>
		public static byte[] ReadRecord(int rsId, int rcId)
		{
			return Storage.Read(StorageType.INTERNAL_STORAGE, true, "rs/" + rsId + "/" + rcId + ".rec");
		}
	}
}
