// Stand-in for the Unity engine (UnityEngine.Vector3): the engine can't run here; x, y and z are fields, as in Unity.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
		}

		public override string ToString()
		{
			return "(" + Color.F(x, "F1") + ", " + Color.F(y, "F1") + ", " + Color.F(z, "F1") + ")";
		}
	}
}
