/*
 * Kill sphere defaulting to instant kill, or otherwise 10 damage every 0.5 seconds, with a radius
 * of 1.
 */
using Twitch;
using Twitch.Math;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Kill Sphere")]
public partial class SO_KillSphere : ServerObject
{
    public SO_KillSphere()
    {
        InstantKill = true;
        SecondsPerTick = 0.5f;
        DamagePerTick = 10;

        Radius = 1.0f;
    }

    public void OnDrawGizmosSelected()
    {
        if (InstantKill)
        {
            Gizmos.color = new Color(0.6f, 0.2f, 0.0f, 1.0f);
        }
        else
        {
            Gizmos.color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
        }
        // The sphere is drawn at the world position without the transform matrix, so it ignores
        // the object's rotation and scale.
        Gizmos.DrawWireSphere(transform.position, Radius);
    }
}
