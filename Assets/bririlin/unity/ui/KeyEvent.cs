/*
 * Carries one key press or release as an action code (ACTION_DOWN 0, ACTION_UP 1) and a Unity key
 * code, and names Home, Escape and LeftWindows as the home, back and focus keys.
 */
namespace bririlin.unity.ui {
	public class KeyEvent {
		public const UnityEngine.KeyCode KEYCODE_HOME = UnityEngine.KeyCode.Home;
		public const UnityEngine.KeyCode KEYCODE_BACK = UnityEngine.KeyCode.Escape;
		public const UnityEngine.KeyCode KEYCODE_FOCUS = UnityEngine.KeyCode.LeftWindows;

		public const int ACTION_DOWN = 0;
		public const int ACTION_UP   = 1;

		private int  action_;
		private UnityEngine.KeyCode  keyCode_;


		public KeyEvent(int action, UnityEngine.KeyCode keyCode) {
			action_ = action;
			keyCode_ = keyCode;
		}


		public int  GetAction() {
			return action_;
		}

		public UnityEngine.KeyCode  GetKeyCode() {
			return keyCode_;
		}

		/// <summary>
		/// No repeat count is stored, so this is always 0.
		/// </summary>
		public int  GetRepeatCount() {
			return 0;
		}
	}
}
