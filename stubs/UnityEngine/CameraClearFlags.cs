// Stand-in for the Unity engine (UnityEngine.CameraClearFlags): the engine can't run here; Unity's own numbers.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}
}
