using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class WeaponTreeHighLevel
{
	/// <summary>
	/// Four category references, plus SelectedCategory, which points at one of them.
	/// </summary>
	public WeaponTreeHighLevelCategory Primary;
	public WeaponTreeHighLevelCategory Secondary;
	public WeaponTreeHighLevelCategory Melee;
	public WeaponTreeHighLevelCategory Grenade;
	public WeaponTreeHighLevelCategory SelectedCategory;
	public GameObject Background;
	/// <summary>
	/// Eight tier objects, one field per tier.
	/// </summary>
	public GameObject TierOne;
	public GameObject TierTwo;
	public GameObject TierThree;
	public GameObject TierFour;
	public GameObject TierFive;
	public GameObject TierSix;
	public GameObject TierSeven;
	public GameObject TierEight;
	public GameObject Tiles;
	public GameObject Lines;
	public UITextField TreeText;
}
