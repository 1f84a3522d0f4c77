using System;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;
using Twitch;

public partial class ModTileAnchor : MonoBehaviour
{
	public Action<string> OnSkinPreview
	{
		get
		{
			return onSkinPreview;
		}
		set
		{
			onSkinPreview = value;
		}
	}

	/// <summary>
	/// Rebuilds the whole panel from scratch each call; Clean runs first so old tiles and colliders
	/// from a previous weapon never linger.
	/// </summary>
	public void UpdateData(Weapon weapon, WeaponDefinition weaponDef)
	{
		Clean();

		// track whether or not we should display this mod panel - when we have no mods to display, there is no point to showing the panel
		bool shouldDisplay = false;


		// the active / unlocked mod
		EquippedMod = GameObjectUtilities.CreatePrefab<global::ModTile>("Prefabs/UI/WeaponTree/ModTile", transform);
		NGUITools.AddWidgetCollider(EquippedMod.gameObject);

		// create mod tile for the attached mod
		WeaponModDefinition attachedModDef = null;
		string modId = null;
		// modId stays null when nothing is attached in this category, which later suppresses the
		// unequip tile.
		if (weapon.AttachedMods.TryGetValue(ModCategory, out modId))
		{
			if (weaponDef.Mods.TryGetValue(modId, out attachedModDef))
			{
				EquippedMod.UpdateData(
									modId,
									true,
									attachedModDef.TileImage,
									weaponDef.Id,
									true,
									true,
									0,
									0);

				EquippedMod.SetBackgroundImage();

				shouldDisplay = true;
			}
			else
			{
				Debug.Log("ModTileAnchor mod def not found");
			}
		}
		else
		{
			EquippedMod.SetEmpty();
		}

		// create the unequip tile
		if ((null != modId) && (!(weaponDef.RequiredModCategories.Contains(ModCategory)))) {	// this mod is optional so it can be unequipped
			ModTile unequipTile = GameObjectUtilities.CreatePrefab<ModTile>("Prefabs/UI/WeaponTree/ModTile", ModTable.transform);
			unequipTile.SetUnequip();	// since there is no other mod equipped, the tile will display an unequip icon
			UIEventListener.Get(unequipTile.gameObject).onHover += OnModTileHover;
			UIEventListener.Get(unequipTile.gameObject).onClick += OnUnequipClick;
		}

		// create all mod tiles present for this category
		foreach (var mod in weaponDef.Mods.Values)
		{
			// skip currently equipped mod
			if (mod.Id == modId)
			{
				continue;
			}

			// only check the current mod category
			if (!mod.ModCategory.Equals(ModCategory))
			{
				continue;
			}

			// Mods with ShowUnowned false are skipped here only when not owned.
			if (!mod.ShowUnowned && !weapon.GetAvailableMods(ModCategory).ContainsKey(mod.Id))
			{
				continue;
			}

			// check to see if this mod is available to us
			var availableMods = weapon.GetAvailableMods(ModCategory);
			bool isModOwned = availableMods.ContainsKey(mod.Id);
			if (!isModOwned && !mod.ShowUnowned)
			{
				continue;
			}

			shouldDisplay = true;

			// check to see if there is unlock criteria for this mod
			var attachedNodeDef = GetNodeDefByModId(weaponDef, mod.Id);
			WeaponNode attachedNode = null;
			bool unlockDataAvailable = false;
			bool canUnlock = false;
			int wxpCost = 0;
			int coinCost = 0;
			if (attachedNodeDef != null)
			{
				// The node may be missing from the weapon's own nodes; then unlock data is
				// reported unavailable and the tile cannot unlock.
				weapon.Nodes.TryGetValue(attachedNodeDef.Id, out attachedNode);
				unlockDataAvailable = attachedNode != null;
				canUnlock = attachedNode != null && attachedNode.Unlocked;
				wxpCost = attachedNodeDef.WXPCost;
				coinCost = attachedNodeDef.CoinCost;

			}
			else
			{
				unlockDataAvailable = true;
				canUnlock = true;
			}

			ModTile modTile = GameObjectUtilities.CreatePrefab<ModTile>("Prefabs/UI/WeaponTree/ModTile", ModTable.transform);
			modTile.UpdateData(mod.Id, isModOwned, mod.TileImage, weaponDef.Id, unlockDataAvailable, canUnlock, wxpCost, coinCost);
			UIEventListener.Get(modTile.gameObject).onClick += OnTileClick;
			UIEventListener.Get(modTile.gameObject).onHover += OnModTileHover;
			NGUITools.SetEnabled(modTile.HoverState, false);
		}

		if (shouldDisplay)
		{
			// attach mod anchor event handlers
			UIEventListener.Get(EquippedMod.gameObject).onHover += OnModTileHover;
			// Assigned with = rather than += so repeated rebuilds leave a single click handler on
			// the equipped tile.
			UIEventListener.Get(EquippedMod.gameObject).onClick = OnEquippedClick;
			NGUITools.SetEnabled(EquippedMod.HoverState, false);

			// reposition the table containing the mods because they get positioned incorrectly initially
			ModTable.repositionNow = true;
		}
		else
		{
			// in the case that we have no mods available for this panel, just hide the whole widget
			NGUITools.SetActive(gameObject, false);
		}

		// default to folded state
		NGUITools.SetActive(foldRoot, false);
		NGUITools.SetActive(PreviewIcon.gameObject, false);
	}

