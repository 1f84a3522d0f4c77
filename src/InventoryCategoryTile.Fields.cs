using UnityEngine;

public partial class InventoryCategoryTile
{
	/// <summary>
	/// Static and shared across instances; null until assigned.
	/// </summary>
	public static string PrefabPath;
}
