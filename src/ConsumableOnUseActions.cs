public enum ConsumableOnUseActions
{
	HACK_EYE,
}
