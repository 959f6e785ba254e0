// Stand-in for the Unity engine (UnityEngine.AudioClip): the engine can't run here and plays no sound; a clip is
// silent and has a length, so that a source playing it stops in time.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float length_;

		internal AudioClip(string name, float length)
		{
			this.name = name;
			length_ = length;
		}
	}
}
