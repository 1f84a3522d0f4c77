using System;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;
using Twitch;

public partial class ModTileAnchor
{
	public EquipModSignal EquipModSignal;
	public ModTile EquippedMod;
	public bool folded;
	public WeaponModCategory ModCategory; // also: ModVo=3
	public UnequipModSignal UnequipModSignal;
}
