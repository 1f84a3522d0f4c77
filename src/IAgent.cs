using UnityEngine;

public interface IAgent
{
	int id { get; set; }
	EntityType entityType { get; }
	GameObject gameObject { get; }
}
