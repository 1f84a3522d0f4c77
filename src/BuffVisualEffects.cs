public enum BuffVisualEffects
{
	/// <summary>
	/// None is 0, so a default-initialized value reads as None.
	/// </summary>
	None,
}
