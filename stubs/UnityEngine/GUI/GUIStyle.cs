// Stand-in for UnityEngine.GUIStyle, GUIStyleState and GUIContent (engine): IMGUI style data kept as set; sizes are
// approximated (a character is half the font size wide, a line is the font size high).
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;

		internal GUIStyleState Clone() { return new GUIStyleState { textColor = textColor, background = background }; }
	}

	[Serializable]
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		/// <summary>
		/// This stub builds a new object on every read. Unity's none is one shared static instance.
		/// </summary>
		public static GUIContent none { get { return new GUIContent(""); } }

		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset border = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;
		public Vector2 contentOffset;

		/// <summary>
		/// This stub returns a fresh style on every read. Unity hands out one cached instance.
		/// </summary>
		public static GUIStyle none { get { return new GUIStyle(); } }

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = other.normal.Clone(); hover = other.hover.Clone(); active = other.active.Clone(); focused = other.focused.Clone();
			onNormal = other.onNormal.Clone(); onHover = other.onHover.Clone(); onActive = other.onActive.Clone(); onFocused = other.onFocused.Clone();
			padding = Copy(other.padding); margin = Copy(other.margin); border = Copy(other.border); overflow = Copy(other.overflow);
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
			richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight; contentOffset = other.contentOffset;
		}
		static RectOffset Copy(RectOffset r) { return r == null ? new RectOffset() : new RectOffset(r.left, r.right, r.top, r.bottom); }

		internal int EffectiveFontSize { get { return fontSize > 0 ? fontSize : (font != null && font.fontSize > 0 ? font.fontSize : 13); } }
		public float lineHeight { get { return EffectiveFontSize; } }

		public Vector2 CalcSize(GUIContent content)
		{
			string text = content != null ? content.text ?? "" : "";
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * EffectiveFontSize * 0.5f + padding.horizontal;
			float h = lines.Length * lineHeight + padding.vertical;
			return new Vector2(fixedWidth > 0f ? fixedWidth : w, fixedHeight > 0f ? fixedHeight : h);
		}
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f) return fixedHeight;
			string text = content != null ? content.text ?? "" : "";
			float inner = Math.Max(1f, width - padding.horizontal);
			int lines = 0;
			foreach (string l in text.Split('\n'))
				lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(l.Length * EffectiveFontSize * 0.5f / inner)) : 1;
			return lines * lineHeight + padding.vertical;
		}

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}
}
