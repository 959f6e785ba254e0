// Stand-in for the Unity engine (UnityEngine.Debug): the engine can't run here; logs go to standard output and
// exceptions to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
}
