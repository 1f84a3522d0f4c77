/*
 * Spawns a copy of each action's prefab at this object's position and rotation when the round
 * clock passes that action's trigger time. Trigger strings are converted to seconds in Init and
 * again after every round-time update, and UpdateTick fires each action at most once per crossing.
 */
using UnityEngine;
using System;

[AddComponentMenu("Valvafen/Server Objects/Sync/Synced Prefab Spawner")]
public partial class SO_ServerSyncedPrefabSpawner : ServerTimeController
{
    public SO_ServerSyncedPrefabSpawner()
    {
        Actions = new SpawnerSyncAction[0];
    }
   
    // Use this for initialization
    protected override void Init()
    {
        foreach (SpawnerSyncAction sa in Actions)
        {
            sa.Init();
        }
        lastTime = CurrentTime;
    }
    protected override void UpdateTick()
    {

        //Find which prefabs should trigger, we only check for ones that we missed between frames.
        foreach (SpawnerSyncAction sa in Actions)
        {
            // Fires when the trigger lies in (lastTime, CurrentTime]. With lastTime 9.98,
            // CurrentTime 10.02 and a trigger of 10 it spawns once, and the next tick starts from
            // 10.02, so it does not spawn again.
            if (CurrentTime >= sa.TriggerAtSeconds && lastTime < sa.TriggerAtSeconds)
            {
                Spawn(sa.PrefabToSpawn);
            }
        }
        lastTime = CurrentTime;
    }
    protected override void OnRoundTimeUpdated()
    {
        foreach (SpawnerSyncAction sa in Actions)
        {
            sa.Init();
        }
        // Triggers already behind CurrentTime are not spawned after a resync.
        lastTime = CurrentTime-0.01f; //Make sure that we couldn't have already activated this action
    }

    private void Spawn(GameObject prefab)
    {
        GameObject go = Instantiate<GameObject>(prefab, transform.position, transform.rotation);
    }
    [Serializable]
    public partial class SpawnerSyncAction
    {
        public SpawnerSyncAction()
        {
            TriggerAt = "0:00";
        }
        public void Init()
        {

            if (TriggerAt.ToLower().Replace(" ", string.Empty) == "roundend")
            {
                TriggerAtSeconds = ServerTimeController.RoundDuration;
            }
            else
            {
                TriggerAtSeconds = ClientStringUtilities.ToSeconds(TriggerAt);
            }

        }
    }
}
