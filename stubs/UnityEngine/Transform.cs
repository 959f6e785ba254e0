// Stand-in for the Unity engine (UnityEngine.Transform): the engine can't run here; keeps a position only.
namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform()
		{
		}

		public Vector3 position { get; set; }
	}
}
