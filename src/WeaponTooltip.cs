/*
 * Fills and sizes a tooltip for one weapon, found by id. An owned weapon shows stats and bonuses
 * from its profile settings and hides the buy area; an unowned weapon shows maxed-out stats and a
 * buy area with XP and coin or credit costs. Each stat bar gets the weapon's value and the best
 * value for that stat across the weapon's category. The text heights set along the way then drive
 * the scale and position of the upper, middle, buy and border areas, and OnLoad applies the tile
 * image when it arrives.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class WeaponTooltip : TooltipBase
{
    public void UpdateData(WeaponTooltipData data)
    {
		NGUITools.SetActive(SpecBadValues.gameObject, false);

        WeaponDefinition weaponDef = null;

        if (GlobalGameData.Data.WeaponsByID.TryGetValue(data.WeaponId, out weaponDef))
        {
            Twitch.DataContracts.Profile.Weapon profileWeapon = null;
            // This lookup fills profileWeapon for the rest of the method and shows the lower buy
            // area only when the weapon is absent from the profile.
            NGUITools.SetActive(LowerArea, !ProfileManager.Profile.Weapons.ByID.TryGetValue(data.WeaponId, out profileWeapon));

			WebTextureManager.GetWebTexture(weaponDef.TileImage, null, OnLoad);

            Name.text = weaponDef.Name;
			Tier.text = LocDataManager.GetString(LocStrings.TooltipWeaponTier) + weaponDef.Tier.ToString();
			// The category's enum name is prefixed with Weapon_ and parsed as a LocStrings member;
			// Enum.Parse throws ArgumentException for a category with no matching member.
			Category.text = LocDataManager.GetString((LocStrings)Enum.Parse(typeof(LocStrings), "Weapon_" + weaponDef.Category.ToString()));
            Description.text = weaponDef.Description;
			Description.WrapText(DescriptionWordWrap);

			//stats
			StatsLabel.text = LocDataManager.GetString(LocStrings.TooltipWeaponStats);

			AugmentedWeaponSettings weaponSetting = null;

			// Owned weapons show their current profile-based settings; unowned weapons show the
			// maxed settings instead.
			if(profileWeapon != null)
			{
				weaponSetting = WeaponCalculator.GetSettingsForProfileWeapon(profileWeapon);
			}
			else
			{
				weaponSetting = WeaponCalculator.GetSettingsForMaxedWeapon(weaponDef);
			}

			//headshot damage
			float headshotDamage = weaponSetting.AdditionalHeadshotDamage.GetValue() + weaponSetting.DamagePerRound.GetValue();
			float bestHeadshotDamage = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return (o.DamagePerRound.GetValue() + o.AdditionalHeadshotDamage.GetValue()); 
				}, weaponDef.Category, true);

			StatBarHeadshotDamage.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponHeadshotDamage), headshotDamage, bestHeadshotDamage);

			//body damage
			float bodyDamage = weaponSetting.DamagePerRound.GetValue();
			float bestBodyDamage = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.DamagePerRound.GetValue(); 
				}, weaponDef.Category, true);

			StatBarBodyDamage.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponBodyDamage), bodyDamage, bestBodyDamage);

			//rateoffire
			float rateOfFire = weaponSetting.ShotsPerSecond.GetValue();
			float bestRateOfFire = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.ShotsPerSecond.GetValue(); 
				}, weaponDef.Category, true);

			StatBarRoundsPerMin.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponRoundsPerSecond), rateOfFire, bestRateOfFire);

			//rounds per

			float roundsPerMag = weaponSetting.RoundsPerMagazine.GetValue();
			// Rounds per magazine is an int stat; its category best is found as an int and widened
			// to float for the bar.
			float bestRoundsPerMag = WeaponCalculator.GetBestStatInWeaponCategory<int>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.RoundsPerMagazine.GetValue(); 
				}, weaponDef.Category, true);

			StatBarAmmoCapacity.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponAmmoCapacity), roundsPerMag, bestRoundsPerMag);

			//effective range

			float range = weaponSetting.OptimalRange.GetValue();
			float bestRange = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.OptimalRange.GetValue(); 
				}, weaponDef.Category, true);

			StatBarEffectiveRange.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponEffectiveRange), range, bestRange);

			//reload

			float reload = weaponSetting.SecondsToReload.GetValue();
			float bestReload = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.SecondsToReload.GetValue(); 
				}, weaponDef.Category, true);

			// The reload and equip bars also receive the localized Seconds unit; the other five
			// bars get no unit.
			StatBarReloadTime.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponReloadTime), reload, bestReload, LocDataManager.GetString(LocStrings.Seconds));

			//draw
			
			float equip = weaponSetting.SecondsToEquip.GetValue();
			float bestEquip = WeaponCalculator.GetBestStatInWeaponCategory<float>(delegate(AugmentedWeaponSettings o) 
				{ 
					return o.SecondsToEquip.GetValue(); 
				}, weaponDef.Category, true);

			StatBarEquipTime.UpdateData(LocDataManager.GetString(LocStrings.TooltipWeaponEquipTime), equip, bestEquip, LocDataManager.GetString(LocStrings.Seconds));

			//modded specs
			SpecValues.text = string.Empty;
			SpecBadValues.text = string.Empty;

			// Bonus lines come from the profile weapon when it is owned, and otherwise from the
			// definition.
			List<string> wepSpecList = profileWeapon != null ? WeaponCalculator.GetWeaponDisplayBonuses(profileWeapon) : WeaponCalculator.GetWeaponDisplayBonuses(weaponDef);
			foreach(string specString in wepSpecList)
				SpecValues.text += specString + "\n";

			SpecsLabel.text = wepSpecList.Count > 0 ?  LocDataManager.GetString(LocStrings.TooltipWeaponSpecs) : string.Empty;
			
			bool purchasedWithVirtualCurrency = weaponDef.Tags.Contains(GameItemTagCodes.VirtualCurrency);
			XPValue.text = data.XpCost > 0 ? data.XpCost.ToString() : string.Empty;
			// Weapons tagged VirtualCurrency show their CreditCost and, in the buy area, the Gold
			// icon; all others show CoinCost.
			CoinValue.text = (purchasedWithVirtualCurrency) ? weaponDef.CreditCost.ToString() : weaponDef.CoinCost.ToString();

			// This tests CoinCost even when the label shows CreditCost. A later update with a
			// coin cost turns the label back on.
			if(weaponDef.CoinCost <= 0) //if no coin cost, disable label
			{
				NGUITools.SetEnabled(CoinValue, false);
			}
			else
			{
				NGUITools.SetEnabled(CoinValue, true);
			}

			// The locked text appears only for an unowned weapon that the caller marks as locked.
			NGUITools.SetActive(LockedText, (profileWeapon == null && data.Locked));

			//size top area
			Transform mid = MidArea.transform;
			float upperHeight = 65f;
			upperHeight += Description.height;
			UpperArea.localScale = new Vector3(UpperArea.localScale.x, upperHeight, UpperArea.localScale.z);

			//mid area
			float statValuesHeight = 142f;
			Transform special = SpecBadValues.transform;
			special.localPosition = new Vector3(special.localPosition.x, SpecValues.transform.localPosition.y - SpecValues.height - 2f, special.localPosition.z);

			// Example: a heading 20 high, spec values 40 high and empty bad values give 20 + 40 +
			// 0 + 142 + 6 = 208, and the buy area is then placed 210 below the middle area.
			float midHeight = ((string.IsNullOrEmpty(SpecsLabel.text) ? 0f : SpecsLabel.height) + (string.IsNullOrEmpty(SpecValues.text) ? 0f : SpecValues.height) + 
			(string.IsNullOrEmpty(SpecBadValues.text) ? 0f : SpecBadValues.height)) + statValuesHeight + 6f; // + 6 for extra growth

			//lower area
			Transform lower = LowerArea.transform;
			lower.localPosition = new Vector3(lower.localPosition.x, mid.localPosition.y - midHeight - 2f, lower.localPosition.z);

			//BUY AREA - for non-owned weapons
			float buyAreaHeight = 0f;
			if(profileWeapon == null)
			{
				bool xpCostVisible = (data.XpCost > 0);
				NGUITools.SetActive(XpArea, xpCostVisible);
				float coinAreaYPos = XpArea.transform.localPosition.y;
				CoinArea.transform.localPosition = new Vector3(CoinArea.transform.localPosition.x, (xpCostVisible ? (coinAreaYPos - (XPValue.height + 2)) : coinAreaYPos), CoinArea.transform.localPosition.z);
				// The Coin icon ends up shown only for weapons that are not bought with virtual
				// currency and have a positive CoinCost; the check below overrides this call.
				NGUITools.SetActive(Coin, !purchasedWithVirtualCurrency);

				if(weaponDef.CoinCost <= 0)
				{
					NGUITools.SetActive(Coin, false);
				}
				
				NGUITools.SetActive(Gold, purchasedWithVirtualCurrency);
				LockedText.transform.localPosition = new Vector3(LockedText.transform.localPosition.x, (xpCostVisible ? (coinAreaYPos - (XPValue.height + 2)) : coinAreaYPos) - (CoinValue.height + 2), LockedText.transform.localPosition.z);
				// Example with the XP area at y -10, an XP cost shown, XP and coin labels 14 high
				// and no lock: 10 + 16 + 16 + 0 + 9 = 51.
				buyAreaHeight = -coinAreaYPos;
				buyAreaHeight += (xpCostVisible ? XPValue.height + 2 : 0);
				buyAreaHeight += CoinValue.height + 2;
				buyAreaHeight += (data.Locked ? LockedText.height + 2 : 0);
				buyAreaHeight += 9f;
			}

			//size border
			float totalHeight = midHeight + buyAreaHeight + 8;
			Border.cachedTransform.localScale = new Vector3(Border.cachedTransform.localScale.x, totalHeight, Border.cachedTransform.localScale.z);
        }
        else
        {
            Debug.LogWarning("WeaponTooltip for id: " + data.WeaponId + " definition could not be found");
			return;
        }
    }

    void OnLoad(WebTexture webTexture)
    {
        // Callback for the GetWebTexture request; it puts the loaded image into the tooltip's
        // image widget.
        Image.mainTexture = webTexture.Image;
    }
}
