/// <summary>
/// Holds the selected weapon tree ID and a manage flag; Reset restores their defaults.
/// </summary>
public class WeaponTreeModel
{
	public string ID;

	public bool AllowManage = true;

	public void Reset()
	{
		ID = string.Empty;
		AllowManage = true;
	}
}
