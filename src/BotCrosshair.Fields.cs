using UnityEngine;

public partial class BotCrosshair
{
	public BotWeaponScript weapon;
	public Texture StaticReticle;
}
