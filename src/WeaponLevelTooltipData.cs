/// <summary>
/// Holds a weapon tree node ID, a weapon ID and a locked flag, and asks the tooltip creator to show
/// or hide the weapon level tooltip over a target.
/// </summary>
public class WeaponLevelTooltipData : ITooltipData
{
	public short NodeId;

	public string WeaponId;

	public bool Locked;

	public WeaponLevelTooltipData(short nodeId, string weaponId, bool locked)
	{
		NodeId = nodeId;
		WeaponId = weaponId;
		Locked = locked;
	}

	public void ShowTooltip(ITooltipCreator creator, UIWidget target)
	{
		creator.ShowWeaponLevelTooltip(this, target);
	}

	public void HideTooltip(ITooltipCreator creator)
	{
		creator.HideWeaponLevelTooltip();
	}
}
