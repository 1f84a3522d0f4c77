/*
 * Drives one weapon-mod slot in an NGUI panel. UpdateData fills the slot from mod data, tints the
 * icon, requests its image from the web and builds the tooltip data. SetEmpty and SetUnequip
 * switch the slot to its other two looks. The image arrives later through OnLoad. hasMod, set by
 * UpdateData, is what ResetIcons reads to decide whether the lock icon comes back after
 * ActivatePreviewIcon has hidden it.
 */
using UnityEngine;

public partial class ModTile : MonoBehaviour, ITooltipTarget
{
	public void UpdateData(string Id, bool active, string imageUrl, string weaponId, bool nodeOwned, bool nodeUnlocked, int nodeXp, int nodeCoin)
	{
		// Stored so that ResetIcons can later restore the lock icon to match this call's active
		// state.
		hasMod = active;
		this.Id = Id;
		NGUITools.SetEnabled(ActiveBackground, active);
		NGUITools.SetEnabled(InactiveBackground, !active);

		if (HoverState != null)
			NGUITools.SetEnabled(HoverState, false);

		if (EmptyText != null)
			NGUITools.SetEnabled(EmptyText.gameObject, false);

		// Inactive mods get a fixed hex tint instead of white, so they read as unavailable while
		// still showing their image.
		Image.color = active ? Color.white : IxroNix.ColorTG.FromHex(0x404040);

		if (lockedIcon != null && !hasMod)
			NGUITools.SetActive(lockedIcon, true);

		// The texture is fetched asynchronously, so the image keeps its previous texture until
		// OnLoad runs.
		WebTextureManager.GetWebTexture(imageUrl, null, OnLoad);

		// The tooltip receives the inverse of active as its flag, together with the node's
		// ownership, unlock, XP and coin values.
		TooltipData = new WeaponModTooltipData(Id, weaponId, !active, nodeOwned, nodeUnlocked, nodeXp, nodeCoin);
	}

	public void SetEmpty()
	{
		NGUITools.SetEnabled(ActiveBackground, false);
		NGUITools.SetEnabled(InactiveBackground, true);
		NGUITools.SetEnabled(HoverState, false);
		NGUITools.SetEnabled(EmptyText.gameObject, true);
	}

	public void SetUnequip()
	{
		NGUITools.SetEnabled(ActiveBackground, false);
		NGUITools.SetEnabled(InactiveBackground, true);
		NGUITools.SetEnabled(HoverState, false);
		NGUITools.SetEnabled(EmptyText.gameObject, false);

		if (previewIcon != null)
			NGUITools.SetActive(previewIcon, false);

		if (lockedIcon != null)
			NGUITools.SetActive(lockedIcon, false);
		
		WebTextureManager.GetWebTexture(UnequipPath, null, OnLoad);
		
		Image.color = Color.gray;
	}
	
	private void OnLoad(WebTexture webTexture)
	{
		// Unity's overloaded null check also catches a tile destroyed before the download
		// finished, so a late callback does nothing.
		if (this != null && Image != null)
		{
			Image.mainTexture = webTexture.Image;
		}
	}

	public void SetBackgroundImage()
	{
		BackgroundImage.spriteName = "Gradient-Orange";
		BackgroundImage.color = IxroNix.ColorTG.FromHex(0xFFFFFF);
	}

	public void SetBackgroundImageColor()
	{
		BackgroundImage.color = IxroNix.ColorTG.FromHex(0x7d7d7d);
	}

	public void ActivatePreviewIcon()
	{
		if (previewIcon != null)
			NGUITools.SetActive(previewIcon, true);

		if (lockedIcon != null)
			NGUITools.SetActive(lockedIcon, false);
	}

	public void ResetIcons()
	{
		if (previewIcon != null)
			NGUITools.SetActive(previewIcon, false);

		// Shows the lock icon only for slots without a mod, which undoes ActivatePreviewIcon's
		// hiding of it.
		if (lockedIcon != null && !hasMod)
			NGUITools.SetActive(lockedIcon, true);
		else if (lockedIcon != null && hasMod)
		{
			NGUITools.SetActive(lockedIcon, false);
		}
	}

	public ITooltipData GetTooltipData()
	{
		return TooltipData;
	}

	public UIWidget GetTooltipTarget()
	{
		return Image;
	}
}
