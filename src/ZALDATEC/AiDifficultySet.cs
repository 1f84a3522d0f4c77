/*
 * Splits an agent count into easy, medium and hard bots based on a difficulty level, then picks a
 * random prefab for each bot. The instance is found lazily in the scene and cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiDifficultySet : MonoBehaviour
    {
        public static AiDifficultySet Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (AiDifficultySet) FindObjectOfType(typeof(AiDifficultySet));
                }
    
                return instance;
            }
        }

        private int GetEasyBotCount(int difficulty, int totalAgentCount)
        {
            // Difficulty 10 gives zero easy bots, and each step below that adds 10% of the total.
            // The int cast truncates.
            float multiplier = (10 - difficulty) * 0.1f;
            int count = (int)(totalAgentCount * multiplier);
            return count;
        }

        private int GetHardBotCount(int difficulty, int remainingAgentCount)
        {
            float multiplier = (difficulty - 5) * 0.1f;
            // At difficulty 5 or below the multiplier would be zero or negative, so it is clamped
            // to zero hard bots.
            multiplier = Mathf.Max(0, multiplier);
            int count = (int)(remainingAgentCount * multiplier);
            return count;
        }

        /// <summary>
        /// Hard bots come only from what is left after the easy bots, and medium bots take the
        /// remainder, so the three counts add up to agentCount. For example, difficulty 7 and 20
        /// agents give 6 easy (20 × 0.3), 2 hard (14 × 0.2, truncated from 2.8) and 12 medium.
        /// </summary>
        public List<GameObject> GetPrefabsToSpawn(int difficulty, int agentCount)
        {
            int remainingAgentCount = agentCount;
            int easyCount = GetEasyBotCount(difficulty, remainingAgentCount);
            remainingAgentCount -= easyCount;
            int hardCounts = GetHardBotCount(difficulty, remainingAgentCount);
            int mediumCount = agentCount - (easyCount + hardCounts);
            
            Debug.Log("difficulty: " + difficulty);
            Debug.Log("easy: " + easyCount);
            Debug.Log("medium: " + mediumCount);
            Debug.Log("hard: " + hardCounts);
            
            List<GameObject> prefabs = new List<GameObject>();
            GameObject prefabToSpawn = null;

            // Random.Range with int bounds excludes the maximum, so each list's count is a valid
            // exclusive upper index.
            int easyBotIndex = easyBots.Count;
            int mediumBotIndex = mediumBots.Count;
            int hardBotsIndex = hardBots.Count;
            
            for (int i = 0; i < easyCount; i++)
            {
                prefabToSpawn = easyBots[Random.Range(0, easyBotIndex)];
                prefabs.Add(prefabToSpawn);
            }

            for (int i = 0; i < mediumCount; i++)
            {
                prefabToSpawn = mediumBots[Random.Range(0, mediumBotIndex)];
                prefabs.Add(prefabToSpawn);
            }
            
            for (int i = 0; i < hardCounts; i++)
            {
                prefabToSpawn = hardBots[Random.Range(0, hardBotsIndex)];
                prefabs.Add(prefabToSpawn);
            }

            return prefabs;
        }
    }
}
