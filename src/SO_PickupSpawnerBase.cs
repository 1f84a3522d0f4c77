/*
 * Base for pickup spawners that, each frame, deactivates the whole object and its children when
 * the current game type is one it is excluded from; other game types and a missing session leave
 * it active.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/(dont use) Pickup Spawner")]
public partial class SO_PickupSpawnerBase : ServerObject
{
	// Public Vars
	public float RespawnTime = 15.0f;
	public bool UseInDeathmatch = true;
	public bool UseInTeamDM = true;
	public bool UseInCTF = true;
	public bool UseInDomination = true;

	public void Update()
	{
		GameSession currentGame = GameSession.Instance;
		if( currentGame != null )
		{
			if( ( ( currentGame.GameType == Twitch.GameTypes.DeathMatch ) && (!UseInDeathmatch) ) ||
				( ( currentGame.GameType == Twitch.GameTypes.TeamDeathMatch ) && (!UseInTeamDM) ) ||
				( ( currentGame.GameType == Twitch.GameTypes.CTF ) && (!UseInCTF) ) ||
				( ( currentGame.GameType == Twitch.GameTypes.Domination ) && (!UseInDomination) ) )
			{
				this.gameObject.SetActiveRecursively( false );
			}
		}
	}
}
