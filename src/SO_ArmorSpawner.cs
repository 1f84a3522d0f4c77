/*
 * Armor pickup spawner whose constructor sets ArmorAmount to 50 by default.
 */
using Twitch;
using UnityEngine;


[AddComponentMenu("Valvafen/Server Objects/Layout/Armor Spawner")]
public partial class SO_ArmorSpawner : SO_PickupSpawnerBase
{
    public SO_ArmorSpawner()
    {
        ArmorAmount = 50;
    }
}
