/// <summary>
/// Invalid is 0, so it is the default for an unset field of this type.
/// </summary>
public enum EACStateType
{
	Invalid,
	ClientErrorStarting,
	IntegrityCheckFailure,
	OfflineInitHeartbeatFailure,
}
