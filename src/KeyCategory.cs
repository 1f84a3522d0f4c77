public enum KeyCategory
{
	None,
	Actions,
	Misc,
	Movement,
	UI,
	Weapons,
	// "Every category" when setting or resetting binds; no bind has it, so it has no value of its own.
	All = None,
}
