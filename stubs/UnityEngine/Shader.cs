// Stand-in for the Unity engine (UnityEngine.Shader): the engine can't run here; a named shader, nothing compiled.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private Shader()
		{
		}
	}
}
