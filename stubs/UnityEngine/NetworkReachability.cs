// Stand-in for the Unity engine (UnityEngine.NetworkReachability): the engine can't run here; Unity's own numbers.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}
}
