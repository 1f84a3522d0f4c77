/*
 * Holds tooltip text, given directly or looked up from a localization key, and asks the tooltip
 * creator to show it over a target widget.
 */
using Twitch;

public class TextTooltipData : ITooltipData
{
	public string Text;

	public TextTooltipData(string text)
	{
		Text = text;
	}

	public TextTooltipData(LocStrings locString)
	{
		Text = LocDataManager.GetString(locString);
	}

	public void ShowTooltip(ITooltipCreator creator, UIWidget target)
	{
		creator.ShowTextTooltip(this, target);
	}

	public void HideTooltip(ITooltipCreator creator)
	{
		creator.HideTextTooltip();
	}
}
