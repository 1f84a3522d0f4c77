using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using strange.extensions.mediation.impl;
using Avatar = Twitch.DataContracts.Profile.Avatar;

public partial class DetailsPanelMediator
{
	/// <summary>
	/// ID and pwnIndex are plain fields, not injected. ID is null and pwnIndex is 0 until assigned.
	/// </summary>
	public string ID;
	public int pwnIndex;
	/// <summary>
	/// Every [Inject] property below is set by the injection framework after the constructor runs.
	/// None can be used from a constructor, and each is null until injection.
	/// </summary>
	[Inject]
	public DetailsPanel view { get; set; }
	[Inject]
	public WeaponTreeModel WeaponTreeModel { get; set; }
	[Inject]
	public AvatarPartSoldSignal AvatarPartSoldSignal { get; set; }
	[Inject]
	public AvatarPreviewDisplayWeaponSignal AvatarPreviewDisplayWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewEquipPartSignal AvatarPreviewEquipPartSignal { get; set; }
	[Inject]
	public AvatarPreviewEquipWeaponSignal AvatarPreviewEquipWeaponSignal { get; set; }
	[Inject]
	public AvatarPreviewPlayPwnSignal AvatarPreviewPlayPwnSignal { get; set; }
	[Inject]
	public BuyAvatarPartSignal BuyAvatarPartSignal { get; set; }
	[Inject]
	public BuyCrateSignal BuyCrateSignal { get; set; }
	[Inject]
	public BuyPwnSignal BuyPwnSignal { get; set; }
	[Inject]
	public BuyWeaponSignal BuyWeaponSignal { get; set; }
	[Inject]
	public EquipAvatarPartSignal EquipAvatarPartSignal { get; set; }
	[Inject]
	public EquipPwnSignal EquipPwnSignal { get; set; }
	[Inject]
	public EquipWeaponSignal EquipWeaponSignal { get; set; }
	[Inject]
	public HideItemDetailsSignal HideItemDetailsSignal { get; set; }
	[Inject]
	public ItemDetailsDismissedSignal ItemDetailsDismissedSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public PwnIndexChangedSignal PwnIndexChangedSignal { get; set; }
	[Inject]
	public RefreshItemDetailsSignal RefreshItemDetailsSignal { get; set; }
	[Inject]
	public RepairWeaponSignal RepairWeaponSignal { get; set; }
	[Inject]
	public SellAvatarPartSignal SellAvatarPartSignal { get; set; }
	[Inject]
	public ShowItemDetailsSignal ShowItemDetailsSignal { get; set; }
}
