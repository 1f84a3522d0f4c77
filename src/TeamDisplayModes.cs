/// <summary>
/// Enemy is 0, so default(TeamDisplayModes) is Enemy, not Neutral.
/// </summary>
public enum TeamDisplayModes
{
	Enemy,
	Friendly,
	Neutral,
}
