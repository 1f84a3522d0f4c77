/// <summary>
/// An unset field of this type reads as ENEMY, the zero value.
/// </summary>
public enum ScoreBoardFriendlyStatus
{
	ENEMY,
	FFA,
	FRIENDLY,
}
