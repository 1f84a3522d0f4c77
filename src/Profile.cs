using UnityEngine;
using ApexShared.Gameplay.Items;
using ApexShared.Profile;
using ProfileServer.Shared.Items;

/// <summary>
/// Navigation view for the player statistics page.
/// </summary>
public class Profile : Navigable
{
}
