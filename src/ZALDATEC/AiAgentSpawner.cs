/*
 * Spawns one agent type at this object's pose on a fixed interval, or once. Start waits for
 * LocalPlayer and then sets the timer, so Update spawns nothing before then.
 */
using System.Collections;
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiAgentSpawner : MonoBehaviour
    {
        private IEnumerator Start()
        {
            while (LocalPlayer.Instance == null)
            {
                yield return null;
            }

            // Pushing the last spawn back by one interval puts the first spawn at delay. For
            // example, delay 5 and frequency 10 give -5, so agents spawn after 5 s, 15 s and so
            // on.
            _lastSpawnTime = delay - frequency;
            weAreReady = true;
        }

        private void Update()
        {
            if (!weAreReady)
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
            AiSceneManager.Instance.SpawnAgent(agentType, transform.position, transform.rotation, false);
        }
    }
}
