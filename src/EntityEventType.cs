/// <summary>
/// Killed is 0, so a default-initialized value reads as Killed.
/// </summary>
public enum EntityEventType
{
	Killed,
	Respawned,
}
