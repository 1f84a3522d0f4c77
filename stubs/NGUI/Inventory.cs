// Stand-in for the NGUI 2.x inventory example classes: InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulder, Bracers, Boots, Trinket, _LastDoNotUse }

	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	int mBaseItemID;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

	public int baseItemID { get { return mBaseItemID; } }
	public InvBaseItem baseItem { get { return mBaseItem; } }
}

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mList = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return mList.ToArray(); } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	public static InvBaseItem FindByID(int id32)
	{
		int dbId = id32 >> 16, itemId = id32 & 0xFFFF;
		foreach (InvDatabase db in mList)
			if (db.databaseID == dbId)
				foreach (InvBaseItem item in db.items)
					if (item.id16 == itemId) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	public InvGameItem[] equippedItems { get { return mItems; } }

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		int i = (int)slot - 1;
		if (i < 0 || i >= mItems.Length) return item;
		InvGameItem prev = mItems[i];
		// Only stores the item; NGUI's Replace also attaches the item's prefab to the matching
		// InvAttachmentPoint.
		mItems[i] = item;
		return prev;
	}

	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		int i = (int)slot - 1;
		return mItems != null && i >= 0 && i < mItems.Length ? mItems[i] : null;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);
}
