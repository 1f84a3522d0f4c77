using UnityEngine;

public partial class UI_ImageButton
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	/// <summary>
	/// Starts at (0,0,0) until assigned.
	/// </summary>
	public Vector3 originalScale;
}
