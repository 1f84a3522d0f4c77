using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

/// <summary>
/// Carries no members of its own; all behaviour comes from Navigable.
/// </summary>
public partial class WeaponTree: Navigable
{

}
