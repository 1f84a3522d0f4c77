using Twitch;
using UnityEngine;

public partial class SO_FlagSpawn
{
	public GameSession gameSession;
	public Texture2D minimapIcon;
	public TwitchTeams Team;
	public TeamColorizer teamColorizer;
}
