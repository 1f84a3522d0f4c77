using System;

/// <summary>
/// All four amounts are plain ints. They default to 0 and nothing here stops negative values.
/// </summary>
[Serializable]
public class Currency
{
	public int Coins { get; set; }
	public int Credits { get; set; }
	public int GXP { get; set; }
	public int OXP { get; set; }
}
