/*
 * Drives an ammo readout made of a fill bar scaled to the magazine size and two text counters, one
 * for rounds in the magazine and one for the reserve total. In infinite-ammo mode the counters are
 * swapped for another container, the bar is pinned full, and SetAmmo is ignored. SetAmmo caches
 * its last values so that repeated identical calls do nothing.
 */
using UnityEngine;

public partial class AmmoDisplay : MonoBehaviour
{
	
	public void ResetToDefault()
	{
		ammoFillAmount.RangeMin = 0;
		ammoFillAmount.RangeMax = 1;
		ammoFillAmount.SetAmount(1,true);
		ammoCountMag.SetText( 0 + "");
		ammoCountTotal.SetText( 0 + "");
		
		SetInfiniteAmmo(false,true);
	}
	
	public void SetInfiniteAmmo(bool state, bool force = false)
	{	
		// The force flag lets ResetToDefault re-apply the container visibility even when the flag
		// already matches.
		if(state == infiniteActive && !force)
			return;
			
		infiniteActive = state;
		
		countContainer.SetActive(!infiniteActive);
		infContainer.SetActive(infiniteActive);
		
		if(infiniteActive)
		{
			ammoFillAmount.RangeMin = 0;
			ammoFillAmount.RangeMax = 1;
			ammoFillAmount.SetAmount(1,true);
		}
	}
	
	public void SetAmmo(int current, int total, int perMag, bool noTween)
	{
		if((lastAmmoMag == current && lastAmmoTotal == total && lastAmmoPerMag == perMag && !noTween) || infiniteActive)
			return;
		
		ammoFillAmount.RangeMin = 0f;
		ammoFillAmount.RangeMax = perMag;
		
		if(noTween)
			ammoFillAmount.SetAmount(current, true);
		else
			ammoFillAmount.TweenAmount(current);
		
		ammoCountMag.SetText(current + "");
		ammoCountTotal.SetText(total + "");
		
		lastAmmoMag = current;
		lastAmmoTotal = total;
		lastAmmoPerMag = perMag;
			
	}
	
}
