using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class LobbyWaitingForPlayers
{
	public int Capacity;
	/// <summary>
	/// Keyed by int, unlike LobbyTeams.IdToRow; starts empty rather than null.
	/// </summary>
	public Dictionary<int, LobbyPlayerRow> IdToRow = new Dictionary<int, LobbyPlayerRow>();
	public UILabel LookingForPlayers;
	public List<LobbyPlayerRow> PlayerRows = new List<LobbyPlayerRow>();
	public UITable Table;
}
