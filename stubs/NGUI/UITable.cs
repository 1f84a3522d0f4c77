// Stand-in for NGUI 2.x UITable: lays its children out in rows and columns by their widget bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform t in transform)
				if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
			if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			return list;
		}
	}

	public void Reposition()
	{
		float x = padding.x, y = padding.y, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 size = Vector3.Scale(b.size, t.localScale), center = Vector3.Scale(b.center, t.localScale);
			Vector3 pos = t.localPosition;
			pos.x = x + size.x * 0.5f - center.x;
			pos.y = direction == Direction.Down ? -y - size.y * 0.5f - center.y : y + size.y * 0.5f - center.y;
			t.localPosition = pos;
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y);
			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				x = padding.x;
				y += rowHeight + padding.y * 2f;
				rowHeight = 0f;
			}
		}
	}

	void Start() { Reposition(); }
	void LateUpdate() { if (repositionNow) { repositionNow = false; Reposition(); } }
}
