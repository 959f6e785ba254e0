// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the engine can't run here; the base of the project's
// scripts. The program that plays the Unity player's part sends them Unity's messages (see StandIn.Host).
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
	}
}
