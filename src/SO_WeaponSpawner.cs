/*
 * Pickup spawner variant that names the weapon it gives out.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Weapon Spawner")]
public class SO_WeaponSpawner : SO_PickupSpawnerBase
{
	public string WeaponID = "weap-rl";
}
