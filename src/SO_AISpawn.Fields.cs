using Twitch;
using UnityEngine;

public partial class SO_AISpawn
{
	public TwitchTeams Team;
	public bool UseInAI;
}
