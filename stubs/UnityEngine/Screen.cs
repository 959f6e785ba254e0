// Stand-in for the Unity engine (UnityEngine.Screen): the engine can't run here; the screen is 1280x720 at 320 dpi
// unless the host sets another size with SetResolution (or another dpi through StandIn.Host.Dpi).
namespace UnityEngine
{
	public sealed class Screen
	{
		private static int width_ = 1280;
		private static int height_ = 720;

		private Screen()
		{
		}

		public static int width
		{
			get { return width_; }
		}

		public static int height
		{
			get { return height_; }
		}

		public static float dpi
		{
			get { return StandIn.Host.Dpi; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			width_ = width;
			height_ = height;
		}
	}
}
