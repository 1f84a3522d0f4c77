using System;
using Twitch;

/// <summary>
/// There is no constructor or initializer, so numbers start at 0, bools at false and strings at
/// null.
/// </summary>
[Serializable]
public class GameVariationDefinition
{
	public int ID { get; set; }
	public GameTypes GameType { get; set; }
	public string DisplayName { get; set; }
	public string Description { get; set; }
	public string ImagePath { get; set; }
	public int MaxPlayers { get; set; }
	/// <summary>
	/// MinPlayersOnTeam and MaxPlayers are independent, and nothing here checks one against the
	/// other.
	/// </summary>
	public int MinPlayersOnTeam { get; set; }
	public float GracePeriod { get; set; }
	public float RoundEndBufferTime { get; set; }
	public bool AllowConsumables { get; set; }
	public bool AllowPickups { get; set; }
	public bool AllowRespawns { get; set; }
	public bool ForceRespawn { get; set; }
	public bool DisplayMinimap { get; set; }
	public bool DisplayArmor { get; set; }
	public bool AllowMatchmaking { get; set; }
}
