public class ArmorPwnLoadoutTileSm : LoadoutTile
{
    static ArmorPwnLoadoutTileSm()
    {
        PrefabPath = "Prefabs/UI/Loadout/ArmorPwnLoadoutTileSm";
    }

    /// <summary>
    /// A true value hides the tier label and value.
    /// </summary>
    public void IsPwn(bool isPwn)
    {
        NGUITools.SetActive(TierLabel.gameObject, !isPwn);
        NGUITools.SetActive(TierValue.gameObject, !isPwn);
    }
}
