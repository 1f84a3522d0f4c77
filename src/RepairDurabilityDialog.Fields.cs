using UnityEngine;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialog
{
	public bool awaitingTileUpdate;
	public Weapon BrokenWeapon;
	public Signal DataUpdatedSignal;
	public UIButton LoadoutButton;
	public UIButton RepairButton;
	public Transform WeaponLoadoutTileAnchor;
	public UIButton XButton;
	public UITextField RepairCostLabel;
}
