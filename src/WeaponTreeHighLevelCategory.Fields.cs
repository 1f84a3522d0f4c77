using Twitch;
using Twitch.DataContracts.Profile;
using IxroNix;
using UnityEngine;

public partial class WeaponTreeHighLevelCategory
{
	public bool Selected;
	public GameObject HoverState;
	public GameObject SelectedState;
	public string LocalizedTreeText;
	public WeaponSlots Slot;
}
