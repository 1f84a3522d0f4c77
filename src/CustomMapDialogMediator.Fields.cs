using OpCode = Twitch.DataContracts.HomeServer.OpCode;
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using UnityEngine;
using strange.extensions.mediation.impl;

public partial class CustomMapDialogMediator
{
	public int gameVariation;
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	public bool hasSelectedMap;
	public bool hasSelectedType;
	[Inject]
	public HomeServerManager HomeServerManager { get; set; }
	[Inject]
	public MainMenuCameraSignal MainMenuCameraSignal { get; set; }
	/// <summary>
	/// mapsDict is keyed by string. Reading a missing key through the indexer throws, and
	/// TryGetValue does not.
	/// </summary>
	public Dictionary<string, MapBtnState> mapsDict;
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	/// <summary>
	/// These plain fields are not injected. The strings start null and the flags start false.
	/// </summary>
	public string Password;
	public string selectedMap;
	/// <summary>
	/// selectedType starts at the GameTypes member whose value is 0.
	/// </summary>
	public GameTypes selectedType;
	[Inject]
	public CustomMapDialog view { get; set; }
	[Inject]
	public ShowCustomMapDialogSignal ShowCustomMapDialog { get; set; }
}
