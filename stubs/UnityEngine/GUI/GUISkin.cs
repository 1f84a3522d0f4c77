// Stand-in for UnityEngine.GUISkin (engine): the set of IMGUI styles; the default skin has the usual named styles.
namespace UnityEngine
{
	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = Make("box", 13);
		public GUIStyle label = Make("label", 13);
		public GUIStyle textField = Make("textfield", 13);
		public GUIStyle textArea = Make("textarea", 13);
		public GUIStyle button = Make("button", 13);
		public GUIStyle toggle = Make("toggle", 13);
		public GUIStyle window = Make("window", 13);
		public GUIStyle horizontalSlider = Make("horizontalslider", 0);
		public GUIStyle horizontalSliderThumb = Make("horizontalsliderthumb", 0);
		public GUIStyle verticalSlider = Make("verticalslider", 0);
		public GUIStyle verticalSliderThumb = Make("verticalsliderthumb", 0);
		public GUIStyle scrollView = Make("scrollview", 0);

		static GUIStyle Make(string name, int fontSize)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			s.fontSize = fontSize;
			s.normal.textColor = name == "label" || name == "button" || name == "toggle" || name == "box" ? Color.white : Color.black;
			s.wordWrap = name == "label" || name == "box" || name == "textarea";
			s.alignment = name == "button" || name == "box" ? TextAnchor.MiddleCenter : TextAnchor.UpperLeft;
			return s;
		}
	}
}
