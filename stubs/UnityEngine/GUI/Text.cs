// Stand-in for UnityEngine.UI.Text (engine): a uGUI label; the text and font settings are kept, preferred sizes are
// approximated from the text (a character is half the font size wide, rich-text tags do not count, lines wrap at the
// RectTransform's width).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
		string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public float lineSpacing { get; set; } = 1f;

		string Visible() { return supportRichText ? s_Tags.Replace(m_Text, "") : m_Text; }
		float CharWidth { get { return fontSize * 0.5f; } }
		float LineHeight { get { return fontSize * 1.15f * lineSpacing; } }

		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string l in Visible().Split('\n')) longest = Math.Max(longest, l.Length);
				return longest * CharWidth;
			}
		}
		public virtual float preferredHeight
		{
			get
			{
				RectTransform rt = rectTransform;
				float width = rt != null ? rt.rect.width : 0f;
				int lines = 0;
				foreach (string l in Visible().Split('\n'))
					lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / width)) : 1;
				return lines * LineHeight;
			}
		}
	}
}
