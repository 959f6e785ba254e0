// Stand-in for the Unity engine (UnityEngine.ComputeBuffer): the engine can't run here; only its type is checked.
namespace UnityEngine
{
	public sealed class ComputeBuffer
	{
		private ComputeBuffer()
		{
		}
	}
}
