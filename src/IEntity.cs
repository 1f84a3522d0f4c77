using UnityEngine;

public interface IEntity
{
	EntityType entityType { get; }
	GameObject gameObject { get; }
	int gameRoundObjectIndex { get; set; }
	/// <summary>
	/// Read-write, unlike the read-only IItem.position.
	/// </summary>
	Vector3 position { get; set; }
}
