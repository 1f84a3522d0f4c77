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
	/// <summary>
	/// A Unity coroutine handle that is null when none is stored.
	/// </summary>
	public Coroutine feedbackCoroutine;
	public bool MatchDetailsHidden;
	public float MatchDetailsHideX;
	public bool resetTimer;
	/// <summary>
	/// Private, unlike the fields around it.
	/// </summary>
	private UIButton SelectedButton;
	public string userLastSteamName;
	/// <summary>
	/// Injected after construction, like the other properties, so it is null in the constructor.
	/// </summary>
	[Inject]
	public LobbyView view { get; set; }
	public bool WaitingForPlayers;
	public bool waitingtoShowLobbyTeams;
	[Inject]
	public LobbyClient LobbyClient { get; set; }
	[Inject]
	public ConfigureChatLogSignal ConfigureChatLogSignal { get; set; }
	[Inject]
	public DisplayChatLogSignal DisplayChatLogSignal { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public ShowLoadoutWeaponsSignal ShowLoadoutWeaponsSignal { get; set; }
}
