using UnityEngine;

public partial class ModTile
{
	public bool hasMod;
	/// <summary>
	/// Id and UnequipPath have no initialiser here, so both start null.
	/// </summary>
	public string Id;
	public UITexture Image;
	public WeaponModTooltipData TooltipData;
	public string UnequipPath;
	public GameObject ActiveBackground;
	public GameObject InactiveBackground;
	public GameObject HoverState;
	public UISprite BackgroundImage;
	public UILabel EmptyText;
	public GameObject lockedIcon;
	public GameObject previewIcon;
}
