/// <summary>
/// None is 0, so it is the default for an unset field.
/// </summary>
public enum GameplayStates
{
	None,
	PreRound,
	PlayerCreationRequested,
	WillCreatePlayerNextRound,
	EndOfRound,
	Playing,
	WaitingToRespawn,
	Spectating,
}
