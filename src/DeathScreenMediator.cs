/*
 * Wires the death screen view to game signals and player input. A LocalPlayerKilled signal passes
 * the kill data to the view's Populate. The respawn button sends a respawn request to the online
 * or AI session and rebuilds the player's own weapon tiles. Clicking a tile online opens a
 * weapons-only loadout under the view. The view's waitingToRespawn flag and Loadout reference are
 * read and set here, and listeners added in OnRegister are removed in OnRemove.
 */
using System;
using UnityEngine;
using HSM = HomeServerManager;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

public partial class DeathScreenMediator : GameSessionMediator
{
	protected override Navigable GetView()
	{
		return this.view;
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		
		// Register Delegates
		UIEventListener.Get(this.view.RespawnButton).onClick += this.onRespawnClicked;
		this.LocalPlayerKilledSignal.AddListener(OnLocalPlayerKilled);
		this.ToggleUIVisibilitySignal.AddListener(OnVisibleDeathscreen);
		
		// NGUIGhost Hack
		view.IsVisible = false;
	}

    /// <summary>
    /// Closing the pause screen brings back the weapon change area, and brings back the killer
    /// panel only when Populate recorded a killer. Showing the death screen rebuilds the weapon
    /// tiles from the current profile.
    /// </summary>
    void OnVisibleDeathscreen(NavigableType type, bool value)
    {
        if (type == NavigableType.PauseScreen && value == false)
        {
            NGUITools.SetActive(view.ChangeWeaponButtonArea, true);
            if (view.displayedKillerAccountId != Guid.Empty)
            {
                NGUITools.SetEnabled(view.KillerPanel, true);
            }
        }

        if (type == NavigableType.DeathScreen && value == true)
        {
            DataBindWeaponsLoadout();
        }
    }
    
	// Remove Delegates
	public override void OnRemove()
	{
		base.OnRemove ();
		
		// Make sure to remove our listener
		// For some reason, Unity3d will send this message when it frees up json data
		if( this != null && view != null && view.RespawnButton != null )
		{
			UIEventListener.Get(this.view.RespawnButton).onClick -= this.onRespawnClicked;
		}
		this.LocalPlayerKilledSignal.RemoveListener(OnLocalPlayerKilled);
        this.ToggleUIVisibilitySignal.RemoveListener(OnVisibleDeathscreen);         // NGUIGhost
	}
	
	// Local PLayer Killed
    public void OnLocalPlayerKilled(PlayerKilled playerKilled)
	{
		view.Populate(playerKilled.KillerPlayerId, playerKilled.KillingWeaponId, playerKilled.KillerAccountId);
	}
	
	void onRespawnClicked( GameObject go )
	{
        // Ignores repeat clicks until Populate clears the flag on the next death.
        if (view.waitingToRespawn)
	    {
	        return;
	    }

        view.waitingToRespawn = true;
   
        view.RespawnButton.SetText(LocDataManager.GetString(LocStrings.Respawning).ToUpper(), true);
        // Online sessions ask the game session. Offline ones go to the AI local player of either
        // the TD AI session type or the plain AI session type.
        if (!GameSession.Instance.IsOfflineSession)
        {
            GameSession.Instance.RespawnRequested();
        }
        else if(GameSession.Instance.IsTdAISession)
        {
            ((TdAiGameSession)GameSession.Instance).AiLocalPLayer.RespawnRequested(0.0f);
        }
        else
        {
            ((AiGameSession)GameSession.Instance).AiLocalPLayer.RespawnRequested(0.0f);
        }

        if (view.Loadout != null)
        {
            // NGUIHoost: hack to destroy the loadout as quickly as possible since it's child of another canvas
            NGUITools.SetActive(view.Loadout.gameObject, false);
            DestroyImmediate(view.Loadout.gameObject);
            view.Loadout = null;
        }

        // The area is switched on only while the tiles are rebuilt, so they are created under an
        // active parent, and it ends hidden.
        NGUITools.SetActive(view.ChangeWeaponButtonAreaBG, false);
        NGUITools.SetActive(view.ChangeWeaponButtonArea, true);
        DataBindWeaponsLoadout();
        NGUITools.SetActive(view.ChangeWeaponButtonArea, false);
    }

    void OnSwitchWeapons(GameObject go, WeaponSlots slot)
    {
        // Only online sessions open the loadout; offline clicks do nothing.
        if (!GameSession.Instance.IsOfflineSession)
        {
            WeaponTreeModel.AllowManage = false;
            NGUITools.SetActive(view.ChangeWeaponButtonArea, false);
            NGUITools.SetEnabled(view.KillerPanel, false);
            // The prefab path comes from the NavigablePath attribute on NavigableType.Loadout. The
            // instance is kept in view.Loadout so a rebuild or a respawn can destroy it.
            view.Loadout = GameObjectUtilities.CreatePrefab<Loadout>(EnumUtilities.GetAttribute<NavigablePath>(NavigableType.Loadout).PrefabPath, view.transform);
            view.Loadout.WeaponsOnly(true);
            view.Loadout.AttemptRegister();
            ShowLoadoutWeaponsSignal.Dispatch(true, slot);
        }
    }

    void DataBindWeaponsLoadout()
    {
        // Pooled tiles are reclaimed first so repeated rebuilds don't pile up. One tile per slot
        // is then added in fixed order and the grid is laid out.
        InventoryTileService.ReclaimTiles(view.Weapons.transform);

        AddWeaponTile(WeaponSlots.Primary, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.Secondary, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.Melee, view.Weapons.transform);
        AddWeaponTile(WeaponSlots.Special, view.Weapons.transform);

        view.Weapons.Reposition();

        if (view.Loadout != null)
        {
            // NGUIHoost: hack to destroy the loadout as quickly as possible since it's child of another canvas
            NGUITools.SetActive(view.Loadout.gameObject, false);
            DestroyImmediate(view.Loadout.gameObject);
            view.Loadout = null;
        }
    }

    private void AddWeaponTile(WeaponSlots slot, Transform parent)
    {
        string armedWeaponId = ProfileManager.Profile.Weapons.Loadout.GetWeaponIDInSlot(slot);

        // A slot whose weapon id is missing from the profile is logged and skipped, so fewer than
        // four tiles can appear.
        if (!ProfileManager.Profile.Weapons.ByID.ContainsKey(armedWeaponId))
        {
            Debug.LogErrorFormat("Failed to find weapon '{0}' in profile weapons", armedWeaponId);
            return;
        }

        Weapon armedWeapon = ProfileManager.Profile.Weapons.ByID[armedWeaponId];
        WeaponDefinition definition = armedWeapon.Definition;
        ItemTileData data = new ItemTileData(definition, armedWeapon);
        LoadoutTile tile = InventoryTileService.GetTile(data, parent);
        tile.Activate();
        tile.DataBind(definition, armedWeapon);
        tile.ResetState();
        // Handlers are assigned with = rather than +=, so a pooled tile reused from an earlier
        // rebuild keeps only this slot's handler.
        UIEventListener.Get(tile.gameObject).onClick = (GameObject obj) => { OnSwitchWeapons(tile.gameObject, slot); };
        UIEventListener.Get(tile.gameObject).onHover = (obj, isHovered) => { NGUITools.SetActive(obj.GetComponent<LoadoutTile>().HoverState.gameObject, isHovered); };
    }
}
