using UnityEngine;

/// <summary>
/// Example script showing how inventory currently equipped items
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public partial class EquipItems : MonoBehaviour
{
	void Start()
	{
		// Unresolved ids are logged and skipped; the others are still equipped.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range on ints excludes the maximum, so quality is 0 to 11.
			int qualityLength = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					// Create a new item
					InvGameItem item = new InvGameItem(id, baseItem);

					// Assign a random quality
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLength);

					// Update item level range
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Save the item by equipping it
					eq.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// This is a one-time operation, so we might as well remove this script afterwards
		Destroy(this);
	}
}
