using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class SO_Destructible
{
	public int CurrentStateIndex;
	public DestroyedState[] DestroyedStates;
	public GameSession gameSession;
	public Texture2D minimapIcon;
	public TwitchTeams Team;
	public TeamColorizer teamColorizer;
}
