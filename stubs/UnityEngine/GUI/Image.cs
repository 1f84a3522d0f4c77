// Stand-in for UnityEngine.UI.Image and RawImage (engine): uGUI pictures; sprite/texture and fill settings are kept.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		float m_FillAmount = 1f;
		Sprite m_Override;

		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return m_Override != null ? m_Override : sprite; } set { m_Override = value; } }
		public Type type { get; set; }
		public bool preserveAspect { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
