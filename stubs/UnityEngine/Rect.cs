// Stand-in for the Unity engine (UnityEngine.Rect): the engine can't run here; a rectangle by position and size.
namespace UnityEngine
{
	public struct Rect
	{
		private float x_;
		private float y_;
		private float width_;
		private float height_;

		public Rect(float x, float y, float width, float height)
		{
			x_ = x;
			y_ = y;
			width_ = width;
			height_ = height;
		}

		public float x { get { return x_; } set { x_ = value; } }

		public float y { get { return y_; } set { y_ = value; } }

		public float width { get { return width_; } set { width_ = value; } }

		public float height { get { return height_; } set { height_ = value; } }

		public Vector2 center
		{
			get { return new Vector2(x_ + width_ / 2f, y_ + height_ / 2f); }
		}
	}
}
