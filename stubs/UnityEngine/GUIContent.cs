// Stand-in for the Unity engine (UnityEngine.GUIContent): the engine can't run here; the text to measure or draw.
namespace UnityEngine
{
	public class GUIContent
	{
		public GUIContent()
		{
		}

		public string text { get; set; } = "";
	}
}
