// Stand-in for NGUI 2.x UIAnchor: places its object on a side of a container widget (or the screen) plus a relative offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public UIWidget widgetContainer;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 relativeOffsetPixelAdjust = Vector2.zero;

	void Update() { ManualUpdate(); }

	public void ManualUpdate()
	{
		Vector3 min, max;
		if (widgetContainer != null)
		{
			Transform t = widgetContainer.cachedTransform;
			Vector2 off = widgetContainer.pivotOffset;
			Vector3 a = t.TransformPoint(new Vector3(-off.x, -off.y - 1f, 0f));
			Vector3 b = t.TransformPoint(new Vector3(1f - off.x, -off.y, 0f));
			min = Vector3.Min(a, b); max = Vector3.Max(a, b);
		}
		else
		{
			// Measures the UIRoot size around the parent; NGUI measures the UI camera's screen
			// rectangle instead.
			float h = UIRoot.height, w = UIRoot.width;
			Transform p = transform.parent;
			Vector3 a = new Vector3(-w * 0.5f, -h * 0.5f, 0f), b = new Vector3(w * 0.5f, h * 0.5f, 0f);
			if (p != null) { a = p.TransformPoint(a); b = p.TransformPoint(b); }
			min = Vector3.Min(a, b); max = Vector3.Max(a, b);
		}
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? min.x : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? max.x : (min.x + max.x) * 0.5f;
		float y = side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? max.y : side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? min.y : (min.y + max.y) * 0.5f;
		Vector3 pos = new Vector3(x + relativeOffset.x * (max.x - min.x) + relativeOffsetPixelAdjust.x, y + relativeOffset.y * (max.y - min.y) + relativeOffsetPixelAdjust.y, transform.position.z);
		if (transform.position != pos) transform.position = pos;
	}
}
