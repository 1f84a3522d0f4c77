public enum AwardNotificationIconType
{
	CP,
	FLAG,
	GENERIC,
	KILL,
	PWN,
}
