/// <summary>
/// Loadout tile with a fixed prefab path; IsPwn(true) hides both its tier label and tier value, and
/// IsPwn(false) shows them again.
/// </summary>
public class ArmorPwnLoadoutTileSm : LoadoutTile
{
    public static string PrefabPath;
    public UITextField TierLabel;
    public UITextField TierValue;

    static ArmorPwnLoadoutTileSm()
    {
        PrefabPath = "Prefabs/UI/Loadout/ArmorPwnLoadoutTileSm";
    }

    public void IsPwn(bool isPwn)
    {
        NGUITools.SetActive(TierLabel.gameObject, !isPwn);
        NGUITools.SetActive(TierValue.gameObject, !isPwn);
    }
}
