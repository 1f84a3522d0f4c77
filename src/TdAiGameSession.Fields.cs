using System.Collections.Generic;
using UnityEngine;
using ZALDATEC;

public partial class TdAiGameSession
{
	public AiLocalPlayer AiLocalPLayer;
	/// <summary>
	/// Keyed by an int id. Dictionary.Add with an id already present throws.
	/// </summary>
	public Dictionary<int, LocalBotPlayer> BotPlayers;
}
