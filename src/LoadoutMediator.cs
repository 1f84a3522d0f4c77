/*
 * Switches the loadout screen between the overview, character, weapons and pwn pages. Registration
 * creates one shared Inventory prefab, shows the overview, wires the four navigation buttons and
 * listens for signals that open a page directly. ShowLoadout destroys whatever page views exist,
 * clears the tree view, then creates the requested page, gives it the shared inventory and details
 * panel, and disables that page's button so it can't be chosen again.
 */
using strange.extensions.mediation.impl;
using System;
using Twitch;
using UnityEngine;

public partial class LoadoutMediator : Mediator
{
	public override void OnRegister()
	{
		view.Inventory = GameObjectUtilities.CreatePrefab<Inventory>(Inventory.PrefabPath, view.transform);
		// The inventory stays disabled until a page needs it; the overview page keeps it off.
		NGUITools.SetEnabled(view.Inventory.gameObject, false);

		ShowLoadout(LoadoutNavigableType.Overview);

		UIEventListener.Get(view.OverviewBtn.gameObject).onClick += LoadoutNavClicked;
		UIEventListener.Get(view.CharacterBtn.gameObject).onClick += LoadoutNavClicked;
		UIEventListener.Get(view.PwnsBtn.gameObject).onClick += LoadoutNavClicked;
		UIEventListener.Get(view.WeaponsBtn.gameObject).onClick += LoadoutNavClicked;

		ShowLoadoutBodyPartsSignal.AddListener(ShowBodyPartLoadout);
		ShowLoadoutWeaponsSignal.AddListener(ShowWeaponLoadout);
		ShowLoadoutPwnsSignal.AddListener(ShowPwnLoadout);
	}
	public override void OnRemove()
	{
		ShowLoadoutBodyPartsSignal.RemoveListener(ShowBodyPartLoadout);
		ShowLoadoutWeaponsSignal.RemoveListener(ShowWeaponLoadout);
		ShowLoadoutPwnsSignal.RemoveListener(ShowPwnLoadout);
	}

	void ShowWeaponLoadout(bool makeVisible, WeaponSlots? weaponSlot)
	{
		ShowLoadout(LoadoutNavigableType.Weapons);
		view.LoadoutWeapons.DeafultSlot = weaponSlot;
	}
	void ShowBodyPartLoadout(bool makeVisible, BodyPartSlots? bodySlot)
	{
		ShowLoadout(LoadoutNavigableType.Character);
		// ShowLoadout has just created a new page view, so the slot is set on that new instance.
		view.LoadoutBodyParts.DefaultSlot = bodySlot;
	}
	void ShowPwnLoadout(bool makeVisible)
	{
		ShowLoadout(LoadoutNavigableType.Pwns);
	}

	/// <summary>
	/// The currentBtn check makes a click on the button of the page already shown do nothing.
	/// </summary>
	private void LoadoutNavClicked(GameObject obj)
	{
		LoadoutButton btn = obj.GetComponent<LoadoutButton>();
		// off if already on (prevent double clicks)
		if (currentBtn != btn)
		{
			currentBtn = btn;
			ShowLoadout(btn.Type);
		}
	}

	public void ShowLoadout(LoadoutNavigableType loadoutType)
	{
		// Without a profile nothing changes and the current page stays.
		if (ProfileManager.Profile == null)
		{
			return;
		}
		AvatarPreviewHighlightPartSignal.Dispatch(-1);
		view.Inventory.ShowInventorySize = false;
		view.Inventory.InventorySizeLabel.text = String.Empty;

		// All four buttons are re-enabled here, unless functionality is reduced, and the chosen
		// page's button is disabled again in the switch below.
		if (!view.ReducedFunctionality)
		{
			view.WeaponsBtn.isEnabled = true;
			view.PwnsBtn.isEnabled = true;
			view.OverviewBtn.isEnabled = true;
			view.CharacterBtn.isEnabled = true;
		}

		//Destroy current loadout views
		if (view.LoadoutWeapons != null)	GameObject.Destroy(view.LoadoutWeapons.gameObject);
		// Unity defers Destroy to the end of the frame, so the old page objects still exist while
		// the new one is created.
		if (view.LoadoutOverview != null)	GameObject.Destroy(view.LoadoutOverview.gameObject);
		if (view.LoadoutBodyParts != null)	GameObject.Destroy(view.LoadoutBodyParts.gameObject);
		if (view.LoadoutPwns != null)		GameObject.Destroy(view.LoadoutPwns.gameObject);

		//Clear out the inventory tree view
		if (view.Inventory.gameObject.activeSelf)
		{
			// Nulling the nodes and rebinding empties the tree before the next page sets its own
			// nodes.
			view.Inventory.TreeView.Nodes = null;
			view.Inventory.TreeView.DataBind();
		}

		// Only the weapons page receives ReducedFunctionality, and only the character page turns
		// on the inventory size display.
		switch (loadoutType)
		{
			case LoadoutNavigableType.Weapons:
				view.LoadoutWeapons = GameObjectUtilities.CreatePrefab<LoadoutWeapons>(LoadoutWeapons.PREFAB_PATH, view.transform);
				view.LoadoutWeapons.Inventory = view.Inventory;
				view.LoadoutWeapons.DetailsPanel = view.DetailsPanel;
				view.LoadoutWeapons.ReducedFunctionality = view.ReducedFunctionality;
				NGUITools.SetEnabled(view.Inventory.gameObject, true);
				view.WeaponsBtn.isEnabled = false;
				currentBtn = view.WeaponsBtn;
				break;
			case LoadoutNavigableType.Character:
				view.LoadoutBodyParts = GameObjectUtilities.CreatePrefab<LoadoutBodyParts>(LoadoutBodyParts.PREFAB_PATH, view.transform);
				view.LoadoutBodyParts.Inventory = view.Inventory;
				view.LoadoutBodyParts.DetailsPanel = view.DetailsPanel;
				NGUITools.SetEnabled(view.Inventory.gameObject, true);
				view.CharacterBtn.isEnabled = false;
				currentBtn = view.CharacterBtn;
				view.Inventory.ShowInventorySize = true;
				break;
			case LoadoutNavigableType.Pwns:
				view.LoadoutPwns = GameObjectUtilities.CreatePrefab<LoadoutPwns>(LoadoutPwns.PREFAB_PATH, view.transform);
				view.LoadoutPwns.Inventory = view.Inventory;
				view.LoadoutPwns.DetailsPanel = view.DetailsPanel;
				NGUITools.SetEnabled(view.Inventory.gameObject, true);
				view.PwnsBtn.isEnabled = false;
				currentBtn = view.PwnsBtn;
				break;
			case LoadoutNavigableType.Overview:
				NGUITools.SetEnabled(view.Inventory.gameObject, false);
				view.LoadoutOverview = GameObjectUtilities.CreatePrefab<LoadoutOverview>(LoadoutOverview.PREFAB_PATH, view.transform);
				view.OverviewBtn.isEnabled = false;
				HideItemDetailsSignal.Dispatch();
				break;
		}

	}
}
