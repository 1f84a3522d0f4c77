using System;
using System.Collections.Generic;
using System.Text;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponDetailPanel
{
	public string ID;
	/// <summary>
	/// Two float clip bounds for text, kept next to the seven stat bars.
	/// </summary>
	public float LowerClipText;
	public UITexture Texture;
	public float UpperClipText;
	/// <summary>
	/// The same seven stat bars appear in WeaponTooltip and WeaponTreeDetailLevel; each is wired
	/// separately.
	/// </summary>
	public WeaponStatBar StatBarHeadshotDamage;
	public WeaponStatBar StatBarBodyDamage;
	public WeaponStatBar StatBarRoundsPerMin;
	public WeaponStatBar StatBarAmmoCapacity;
	public WeaponStatBar StatBarEffectiveRange;
	public WeaponStatBar StatBarReloadTime;
	public WeaponStatBar StatBarEquipTime;
	public UITextField StatsLabel;
	public UITextField BuffsLabel;
	public UIDraggablePanel StatsPanel;
	public UITextField WeaponName;
	public UITextField WeaponCategory;
	public UITextField WeaponTier;
	public UITextField WeaponLevel;
	/// <summary>
	/// ShopButtons and LoadoutButtons are whole GameObjects, while the buttons inside them are
	/// referenced individually.
	/// </summary>
	public GameObject ShopButtons;
	public UIButton ShopBuyWithCoinsButton;
	public UIButton ShopPreviewButton;
	public UIButton ManageButton;
	public UIButton EquipButton;
	public UITable BuffsTable;
	public GameObject LoadoutButtons;
}
