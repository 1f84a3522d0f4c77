/*
 * Pairs a weapon ID with either a mod ID or a mod category; each constructor sets only one of
 * them.
 */
using Twitch;

public class ModVo
{
    public string WeaponId;

    public string ModId;

    public WeaponModCategory Category;

    public ModVo(string weaponId, string modId)
    {
        WeaponId = weaponId;
        ModId = modId;
    }

    public ModVo(string weaponId, WeaponModCategory category)
    {
        WeaponId = weaponId;
        Category = category;
    }
}
