// Stand-in for UnityEngine.GUILayout and GUILayoutOption (engine): automatic-layout controls draw nothing; a text field
// hands back its text.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }

		public static void Box(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text ?? ""; }
	}
}
