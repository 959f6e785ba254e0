// Stand-in for the Unity engine (UnityEngine.RuntimePlatform): the engine can't run here; Unity's own numbers.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		LinuxPlayer = 13
	}
}
