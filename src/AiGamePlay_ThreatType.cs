public enum AiGamePlay_ThreatType
{
	Enemy,
}
