namespace bririlin.unity.surface
{
	/// <summary>
	/// タッチ領域に結び付けられるUI部品
	/// </summary>
	public interface IComponent
	{
	}
}
