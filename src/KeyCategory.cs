public enum KeyCategory
{
	None,
	Actions,
	All,
	Misc,
	Movement,
	UI,
	Weapons,
}
