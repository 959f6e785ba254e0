namespace bririlin.unity.surface
{
	/// <summary>
	/// タッチコンポーネントに結び付けるUI部品のインターフェースです.
	/// </summary>
	public interface IComponent
	{
	}
}
