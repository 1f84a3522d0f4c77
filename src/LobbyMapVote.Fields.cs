using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

public partial class LobbyMapVote
{
	public List<LobbyMapVoteTile> MapTiles;
}
