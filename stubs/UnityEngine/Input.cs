// Stand-in for the Unity engine (UnityEngine.Input): the engine can't run here; the state of the mouse, touches
// and keys is what the program playing the Unity player's part feeds in through StandIn.Host.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return StandIn.Host.KeyHeld(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && StandIn.Host.mouseDown_;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && StandIn.Host.mouseDown_ && StandIn.Host.mouseDownFrame_ == StandIn.Host.Frame;
		}

		public static Vector3 mousePosition
		{
			get { return StandIn.Host.mousePosition_; }
		}

		public static bool multiTouchEnabled { get; set; } = true;

		public static int touchCount
		{
			get { return StandIn.Host.touchCount_; }
		}
	}
}
