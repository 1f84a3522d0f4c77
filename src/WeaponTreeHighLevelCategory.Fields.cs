using Twitch;
using Twitch.DataContracts.Profile;
using IxroNix;
using UnityEngine;

public partial class WeaponTreeHighLevelCategory
{
	public bool Selected;
}
