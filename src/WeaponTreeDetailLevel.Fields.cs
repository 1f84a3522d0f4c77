using System;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponTreeDetailLevel
{
	/// <summary>
	/// Public fields despite the constant-style names, so the values are serialized and editable in
	/// the inspector.
	/// </summary>
	public float DURABILITY_BAR_MAX_WIDTH;
	public float DURABILITY_THRESHOLD_RED;
	public bool FromWeaponTree;
	public Color green;
	public UISprite DurabilityBar;
	public UITextField DurabilityPx;
	public CollapseButton CollapseButton;
	public UITexture Background;
	/// <summary>
	/// One anchor each for barrel, scope, mag, stock and skin.
	/// </summary>
	public ModTileAnchor ModAnchorBarrel;
	public ModTileAnchor ModAnchorScope;
	public ModTileAnchor ModAnchorMag;
	public ModTileAnchor ModAnchorStock;
	public ModTileAnchor ModAnchorSkin;
	public GameObject BackButton;
	public UIButton WeaponTreeMidButton;
	public UIButton ClearPreviewButton;
	public UIButton EquipWeaponButton;
	public GameObject EquippedState;
	public GameObject DetailsOpen;
	public GameObject DetailsClosed;
	public UITextField WeaponNameOpen;
	public UITextField WeaponCategoryOpen;
	public UITextField BackText;
	public UIButton RepairButton;
	public UITextField RepairText;
	public UITextField RepairCost;
	public UITextField LevelTextOpen;
	public UITextField LevelTextClosed;
	/// <summary>
	/// The same seven stat bars as the tooltip and detail panel.
	/// </summary>
	public WeaponStatBar StatBarHeadshotDamage;
	public WeaponStatBar StatBarBodyDamage;
	public WeaponStatBar StatBarRoundsPerMin;
	public WeaponStatBar StatBarAmmoCapacity;
	public WeaponStatBar StatBarEffectiveRange;
	public WeaponStatBar StatBarReloadTime;
	public WeaponStatBar StatBarEquipTime;
	public UITable BuffsTable;
	public Transform SkinsGrid;
}
