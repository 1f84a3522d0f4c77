// Stand-in for UnityEngine.TextMesh (engine): 3D text; nothing is drawn, the text and font settings are kept.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public bool richText { get; set; } = true;
	}
}
