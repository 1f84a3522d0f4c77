/// <summary>
/// An unset field of this type reads as QT_DAILY, the zero value.
/// </summary>
public enum QuestTypes
{
	QT_DAILY,
	QT_SURPRISE,
	QT_WEEKLY,
}
