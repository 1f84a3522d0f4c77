// Stand-in for UnityEngine.GUI (engine): immediate-mode controls draw nothing; the state the code sets is kept
// (color, depth, enabled, matrix, skin, control names and focus), buttons are never clicked (the Player clicks
// widgets, not IMGUI), and value controls hand back the value they were given.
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

		public static void Label(Rect position, string text) { Control(); }
		public static void Label(Rect position, string text, GUIStyle style) { Control(); }
		public static void Label(Rect position, GUIContent content) { Control(); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Control(); }
		public static void Label(Rect position, Texture image) { Control(); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Control(); }

		public static void Box(Rect position, string text) { Control(); }
		public static void Box(Rect position, string text, GUIStyle style) { Control(); }
		public static void Box(Rect position, GUIContent content) { Control(); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Control(); }
		public static void Box(Rect position, Texture image) { Control(); }

		public static bool Button(Rect position, string text) { Control(); return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { Control(); return false; }
		public static bool Button(Rect position, GUIContent content) { Control(); return false; }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { Control(); return false; }
		public static bool Button(Rect position, Texture image) { Control(); return false; }
		public static bool Button(Rect position, Texture image, GUIStyle style) { Control(); return false; }

		public static bool Toggle(Rect position, bool value, string text) { Control(); return value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { Control(); return value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { Control(); return value; }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { Control(); return value; }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { Control(); return value; }

		static string Limit(string text, int maxLength)
		{
			if (text == null) text = "";
			return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
		public static string TextField(Rect position, string text) { Control(); return Limit(text, -1); }
		public static string TextField(Rect position, string text, int maxLength) { Control(); return Limit(text, maxLength); }
		public static string TextField(Rect position, string text, GUIStyle style) { Control(); return Limit(text, -1); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { Control(); return Limit(text, maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar) { Control(); return Limit(password, -1); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { Control(); return Limit(password, -1); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { Control(); return Limit(password, maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { Control(); return Limit(password, maxLength); }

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
