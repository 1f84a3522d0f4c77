using UnityEngine;

public interface IAgent : ZALDATEC.ILivingEntity
{
	int id { get; set; }
	EntityType entityType { get; }
	GameObject gameObject { get; }
	/// <summary>
	/// respawn is true when callers omit it.
	/// </summary>
	void OnDeath(bool respawn = true);
}
