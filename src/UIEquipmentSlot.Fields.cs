using UnityEngine;

public partial class UIEquipmentSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;
}
