// Stand-in for the Unity engine (UnityEngine.TextureFormat, RenderTextureFormat, FilterMode, TextureWrapMode): the
// engine can't run here; Unity's own numbers, since the project casts its own enums to and from these.
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		RGB565 = 4,
		ARGB4444 = 5
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}
}
