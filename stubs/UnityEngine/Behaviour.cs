// Stand-in for the Unity engine (UnityEngine.Behaviour): the engine can't run here; a base class only.
namespace UnityEngine
{
	public class Behaviour : Component
	{
	}
}