	private void Clean()
	{
		// DestroyImmediate so the old tile is gone before the new one is created in the same
		// frame.
		if (EquippedMod != null) UnityEngine.Object.DestroyImmediate(EquippedMod.gameObject);
		GameObjectUtilities.DestroyAllChildren(ModTable.gameObject, true);
		// Fold resets position, background and colliders so a rebuilt panel always starts folded.
		Fold();
	}

	private float GetPanelHeight()
	{
		// Height grows per child tile plus table padding; e.g. 3 tiles, height 40, padding 2 gives
		// 3 * 42 + 13 = 139.
		return ModTable.children.Count * (ModTileHeight + ModTable.padding.y) + 13f;
	}

	private void Unfold()
	{
		if (folded)
		{
			float panelHeight = GetPanelHeight();
			ModsListMasterTransform.localPosition = new Vector3(5f, panelHeight, 0f);
			AlphaBackground.localScale = new Vector3(96f, panelHeight + 5f, 1.0f);
			NGUITools.SetActive(foldRoot, true);

			// Colliders exist only while unfolded so hidden tiles cannot receive clicks or hovers.
			ModTable.children.ForEach(AddCollider);

			folded = false;
			ClickedSignal.Dispatch(this);
		}
	}

	private void AddCollider(Transform transform)
	{
		if (transform != null)
			NGUITools.AddWidgetCollider(transform.gameObject);
	}

	private void RemoveCollider(Transform transform)
	{
		if (transform != null)
		{
			BoxCollider widgetCollider = transform.gameObject.GetComponent<BoxCollider>();
			if (widgetCollider)
			{
				Destroy(widgetCollider);
			}
		}
	}

	public void Fold()
	{
		if (!folded)
		{
			ModsListMasterTransform.localPosition = new Vector3(5f, 0.0f, 0.0f);
			AlphaBackground.localScale = new Vector3(96f, 0.0f, 1.0f);
			ModTable.children.ForEach(RemoveCollider);
			NGUITools.SetActive(foldRoot, false);
			folded = true;
		}
	}

	private void OnTileClick(GameObject go)
	{
		ModTile modTile = go.GetComponent<ModTile>();

		// A tile with a mod equips it; a tile without one only previews, and only when a preview
		// handler is set.
		if (modTile.hasMod)
		{
			EquipModSignal.Dispatch(modTile.Id);
			ClearAllPreviewIcons();
		}
		else
		{
			// no mod in this tile
			if (onSkinPreview != null)
			{
				onSkinPreview(modTile.Id);
				SetupPreviewIcon(modTile);
			}
		}
	}

	private void SetupPreviewIcon(ModTile tile)
	{
		for (int i = 0; i < ModTable.children.Count; i++)
		{
			// Every child of ModTable is assumed to carry a ModTile component.
			var modTile = ModTable.children[i].GetComponent<ModTile>();
			modTile.ResetIcons();
		}

		NGUITools.SetActive(PreviewIcon.gameObject, true);
		PreviewIcon.SetTileTexture(tile.Image);
		EquippedMod.SetBackgroundImageColor();

		tile.ActivatePreviewIcon();
	}

	public void ClearAllPreviewIcons()
	{
		NGUITools.SetActive(PreviewIcon.gameObject, false);
		EquippedMod.SetBackgroundImage();

		for (int i = 0; i < ModTable.children.Count; i++)
		{
			var modTile = ModTable.children[i].GetComponent<ModTile>();
			modTile.ResetIcons();
		}
	}

	public void RemovePreviewIcon()
	{
		NGUITools.SetActive(PreviewIcon.gameObject, false);
	}

	private void OnEquippedClick(GameObject go)
	{
		if (folded)
			Unfold();
		else
			Fold();
	}

	private void OnUnequipClick(GameObject go)
	{
		UnequipModSignal.Dispatch(ModCategory);
	}

	private void OnModTileHover(GameObject go, bool hovered)
	{
		// Passing null on hover exit tells listeners no anchor is hovered.
		HoveredSignal.Dispatch(hovered ? this : null);

		ModTile modTile = go.GetComponent<ModTile>();
		if (modTile)
		{
			NGUITools.SetEnabled(modTile.HoverState, hovered);
		}
	}

	private WeaponNodeDefinition GetNodeDefByModId(WeaponDefinition weaponDef, string ModId)
	{
		foreach(var nodeDef in weaponDef.Nodes.Values) 
		{
			// The first node listing the mod wins if several unlock it.
			if (nodeDef.UnlockedModIds.Contains(ModId))
			{
				return nodeDef;
			}
		}

		return null;
	}
}
