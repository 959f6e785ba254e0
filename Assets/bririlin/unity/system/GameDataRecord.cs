using java.io;
using java.util;
using bririlin.unity.util;

namespace bririlin.unity.system
{
	/// <summary>
	/// サーバーのゲームデータ1件(ユーザー・番号ごとの名前付きデータ).
	/// dataSet_ には { 名前(string), 値(byte[]) } を並べます。
	/// </summary>
	public class GameDataRecord
	{
		public SecureInt userId_ = new SecureInt(0);
		public SecureInt friendId_ = new SecureInt(0);
		public SecureInt number_ = new SecureInt(0);
		public Vector dataSet_ = new Vector();
		public bool isInsert_;
		public bool exist_;

		public GameDataRecord()
		{
		}

		public int GetNumber()
		{
			return number_.Get();
		}

		/// <summary>
		/// 送信するデータを追加します(同じ名前は置き換え)
		/// </summary>
		public void Add(string name, byte[] value)
		{
			for (int i = 0; i < dataSet_.Size(); i++) {
				object[] d = (object[])dataSet_.ElementAt(i);
				if ((string)d[0] == name) {
					d[1] = value;
					return;
				}
			}
			dataSet_.AddElement(new object[] { name, value });
		}

		public void Add(string name, long value)
		{
			ByteArrayOutputStream bos = new ByteArrayOutputStream();
			StreamUtil.WriteLong(bos, value);
			Add(name, bos.ToByteArray());
		}

		/// <summary>
		/// サーバーから受け取ったデータを設定します
		/// </summary>
		public void Acquire(string name, byte[] value)
		{
			Add(name, value);
		}

		/// <summary>
		/// 複製します
		/// </summary>
		/// <param name="withValue">false: 名前だけを複製します(取得の問い合わせ用)</param>
		public GameDataRecord Copy(bool withValue)
		{
			GameDataRecord g = new GameDataRecord();
			g.userId_ = new SecureInt(userId_.Get());
			g.friendId_ = new SecureInt(friendId_.Get());
			g.number_ = new SecureInt(number_.Get());
			g.isInsert_ = isInsert_;
			g.exist_ = exist_;
			for (int i = 0; i < dataSet_.Size(); i++) {
				object[] d = (object[])dataSet_.ElementAt(i);
				g.dataSet_.AddElement(new object[] { d[0], withValue ? d[1] : null });
			}
			return g;
		}

		public GameDataRecord Clone()
		{
			return Copy(true);
		}

		/// <summary>
		/// 送信用に書き出します(フレンドID, 番号, 件数, {名前, 長さ(-1:null), 値}...)
		/// </summary>
		public void Pack(ByteArrayOutputStream bos)
		{
			StreamUtil.WriteInt(bos, friendId_.Get());
			StreamUtil.WriteInt(bos, number_.Get());
			StreamUtil.WriteInt(bos, dataSet_.Size());
			for (int i = 0; i < dataSet_.Size(); i++) {
				object[] d = (object[])dataSet_.ElementAt(i);
				StreamUtil.WriteString(bos, (string)d[0]);
				StreamUtil.Write(bos, (byte[])d[1], true);
			}
		}
	}
}
