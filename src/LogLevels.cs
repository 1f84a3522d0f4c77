/// <summary>
/// Error is the only member and has the value zero.
/// </summary>
public enum LogLevels
{
	Error,
}
