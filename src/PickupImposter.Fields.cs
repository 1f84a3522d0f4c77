using System;

using ZALDATEC;

using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

public partial class PickupImposter
{
	/// <summary>
	/// Spawn and taken sounds are separate AudioItems, neither initialised here.
	/// </summary>
	public AudioItem PickupSpawnedSound;
	public AudioItem PickupTakenSound;
}
