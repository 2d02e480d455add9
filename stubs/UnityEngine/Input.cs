// Stand-in for Unity's engine: Input (keys, mouse, touches fed by FrameRunner), KeyCode, Touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightCommand = 309, RightWindows = 312,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Released = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }

		// Host feeding (FrameRunner): a key press is down and held for the next frame, then up on the frame after.
		internal static void PressKey(KeyCode key) { s_Down.Add(key); s_Held.Add(key); s_Released.Add(key); }
		internal static void SetMouse(Vector3 position, bool buttonDown)
		{
			mousePosition = position;
			bool held = s_Held.Contains(KeyCode.Mouse0) && !s_Released.Contains(KeyCode.Mouse0);
			if (buttonDown && !held) { s_Down.Add(KeyCode.Mouse0); s_Held.Add(KeyCode.Mouse0); s_Released.Remove(KeyCode.Mouse0); }
			else if (!buttonDown && held) { s_Up.Add(KeyCode.Mouse0); s_Held.Remove(KeyCode.Mouse0); }
			else if (buttonDown) s_Released.Remove(KeyCode.Mouse0);
		}
		internal static void AddTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			Vector2 delta = Vector2.zero;
			foreach (Touch old in s_Touches) if (old.fingerId == fingerId) delta = position - old.position;
			s_Touches.RemoveAll(t => t.fingerId == fingerId);
			s_Touches.Add(new Touch { fingerId = fingerId, position = position, rawPosition = position, deltaPosition = delta, phase = phase, tapCount = 1 });
		}
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Released) { s_Held.Remove(k); s_Up.Add(k); }
			s_Released.Clear();
			s_Touches.Clear();
		}
		internal static void Reset()
		{
			s_Down.Clear(); s_Held.Clear(); s_Up.Clear(); s_Released.Clear(); s_Touches.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
