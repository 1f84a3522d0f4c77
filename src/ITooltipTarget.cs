public interface ITooltipTarget
{
	/// <summary>
	/// Supplies both the widget and the data that ShowTooltip needs.
	/// </summary>
	UIWidget GetTooltipTarget();
	ITooltipData GetTooltipData();
}
