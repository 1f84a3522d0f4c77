/*
 * A category tile with empty virtual Select, Deselect and Reset hooks for subclasses to fill, plus
 * its prefab path.
 */
using UnityEngine;

public partial class InventoryCategoryTile : MonoBehaviour
{
	public virtual void Select()
	{
	}

	public virtual void Deselect()
	{
	}

	public virtual void Reset()
	{
	}

	static InventoryCategoryTile()
	{
		InventoryCategoryTile.PrefabPath = "Prefabs/UI/Inventory/SubCategoryTile";
	}
}
