using UnityEngine;
using Twitch;
using System;

public partial class LobbyPlayerRow
{
	public Guid AccountId;
	public bool Empty;
	public bool Highlight;
	public int ID;
	public ulong SteamId;
	/// <summary>
	/// Nullable, so a row can exist with no team assigned at all.
	/// </summary>
	public TwitchTeams? Team;
	public UILabel PlayerName;
	public UILabel OCR;
	public GameObject HighlightedState;
}
