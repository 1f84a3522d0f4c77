using UnityEngine;

public partial class UIStretchPanel
{
	/// <summary>
	/// Center is value 0, so an unassigned alignment field means Center.
	/// </summary>
	public enum Alignment { Center, Left, Right, Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public Alignment alignment;
	public Vector2 defaultOffset;
	public Vector2 initialSize;
	public Vector2 relativeSize = Vector2.one;
	public Vector2 relativeSizeAdjust;
	public Animation mAnim;
	public Rect mRect;
	public UIRoot mRoot;
	public UIPanel panel;
	public bool runOnlyOnce;
	public Style style;
	public Camera uiCamera;

	/// <summary>
	/// Uses the same rule as UIStretch: camera pixels times the root adjustment, returning false if
	/// either side is not positive.
	/// </summary>
	private bool TryGetRectSize(out Vector2 size)
	{
		size = Vector2.zero;
		if (uiCamera == null) return false;
		size = new Vector2(uiCamera.pixelWidth, uiCamera.pixelHeight);
		if (mRoot != null) size *= mRoot.pixelSizeAdjustment;
		return size.x > 0f && size.y > 0f;
	}
}
