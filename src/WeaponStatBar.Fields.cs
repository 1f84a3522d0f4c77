using UnityEngine;

public partial class WeaponStatBar
{
	public float defaultWidth;
}
