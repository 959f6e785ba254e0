namespace mySystem.lib.geom
{
	/// <summary>
	/// 線分
	/// </summary>
	public class Line
	{
		public Vector2D startPos = new Vector2D();
		public Vector2D endPos = new Vector2D();
	}
}
