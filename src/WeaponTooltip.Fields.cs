using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class WeaponTooltip
{
	public UITextField Name;
	public UITextField Tier;
	public UITextField Category;
	public UITextField Description;
	/// <summary>
	/// A float among the text fields, as in the mod and level tooltips.
	/// </summary>
	public float DescriptionWordWrap;
	public UITextField StatsLabel;
	public UITextField SpecsLabel;
	public UITextField SpecValues;
	public UITextField SpecBadValues;
	public UITextField XPValue;
	public UITextField CoinValue;
	public UITextField LockedText;
	/// <summary>
	/// The same seven stat bars as WeaponDetailPanel and WeaponTreeDetailLevel.
	/// </summary>
	public WeaponStatBar StatBarHeadshotDamage;
	public WeaponStatBar StatBarBodyDamage;
	public WeaponStatBar StatBarRoundsPerMin;
	public WeaponStatBar StatBarAmmoCapacity;
	public WeaponStatBar StatBarEffectiveRange;
	public WeaponStatBar StatBarReloadTime;
	public WeaponStatBar StatBarEquipTime;
	public Transform UpperArea;
	public GameObject MidArea;
	public GameObject LowerArea;
	public GameObject XpArea;
	public GameObject CoinArea;
	/// <summary>
	/// Coin and Gold are separate GameObjects.
	/// </summary>
	public GameObject Coin;
	public GameObject Gold;
	public UISprite Border;
	public UITexture Image;
}
