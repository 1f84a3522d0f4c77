using UnityEngine;

public partial class EquipItems
{
	/// <summary>
	/// Duplicate IDs in itemIDs are not filtered here.
	/// </summary>
	public int[] itemIDs;
}
