using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class SO_CapturePoint_Local
{
	public CapturePointFence capturePointFence;
	public TwitchTeams controllingTeam;
	public bool controllingTeamIsInitialized;
	public GameSession gameSession;
	public Texture2D minimapIcon;
	public TwitchTeams Team;
}
