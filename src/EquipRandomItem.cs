using UnityEngine;

/// <summary>
/// Example script showing how inventory currently equipped items
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public partial class EquipRandomItem : MonoBehaviour
{
	void OnClick()
	{
		// Without an equipment target the click does nothing.
		if (equipment == null) return;

		//get a list of all the items we can provide, item ID directly correlated to list index
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;

		// if we don't have any items to provide, just exit!
		if (items.Count == 0)
			return;

		// Random.Range on ints excludes the maximum, giving quality 0 to 11 and an index 0 to
		// Count - 1.
		int qualityLength = 12;

		int itemId = Random.Range(0, items.Count);

		InvBaseItem baseItem = items[itemId];

		// The list index doubles as the item id.
		InvGameItem item = new InvGameItem(itemId, baseItem);

		// Assign a random quality
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLength);

		// Update item level range
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		equipment.Equip(item);
	}
}
