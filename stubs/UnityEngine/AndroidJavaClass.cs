// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass): the engine can't run here and there is no Java
// side; a class is as inert as AndroidJavaObject.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
