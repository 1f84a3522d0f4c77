/*
 * Fills a weapon detail panel from a weapon definition and, optionally, the player's owned copy of
 * it. It shows the name, localized category, tier and level, sets either the shop buttons or the
 * manage and equip buttons, loads the tile image by callback, and fills seven stat bars and a
 * rebuilt bonus list. When an owned copy is given, its level, computed settings and bonuses
 * replace the definition's values. Each bar is scaled against the best value in the weapon's
 * category.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponDetailPanel : MonoBehaviour
{
	private void Start()
	{
		// Clip bounds are applied once here; buff rows created later in DataBind set their own
		// clip.
		StatBarHeadshotDamage.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarBodyDamage.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarRoundsPerMin.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarAmmoCapacity.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarEffectiveRange.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarReloadTime.SetClip(this.UpperClipText, this.LowerClipText);
		StatBarEquipTime.SetClip(this.UpperClipText, this.LowerClipText);
		this.StatsLabel.SetClip(this.UpperClipText, this.LowerClipText);
		this.BuffsLabel.SetClip(this.UpperClipText, this.LowerClipText);
	}

	public void DataBind(WeaponDefinition weaponDef, Twitch.DataContracts.Profile.Weapon playersPart = null)
	{
		// Flagged first so that each rebind resets the stats panel's position.
		this.StatsPanel.resetPositionNow = true;
		this.ID = weaponDef.Id;
		this.WeaponName.text = weaponDef.Name;
		// "Weapon_" plus the category name must be a LocStrings member, or Enum.Parse throws an
		// ArgumentException.
		this.WeaponCategory.text = LocDataManager.GetString((LocStrings)Enum.Parse(typeof(LocStrings), "Weapon_" + weaponDef.Category.ToString()));
		this.WeaponTier.text = LocDataManager.GetString(LocStrings.TIER_WITH_COLON) + " " + weaponDef.Tier;
		this.WeaponLevel.text = LocDataManager.GetString(LocStrings.LEVEL_WITH_COLON) + " " + weaponDef.InitialLevel;
		// Whether the shop buttons are active decides between shop mode and owned-item mode.
		if (this.ShopButtons.activeSelf)
		{
			// A cost of zero or less leaves the coin button's earlier text unchanged.
			if (weaponDef.CoinCost > 0)
			{
				this.ShopBuyWithCoinsButton.SetText(weaponDef.CoinCost.ToString(), true);
				this.ShopBuyWithCoinsButton.GetBestTextSize(110f, 8);
			}
			// Preview is disabled only for weapons in the Categories slot.
			this.ShopPreviewButton.isEnabled = (weaponDef.Slot != WeaponSlots.Categories);
			this.ShopPreviewButton.UpdateColor(this.ShopPreviewButton.isEnabled, true);
		}
		else
		{
			// Outside the shop, Manage is enabled only for owned items and Equip only for items
			// not yet equipped.
			ItemTileData itemTileData = new ItemTileData(weaponDef, playersPart);
			this.ManageButton.isEnabled = itemTileData.IsOwned;
			this.ManageButton.UpdateColor(this.ManageButton.isEnabled, true);
			this.EquipButton.isEnabled = !itemTileData.IsEquipped;
			this.EquipButton.UpdateColor(this.EquipButton.isEnabled, true);
		}
		if (playersPart != null)
		{
			int maxLevel = weaponDef.GetMaxLevel();
			int weaponLevel = playersPart.GetWeaponLevel();
			// The owned copy's level overwrites the initial level written above.
			this.WeaponLevel.text = LocDataManager.GetString(LocStrings.LEVEL_WITH_COLON) + " " + weaponLevel;
		}
		WebTextureManager.GetWebTexture(weaponDef.TileImage, null, new WebTextureReadyCallback(this.OnLoad));
		// Maxed settings are the default and are replaced by the owned copy's settings when one is
		// given.
		Twitch.AugmentedWeaponSettings settingsForMaxedWeapon = WeaponCalculator.GetSettingsForMaxedWeapon(weaponDef);
		if (playersPart != null)
		{
			settingsForMaxedWeapon = WeaponCalculator.GetSettingsForProfileWeapon(playersPart);
		}
		float headShotDamageValue = settingsForMaxedWeapon.AdditionalHeadshotDamage.GetValue() + settingsForMaxedWeapon.DamagePerRound.GetValue();
		// The category best adds the same two terms, so the head bar compares like with like.
		float bestHeadShotDamage = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.DamagePerRound.GetValue() + o.AdditionalHeadshotDamage.GetValue(), weaponDef.Category, true);
		float bodyShotDamageValue = settingsForMaxedWeapon.DamagePerRound.GetValue();
		float bestBodyShotDamage = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.DamagePerRound.GetValue(), weaponDef.Category, true);
		StatBarHeadshotDamage.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_DAMAGE_HEAD), headShotDamageValue, bestHeadShotDamage, null);
		StatBarBodyDamage.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_DAMAGE_BODY), bodyShotDamageValue, bestBodyShotDamage, null);
		float shotsPerSecond = settingsForMaxedWeapon.ShotsPerSecond.GetValue();
		float bestShotsPerSecond = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.ShotsPerSecond.GetValue(), weaponDef.Category, true);
		StatBarRoundsPerMin.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_SHOOTING_RATE), shotsPerSecond, bestShotsPerSecond, null);
		// The integer magazine size is converted to float, and the integer best is widened to
		// float when assigned.
		float roundsPerMagazine = (float)settingsForMaxedWeapon.RoundsPerMagazine.GetValue();
		float bestRoundsPerMagazine = WeaponCalculator.GetBestStatInWeaponCategory<int>((Twitch.AugmentedWeaponSettings o) => o.RoundsPerMagazine.GetValue(), weaponDef.Category, true);
		StatBarAmmoCapacity.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_AMMO_CAPACITY), roundsPerMagazine, bestRoundsPerMagazine, null);
		float optimalRange = settingsForMaxedWeapon.OptimalRange.GetValue();
		float bestOptimalRange = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.OptimalRange.GetValue(), weaponDef.Category, true);
		StatBarEffectiveRange.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_EFFECTIVE_RANGE), optimalRange, bestOptimalRange, null);
		float secondsToReload = settingsForMaxedWeapon.SecondsToReload.GetValue();
		float bestSecondsToReload = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.SecondsToReload.GetValue(), weaponDef.Category, true);
		StatBarReloadTime.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_RELOAD_SPEED), secondsToReload, bestSecondsToReload, LocDataManager.GetString(LocStrings.STAT_UNITS_SECONDS));
		float secondsToEquip = settingsForMaxedWeapon.SecondsToEquip.GetValue();
		float bestSecondsToEquip = WeaponCalculator.GetBestStatInWeaponCategory<float>((Twitch.AugmentedWeaponSettings o) => o.SecondsToEquip.GetValue(), weaponDef.Category, true);
		StatBarEquipTime.UpdateData(LocDataManager.GetString(LocStrings.STAT_NAME_EQUIP_SPEED), secondsToEquip, bestSecondsToEquip, LocDataManager.GetString(LocStrings.STAT_UNITS_SECONDS));
		// Old buff rows are cleared first, or each rebind would add to the previous ones.
		GameObjectUtilities.DestroyAllChildren(this.BuffsTable.transform, false);
		List<string> list = WeaponCalculator.GetWeaponDisplayBonuses(weaponDef);
		if (playersPart != null)
		{
			list = WeaponCalculator.GetWeaponDisplayBonuses(playersPart);
		}
		// Every bonus row uses the same light grey.
		Color color = new Color(0.8f, 0.8f, 0.8f);
		foreach (string value in list)
		{
			BuffTableEntry buffTableEntry = GameObjectUtilities.CreatePrefab<BuffTableEntry>(BuffTableEntry.PREFAB_PATH, this.BuffsTable.transform);
			// The value field is left blank, and the whole bonus string goes in the text.
			buffTableEntry.BuffValue = string.Empty;
			buffTableEntry.BuffText = value;
			buffTableEntry.SetTextColor(color);
			buffTableEntry.SetClip(this.UpperClipText, this.LowerClipText);
		}
		// Asks the table to lay out again after the new rows have been added.
		this.BuffsTable.repositionNow = true;
	}

	private int GetWeaponRepairCost(int durability, WeaponDefinition weaponDef)
	{
		return weaponDef.CostToRepair(durability);
	}

	private void OnLoad(WebTexture webTexture)
	{
		try
		{
			// Errors from applying the image are logged with the panel as context and not passed
			// on.
			this.Texture.mainTexture = webTexture.Image;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.Message, base.gameObject);
		}
	}

	public static string PrefabPath = "Prefabs/UI/DetailsPanel/WeaponDetails";
}
