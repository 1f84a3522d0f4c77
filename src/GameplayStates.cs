public enum GameplayStates
{
	None,
	EndOfRound,
	PlayerCreationRequested,
	Playing,
	PreRound,
	Spectating,
	WaitingToRespawn,
	WillCreatePlayerNextRound,
}
