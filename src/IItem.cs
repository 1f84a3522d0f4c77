using UnityEngine;
using ZALDATEC;

public interface IItem
{
	Vector3 position { get; }
	GameObject gameObject { get; }
	GameObject Imposter { get; }
	ItemType itemType { get; }
	float distanceAddition { get; }
	/// <summary>
	/// Read-only, so only the implementer changes it.
	/// </summary>
	bool isActive { get; }
}
