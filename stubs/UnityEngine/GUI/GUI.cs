// Stand-in for UnityEngine.GUI (engine): immediate-mode controls draw nothing; the state the code sets is kept
// (color, depth, enabled, matrix, skin, control names and focus). Each OnGUI pass notes the controls it draws, which the
// Player lists (`dump`) and uses: a button or toggle pressed by its text answers in the next frame's mouse-up pass, and
// text typed into the n-th text field of the screen is what that field hands back in the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		static string s_NextControlName;
		static string s_FocusedControl = "";
		static readonly Stack<Rect> s_Groups = new Stack<Rect>();
		static List<string> s_Drawn = new List<string>();
		static int s_Fields;
		static string s_Press, s_Typed;
		static int s_TypedField;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = "";

		public static GUISkin skin
		{
			get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; }
			set { s_Skin = value; }
		}

		static void Control()
		{
			if (s_NextControlName != null) { GUIUtility.NameControl(s_NextControlName); s_NextControlName = null; }
		}

		// The Player's side: the controls of the last pass, and a press or typing for the next frame.
		public static IList<string> Drawn { get { return s_Drawn; } }
		public static void Press(string text) { s_Press = text; }
		public static void Type(int field, string text) { s_TypedField = field; s_Typed = text; }
		internal static bool PressPending { get { return s_Press != null; } }
		internal static void BeginPass() { s_Drawn = new List<string>(); s_Fields = 0; }
		internal static void EndFrame() { s_Press = null; s_Typed = null; }

		static void Draw(string kind, string text, string state = "")
		{
			Control();
			if (!string.IsNullOrEmpty(text) || kind != "Label" && kind != "Box") s_Drawn.Add(kind + " \"" + (text ?? "").Replace("\n", "\\n") + "\"" + state);
		}

		static bool Pressed(string text)
		{
			Draw("Button", text);
			if (s_Press == null || s_Press != text || Event.current.type != EventType.MouseUp) return false;
			s_Press = null;
			return true;
		}

		static bool Toggled(bool value, string text)
		{
			Draw("Toggle", text, value ? " on" : " off");
			if (s_Press == null || s_Press != text || Event.current.type != EventType.MouseUp) return value;
			s_Press = null;
			changed = true;
			return !value;
		}

		static string Field(string text, int maxLength, char mask)
		{
			string name = s_NextControlName;
			int n = ++s_Fields;
			if (s_Typed != null && s_TypedField == n)
			{
				text = s_Typed;
				s_Typed = null;
				changed = true;
				if (name != null) FocusControl(name);
			}
			text = Limit(text, maxLength);
			Draw((mask == '\0' ? "TextField #" : "PasswordField #") + n, mask == '\0' ? text : new string(mask, text.Length));
			return text;
		}

		public static void Label(Rect position, string text) { Draw("Label", text); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", text); }
		public static void Label(Rect position, GUIContent content) { Draw("Label", content?.text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("Label", content?.text); }
		public static void Label(Rect position, Texture image) { Control(); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Control(); }

		public static void Box(Rect position, string text) { Draw("Box", text); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", text); }
		public static void Box(Rect position, GUIContent content) { Draw("Box", content?.text); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Draw("Box", content?.text); }
		public static void Box(Rect position, Texture image) { Control(); }

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text); }
		public static bool Button(Rect position, GUIContent content) { return Pressed(content?.text); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Pressed(content?.text); }
		/// <summary>
		/// Image buttons never report a press here, because a press is matched by text; Unity
		/// returns true when one is clicked.
		/// </summary>
		public static bool Button(Rect position, Texture image) { Control(); return false; }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Control(); return false; }

		public static bool Toggle(Rect position, bool value, string text) { return Toggled(value, text); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggled(value, text); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggled(value, content?.text); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Toggled(value, content?.text); }
		/// <summary>
		/// An image toggle never flips here, unlike Unity, where a click inverts it.
		/// </summary>
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { Control(); return value; }

		static string Limit(string text, int maxLength)
		{
			if (text == null) text = "";
			return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
		public static string TextField(Rect position, string text) { return Field(text, -1, '\0'); }
		public static string TextField(Rect position, string text, int maxLength) { return Field(text, maxLength, '\0'); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Field(text, -1, '\0'); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(text, maxLength, '\0'); }
		public static string PasswordField(Rect position, string password, char maskChar) { return Field(password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return Field(password, -1, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return Field(password, maxLength, maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Field(password, maxLength, maskChar); }

		/// <summary>
		/// Only clamps here; the value never moves by dragging as it does in Unity.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Control();
			return Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return HorizontalSlider(position, value, leftValue, rightValue); }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static void BeginGroup(Rect position) { s_Groups.Push(position); }
		public static void BeginGroup(Rect position, string text) { s_Groups.Push(position); }
		public static void BeginGroup(Rect position, GUIStyle style) { s_Groups.Push(position); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { s_Groups.Push(position); }
		public static void EndGroup()
		{
			if (s_Groups.Count == 0) { Debug.LogError("You are popping more GUIClips than you are pushing. Make sure they are balanced."); return; }
			s_Groups.Pop();
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			s_Groups.Push(position);
			float maxX = Math.Max(0f, viewRect.width - position.width), maxY = Math.Max(0f, viewRect.height - position.height);
			return new Vector2(Mathf.Clamp(scrollPosition.x, 0f, maxX), Mathf.Clamp(scrollPosition.y, 0f, maxY));
		}
		public static void EndScrollView() { EndGroup(); }
		public static void EndScrollView(bool handleScrollWheel) { EndGroup(); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func); }
		/// <summary>
		/// The rect comes back unchanged, so a window cannot be dragged here as it can in Unity.
		/// </summary>
		static Rect DoWindow(int id, Rect clientRect, WindowFunction func)
		{
			s_Groups.Push(clientRect);
			try { if (func != null) func(id); }
			finally { s_Groups.Pop(); }
			return clientRect;
		}

		public static void SetNextControlName(string name) { s_NextControlName = name; }
		public static string GetNameOfFocusedControl() { return s_FocusedControl; }
		public static void FocusControl(string name)
		{
			s_FocusedControl = name ?? "";
			GUIUtility.keyboardControl = string.IsNullOrEmpty(name) ? 0 : GUIUtility.IdOf(name);
		}
	}
}
