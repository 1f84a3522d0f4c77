/// <summary>
/// Ignore is the only member and also the default.
/// </summary>
public enum SelfInterruptMode
{
	Ignore,
}
