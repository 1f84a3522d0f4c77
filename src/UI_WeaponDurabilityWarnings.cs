/*
 * Shows low-durability warnings for the four weapon slots as a vertical stack of rows.
 * CreateCopies clones a template into one row per slot, and UpdateWeapons fills each row from the
 * owned weapon, keeping data only at or below the yellow threshold. The equipped row stays at the
 * top without a timeout, and a fired weapon's row is shown briefly just below it. Update fades out
 * expiring rows and removes them from Weapons, then restacks the rest and disables the component
 * when none remain.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Valvafen/UI/GameSession/UI_WeaponDurabilityWarnings")]
public partial class UI_WeaponDurabilityWarnings : Navigable
{
	public static int YellowThreshold = 50;
	public static int RedThreshold = 25;
	
	public UI_WeaponDurabilityWarnings()
	{
		SecondsToShowNotifications = 5f;
		ItemHeight = 35;
		
		YellowColor = Color.yellow;
		RedColor = Color.red;
		
		Weapons = new List<WeaponDurabilityWarning>();
	}
	
	void Update()
	{
		int startingCount = Weapons.Count;
		
		// The loop runs backwards so that RemoveAt does not shift entries not yet visited. Rows
		// with FadeOutAt -1, which are shown forever, are never removed here, and the alpha fades
		// over the final second.
		for(int ii = Weapons.Count - 1; ii >= 0; --ii)
		{
			WeaponDurabilityWarning warning = Weapons[ii];
			if(warning.FadeOutAt > -1)
			{
				warning.SetAlpha(Mathf.Clamp01(warning.FadeOutAt - Time.time));
				
				if(warning.FadeOutAt <= Time.time)
					Weapons.RemoveAt(ii);
			}
		}
		
		if(startingCount != Weapons.Count)
			UpdatePositions();
	}
	
	void UpdatePositions()
	{
		for(int ii = 0; ii < Weapons.Count; ++ii)
		{
			WeaponDurabilityWarning warning = Weapons[ii];
			// Rows stack downward; for example, index 2 with ItemHeight 35 sits at y -70.
			warning.SetY(ii * -ItemHeight);
		}
		
		enabled = Weapons.Count > 0;
	}
	
	public void UpdateWeapons()
	{
		WeaponFx weaponFx = LocalPlayer.Instance.PrimaryWeapon.WeaponFx;
		Primary.SetData(weaponFx.KillIcon, ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponFx.WeaponId));
		
		weaponFx = LocalPlayer.Instance.SecondaryWeapon.WeaponFx;
		Secondary.SetData(weaponFx.KillIcon, ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponFx.WeaponId));
		
		weaponFx = LocalPlayer.Instance.MeleeWeapon.WeaponFx;
		Melee.SetData(weaponFx.KillIcon, ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponFx.WeaponId));
		
		weaponFx = LocalPlayer.Instance.GrenadeWeapon.WeaponFx;
		Grenade.SetData(weaponFx.KillIcon, ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponFx.WeaponId));
		
		// When no slot has a warning to show, the component disables itself.
		if(Primary.Data == null && Secondary.Data == null && Melee.Data == null && Grenade.Data == null)
			enabled = false;
		
		SetEquipped(LocalPlayer.Instance.CurrentWeaponSlot);
	}
	
	public void SetEquipped(WeaponSlots slot)
	{
		// Re-equipping the same slot changes nothing. Otherwise the previous row gets a timed
		// display so that it fades out, and the new row is pinned at index 0 with no timeout.
		if(Equipped != null && Equipped.Data != null && Equipped.Data.Definition.Slot == slot)
			return;
		
		if(Equipped != null)
			Equipped.ShowFor(SecondsToShowNotifications);
		Equipped = null;
			
		WeaponDurabilityWarning equipped = GetWeapon(slot);
		// A slot without warning data leaves Equipped null, so no row is pinned.
		if(equipped == null || equipped.Data == null)
			return;
		
		Equipped = equipped;
		Equipped.ShowForever();
		
		if(Weapons.Contains(Equipped))
			Weapons.Remove(Equipped);
		
		Weapons.Insert(0, Equipped);
		UpdatePositions();
	}
	
	public void OnFire(WeaponSlots slot)
	{
		// Firing the equipped weapon changes nothing, because its row is already shown
		// permanently.
		if(Equipped != null && Equipped.Data != null && Equipped.Data.Definition.Slot == slot)
			return;
		
		WeaponDurabilityWarning weapon = GetWeapon(slot);
		if(weapon == null || weapon.Data == null)
			return;
		
		if(Weapons.Contains(weapon))
			Weapons.Remove(weapon);
		
		// The fired row goes just below the equipped row when there is one, and to the top
		// otherwise.
		Weapons.Insert(Equipped == null ? 0 : 1, weapon);

		UpdatePositions();
		weapon.ShowFor(SecondsToShowNotifications);
	}
	
	WeaponDurabilityWarning GetWeapon(WeaponSlots slot)
	{
		switch(slot)
		{
		case WeaponSlots.Primary: return Primary;
		case WeaponSlots.Secondary: return Secondary;
		case WeaponSlots.Melee: return Melee;
		case WeaponSlots.Grenade: return Grenade;
		}
		
		return null;
	}

	public void CreateCopies()
	{
		string[] names = { "Primary", "Secondary", "Melee", "Grenade" };
		GameObject go = Template;
		
		// Index 0 reuses the template itself and indices 1 to 3 are clones. All four are parented
		// under the template's parent and stay disabled until shown.
		for(int ii = 0; ii < 4; ++ii)
		{
			if(ii > 0)
				go = (GameObject)Object.Instantiate(Template);
			GameObjectUtilities.AttachToParent(go, Template.transform.parent);
			WeaponDurabilityWarning warning = new WeaponDurabilityWarning(go, YellowColor, RedColor);
			go.name = names[ii];
			
			NGUITools.SetEnabled(go, false);
				
			switch(ii)
			{
			case 0: Primary = warning; break;
			case 1: Secondary = warning; break;
			case 2: Melee = warning; break;
			case 3: Grenade = warning; break;
			}
		}
	}
	
	private partial class WeaponDurabilityWarning
	{
		public WeaponDurabilityWarning(GameObject go, Color yellow, Color red)
		{
			FadeOutAt = -1;
			gameObject = go;
			
			PercentageField = go.GetComponentInChildren<UITextField>();
			WeaponIcon = go.GetComponentInChildren<UITexture>();
			
			Yellow = yellow;
			Red = red;
		}
		
		public void SetData(Texture icon, Weapon data)
		{
			Data = null;
			
			if(data == null)
				return;
			
			// The percentage is rounded up: durability 49 of 200 gives 24.5, which becomes 25, and
			// 25 is not below RedThreshold 25, so the row shows yellow.
			float percentage = Mathf.CeilToInt(((float) data.Durability / data.Definition.MaxDurability) * 100);
			
			// Durability -1 or a percentage above YellowThreshold leaves Data null, so the row
			// counts as having nothing to show.
			if(data.Durability == -1 || percentage > YellowThreshold)
				return;
			
			Data = data;
			Color color = percentage < RedThreshold ? Red : Yellow;
			WeaponIcon.mainTexture = icon;
			WeaponIcon.color = color;
			
			PercentageField.text = percentage + "%";
			PercentageField.color = color;
		}
		
		public void SetY(float y)
		{
			MathUtilities.SetLocalPosition(gameObject.transform, float.NaN, y, float.NaN);
		}
		
		public void SetAlpha(float alpha)
		{
			// Fading to zero hides the row and clears its timer so that Update stops fading it.
			if(alpha == 0)
			{
				NGUITools.SetEnabled(gameObject, false);
				FadeOutAt = -1;
			}
			
			PercentageField.alpha = alpha;
			WeaponIcon.alpha = alpha;
		}
		
		public void ShowFor(float seconds)
		{
			NGUITools.SetEnabled(gameObject, true);
			FadeOutAt = Time.time + seconds;
		}
		
		public void ShowForever()
		{
			SetAlpha(1);
			NGUITools.SetEnabled(gameObject, true);
			FadeOutAt = -1;
		}
		
	}
}
