using java.io;

namespace bririlin.unity.util
{
	/// <summary>
	/// ストリームへ書き出し、読み戻せるオブジェクト
	/// </summary>
	public interface ISerializable
	{
		void Serialize(OutputStream stream);
		void Deserialize(InputStream stream);
	}
}
