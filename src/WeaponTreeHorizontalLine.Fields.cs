using UnityEngine;

public partial class WeaponTreeHorizontalLine
{
	public UISprite Outer;
}
