// Stand-in for UnityEngine.Input (engine): key, mouse and axis state set by the runner (Engine.PressKey etc.); a pressed key is down for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_pending = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static string s_pendingText = "", s_text = "";
		static HashSet<KeyCode> s_released = new HashSet<KeyCode>();
		internal static List<Event> s_keyEvents = new List<Event>();   // this frame's key presses and releases, as OnGUI's key events
		internal static Vector3 s_mousePosition;
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void Press(KeyCode key) { lock (s_pending) s_pending.Add(key); }
		internal static void Type(string text) { lock (s_pending) s_pendingText += text; }

		internal static void BeginFrame()
		{
			lock (s_pending)
			{
				s_up = s_held;
				s_held = new HashSet<KeyCode>(s_pending);
				s_down = new HashSet<KeyCode>(s_pending);
				s_keyEvents = new List<Event>();
				foreach (KeyCode k in s_released) s_keyEvents.Add(new Event(EventType.KeyUp) { keyCode = k });
				foreach (KeyCode k in s_pending) s_keyEvents.Add(new Event(EventType.KeyDown) { keyCode = k });
				s_released = new HashSet<KeyCode>(s_pending);
				s_pending.Clear();
				s_text = s_pendingText;
				s_pendingText = "";
			}
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool GetButton(string name) { return GetKey(ButtonKey(name)); }
		public static bool GetButtonDown(string name) { return GetKeyDown(ButtonKey(name)); }
		public static bool GetButtonUp(string name) { return GetKeyUp(ButtonKey(name)); }
		/// <summary>
		/// An axis that was never set reads 0 here; Unity throws an ArgumentException for an axis
		/// not set up in its input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return s_axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static void ResetInputAxes() { s_axes.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear(); }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxis("Mouse ScrollWheel")); } }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static string inputString { get { return s_text; } }

		/// <summary>
		/// An unknown name maps to KeyCode.None and so reads as not pressed; Unity throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		static KeyCode KeyOf(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			switch (name.ToLowerInvariant())
			{
				case "space": return KeyCode.Space;
				case "enter": case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
			}
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		static KeyCode ButtonKey(string name)
		{
			switch (name)
			{
				case "Fire1": return KeyCode.Mouse0;
				case "Fire2": return KeyCode.Mouse1;
				case "Fire3": return KeyCode.Mouse2;
				case "Jump": return KeyCode.Space;
				case "Submit": return KeyCode.Return;
				case "Cancel": return KeyCode.Escape;
			}
			return KeyOf(name);
		}
	}
}
