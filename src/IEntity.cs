using UnityEngine;

public interface IEntity
{
	EntityType entityType { get; }
	GameObject gameObject { get; }
	int gameRoundObjectIndex { get; set; }
}
