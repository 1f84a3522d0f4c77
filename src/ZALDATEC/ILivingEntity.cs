using UnityEngine;

namespace ZALDATEC
{
	public interface ILivingEntity
	{
		int id { get; }
		EntityType entityType { get; }
		Vector3 position { get; }
		int gameRoundObjectIndex { get; }
		int currentHealth { get; }
		bool IsDead { get; }
		GameObject gameObject { get; }
		Transform transform { get; }
		event EntityEvent entityEvent;
	}
}
