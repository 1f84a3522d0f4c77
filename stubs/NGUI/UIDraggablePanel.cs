// Stand-in for NGUI 2.x UIDraggablePanel: scrolls a clipped panel's contents (moves the panel, shifts the clip back).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector3 scale = Vector3.one;
	public Vector2 relativePositionOnReset = Vector2.zero;
	public bool resetPositionNow;
	public float scrollWheelFactor;
	UIPanel mPanel;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		// Scroll bars are left alone; NGUI's MoveRelative also updates them.
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	public void Drag(Vector2 delta) { MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale)); }

	public void SetDragAmount(float x, float y)
	{
		if (panel == null) return;
		Bounds b = bounds;
		Vector4 clip = panel.clipRange;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		float cx = right < left ? (b.min.x + b.max.x) * 0.5f : Mathf.Lerp(left, right, x);
		float cy = top < bottom ? top : Mathf.Lerp(top, bottom, y);
		if (scale.x == 0f) cx = clip.x;
		if (scale.y == 0f) cy = clip.y;
		MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
	}

	public void ResetPosition() { SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y); }

	void LateUpdate()
	{
		if (resetPositionNow) { resetPositionNow = false; ResetPosition(); }
	}
}
