// Stand-in for the Unity engine (UnityEngine.Font): the engine can't run here; a named font with no glyphs.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		internal Font(string name)
		{
			this.name = name;
		}
	}
}
