// Stand-in for UnityEngine.UI.LayoutElement and ScrollRect (engine): layout sizes and scroll positions are kept as set;
// no layout pass runs.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public virtual bool ignoreLayout { get; set; }
		public virtual float minWidth { get; set; } = -1f;
		public virtual float minHeight { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
		public virtual float preferredHeight { get; set; } = -1f;
		public virtual float flexibleWidth { get; set; } = -1f;
		public virtual float flexibleHeight { get; set; } = -1f;
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		Vector2 m_Normalized = new Vector2(0f, 1f);

		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public Vector2 normalizedPosition
		{
			get { return m_Normalized; }
			set
			{
				Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if (v == m_Normalized) return;
				m_Normalized = v;
				if (horizontalScrollbar != null) horizontalScrollbar.value = v.x;
				if (verticalScrollbar != null) verticalScrollbar.value = v.y;
				onValueChanged.Invoke(v);
			}
		}
		public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
		public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
	}
}
