using UnityEngine;

/// <summary>
///  Data class for local damage indication
/// </summary>
public class DamageDirectionData
{
    public Transform sourcePlayer;      //Will be null if it was not a player 
    public float damageAmmount;
    public float timeDamageStarted;

    /// <summary>
    /// A null player leaves sourcePlayer null. Both constructors stamp the start with Time.time at
    /// the moment of construction.
    /// </summary>
    public DamageDirectionData(RemotePlayer player, float damage)
    {
        if (player != null)
        {
            sourcePlayer = player.transform;
        }
        damageAmmount = damage;
        timeDamageStarted = Time.time;
    }

    public DamageDirectionData(Transform player, float damage)
    {
        sourcePlayer = player;
        damageAmmount = damage;
        timeDamageStarted = Time.time;
    }

}
