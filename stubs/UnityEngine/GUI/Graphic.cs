// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (engine): the base of drawable uGUI widgets; nothing is drawn,
// color/material/raycast settings are kept, cross-fades land on their end value at once.
namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		Color m_Color = Color.white;
		Material m_Material;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public virtual bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { Color c = targetColor; if (!useAlpha) c.a = m_Color.a; color = c; }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
		public virtual void SetAllDirty() { }
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}
}
