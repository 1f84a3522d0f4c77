using System;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using System.Collections.Generic;
using Twitch;

public partial class SO_Teleporter
{
	public AudioItem EnterTeleporterSound;
	public GameObject EnterTeleporterSpawnEffect;
	public TeleporterExitSelection ExitSelection;
	public AudioItem ExitTeleporterSound;
	public GameObject ExitTeleporterSpawnEffect;
	/// <summary>
	/// Starts at 0.
	/// </summary>
	public int lastUsedIndex;
	public bool playerWasInLastFrame;

	/// <summary>
	/// Random is the zero value and is used when nothing else is chosen.
	/// </summary>
	public enum TeleporterExitSelection { Random, Consecutive }
}
