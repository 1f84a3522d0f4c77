using System;
using UnityEngine;
using Twitch;

public partial class SO_PlayerSpawn
{
	public TwitchTeams Team;
	public bool UseAsAIRoamingTarget;
	public bool UseInAI;
}
