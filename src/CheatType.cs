public enum CheatType
{
	/// <summary>
	/// Invalid is 0, so a default-initialized CheatType reads as Invalid.
	/// </summary>
	Invalid,
	DLLInjection,
	SpeedHack,
	TimeHack,
	WallHack,
}
