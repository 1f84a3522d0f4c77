using System;
using System.Collections.Generic;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;

public partial class LobbyTeams
{
	public List<LobbyPlayerRow> BluePlayerRows;
	public List<LobbyPlayerRow> FFAPlayerRows;
	/// <summary>
	/// Keyed by Guid, like LobbyPlayerRow.AccountId, rather than by the row's int ID.
	/// </summary>
	public Dictionary<Guid, LobbyPlayerRow> IdToRow;
	public List<LobbyPlayerRow> RedPlayerRows;
	public GameObject Teams;
	public GameObject FFA;
}
