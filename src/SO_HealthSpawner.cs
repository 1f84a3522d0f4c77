/*
 * Pickup spawner variant that adds an amount of health to grant.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Health Spawner")]
public class SO_HealthSpawner : SO_PickupSpawnerBase
{
	public int HealthAmount = 50;
}
