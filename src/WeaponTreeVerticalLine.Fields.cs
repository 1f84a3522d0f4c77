using UnityEngine;

public partial class WeaponTreeVerticalLine
{
	public UISprite Outer;
}
