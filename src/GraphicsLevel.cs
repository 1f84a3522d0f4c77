/// <summary>
/// Values run from Low = 0 to Editor = 4 in declaration order. Inserting a member renumbers those
/// after it.
/// </summary>
public enum GraphicsLevel
{
	Low,
	Medium,
	High,
	Highest,
	Editor,
}
