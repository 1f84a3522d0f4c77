using UnityEngine;

public partial class AmmoDisplay
{
	public bool infiniteActive;
	public int lastAmmoMag;
	public int lastAmmoPerMag;
	public int lastAmmoTotal;
	public TMPro.TextMeshProUGUI ammoCountMag;
	public TMPro.TextMeshProUGUI ammoCountTotal;
	public UIFillAmount ammoFillAmount;
	public GameObject countContainer;
	public GameObject infContainer;
}
