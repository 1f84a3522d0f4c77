public enum LoadoutNavigableType
{
	/// <summary>
	/// The zero member, so an unset LoadoutButton.Type reads as Character.
	/// </summary>
	Character,
	Overview,
	Pwns,
	Weapons,
}
