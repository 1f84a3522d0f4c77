using UnityEngine;

public partial class BotWeaponReticle
{
	public BotCrosshair crosshair;
	public BotWeaponScript currentWeapon;
	public bool isVisible;
}
