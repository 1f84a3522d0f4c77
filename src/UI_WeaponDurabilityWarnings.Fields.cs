using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_WeaponDurabilityWarnings
{
	WeaponDurabilityWarning Equipped;
	WeaponDurabilityWarning Grenade;
	public int ItemHeight;
	WeaponDurabilityWarning Melee;
	WeaponDurabilityWarning Primary;
	public Color RedColor;
	WeaponDurabilityWarning Secondary;
	public float SecondsToShowNotifications;
	public GameObject Template;
	List<WeaponDurabilityWarning> Weapons;
	public Color YellowColor;
}
