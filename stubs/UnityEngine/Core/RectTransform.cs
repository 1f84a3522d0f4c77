// Stand-in for UnityEngine.RectTransform (engine): a Transform with a UI rectangle (anchors, pivot, size) kept as set.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f), m_sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
		public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
		public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
		/// <summary>
		/// anchoredPosition is just localPosition's x and y here; in Unity it is measured from the
		/// anchor reference point instead.
		/// </summary>
		public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
			set { Vector2 d = value - offsetMin; m_sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
			set { Vector2 d = value - offsetMax; m_sizeDelta += d; anchoredPosition += Vector2.Scale(d, m_pivot); }
		}
		Vector2 ParentSize()
		{
			RectTransform p = parent as RectTransform;
			return p != null ? p.rect.size : Vector2.zero;
		}
		public Rect rect
		{
			get
			{
				Vector2 size = m_sizeDelta + Vector2.Scale(m_anchorMax - m_anchorMin, ParentSize());
				return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
			}
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 ps = ParentSize();
			int i = (int)axis;
			Vector2 sd = m_sizeDelta;
			sd[i] = size - ps[i] * (m_anchorMax[i] - m_anchorMin[i]);
			m_sizeDelta = sd;
		}
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}
	}
}
