/*
 * Binds the weapon detail screen to the rest of the menu. It turns clicks, drags and hovers on the
 * view into signals, and fills the screen when weapon data arrives through UpdateData. UpdateData
 * stores WeaponId, and every later equip, unequip, preview, buy and repair handler sends that id,
 * so those handlers act on whichever weapon was loaded last. DetailsOpen is shared between the
 * collapse toggle and UpdateData, so a data refresh keeps the panel in its current open or closed
 * state. The mod anchors and skin tiles report back through signals and delegates that OnRegister
 * and UpdateData attach.
 */
using System;
using System.Linq;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Shared;
using UnityEngine;

public partial class WeaponTreeDetailLevelMediator : Mediator
{
  /// <summary>
  /// DetailsOpen starts true, so the expanded details panel is the default until the collapse
  /// button is toggled.
  /// </summary>
  public WeaponTreeDetailLevelMediator()
  {
    DetailsOpen = true;
  }

  /// <summary>
  /// Only the UpdateData and OnRepairCompleted signal listeners added here are the ones OnRemove
  /// takes off again.
  /// </summary>
  public override void OnRegister()
  {
    view.CollapseButton.Initialize(true, view.CollapseButton.transform.localPosition);
    UIEventListener.Get(view.CollapseButton.gameObject).onClick += HandleCollapseClicked;
    UIEventListener.Get(view.Background).onDrag += HandleBackgroundDrag;

    WeaponTreeDetailLevelUpdateDataSignal.AddListener(UpdateData);

    AddListeners(view.ModAnchorBarrel);
    AddListeners(view.ModAnchorScope);
    AddListeners(view.ModAnchorMag);
    AddListeners(view.ModAnchorStock);
    AddListeners(view.ModAnchorSkin);

    // A non-empty model ID requests detail data for that weapon and marks the screen as not opened
    // from the tree. With that flag, UpdateData shows the plain weapons label on the back text.
    if (WeaponTreeModel.ID != string.Empty)
    {
      view.FromWeaponTree = false;
      WeaponTreeRequestDetailLevelDataSignal.Dispatch(WeaponTreeModel.ID);
      UIEventListener.Get(view.BackButton).onClick += OnBack;
    }

    // GameObject.Find returns null when no active object has that name, so the mid-level shortcut
    // button is shown and wired only in that case.
    if (!GameObject.Find("WeaponTree(Clone)"))
    {
      NGUITools.SetActive(view.WeaponTreeMidButton.gameObject, true);
      UIEventListener.Get(view.WeaponTreeMidButton).onClick += ToWeaponMidLevel;
    }
    else
    {
      NGUITools.SetActive(view.WeaponTreeMidButton.gameObject, false);
    }

    UIEventListener.Get(view.ClearPreviewButton).onClick += HandleClearPreviewClicked;
    UIEventListener.Get(view.RepairButton.gameObject).onClick += HandleRepairClicked;
    RepairWeaponCompletedSignal.AddListener(OnRepairCompleted);

    SubscribeBackgroundSignal.Dispatch(view.Background);
  }

  /// <summary>
  /// Holds the screen size at the last texture update. It starts at (0,0), so the first Update
  /// always refreshes.
  /// </summary>
  Vector2 lastSize;

  /// <summary>
  /// Runs each frame as a Unity message and refreshes the weapon texture only when the window size
  /// has changed.
  /// </summary>
  void Update()
  {
    if (lastSize.x != Screen.width || lastSize.y != Screen.height)
    {
      UpdateWeaponTexture();
      lastSize = new Vector2(Screen.width, Screen.height);
    }
  }

  /// <summary>
  /// Sends null on the preview subscribe signal, the counterpart of UpdateData sending the weapon
  /// definition.
  /// </summary>
  public override void OnRemove()
  {
    WeaponPreviewSubscribeSignal.Dispatch(null);
    WeaponTreeDetailLevelUpdateDataSignal.RemoveListener(UpdateData);
    RepairWeaponCompletedSignal.RemoveListener(OnRepairCompleted);
  }

