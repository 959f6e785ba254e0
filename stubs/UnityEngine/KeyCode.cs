// Stand-in for the Unity engine (UnityEngine.KeyCode): the engine can't run here; Unity's own numbers.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Home = 278,
		RightShift = 303,
		LeftShift = 304,
		LeftWindows = 311
	}
}
