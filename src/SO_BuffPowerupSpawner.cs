/*
 * Buff powerup spawner whose constructor sets BuffName to "DamageAmp" by default.
 */
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Buff Powerup Spawner")]
public partial class SO_BuffPowerupSpawner : SO_PickupSpawnerBase
{
    public SO_BuffPowerupSpawner()
    {
        BuffName = "DamageAmp";
    }
}
