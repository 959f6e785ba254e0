// Stand-in for the Unity engine (UnityEngine.Quaternion): the engine can't run here; x, y, z, w are fields.
namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity
		{
			get { return new Quaternion { w = 1f }; }
		}
	}
}
