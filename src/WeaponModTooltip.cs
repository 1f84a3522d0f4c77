/*
 * Fills and sizes a tooltip for one weapon mod. The weapon and mod definitions are looked up by
 * id, text is set and the tile image is requested, and then the upper, middle and lower areas and
 * the border are resized and placed from the label heights just set. The lower area appears only
 * for nodes that are not both owned and unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using Twitch;

public partial class WeaponModTooltip : TooltipBase
{
	public void UpdateData(WeaponModTooltipData data)
	{
		// The bad-values label is hidden and later emptied, so its height never enters the
		// middle-area sum below.
		NGUITools.SetActive(SpecBadValues.gameObject, false);

		WeaponDefinition weaponDef = GlobalGameData.Data.GetWeaponByID(data.WeaponId);
		Twitch.DataContracts.Profile.Weapon profileWeapon = null;
		ProfileManager.Profile.Weapons.ByID.TryGetValue(data.WeaponId, out profileWeapon);
	
	    if (weaponDef != null) 
		{
			WeaponModDefinition modDef = null;

			if(weaponDef.Mods.TryGetValue(data.ModId, out modDef))
			{
		        // The image is applied through OnLoad once the web texture is ready, which may be
		        // after the rest of the tooltip is laid out.
		        WebTextureManager.GetWebTexture(modDef.TileImage, null, OnLoad);
		
		        Name.text = modDef.Name;
		        Description.text = modDef.Description;
				Description.WrapText(DescriptionWordWrap);

				//modded specs
				SpecValues.text = string.Empty;
				SpecBadValues.text = string.Empty;
	
				List<string> wepSpecList = WeaponCalculator.GetWeaponModDisplayBonuses(modDef);
				foreach(string specString in wepSpecList)
					SpecValues.text += specString + "\n";
	
				// The specs heading is blank when the mod lists no bonuses, and a blank heading
				// also drops out of midHeight.
				SpecsLabel.text = wepSpecList.Count > 0 ?  LocDataManager.GetString(LocStrings.TooltipWeaponModSpecs) : string.Empty;
				
				XPValue.text = data.NodeOwned ? string.Empty : data.NodeXp.ToString();
			    CoinValue.text = data.NodeCoin.ToString();
			 	// These are turned back on when a later update has a coin cost, so a reused
			 	// tooltip shows the coin cost again.
			 	if (data.NodeCoin <= 0) //if no coin cost, disable coin and number to allow for better Y positioning
			    {
			    	NGUITools.SetEnabled(CoinValue, false);
			    	NGUITools.SetEnabled(Coin, false);
			    }
			    else
			    {
			    	NGUITools.SetEnabled(CoinValue, true);
			    	NGUITools.SetEnabled(Coin, true);
			    }
	
				//size top area
				Transform mid = MidArea.transform;
				// Example: a description 30 high gives an upper-area scale of 77.5.
				float upperHeight = 47.5f;
				upperHeight += Description.height;
				UpperArea.localScale = new Vector3(UpperArea.localScale.x, upperHeight, UpperArea.localScale.z);
	
				//mid area
				Transform special = SpecBadValues.transform;
				special.localPosition = new Vector3(special.localPosition.x, SpecValues.transform.localPosition.y - (SpecValues.height) - 2f, special.localPosition.z);
	
				// Empty labels count as zero, and 6 is added; with a heading 20 high, spec values
				// 40 high and empty bad values, midHeight is 66 and the lower area sits 68 below
				// the middle area.
				float midHeight = ((string.IsNullOrEmpty(SpecsLabel.text) ? 0f : SpecsLabel.height) + (string.IsNullOrEmpty(SpecValues.text) ? 0f : SpecValues.height) + 
					(string.IsNullOrEmpty(SpecBadValues.text) ? 0f : SpecBadValues.height)) + 6f;
	
				//lower area
				Transform lower = LowerArea.transform;
				lower.localPosition = new Vector3(lower.localPosition.x, mid.localPosition.y - (midHeight) - 2f, lower.localPosition.z);
	
				float lowerHeight = 0f;
				// A node that is both owned and unlocked hides the lower area and leaves
				// lowerHeight at 0.
				bool isLocked = (!data.NodeOwned || !data.NodeUnlocked);
				NGUITools.SetActive(LowerArea, isLocked);
	
				if(isLocked == true)
				{
					//locked area
					NGUITools.SetActive(LockedText, data.Locked);
	
					NGUITools.SetActive(XpArea, !data.NodeOwned);
					float coinAreaYPos = XpArea.transform.localPosition.y;
					CoinArea.transform.localPosition = new Vector3(CoinArea.transform.localPosition.x, (data.NodeOwned ? coinAreaYPos : (coinAreaYPos - (XPValue.height + 2))), CoinArea.transform.localPosition.z);
					LockedText.transform.localPosition = new Vector3(LockedText.transform.localPosition.x, (data.NodeOwned ? coinAreaYPos : (coinAreaYPos - (XPValue.height + 2))) - (CoinValue.height + 2), LockedText.transform.localPosition.z);
					// Example with the XP area at y -10, a node not owned, XP and coin labels 14
					// high and locked text 14 high: 10 + 16 + 16 + 16 + 9 = 67, so with midHeight
					// 66 the border scale is 141.
					lowerHeight = -coinAreaYPos;
					lowerHeight += (data.NodeOwned ? 0f : XPValue.height + 2);
					lowerHeight += CoinValue.height + 2;
					lowerHeight += (data.Locked ? LockedText.height + 2 : 0);
					lowerHeight += 9f;
				}
	
				//modify all borders
				float totalHeight = midHeight + lowerHeight + 8;
				Border.cachedTransform.localScale = new Vector3(Border.cachedTransform.localScale.x, totalHeight, Border.cachedTransform.localScale.z);
			}
			else
			{
				Debug.LogWarning("Weapon does not contain mod with id: " + data.ModId);
			}
        }
	}

    void OnLoad(WebTexture webTexture)
    {
        Image.mainTexture = webTexture.Image;
    }
}
