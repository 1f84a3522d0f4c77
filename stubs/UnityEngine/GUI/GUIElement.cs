// Stand-in for UnityEngine.GUIElement, GUIText and GUITexture (engine, legacy screen-space UI): nothing is drawn; the
// screen rectangle is computed from the transform (viewport position and scale) and pixel inset/offset, text size
// approximated (a character is half the font size wide).
using System;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }
		/// <summary>
		/// The camera argument is ignored here. Unity measures the rectangle within that camera's
		/// viewport.
		/// </summary>
		public Rect GetScreenRect(Camera camera) { return GetScreenRect(); }
		public bool HitTest(Vector3 screenPosition) { return enabled && GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		string m_Text = "";
		Material m_Material;

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Vector2 pixelOffset { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool richText { get; set; } = true;
		public Color color { get; set; } = Color.white;
		public Material material
		{
			get { if (m_Material == null) { m_Material = new Material((Shader)null); m_Material.color = Color.white; } return m_Material; }
			set { m_Material = value; }
		}

		public override Rect GetScreenRect()
		{
			int size = fontSize > 0 ? fontSize : (font != null && font.fontSize > 0 ? font.fontSize : 16);
			string[] lines = m_Text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * size * 0.5f, h = lines.Length * size * lineSpacing;
			Vector3 p = transform != null ? transform.position : Vector3.zero;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int a = (int)anchor;
			x -= w * (a % 3) * 0.5f;
			y -= h * (2 - a / 3) * 0.5f;
			return new Rect(x, y, w, h);
		}
	}

	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public RectOffset border { get; set; } = new RectOffset();

		public override Rect GetScreenRect()
		{
			Vector3 p = transform != null ? transform.position : Vector3.zero;
			Vector3 s = transform != null ? transform.localScale : Vector3.zero;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			Rect inset = pixelInset;
			return new Rect(p.x * Screen.width - w * 0.5f + inset.x, p.y * Screen.height - h * 0.5f + inset.y, w + inset.width, h + inset.height);
		}
	}
}
