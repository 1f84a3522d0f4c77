/// <summary>
/// Values follow declaration order from 0, so BigGift is the default. Inserting a member shifts
/// every value after it.
/// </summary>
public enum DroppedItemTypes
{
	BigGift,
	BlackFriday,
	Coin,
	Generic,
	HolidayToken,
	SmallGift,
}
