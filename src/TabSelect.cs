/// <summary>
/// Avatars is 0, so an unset TabSelect means Avatars.
/// </summary>
public enum TabSelect
{
	Avatars,
	CustomGame,
	Pwns,
	ServerBrowser,
	Settings,
	Skills,
	Weapons,
}
