/*
 * Drives a turret prop that sweeps on two axes and, at random intervals, fires a newly spawned
 * ragdoll RemotePlayer from its barrel. Each FixedUpdate rotates the turret and barrel, flips
 * direction at the angle limits, counts down to the next launch, and then removes ragdolls that
 * have come to rest. playerPool holds the live ragdolls, oldest first, and launch, GetPlayer and
 * the pruning pass all share it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Valvafen/Props/Ragdoll Launcher")]
public partial class RagdollLauncher : MonoBehaviour
{
    public void Awake()
    {
        turret = this.transform.Find("Turret").gameObject;
        barrel = turret.transform.Find("Barrel").gameObject;

        barrelStart = barrel.transform.Find("Start").gameObject;
        barrelEnd = barrel.transform.Find("End").gameObject;

        // The turret's local rotation y component at start is the zero point that the horizontal
        // limits in FixedUpdate are measured from.
        turretStartingAngle = turret.transform.localRotation.y;
        playerPool = new List<RemotePlayer>();

        playerHolder = new GameObject("RagdollHolder");
    }

    public void FixedUpdate()
    {
        // Each physics tick rotates by a fixed step with no Time.deltaTime factor, so the sweep
        // rate per second follows the fixed timestep.
        turret.transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), (isTurningRight ? 1 : -1) * HorizontalSpeed);
        barrel.transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), (isTurningUp ? 1 : -1) * VerticalSpeed);

        if (!isTurningRight)
        {
            if ((turret.transform.localRotation.y - turretStartingAngle) * radToDeg < MinHorizontalAngle)
            {
                isTurningRight = true;
            }
        }
        if (isTurningRight)
        {
            if ((turret.transform.localRotation.y - turretStartingAngle) * radToDeg > MaxHorizontalAngle)
            {
                isTurningRight = false;
            }
        }
        if (!isTurningUp)
        {
            if (barrel.transform.localRotation.x * radToDeg < MinVerticalAngle)
            {
                isTurningUp = true;
            }
        }
        if (isTurningUp)
        {
            if (barrel.transform.localRotation.x * radToDeg > MaxVerticalAngle)
            {
                isTurningUp = false;
            }
        }

        secondUntilLaunch -= Time.deltaTime;
        if (secondUntilLaunch <= 0)
        {
            launch();
        }

        removeSleepingRagdolls();
    }

    private void launch()
    {
        secondUntilLaunch = Random.Range(MinSpawnTime, MaxSpawnTime);
        Vector3 direction = (barrelEnd.transform.position - barrelStart.transform.position).normalized;
        float magnitude = Random.Range(MinRagdollForce, MaxRagdollForce);

        RemotePlayer player = GetPlayer();
        player.transform.position = barrelEnd.transform.position;
        Rigidbody[] rigidbodies = player.GetComponentsInChildren<Rigidbody>();

        // One randomly chosen body gets no launch velocity. With 12 bodies and missedIndex 5, the
        // other 11 all get magnitude times direction. Integer Random.Range excludes its upper
        // bound, so the index always names a real body when any exist.
        int missedIndex = Random.Range(0, rigidbodies.Length);
        int i = 0;
        foreach (Rigidbody rigidbody in rigidbodies)
        {
            if (i != missedIndex)
            {
                rigidbody.velocity = magnitude * direction;
            }
            ++i;
        }
    }

    private RemotePlayer GetPlayer()
    {
        RemotePlayer player;
        // At the cap, the ragdoll at index 0 is destroyed to make room; new ragdolls are appended,
        // so that is the oldest. With MaxRagdolls 3 and three live ragdolls, the first one
        // launched goes.
        if (playerPool.Count >= MaxRagdolls)
        {
            player = playerPool[0];
            playerPool.Remove(player);
            Destroy(player.gameObject);
        }

        GameObject go =
            (GameObject)Instantiate(
                ResourceBundle.Load("Prefabs/Server Objects/Players/RemotePlayer"), transform.position, transform.rotation);
        go.transform.parent = playerHolder.transform;
        player = go.GetComponent<RemotePlayer>();
        player.EnableRagdoll(true);

        RemotePlayerAnimation animation = go.GetComponentInChildren<RemotePlayerAnimation>();
        if (animation != null)
        {
            // DestroyImmediate removes the animation component right away rather than at the end
            // of the frame, which is before launch sets velocities.
            DestroyImmediate(animation);
        }

        playerPool.Add(player);
        return player;
    }

    /// <summary>
    /// Removes sleeping ragdolls from the pool.
    /// </summary>
    private void removeSleepingRagdolls()
    {
        // The loop runs backward so that removing an entry does not shift entries not yet visited.
        // A ragdoll counts as asleep only when every child Rigidbody reports sleeping, so one with
        // no bodies is removed at once.
        for (int i = playerPool.Count - 1; i >= 0; --i)
        {
            var player = playerPool[i];
            bool playerAsleep = true;

            Rigidbody[] rigidbodies = player.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody rigidbody in rigidbodies)
            {
                if (!rigidbody.IsSleeping())
                {
                    playerAsleep = false;
                }
            }

            if (playerAsleep)
            {
                playerPool.Remove(player);
                Destroy(player.gameObject);
            }
        }
    }
}
