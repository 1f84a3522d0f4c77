using System.Collections;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;

public partial class Ai_TdEndZone
{
	public int currentHP;
	public bool hasTriggered;
	public int HP;
	public bool InstantKill;
}
