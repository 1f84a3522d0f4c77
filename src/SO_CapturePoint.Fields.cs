using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class SO_CapturePoint
{
	public CapturePointFence capturePointFence;
	public string DisplayName;
	public TwitchTeams controllingTeam;
	public bool controllingTeamIsInitialized;
	public GameSession gameSession;
	public Texture2D minimapIcon;
	public TwitchTeams Team;
}
