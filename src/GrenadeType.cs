public enum GrenadeType
{
	/// <summary>
	/// This is the only member and has value 0, so default(GrenadeType) is always COMPANION_SQUARE.
	/// </summary>
	COMPANION_SQUARE,
}
