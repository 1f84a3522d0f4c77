using UnityEngine;

public partial class MinimapAlignment
{
	public bool isVisible;
	public int xOffset;
	public int yOffset;
}
