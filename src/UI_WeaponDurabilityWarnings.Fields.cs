using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using System.Collections.Generic;

public partial class UI_WeaponDurabilityWarnings
{
	private partial class WeaponDurabilityWarning
	{
		public GameObject gameObject;
		public float FadeOutAt;
		public UITextField PercentageField;
		public UITexture WeaponIcon;
		public Color Yellow;
		public Color Red;
		public Weapon Data;
	}

	/// <summary>
	/// Private fields without [SerializeField] are not saved by Unity, so these five entries start
	/// null on each load.
	/// </summary>
	WeaponDurabilityWarning Equipped;
	WeaponDurabilityWarning Grenade;
	/// <summary>
	/// Public fields below are serialized and take their values from the inspector.
	/// </summary>
	public int ItemHeight;
	WeaponDurabilityWarning Melee;
	WeaponDurabilityWarning Primary;
	public Color RedColor;
	WeaponDurabilityWarning Secondary;
	public float SecondsToShowNotifications;
	public GameObject Template;
	/// <summary>
	/// A list of entries, while each slot also has its own field above.
	/// </summary>
	List<WeaponDurabilityWarning> Weapons;
	public Color YellowColor;
}
