public enum BoosterCategories
{
	Coin,
	PWN,
	Token,
	XP,
}
