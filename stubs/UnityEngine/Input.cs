// Stand-in for the Unity engine: Input and KeyCode, fed per frame by Host.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32
	}

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return new Vector3(Host.s_mousePos.x, Host.s_mousePos.y, 0f); }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Host.s_mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && Host.s_mouseUp;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && Host.s_mouseHeld;
		}

		/// <summary>"Mouse X" / "Mouse Y": this frame's pointer movement in pixels times 0.1.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
				return Host.s_mouseDelta.x * 0.1f;
			if (axisName == "Mouse Y")
				return Host.s_mouseDelta.y * 0.1f;
			return 0f;
		}

		public static int touchCount
		{
			get { return Host.touchCount; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.s_keysDown.Contains(key);
		}
	}
}
