/*
 * Spawns one agent type at every listed spawn location on a fixed interval, or once. Update waits
 * until GlobalGameData.Data exists. As in the single spawner, the timer is set so that the first
 * spawn comes at delay.
 */
using Twitch;
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiGroupSpawner : MonoBehaviour
    {
        private void Start()
        {
            // The same offset is used as in AiAgentSpawner: the first spawn comes once Time.time
            // passes delay, and later spawns come every frequency seconds.
            _lastSpawnTime = delay - frequency;
        }

        private void Update()
        {
            if (GlobalGameData.Data == null)
            {
                return;
            }

            if (Time.time > _lastSpawnTime + frequency)
            {
                Spawn();
                if (spawnOnce)
                {
                    enabled = false;
                }
            }
        }

        private void Spawn()
        {
            _lastSpawnTime = Time.time;

            // Null entries are skipped, so one list can hold gaps.
            if (spawnLocations.Count > 0)
            {
                AiSpawnLocation aiSpawnLocation = null;
                Transform tform = null;

                for (int i = 0; i < spawnLocations.Count; i++)
                {
                    aiSpawnLocation = spawnLocations[i];

                    if (aiSpawnLocation != null)
                    {
                        if (aiSpawnLocation.locationIsBelowGround)
                        {
                            // Don't actually spawn
                            continue;
                        }

                        tform = aiSpawnLocation.transform;
                        // Below-ground locations are filtered out above, so the flag passed here
                        // is always false.
                        AiSceneManager.Instance.SpawnAgent(agentType, tform.position, tform.rotation, aiSpawnLocation.locationIsBelowGround);
                    }
                }
            }
        }
    }
}
