using System;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using System.Collections.Generic;
using Twitch;

public partial class SO_Teleporter
{
	public AudioItem EnterTeleporterSound;
	public AudioItem ExitTeleporterSound;
	public int lastUsedIndex;
	public bool playerWasInLastFrame;
}
