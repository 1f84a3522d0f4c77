/// <summary>
/// Implicit values: IgnoreThis 0, StopOthers 1.
/// </summary>
public enum OverlayMode
{
	IgnoreThis,
	StopOthers,
}
