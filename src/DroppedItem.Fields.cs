using System;
using System.Collections;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

public partial class DroppedItem
{
	/// <summary>
	/// Both sounds are held as GameObjects rather than AudioClips, and either may be null.
	/// </summary>
	public GameObject ItemDroppedSound;
	public GameObject ItemPickedUpSound;
}
