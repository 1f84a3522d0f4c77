using UnityEngine;

public partial class ModTile
{
	public bool hasMod;
	public string Id; // also: ModVo=3
	public UITexture Image;
	public WeaponModTooltipData TooltipData; // also: ITooltipData=3
	public string UnequipPath;
	public GameObject ActiveBackground;
	public GameObject InactiveBackground;
	public GameObject HoverState;
	public UISprite BackgroundImage;
	public UILabel EmptyText;
	public GameObject lockedIcon;
	public GameObject previewIcon;
}
