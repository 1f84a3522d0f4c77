/*
 * Ammo pickup spawner that adds only its menu entry to SO_PickupSpawnerBase.
 */
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Ammo Spawner")]
public class SO_AmmoSpawner : SO_PickupSpawnerBase
{
}
