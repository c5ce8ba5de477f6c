// Stand-in for the Unity engine: keys, mouse and touches, fed by the typed commands. A change
// typed between frames shows in the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>
	/// This Touch holds only a finger id, a position and a phase; Unity's Touch also has
	/// deltaPosition, tapCount and more.
	/// </summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>
		/// Unity's default sensitivity for the Mouse X and Mouse Y axes, per pixel moved.
		/// </summary>
		private const float mouseSensitivity = 0.1f;

		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		private static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
		private static Vector2 pendingMouseDelta;
		private static Vector2 mouseDelta;
		private static float pendingWheel;
		private static float wheel;
		private static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();

		private sealed class Finger
		{
			public Vector2 position;
			public bool isNew = true;
			public bool moved;
			public bool lifted;
			public TouchPhase phase;
		}

		public static Vector3 mousePosition { get; private set; }
		public static Vector2 compositionCursorPos { get; set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool anyKeyDown { get { return down.Count > 0; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X":
					return mouseDelta.x * mouseSensitivity;
				case "Mouse Y":
					return mouseDelta.y * mouseSensitivity;
				case "Mouse ScrollWheel":
					return wheel;
				// Any other axis name gives 0 in this stub, including Horizontal and Vertical.
				// Unity reads the axis from its input settings and throws an ArgumentException for
				// one that is not set up.
				default:
					return 0;
			}
		}

		internal static void Press(KeyCode key) { pendingDown.Add(key); }
		internal static void Release(KeyCode key) { pendingUp.Add(key); }
		internal static void Wheel(float delta) { pendingWheel += delta; }

		internal static void MoveMouse(float x, float y)
		{
			pendingMouseDelta += new Vector2(x, y) - (Vector2)mousePosition;
			mousePosition = new Vector3(x, y, 0);
		}

		internal static void PutFinger(int id, float x, float y)
		{
			if (!fingers.TryGetValue(id, out Finger finger) || finger.phase == TouchPhase.Ended)
			{
				finger = fingers[id] = new Finger();
			}
			finger.moved = true;
			finger.position = new Vector2(x, y);
		}

		internal static void LiftFinger(int id)
		{
			if (fingers.TryGetValue(id, out Finger finger))
			{
				finger.lifted = true;
			}
		}

		/// <summary>
		/// Turns what was typed since the last frame into this frame's state.
		/// </summary>
		internal static void BeginFrame()
		{
			down = pendingDown;
			up = pendingUp;
			pendingDown = new HashSet<KeyCode>();
			pendingUp = new HashSet<KeyCode>();
			held.UnionWith(down);
			held.ExceptWith(up);
			mouseDelta = pendingMouseDelta;
			pendingMouseDelta = Vector2.zero;
			wheel = pendingWheel;
			pendingWheel = 0;
			foreach (int id in fingers.Keys.ToArray())
			{
				Finger finger = fingers[id];
				if (finger.phase == TouchPhase.Ended)
				{
					fingers.Remove(id);
					continue;
				}
				// A new finger shows Began for one frame, even if it was lifted at once.
				finger.phase = finger.isNew ? TouchPhase.Began : finger.lifted ? TouchPhase.Ended : finger.moved ? TouchPhase.Moved : TouchPhase.Stationary;
				finger.moved = finger.isNew = false;
			}
			touches = fingers.Select(f => new Touch { fingerId = f.Key, position = f.Value.position, phase = f.Value.phase }).ToArray();
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			pendingDown.Clear();
			pendingUp.Clear();
			pendingMouseDelta = mouseDelta = Vector2.zero;
			pendingWheel = wheel = 0;
			fingers.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
