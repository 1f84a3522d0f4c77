using UnityEngine;

public partial class MinimapAlignment
{
	/// <summary>
	/// Corners run clockwise from top-left, valued 0 to 3.
	/// </summary>
	public enum Corner
	{
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft,
	}

	public bool isVisible;
	public int xOffset;
	public int yOffset;
	public Corner cornerAlignment;
	public float componentPxScale = 1f;
	public GameObject mapMesh;
	public GameObject playerOverlayMesh;
	public Minimap minimap;
}
