/// <summary>
/// An unset field of this type reads as PerShell, the zero value.
/// </summary>
public enum ReloadType
{
	PerShell,
	SingleRoundRevolver,
}
