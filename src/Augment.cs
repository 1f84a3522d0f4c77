using System;

[Serializable]
public class Augment
{
	public string Stat { get; set; }
	public float Value { get; set; }
	public bool IsMultiplier { get; set; }
	public string SetValue { get; set; }
	public GameStateCondition Condition { get; set; }

	/// <summary>
	/// Recomputed from Stat on every read, so it follows later changes to Stat.
	/// </summary>
	public int StatHash
	{
		get { return AugmentCache.HashStat(Stat); }
	}
}
