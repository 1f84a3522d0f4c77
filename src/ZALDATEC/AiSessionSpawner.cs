/*
 * Spawns the whole session's agents once at start. It takes the bot difficulty from the session
 * when that session is a TdAiGameSession, and otherwise keeps its own value. It then waits for
 * LocalPlayer and spawns either a difficulty-mixed prefab list or agentCount pooled agents.
 * Finally it flags the scene manager that spawning is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiSessionSpawner : MonoBehaviour
    {
        public static AiSessionSpawner Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (AiSessionSpawner) FindObjectOfType(typeof(AiSessionSpawner));
                }
    
                return instance;
            }
        }

        private IEnumerator Start()
        {
            TdAiGameSession aiSession = GameSession.Instance as TdAiGameSession;
            if (aiSession != null)
            {
                // Otherwise the value set on this component is used.
                BotDifficulty = aiSession.BotDifficulty;
            }
            
            while (LocalPlayer.Instance == null)
            {
                yield return null;
            }
            SpawnAI();
        }

        private void SpawnAI()
        {
            SO_PlayerSpawn spawnLocation = null;

            // With a difficulty set, the mix of easy, medium and hard prefabs sets the count, and
            // the agents are created outside the pool.
            if (AiDifficultySet.Instance != null)
            {
                List<GameObject> prefabs = AiDifficultySet.Instance.GetPrefabsToSpawn(BotDifficulty, agentCount);
                Debug.Log("prefabs.Count: " + prefabs.Count);
                for (int i = 0; i < prefabs.Count; i++)
                {
                    spawnLocation = AiSceneManager.Instance.GetNextSpawnLocation();

                    // When no spawn location is returned, that agent is skipped, so fewer than
                    // planned may appear.
                    if (spawnLocation != null)
                    {
                        AiSceneManager.Instance.SpawnAgent_NoPool(agentType, spawnLocation.transform.position, Quaternion.LookRotation(spawnLocation.transform.forward), prefabs[i], false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < agentCount; ++i)
                {
                    spawnLocation = AiSceneManager.Instance.GetNextSpawnLocation();

                    if (spawnLocation != null)
                    {
                        AiSceneManager.Instance.SpawnAgent(agentType, spawnLocation.transform.position, Quaternion.LookRotation(spawnLocation.transform.forward), false);
                    }
                }
            }
            // Set on both branches, even if some agents were skipped.
            AiSceneManager.Instance.HasSpawnedAllEntities = true;
        }
    }
}
