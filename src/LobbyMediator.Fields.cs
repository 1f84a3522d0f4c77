using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using System;
using System.Collections.Generic;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class LobbyMediator
{
	public float EndTime;
	public Coroutine feedbackCoroutine;
	public bool MatchDetailsHidden;
	public float MatchDetailsHideX;
	public bool resetTimer;
	[Inject]
	public UIButton SelectedButton { get; set; }
	public string userLastSteamName;
	[Inject]
	public LobbyView view { get; set; }
	public bool WaitingForPlayers;
	public bool waitingtoShowLobbyTeams;
}
