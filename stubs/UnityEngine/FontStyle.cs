// Stand-in for the Unity engine (UnityEngine.FontStyle): the engine can't run here; Unity's own numbers.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2
	}
}
