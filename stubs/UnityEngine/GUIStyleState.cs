// Stand-in for the Unity engine (UnityEngine.GUIStyleState): the engine can't run here; the text colour of a style.
namespace UnityEngine
{
	public sealed class GUIStyleState
	{
		public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
	}
}
