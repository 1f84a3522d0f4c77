/// <summary>
/// None is 0, so it is the value of any unset Style.
/// </summary>
public enum Style
{
	None,
	Horizontal,
	Vertical,
	Both,
	BasedOnHeight,
	FillKeepingRatio,
	FitInternalKeepingRatio,
	Chat,
}
