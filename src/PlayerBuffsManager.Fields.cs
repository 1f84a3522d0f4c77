using UnityEngine;
using System;
using System.Collections.Generic;
using Twitch;

public partial class PlayerBuffsManager
{
	public LocalPlayer localPlayer;
	/// <summary>
	/// Typed as Player, not RemotePlayer, despite its name.
	/// </summary>
	public Player remotePlayer;
}
