/// <summary>
/// Stored in Spectator.SpectatorState and listed in Spectator.availableStates.
/// </summary>
public enum SpectatorStates
{
	CameraMount,
	FollowFlag,
	FollowFlagAim,
	FollowPlayer,
	FollowPlayerAim,
	FreeFly,
}
