using Twitch;
using UnityEngine;

public partial class LoadoutTile : BaseView
{
	/// <summary>
	/// Reads the bound ItemTileData, so it is only meaningful after DataBind has run.
	/// </summary>
	public bool IsEquipped
	{
		get
		{
			return tileData.IsEquipped;
		}
	}

	public virtual void DontClip() { }

	/// <summary>
	/// Tells the Texture UITexture object to load the Image at path
	/// </summary>
	/// <param name="path"></param>
	public void LoadImage(string path)
	{
		// Makes sure the loading-indicator texture manager exists before SetLoadingImage relies on
		// it.
		PrefabSingletonBehaviour<LoadingIndicatorTextureManager>.AssertInstance();

		// Set a loading Texture in place of the webtexture then load it
		Texture.SetLoadingImage();
		NGUITools.SetActive(Texture.gameObject, true);
		// OnLoad is passed as the completion callback; OnDestroy removes it from ImageLoadedSignal
		// so a late load does not reach a destroyed tile.
		Texture.LoadImage(path, OnLoad);
	}

	/// <summary>
	/// This is used to be overriden or inherited for different tile specializations.
	/// In the WeaponTile OnLoad::we scale the GameObject here.
	/// </summary>
	protected virtual void OnLoad()
	{
		// Toggles the texture off and back on after the image arrives, but only turns it back on
		// when this tile is itself active, so a hidden tile stays hidden.
		NGUITools.SetActive(Texture.gameObject, false);

		if (gameObject.activeSelf)
			NGUITools.SetActive(Texture.gameObject, true);
	}

	void OnDisable()
	{
		Texture.ManualDisable();
	}

	public virtual void DataBind(MarketplaceItemDefinition itemDef, object playerPart = null)
	{
		// ID is set here as well as in subclasses, so every tile type ends up with the item's id.
		ID = itemDef.Id;

		tileData = new ItemTileData(itemDef, playerPart);
	}

	public bool IsCraftable()
	{
		bool ret = false;
		// Returns false for any item that is not an AvatarPartDefinition.
		if (tileData.ItemDef as Twitch.AvatarPartDefinition != null
		    && (tileData.ItemDef as Twitch.AvatarPartDefinition).CanUseInCrafting)
		{
			ret = (tileData.ItemDef as Twitch.AvatarPartDefinition).CanUseInCrafting;
		}
		return ret;
	}

	/// <summary>
	/// Re/activate and prepare for reuse.
	/// </summary>
	public void Activate()
	{
		NGUITools.SetActive(gameObject, true);

		Enable();
		ResetState();
	}

	/// <summary>
	/// Calling this again on a disabled tile only updates the reason text; colours, sounds and the
	/// hover state are left as they were.
	/// </summary>
	public virtual void Disable( string reason = "" )
	{
		// This is already disabled so all we are doing is updating our disabled reason
		if (IsDisabled)
		{
			if (DisabledReason.text != reason)
				DisabledReason.text = reason;

			return;
		}

		if (PremiumBar != null)
			PremiumBar.alpha = 0.25f;

		if (TierBackground != null)
			TierBackground.color = DisabledTierBGColor;

		ItemName.color = DisabledTextColor;
		DisabledReason.color = DisabledTextColor;

		// Dims and fades the image; Enable restores it to white.
		Texture.color = new Color(0.3f, 0.3f, 0.3f, 0.6f);
		Texture.ManualDisable();
		NGUITools.SetActive(HoverState, false);

		DisabledReason.text = reason;
		DisabledReasonDropShadow.text = reason;
		DisabledReasonDropShadow.color = Color.black;

		// Silences every child button sound so a disabled tile gives no click feedback; Enable
		// turns them back on.
		UIButtonSound[] sounds = GetComponentsInChildren<UIButtonSound>();
		foreach (UIButtonSound sound in sounds)
		{
			sound.enabled = false;
		}

		IsDisabled = true;
	}

	public virtual void Enable()
	{
		DisabledReason.text = string.Empty;
		DisabledReasonDropShadow.text = string.Empty;
		if (PremiumBar != null)
			PremiumBar.alpha = 1f;
		Texture.color = Color.white;

		if (TierBackground != null)
			TierBackground.color = TierBGColor;

		Texture.ManualReEnable();

		ItemName.color = TextColor;

		UIButtonSound[] sounds = GetComponentsInChildren<UIButtonSound>();
		foreach (UIButtonSound sound in sounds)
		{
			sound.enabled = true;
		}

		IsDisabled = false;
	}

	/// <summary>
	/// Used for the Avatar Parts Loadout.
	/// Show that the item is equip
	/// </summary>
	public virtual void SetEquippedState()
	{
		// Calls Enable first, which clears the reason text, then reuses the reason label to show
		// the localized "equipped" text.
		Enable();
		NGUITools.SetActive(SelectedState, false);
		if (EquippedState != null)
			NGUITools.SetActive(EquippedState, true);
		Texture.color = Color.white;

		if (TierBackground != null)
			TierBackground.color = TierBGColor;

		ItemName.color = TextColor;
		DisabledReason.color = TextColor;
		DisabledReason.text = LocDataManager.GetString(LocStrings.LoadoutTile_Equipped);
		DisabledReasonDropShadow.text = DisabledReason.text;
		DisabledReasonDropShadow.color = Color.black;
	}

	public void SetNewState(bool state)
	{
		if (NewState != null)
			NGUITools.SetActive(NewState, state);
	}

	/// <summary>
	/// Resets the visual state. Usefull when the loadout tile was disabled for venue locking reasons.
	/// </summary>
	public virtual void ResetState()
	{
		// ActiveState, PremiumBar and EquippedState are optional and may be unassigned on some
		// tile prefabs; SelectedState and HoverState are always expected.
		if (ActiveState != null)
			NGUITools.SetActive(ActiveState, false);

		NGUITools.SetActive(SelectedState, false);
		NGUITools.SetActive(HoverState, false);
		if (PremiumBar != null)
			NGUITools.SetActive(PremiumBar, false);
		if (EquippedState != null)
			NGUITools.SetActive(EquippedState, false);

		SetNewState(false);
	}

	protected override void OnDestroy()
	{
		Texture.ManualDisable();
		Texture.ImageLoadedSignal.RemoveListener(OnLoad);
		base.OnDestroy();
	}

	public static string GetPrefabPath(MarketplaceItemDefinition item)
	{
		// Maps a definition type to its tile prefab; an unknown type logs an error and returns an
		// empty path.
		if (item is WeaponDefinition)
			return WeaponLoadoutTile.PrefabPath;
		else if (item is AvatarPartDefinition)
			return AvatarItemLoadoutTile.PrefabPath;
		else if (item is PwnDefinition)
			return PwnLoadoutTile.PrefabPath;
		else if (item is CrateDefinition)
			return CrateLoadoutTile.PrefabPath;
		else
		{
			Debug.LogError("Trying to find the tile prefab for: " + item.Name + " and couldnt find one");
			return string.Empty;
		}
	}

    public virtual void AssignHandlers(ILoadoutTileHandler handler, ItemTileData tileData)
    {
    }

	public virtual void HackyCrap()
	{
		Activate();
	}

    public virtual void Selected()
    {
    }

    public virtual bool IsOwned()
    {
        return false;
    }
}
