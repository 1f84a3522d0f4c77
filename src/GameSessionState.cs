/// <summary>
/// Members are in alphabetical order, so Authenticating is 0 and the default, not Startup.
/// </summary>
public enum GameSessionState
{
	Authenticating,
	ChangingSession,
	ConnectingToServer,
	DownloadingLevel,
	GameSessionFailed,
	JoinedSession,
	JoiningSession,
	LoadingLevel,
	RequestingSessionInfo,
	ReservingSession,
	Startup,
}
