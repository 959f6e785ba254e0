// Stand-in for the Unity engine (UnityEngine.Application): the engine can't run here; the network is reachable,
// the platform is a Linux player, and the data path is the project's Assets folder.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath
		{
			get { return Path.GetDirectoryName(StandIn.Host.ResourcesFolder.TrimEnd('/', '\\')); }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}
	}
}
