using UnityEngine;

public partial class EquipRandomItem
{
	/// <summary>
	/// This is a single reference and is null until assigned.
	/// </summary>
	public InvEquipment equipment;
}
