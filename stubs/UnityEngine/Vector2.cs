// Stand-in for the Unity engine (UnityEngine.Vector2): the engine can't run here; x and y are fields, as in Unity.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public void Set(float newX, float newY)
		{
			x = newX;
			y = newY;
		}

		public override string ToString()
		{
			return "(" + Color.F(x, "F1") + ", " + Color.F(y, "F1") + ")";
		}
	}
}
