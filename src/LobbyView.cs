/*
 * Holds the lobby screen's scene references (buttons, header labels, map vote, teams, waiting
 * panel, loadout) as a navigable view with no behaviour.
 */
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

public class LobbyView : Navigable
{
	public GameObject QuitButton;
	public UIButton MatchDetailsButton;
	public UIButton WeaponLoadoutButton;
	public GameObject MatchDetails;
	public UILabel TopRightText;
	public UILabel TopRightText2;
	public UILabel SubtitleText;
	public LobbyMapVote MapVote;
	public LobbyTeams LobbyTeams;
	public LobbyWaitingForPlayers WaitingForPlayers;
	public Loadout Loadout;
}
