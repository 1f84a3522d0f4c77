using System;

[Serializable]
public class GameStateCondition
{
	public GameStateConditionCodes Code { get; set; }
	public bool ExpectedBool { get; set; }
	public float Min { get; set; }
	public float Max { get; set; }

	/// <summary>
	/// The defaults accept everything: ExpectedBool is true and the range covers every finite
	/// float.
	/// </summary>
	public GameStateCondition()
	{
		ExpectedBool = true;
		Min = float.MinValue;
		Max = float.MaxValue;
	}

	public bool CompareValue(bool value)
	{
		return value == ExpectedBool;
	}

	public bool CompareValue(int value)
	{
		// Both bounds are inclusive. The int is converted to float first, so values above 16777216
		// may round.
		return value >= Min && value <= Max;
	}

	public bool CompareValue(float value)
	{
		// Both bounds are inclusive, and NaN fails both comparisons. With Min 1 and Max 3, 3
		// passes and 3.5 fails.
		return value >= Min && value <= Max;
	}
}
