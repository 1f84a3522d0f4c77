public interface ITooltipCreator
{
	/// <summary>
	/// Each tooltip kind has a Show/Hide pair. Show takes the target widget.
	/// </summary>
	void ShowTextTooltip(TextTooltipData data, UIWidget target);
	void HideTextTooltip();
	void ShowWeaponTooltip(WeaponTooltipData data, UIWidget target);
	void HideWeaponTooltip();
	void ShowWeaponModTooltip(WeaponModTooltipData data, UIWidget target);
	void HideWeaponModTooltip();
	void ShowWeaponLevelTooltip(WeaponLevelTooltipData data, UIWidget target);
	void HideWeaponLevelTooltip();
}
