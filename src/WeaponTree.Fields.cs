using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponTree
{
	/// <summary>
	/// Three references to the tree's three levels, each assigned on its own.
	/// </summary>
	public WeaponTreeHighLevel HighLevel;
	public WeaponTreeMidLevel MidLevel;
	public WeaponTreeDetailLevel DetailLevel;
}
