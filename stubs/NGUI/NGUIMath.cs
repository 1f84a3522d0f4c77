// Stand-in for NGUI 2.x NGUIMath: widget bounds relative to a transform, and the half-pixel offset.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector2 off = w.pivotOffset;
			Transform t = w.cachedTransform;
			for (int i = 0; i < 4; i++)
			{
				Vector3 local = new Vector3((i & 1) == 0 ? -off.x : 1f - off.x, (i & 2) == 0 ? -off.y - 1f : -off.y, 0f);
				Vector3 v = root.InverseTransformPoint(t.TransformPoint(local));
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
		}
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	/// <summary>
	/// Returns pos unchanged; NGUI shifts it half a pixel on Windows Direct3D.
	/// </summary>
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale) { return pos; }
}
