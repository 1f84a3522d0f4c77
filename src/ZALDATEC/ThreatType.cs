namespace ZALDATEC
{
	public enum ThreatType
	{
		Enemy,
		Event,
	}
}
