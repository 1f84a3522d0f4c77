using System;

[Serializable]
public class ScoreValueDefinition
{
	public int IndividualPoints { get; set; }
}
