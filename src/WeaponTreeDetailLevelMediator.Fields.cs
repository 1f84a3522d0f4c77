using System;
using System.Linq;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Shared;
using UnityEngine;

public partial class WeaponTreeDetailLevelMediator
{
	/// <summary>
	/// Public fields, set directly rather than injected.
	/// </summary>
	public bool DetailsOpen;
	/// <summary>
	/// Properties marked [Inject] are set by the StrangeIoC injector, matched by type.
	/// </summary>
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public WeaponTreeDetailLevel view { get; set; }
	public string WeaponId;
	[Inject]
	public WeaponTreeDetailLevelUpdateDataSignal WeaponTreeDetailLevelUpdateDataSignal { get; set; }
	[Inject]
	public WeaponTreeRequestDetailLevelDataSignal WeaponTreeRequestDetailLevelDataSignal { get; set; }
	[Inject]
	public SubscribeBackgroundSignal SubscribeBackgroundSignal { get; set; }
	[Inject]
	public WeaponPreviewSubscribeSignal WeaponPreviewSubscribeSignal { get; set; }
	[Inject]
	public EquipModSignal EquipModSignal { get; set; }
	[Inject]
	public EquipWeaponSignal EquipWeaponSignal { get; set; }
	[Inject]
	public UnequipModSignal UnequipModSignal { get; set; }
	[Inject]
	public WeaponPreviewClearPreviewSignal WeaponPreviewClearPreviewSignal { get; set; }
	[Inject]
	public RotatePreviewSignal RotatePreviewSignal { get; set; }
	[Inject]
	public BuySkinSignal BuySkinSignal { get; set; }
	[Inject]
	public WeaponPreviewModPreviewSignal WeaponPreviewModPreviewSignal { get; set; }
	[Inject]
	public WeaponPreviewHighlightPartSignal WeaponPreviewHighlightPartSignal { get; set; }
	[Inject]
	public WeaponTreeModel WeaponTreeModel { get; set; }
	/// <summary>
	/// Private constants, compiled in; these are not inspector-editable.
	/// </summary>
	private const float SkinsTileWidth = 100f;
	private const string SkinTilePath = "Prefabs/UI/WeaponTree/SkinTile";
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public RepairWeaponCompletedSignal RepairWeaponCompletedSignal { get; set; }
}
