// Stand-in for the Unity engine (UnityEngine.SystemInfo): the engine can't run here; a plain PC as the device.
namespace UnityEngine
{
	public sealed class SystemInfo
	{
		private SystemInfo()
		{
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}
	}
}
