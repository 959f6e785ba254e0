// Stand-in for the Unity engine (StandIn.DrawnText): the engine can't run here and there is no renderer, so each
// text the project hands the engine to draw is kept as one of these, in screen pixels from the top left.
using UnityEngine;

namespace StandIn
{
	public struct DrawnText
	{
		public readonly string text;
		public readonly float x;
		public readonly float y;
		public readonly int size;
		public readonly Color color;

		public DrawnText(string text, float x, float y, int size, Color color)
		{
			this.text = text;
			this.x = x;
			this.y = y;
			this.size = size;
			this.color = color;
		}

		public override string ToString()
		{
			return ((int)x) + "," + ((int)y) + " " + text;
		}
	}
}
