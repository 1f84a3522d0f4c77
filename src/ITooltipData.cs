public interface ITooltipData
{
	/// <summary>
	/// Mirrors IPopupData: the data chooses the creator method.
	/// </summary>
	void ShowTooltip(ITooltipCreator creator, UIWidget target);
	void HideTooltip(ITooltipCreator creator);
}
