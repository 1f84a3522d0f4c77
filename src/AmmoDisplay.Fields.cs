using UnityEngine;

public partial class AmmoDisplay
{
	public bool infiniteActive;
	public int lastAmmoMag;
	public int lastAmmoPerMag;
	public int lastAmmoTotal;
}
