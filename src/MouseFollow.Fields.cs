using UnityEngine;

public partial class MouseFollow
{
	public Vector2 PixelOffset;
	public bool UseDragBounds;
	/// <summary>
	/// Rect's default is zero size at the origin.
	/// </summary>
	public Rect DragBounds;
}
