/// <summary>
/// An unset field of this type reads as Assists, the zero value.
/// </summary>
public enum ScoreboardProperty
{
	Assists,
	Captures,
	Deaths,
	KDR,
	Kills,
	PWNS,
	Ping,
	Score,
}
