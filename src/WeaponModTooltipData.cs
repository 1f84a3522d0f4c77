/// <summary>
/// Holds a mod's IDs, its locked, owned and unlocked flags, and its XP and coin figures for the
/// weapon mod tooltip. ShowTooltip hands the object and the target widget to the creator. The
/// constructor takes the mod ID before the weapon ID.
/// </summary>
public class WeaponModTooltipData : ITooltipData
{
    public string WeaponId;

    public bool Locked;

    public string ModId;

    public bool NodeOwned;

    public bool NodeUnlocked;

    public int NodeXp;

    public int NodeCoin;

    public WeaponModTooltipData(string modId, string weaponId, bool locked, bool nodeOwned, bool nodeUnlocked, int nodeXp, int nodeCoin)
    {
        ModId = modId;
        WeaponId = weaponId;
        Locked = locked;
        NodeOwned = nodeOwned;
        NodeUnlocked = nodeUnlocked;
        NodeXp = nodeXp;
        NodeCoin = nodeCoin;
    }

    public void ShowTooltip(ITooltipCreator creator, UIWidget target)
    {
        creator.ShowWeaponModTooltip(this, target);
    }

    public void HideTooltip(ITooltipCreator creator)
    {
        creator.HideWeaponModTooltip();
    }
}
