public enum BuffType
{
	StrategicOverlay,
}
