using UnityEngine;

namespace ZALDATEC
{
	public interface ILivingEntity : IEntity
	{
		int id { get; }
		Vector3 position { get; }
		int currentHealth { get; }
		bool IsDead { get; }
		Transform transform { get; }
		event EntityEvent entityEvent;
		void HealthRegen();
	}
}