  /// <summary>
  /// Detaches itself under the same ID check that attached it in OnRegister, then closes this
  /// screen and points the camera at the character preview.
  /// </summary>
  private void OnBack(GameObject go)
  {
    if (WeaponTreeModel.ID != string.Empty)
    {
      UIEventListener.Get(view.BackButton).onClick -= OnBack;
    }

    this.NavigationSignal.Dispatch(NavigableType.WeaponTreeDetailLevel, false);
    this.MainMenuCameraSignal.Dispatch(MainMenuCamera.CHARACTER_PREVIEW);
  }
  /// <summary>
  /// Order matters here: the detail screen is closed and the camera moved to the weapon tree before
  /// the tree screen is opened.
  /// </summary>
  private void ToWeaponMidLevel(GameObject go)
  {
    if (WeaponTreeModel.ID != string.Empty)
    {
      UIEventListener.Get(view.BackButton).onClick -= OnBack;
    }

    this.NavigationSignal.Dispatch(NavigableType.WeaponTreeDetailLevel, false);
    this.MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_TREE);
    this.NavigationSignal.Dispatch(NavigableType.WeaponTree, true);
  }

  /// <summary>
  /// Reached through an anchor's equip signal; all anchors are folded afterwards so no picker stays
  /// open.
  /// </summary>
  private void EquipMod(string id)
  {
    EquipModSignal.Dispatch(new ModVo(WeaponId, id));
    FoldAllAnchors();
  }

  private void FoldAllAnchors()
  {
    view.ModAnchorBarrel.Fold();
    view.ModAnchorScope.Fold();
    view.ModAnchorMag.Fold();
    view.ModAnchorStock.Fold();
    view.ModAnchorSkin.Fold();
  }

  /// <summary>
  /// The equipped badge and the hidden equip button are set right after dispatch, without waiting
  /// for any reply.
  /// </summary>
  private void EquipWeapon(GameObject go)
  {
    EquipWeaponSignal.Dispatch(WeaponId);
    SetEquippedState(true);
    ManageEquipButton(false);
  }

  /// <summary>
  /// Called with no value, it derives the button from the equipped badge; false hides the button
  /// and true shows it. Removing the handler before adding keeps exactly one subscription, so two
  /// calls with true still leave one EquipWeapon handler.
  /// </summary>
  private void ManageEquipButton(bool? value = null)
  {
    if (!value.HasValue)
    {
      if (view.EquippedState.activeSelf)
      {
        NGUITools.SetActive(view.EquipWeaponButton.gameObject, false);
        UIEventListener.Get(view.EquipWeaponButton).onClick -= EquipWeapon;
      }
      else
      {
        NGUITools.SetActive(view.EquipWeaponButton.gameObject, true);
        UIEventListener.Get(view.EquipWeaponButton).onClick -= EquipWeapon;
        UIEventListener.Get(view.EquipWeaponButton).onClick += EquipWeapon;
      }
    }
    else if (value == false)
    {
      NGUITools.SetActive(view.EquipWeaponButton.gameObject, false);
      UIEventListener.Get(view.EquipWeaponButton).onClick -= EquipWeapon;
    }
    else
    {
      NGUITools.SetActive(view.EquipWeaponButton.gameObject, true);
      UIEventListener.Get(view.EquipWeaponButton).onClick -= EquipWeapon;
      UIEventListener.Get(view.EquipWeaponButton).onClick += EquipWeapon;
    }
  }

  /// <summary>
  /// A weapon in any of the four loadout slots always shows the badge. Otherwise the argument
  /// decides: UpdateData passes false and EquipWeapon passes true.
  /// </summary>
  private void SetEquippedState(bool value)
  {
    if (WeaponId == ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID ||
       WeaponId == ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID ||
       WeaponId == ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID ||
       WeaponId == ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID)
    {
      NGUITools.SetActive(view.EquippedState, true);
    }
    else if (value == true)
    {
      NGUITools.SetActive(view.EquippedState, true);
    }
    else
    {
      NGUITools.SetActive(view.EquippedState, false);
    }

  }

  private void UnequipMod(WeaponModCategory category)
  {
    UnequipModSignal.Dispatch(new ModVo(WeaponId, category));
  }

  /// <summary>
  /// Reuses UpdateData so durability, repair cost and stats redraw after a repair.
  /// </summary>
  private void OnRepairCompleted(Weapon weapon, WeaponDefinition weaponDef)
  {
    UpdateData(weapon, weaponDef);
  }

  void HandleCollapseClicked(GameObject collapseButton)
  {
    view.CollapseButton.ToggleDirection();

    // Both panels follow the button's new state, and DetailsOpen stores it for later UpdateData
    // calls.
    NGUITools.SetEnabled(view.DetailsOpen, view.CollapseButton.IsExpanded);
    NGUITools.SetEnabled(view.DetailsClosed, !view.CollapseButton.IsExpanded);
    DetailsOpen = view.CollapseButton.IsExpanded;

    UpdateWeaponTexture();
  }

  void UpdateWeaponTexture()
  {
    float xpos = DetailsOpen ? 350 : 70;
    // This is the screen pixels per UI unit. For a 1080-pixel screen and a UI height of 720 it is
    // 1.5, which makes camPixels 135.
    float adjScreenHeight = Screen.height / (float)UIRoot.Instance.activeHeight;
    float camPixels = 90 * adjScreenHeight;

    WeaponPreviewSubscribeSignal.Dispatch(null);
  }

  /// <summary>
  /// The dialog gets the owned weapon looked up by WeaponId; UpdateData shows this button only for
  /// owned weapons with durability.
  /// </summary>
  private void HandleRepairClicked(GameObject repairButton)
  {
    PopupSignal.Dispatch(new Twitch.Client.Model.MainMenu.RepairDurabilityDialogData(ProfileManager.Profile.Weapons.GetOwnedWeapon(WeaponId)), true);
  }

  /// <summary>
  /// Leaving preview mode hides this button and resets its hover look. The call with no argument
  /// rebuilds the equip button from the badge, and all five anchors drop their preview icons.
  /// </summary>
  private void HandleClearPreviewClicked(GameObject go)
  {
    WeaponPreviewClearPreviewSignal.Dispatch();

    NGUITools.SetActive(view.ClearPreviewButton.gameObject, false);
    view.ClearPreviewButton.OnHover(false);
    ManageEquipButton();

    view.ModAnchorBarrel.ClearAllPreviewIcons();
    view.ModAnchorScope.ClearAllPreviewIcons();
    view.ModAnchorMag.ClearAllPreviewIcons();
    view.ModAnchorStock.ClearAllPreviewIcons();
    view.ModAnchorSkin.ClearAllPreviewIcons();
  }

  void HandleBackgroundDrag(GameObject go, Vector2 input)
  {
    // Only the horizontal drag component rotates the preview; vertical movement is ignored.
    RotatePreviewSignal.Dispatch(input.x);
  }

  /// <summary>
  /// Redraws the whole screen for one weapon. A null weapon means the weapon is not owned: stats
  /// then come from the maxed definition, and mods, skins and repair are hidden.
  /// </summary>
  void UpdateData(Weapon weapon, WeaponDefinition weaponDef)
  {
    WeaponPreviewSubscribeSignal.Dispatch(weaponDef);

    // Every later handler sends this id, so it must be set before any of them run.
    WeaponId = weaponDef.Id;

    view.WeaponNameOpen.text = weaponDef.Name;
    view.WeaponCategoryOpen.text = GetCategoryString(weaponDef.Category);

    // Unowned weapons keep level 1; owned ones replace it with the weapon's own level.
    int weaponLevel = 1;

    if (view.FromWeaponTree)
    {
      view.BackText.text = LocDataManager.GetString(LocStrings.ID_VIEW_DETAILS) + weaponDef.Name.ToUpper() + " " + LocDataManager.GetString(LocStrings.ID_VIEW_DETAILS_2);
    }
    else
    {
      view.BackText.text = LocDataManager.GetString(LocStrings.ID_WEAPONS).ToUpper();
    }

    // Settings for the maxed definition are the default and are replaced by the profile weapon's
    // settings when the weapon is owned.
    AugmentedWeaponSettings settings = WeaponCalculator.GetSettingsForMaxedWeapon(weaponDef);
    if (weapon != null)
    {
      weaponLevel = weapon.GetWeaponLevel();
      settings = WeaponCalculator.GetSettingsForProfileWeapon(weapon);
    }

    // Headshot damage is the extra headshot damage plus per-round damage, for example 30 + 40 =
    // 70. The category best uses the same sum, so the bar compares like with like.
    float damageHeadshot = settings.AdditionalHeadshotDamage.GetValue() +
       settings.DamagePerRound.GetValue();
    float headshotBestStatInWeaponCategory = WeaponCalculator.
         GetBestStatInWeaponCategory((o) => o.AdditionalHeadshotDamage.GetValue() +
             o.DamagePerRound.GetValue(), weaponDef.Category);
    view.StatBarHeadshotDamage.UpdateData(LocDataManager.GetString(LocStrings.ID_HEADSHOT_DAMAGE), damageHeadshot, headshotBestStatInWeaponCategory);

    float damageBody = settings.DamagePerRound.GetValue();
    float bodyBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.DamagePerRound.GetValue(), weaponDef.Category);
    view.StatBarBodyDamage.UpdateData(LocDataManager.GetString(LocStrings.ID_BODY_DAMAGE), damageBody, bodyBestStatInWeaponCategory);

    float fireRate = settings.ShotsPerSecond.GetValue();
    float fireRateBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.ShotsPerSecond.GetValue(), weaponDef.Category);
    view.StatBarRoundsPerMin.UpdateData(LocDataManager.GetString(LocStrings.ID_RATE_OF_FIRE), fireRate, fireRateBestStatInWeaponCategory);

    float ammoCapacity = settings.RoundsPerMagazine.GetValue();
    float ammoCapBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.RoundsPerMagazine.GetValue(), weaponDef.Category);
    view.StatBarAmmoCapacity.UpdateData(LocDataManager.GetString(LocStrings.ID_AMMO_CAPACITY), ammoCapacity, ammoCapBestStatInWeaponCategory);

    float effectiveRange = settings.OptimalRange.GetValue();
    float effectiveRangeBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.OptimalRange.GetValue(), weaponDef.Category);
    view.StatBarEffectiveRange.UpdateData(LocDataManager.GetString(LocStrings.ID_EFFECTIVE_RANGE), effectiveRange, effectiveRangeBestStatInWeaponCategory);

    float reloadTime = settings.SecondsToReload.GetValue();
    float reloadTimeBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.SecondsToReload.GetValue(), weaponDef.Category);
    // Reload and equip time pass an extra "lower is better" label, unlike the other five bars.
    view.StatBarReloadTime.UpdateData(LocDataManager.GetString(LocStrings.ID_RELOAD_TIME), reloadTime, reloadTimeBestStatInWeaponCategory, LocDataManager.GetString(LocStrings.ID_LOWER_IS_BETTER));

    float equipTime = settings.SecondsToEquip.GetValue();
    float equipTimeBestStatInWeaponCategory = WeaponCalculator.
        GetBestStatInWeaponCategory((o) => o.SecondsToEquip.GetValue(), weaponDef.Category);
    view.StatBarEquipTime.UpdateData(LocDataManager.GetString(LocStrings.ID_EQUIP_TIME), equipTime, equipTimeBestStatInWeaponCategory, LocDataManager.GetString(LocStrings.ID_LOWER_IS_BETTER));

    #region Weapon Description
    // Old buff rows are destroyed before new ones are created, and repositionNow asks the table to
    // lay out the new rows.
    GameObjectUtilities.DestroyAllChildren(view.BuffsTable.transform, true);
    var buffList = WeaponCalculator.GetWeaponDisplayBonuses(weaponDef);
    if (weapon != null)
    {
      buffList = WeaponCalculator.GetWeaponDisplayBonuses(weapon);
    }

    foreach (string buff in buffList)
    {
      var buffEntry = GameObjectUtilities.CreatePrefab<BuffTableEntry>(BuffTableEntry.PREFAB_PATH, view.BuffsTable.transform);
      buffEntry.BuffValue = string.Empty;
      buffEntry.BuffText = buff;
    }
    view.BuffsTable.repositionNow = true;
    #endregion

    int maxWeaponLevel = weaponDef.GetMaxLevel();
    // A level equal to the definition's maximum shows the MAX string. For example, with a maximum
    // of 10, level 10 shows as MAX and level 7 as 7.
    string levelText = LocDataManager.GetString(LocStrings.ID_LEVEL) + " " + ((weaponLevel == maxWeaponLevel) ? LocDataManager.GetString(LocStrings.ID_MAX) : weaponLevel.ToString());

    // A MaxDurability of -1 hides repair. Unowned weapons force it off further down.
    bool repairVisible = weaponDef.MaxDurability != -1;

    if (weapon != null) // owned weapon
    {
      NGUITools.SetActive(view.ModAnchorBarrel.gameObject, true);
      NGUITools.SetActive(view.ModAnchorScope.gameObject, true);
      NGUITools.SetActive(view.ModAnchorMag.gameObject, true);
      NGUITools.SetActive(view.ModAnchorStock.gameObject, true);
      NGUITools.SetActive(view.ModAnchorSkin.gameObject, true);

      // Durability is shown as a fraction of the maximum, for example 45 / 100 = 0.45.
      view.SetDurability(weapon.Durability / (float)weaponDef.MaxDurability);
      view.RepairText.text = LocDataManager.GetString(LocStrings.ID_REPAIR_GUN);
      view.RepairCost.text = weaponDef.CostToRepair(weapon.Durability).ToString();

      view.ModAnchorBarrel.UpdateData(weapon, weaponDef);
      view.ModAnchorScope.UpdateData(weapon, weaponDef);
      view.ModAnchorMag.UpdateData(weapon, weaponDef);
      view.ModAnchorStock.UpdateData(weapon, weaponDef);
      view.ModAnchorSkin.UpdateData(weapon, weaponDef);

      // The default look first (choosing it takes the skin off), then a tile for each skin of the definition.
      GameObjectUtilities.DestroyAllChildren(view.SkinsGrid.gameObject, true);
      SkinTile defaultSkin = GameObjectUtilities.CreatePrefab<SkinTile>(SkinTilePath, view.SkinsGrid);
      defaultSkin.SetDefault(weaponDef.TileImage);
      UIEventListener.Get(defaultSkin.gameObject).onClick += OnUnequip;
      UIEventListener.Get(defaultSkin.gameObject).onHover += OnSkinHover;
      string attachedSkin;
      // When no skin is attached, TryGetValue leaves attachedSkin null, so no tile is marked as
      // attached.
      weapon.AttachedMods.TryGetValue(WeaponModCategory.Skin, out attachedSkin);
      var ownedSkins = weapon.GetAvailableMods(WeaponModCategory.Skin);
      foreach (WeaponModDefinition skin in weaponDef.Mods.Values.Where(m => m.ModCategory == WeaponModCategory.Skin))
      {
        SkinTile skinTile = GameObjectUtilities.CreatePrefab<SkinTile>(SkinTilePath, view.SkinsGrid);
        // A skin counts as owned when its id is a key in the weapon's available skin mods.
        skinTile.UpdateData(skin.Id, skin.TileImage, ownedSkins.ContainsKey(skin.Id), skin.Id == attachedSkin, skin.CoinCost, skin.Name);
        skinTile.BuySkinSignal.AddListener(OnSkinBuyButton);
        UIEventListener.Get(skinTile.gameObject).onClick += OnSkinEquip;
        UIEventListener.Get(skinTile.gameObject).onHover += OnSkinHover;
      }

      weaponLevel = weapon.GetWeaponLevel();

      // Knives always show the numeric level, never MAX.
      if (weapon.Definition.Tags.Contains(GameItemTagCodes.KNIFE))
      {
        levelText = LocDataManager.GetString(LocStrings.ID_LEVEL) + " " + weaponLevel.ToString();
      }
    }
    else
    {
      // For an unowned weapon, skin tiles from a previously shown weapon are removed.
      GameObjectUtilities.DestroyAllChildren(view.SkinsGrid.gameObject, true);
      repairVisible = false;

      NGUITools.SetActive(view.ModAnchorBarrel.gameObject, false);
      NGUITools.SetActive(view.ModAnchorScope.gameObject, false);
      NGUITools.SetActive(view.ModAnchorMag.gameObject, false);
      NGUITools.SetActive(view.ModAnchorStock.gameObject, false);
      NGUITools.SetActive(view.ModAnchorSkin.gameObject, false);

    }

    NGUITools.SetActive(view.RepairButton.gameObject, repairVisible);

    view.LevelTextOpen.text = view.LevelTextClosed.text = levelText;

    // Re-applies the stored collapse state to the freshly filled panels.
    NGUITools.SetEnabled(view.DetailsOpen, DetailsOpen);
    NGUITools.SetEnabled(view.DetailsClosed, !DetailsOpen);

    NGUITools.SetActive(view.ClearPreviewButton.gameObject, false);

    // Order matters: the no-argument ManageEquipButton call reads the badge that SetEquippedState
    // has just set.
    SetEquippedState(false);
    ManageEquipButton();
  }

  private void OnSkinBuyButton(string modId)
  {
    BuySkinSignal.Dispatch(new ModVo(WeaponId, modId));
  }

  private void OnUnequip(GameObject go)
  {
    UnequipModSignal.Dispatch(new ModVo(WeaponId, WeaponModCategory.Skin));
  }

  /// <summary>
  /// While a skin is previewed the equip button is hidden and anchors fold; clearing the preview
  /// brings the button back.
  /// </summary>
  private void OnSkinPreview(string id)
  {
    WeaponPreviewModPreviewSignal.Dispatch(new ModVo(WeaponId, id));

    NGUITools.SetActive(view.ClearPreviewButton.gameObject, true);

    ManageEquipButton(false);
    FoldAllAnchors();
  }

  private void OnSkinEquip(GameObject go)
  {
    // Clicks on objects without a SkinTile are ignored. The default tile is wired to OnUnequip,
    // not to this handler.
    SkinTile skin = go.GetComponent<SkinTile>();
    if (skin)
    {
      EquipModSignal.Dispatch(new ModVo(WeaponId, skin.ModId));
    }
  }

  private void OnSkinHover(GameObject go, bool toShow)
  {
    // The search goes up through parents, so hovering a child widget of a tile still finds its
    // SkinTile.
    SkinTile skin = GameObjectUtilities.GetComponentInParents<SkinTile>(go);

    if (skin)
    {
      NGUITools.SetActive(skin.HoverState, toShow);
    }
  }

  private float CalculateSkinsGridWidth()
  {
    // Width counts every child, the default tile included; for example 4 children times a tile
    // width of 120 gives 480.
    return view.SkinsGrid.transform.childCount * SkinsTileWidth;
  }

  string GetCategoryString(WeaponCategory category)
  {
    // Categories without a case keep this placeholder text.
    string categoryString = "WeaponCategoryNEEDLOC";
    switch (category)
    {
      case WeaponCategory.BATTLE_RIFLES:
        categoryString = LocDataManager.GetString(LocStrings.ID_BATTLE_RIFLES);
        break;
      case WeaponCategory.SNIPERS:
        categoryString = LocDataManager.GetString(LocStrings.ID_SNIPERS);
        break;
      case WeaponCategory.ASSAULT_RIFLES:
        categoryString = LocDataManager.GetString(LocStrings.ID_ASSAULT_RIFLES);
        break;
      case WeaponCategory.SMGS:
        categoryString = LocDataManager.GetString(LocStrings.ID_SMGS);
        break;
      case WeaponCategory.MACHINE_GUNS:
        categoryString = LocDataManager.GetString(LocStrings.ID_MACHINE_GUNS);
        break;
      case WeaponCategory.MELEE:
        categoryString = LocDataManager.GetString(LocStrings.ID_KNIVES);
        break;
      case WeaponCategory.GRENADES:
        categoryString = LocDataManager.GetString(LocStrings.ID_GRENADES);
        break;
      case WeaponCategory.Pistol:
        categoryString = LocDataManager.GetString(LocStrings.ID_PISTOLS);
        break;
    }


    return categoryString;
  }

  /// <summary>
  /// Called once per anchor in OnRegister. The preview delegate is assigned rather than added, so
  /// it replaces any earlier one.
  /// </summary>
  void AddListeners(ModTileAnchor tile)
  {
    tile.EquipModSignal.AddListener(EquipMod);
    tile.UnequipModSignal.AddListener(UnequipMod);

    tile.ClickedSignal.AddListener(OnAnchorClicked);
    tile.HoveredSignal.AddListener(OnAnchorHovered);

    tile.OnSkinPreview = OnSkinPreview;
  }

  /// <summary>
  /// Folds every anchor except the clicked one, so this handler leaves only the clicked anchor
  /// open.
  /// </summary>
  private void OnAnchorClicked(ModTileAnchor clickedTile)
  {
    if (clickedTile != view.ModAnchorBarrel)
    {
      view.ModAnchorBarrel.Fold();
    }

    if (clickedTile != view.ModAnchorScope)
    {
      view.ModAnchorScope.Fold();
    }

    if (clickedTile != view.ModAnchorMag)
    {
      view.ModAnchorMag.Fold();
    }

    if (clickedTile != view.ModAnchorStock)
    {
      view.ModAnchorStock.Fold();
    }

    if (clickedTile != view.ModAnchorSkin)
    {
      view.ModAnchorSkin.Fold();
    }
  }

  private void OnAnchorHovered(ModTileAnchor hoveredTile)
  {
    // A tile that is none of the five anchors sends NONE.
    var partType = WeaponModCategory.NONE;

    if (hoveredTile == view.ModAnchorBarrel)
    {
      partType = WeaponModCategory.Barrel;
    }
    else if (hoveredTile == view.ModAnchorMag)
    {
      partType = WeaponModCategory.Magazine;
    }
    else if (hoveredTile == view.ModAnchorScope)
    {
      partType = WeaponModCategory.Scope;
    }
    else if (hoveredTile == view.ModAnchorStock)
    {
      partType = WeaponModCategory.Stock;
    }
    else if (hoveredTile == view.ModAnchorSkin)
    {
      partType = WeaponModCategory.Skin;
    }

    WeaponPreviewHighlightPartSignal.Dispatch(partType);
  }
}
