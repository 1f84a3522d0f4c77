using System;

/// <summary>
/// The rewards default to 0 and are not prevented from being negative. Both strings start null.
/// </summary>
[Serializable]
public class GameplayAwardDefinition
{
	public GameplayAwardCodes AwardCode { get; set; }
	public string Description { get; set; }
	public string HUDString { get; set; }
	public int RewardCoins { get; set; }
	public int RewardGXP { get; set; }
	public int DMIndividualPoints { get; set; }
}
