using UnityEngine;

public partial class WeaponReticle
{
	public WeaponScript currentWeapon;
}
