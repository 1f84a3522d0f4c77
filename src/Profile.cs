using UnityEngine;

/// <summary>
/// Navigation view for the player statistics page.
/// </summary>
public partial class Profile : Navigable
{
}
