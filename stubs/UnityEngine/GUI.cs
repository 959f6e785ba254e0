// Stand-in for the Unity engine (UnityEngine.GUI): the engine can't run here and there is no renderer; a label is
// not drawn but kept, with its place and style, in the record of the frame (StandIn.Host.LastFrame).
namespace UnityEngine
{
	public class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
			int size = style == null ? 13 : style.UsedSize();
			Color color = style == null || style.normal == null ? Color.white : style.normal.textColor;
			StandIn.Host.Draw(new StandIn.DrawnText(text, position.x, position.y, size, color));
		}
	}
}
