using System.Runtime.CompilerServices;
using Twitch;
using Twitch.Shared;
using UI;
using UnityEngine;

/// <summary>
/// only to setup navbar specific behavior
/// </summary>
public partial class NavBar : Navigable
{
}
