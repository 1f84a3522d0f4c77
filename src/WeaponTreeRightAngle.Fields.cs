using UnityEngine;

public partial class WeaponTreeRightAngle
{
	public UISprite OuterV;
	public UISprite OuterH;
}
