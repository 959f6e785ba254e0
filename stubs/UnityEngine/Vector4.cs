// Stand-in for the Unity engine (UnityEngine.Vector4): the engine can't run here; only handed to materials.
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
}
