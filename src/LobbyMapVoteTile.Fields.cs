using System;
using Twitch;
using UnityEngine;

public partial class LobbyMapVoteTile
{
	public string MapId;
}
