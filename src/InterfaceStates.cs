public enum InterfaceStates
{
	/// <summary>
	/// Value 0, so an unset state reads as None.
	/// </summary>
	None,
	DeathScreen,
	EndOfRound,
	GenericOverlay,
	PauseMenu,
	Playing,
	PwnPicker,
	PwnProgress,
	Spectating,
}
