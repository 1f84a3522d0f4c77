/*
 * Drives the HUD ammo and grenade readouts: text counts plus two fill rings. Set calls compute a
 * fill ratio, and a rising value or the first update after WeaponChanged snaps the ring at once.
 * Update drains a ring toward a lower target by at most maxRingDelta per frame.
 */
using Twitch;
using UnityEngine;

public partial class UI_AmmoStats : Navigable
{
	public UI_AmmoStats()
	{
		this.maxRingDelta = 0.01f;
		this.ammoRingFillTarget = 1f;
		this.grenadeRingFillTarget = 1f;
		this.grenadeType = GrenadeType.COMPANION_SQUARE;
	}

	private void Update()
	{
		if (this.AmmoRing.fillAmount > this.ammoRingFillTarget)
		{
			// Steps down by 0.01 per frame without overshooting, so going from 1 to 0.5 takes 50
			// frames.
			this.AmmoRing.fillAmount -= Mathf.Min(this.maxRingDelta, this.AmmoRing.fillAmount - this.ammoRingFillTarget);
		}
		if (this.GrenadeRing.fillAmount > this.grenadeRingFillTarget)
		{
			this.GrenadeRing.fillAmount -= Mathf.Min(this.maxRingDelta, this.GrenadeRing.fillAmount - this.grenadeRingFillTarget);
		}
	}

	public void WeaponChanged()
	{
		this.newWeapon = true;
		this.newGrenade = true;
	}

	public void SetAmmo(int roundsInMagazine, int remainingAmmo, int magCapacity)
	{
		// A capacity of 0 blanks both counts and empties the ring, avoiding the division below.
		if (magCapacity == 0)
		{
			this.MagAmmoText.text = string.Empty;
			this.AmmoLeftText.text = string.Empty;
			this.ammoRingFillTarget = 0f;
			this.AmmoRing.fillAmount = 0f;
		}
		else
		{
			this.MagAmmoText.text = roundsInMagazine.ToString();
			this.AmmoLeftText.text = remainingAmmo.ToString();
			// For example, 15 rounds in a 30-round magazine gives 0.5.
			float num = (float)roundsInMagazine / (float)magCapacity;
			if (this.newWeapon || num > this.ammoRingFillTarget)
			{
				this.AmmoRing.fillAmount = num;
			}
			this.ammoRingFillTarget = num;
		}
		// Cleared after any ammo update, so only the first update after a weapon change snaps
		// downward.
		this.newWeapon = false;
	}

	public void SetGrenadeType(GrenadeType grenadeType)
	{
		// The icon lookup runs only when the type changes and uses the enum name as its key.
		if (this.grenadeType == grenadeType)
		{
			return;
		}
		this.grenadeType = grenadeType;
		Texture2D grenadeTypeIcon = GlobalResources.GetGlobalResources().GetGrenadeTypeIcon(grenadeType.ToString());
		if (grenadeTypeIcon == null)
		{
			Debug.LogWarning("Grenade type is null. Cannot set grenade HUD icon.");
			return;
		}
	}

	public void SetGrenadeQuantity(int quantity, int maxQuantity)
	{
		if (quantity < 0)
		{
			// A negative quantity shows "--" instead of a number.
			this.GrenadeText.text = "--";
		}
		else
		{
			this.GrenadeText.text = quantity.ToString();
		}
		if (maxQuantity == 0)
		{
			this.GrenadeRing.fillAmount = 0f;
			this.grenadeRingFillTarget = 0f;
		}
		else
		{
			float num = (float)quantity / (float)maxQuantity;
			if (this.newGrenade || num > this.grenadeRingFillTarget)
			{
				this.GrenadeRing.fillAmount = num;
			}
			this.grenadeRingFillTarget = num;
		}
		this.newGrenade = false;
	}
}
