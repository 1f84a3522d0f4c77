using UnityEngine;

/// <summary>
/// Inventory slot that works with Equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public partial class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Get the item from the equipped slot.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the equipped item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
