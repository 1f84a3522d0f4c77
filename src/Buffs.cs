public static class Buffs
{
	// The strategic minimap buff is the one Imposter checks for the same strategic overlay.
	public const short hotbarbuff_strategicminimap = (short)BuffType.StrategicOverlay;
}
