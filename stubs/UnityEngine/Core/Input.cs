// Stand-in for the Unity engine's Input (UnityEngine): answers what EngineHost delivered for this frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		internal static Vector3 s_MousePosition, s_PendingMousePosition, s_PrevMousePosition;
		internal static bool s_Mouse, s_PendingMouse, s_MouseDown, s_MouseUp;
		internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		/// <summary>"Mouse X"/"Mouse Y" give the mouse movement since the last frame; other axes are 0.</summary>
		public static float GetAxisRaw(string axisName) {
			if (axisName == "Mouse X") return s_MousePosition.x - s_PrevMousePosition.x;
			if (axisName == "Mouse Y") return s_MousePosition.y - s_PrevMousePosition.y;
			return 0f;
		}

		// Every virtual button is the primary mouse button (as "Fire1" is).
		public static bool GetButton(string buttonName) { return s_Mouse; }
		public static bool GetButtonDown(string buttonName) { return s_MouseDown; }
		public static bool GetButtonUp(string buttonName) { return s_MouseUp; }

		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		// Start of a frame: the delivered state becomes this frame's state, with its edges.
		internal static void BeginFrame() {
			s_PrevMousePosition = s_MousePosition;
			s_MousePosition = s_PendingMousePosition;
			s_MouseDown = s_PendingMouse && !s_Mouse;
			s_MouseUp = !s_PendingMouse && s_Mouse;
			s_Mouse = s_PendingMouse;
			s_KeysDown.Clear();
			foreach (KeyCode k in s_PendingKeys) s_KeysDown.Add(k);
			s_PendingKeys.Clear();
		}
		internal static void Reset() {
			s_MousePosition = s_PendingMousePosition = s_PrevMousePosition = new Vector3(0f, 0f, 0f);
			s_Mouse = s_PendingMouse = s_MouseDown = s_MouseUp = false;
			s_PendingKeys.Clear(); s_KeysDown.Clear();
			s_Touches = new Touch[0];
		}
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
