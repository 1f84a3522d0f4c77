using System;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;
using Twitch;

public partial class ModTileAnchor
{
	/// <summary>
	/// The signals are built at declaration, so listeners can be added right after construction.
	/// </summary>
	public strange.extensions.signal.impl.Signal<string> EquipModSignal = new strange.extensions.signal.impl.Signal<string>();
	public strange.extensions.signal.impl.Signal<ModTileAnchor> ClickedSignal = new strange.extensions.signal.impl.Signal<ModTileAnchor>();
	public strange.extensions.signal.impl.Signal<ModTileAnchor> HoveredSignal = new strange.extensions.signal.impl.Signal<ModTileAnchor>();
	public ModTile EquippedMod;
	public bool folded;
	public WeaponModCategory ModCategory;
	/// <summary>
	/// Unequip carries a category, while equip carries a string.
	/// </summary>
	public strange.extensions.signal.impl.Signal<WeaponModCategory> UnequipModSignal = new strange.extensions.signal.impl.Signal<WeaponModCategory>();
	/// <summary>
	/// Private and unset here; null until assigned.
	/// </summary>
	private Action<string> onSkinPreview;
	public UITable ModTable;
	public float ModTileHeight;
	public Transform ModsListMasterTransform;
	public Transform AlphaBackground;
	public GameObject foldRoot;
	public PreviewModTile PreviewIcon;
}
