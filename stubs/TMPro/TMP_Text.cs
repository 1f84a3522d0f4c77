// Stand-in for TextMeshPro's TMP_Text, TextMeshPro and TextMeshProUGUI: keep the text and font settings; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		string m_text = "";

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public TMP_FontAsset font { get; set; }
		public float fontSize { get; set; } = 36f;
		public FontStyles fontStyle { get; set; }
		public Vector4 margin { get; set; }
		public Bounds bounds { get; set; }

		public void SetText(string text) { this.text = text; }
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
