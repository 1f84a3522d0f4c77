/*
 * Hands out AI agents from per-type object pools, or creates them directly, through a
 * MonoBehaviour found lazily in the scene. Awake builds the pools only when
 * AiDifficultySet.Instance is null, sizing each from its config or, when AiSessionSpawner.Instance
 * exists, from that spawner's agentCount. SpawnAgent and RecycleAgent index the pool array by the
 * agent type's integer value, so they depend on Awake having built it.
 */
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiAgentManager : MonoBehaviour
    {
        public static AiAgentManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // The first access searches the scene and caches the result; if none is found
                    // it stays null and later accesses search again.
                    instance = (AiAgentManager) FindObjectOfType(typeof(AiAgentManager));
                }

                return instance;
            }
        }

        public int NextAgentId
        {
            get
            {
                // Post-increment returns the current value and then advances it, so with a start
                // of 5 the calls yield 5, then 6.
                return nextAgentId++;
            }
        }

        private void Awake()
        {
            nextAgentId = agentPlayerID_startAt;
            
            if (AiDifficultySet.Instance == null)
            {
                _pools = new AiAgentPool[_entityConfigs.Length];
                if (AiSessionSpawner.Instance == null)
                {
                    // Initialize the pools
                    for (int i = 0; i < _entityConfigs.Length; i++)
                    {
                        AgentConfig config = _entityConfigs[i];
                        AiAgentPool pool = new AiAgentPool(config.prefab, gameObject, config.initialPoolSize);
                        // The slot comes from the type's integer value, not the loop index, so
                        // each type value must be below the config count; a repeated type
                        // overwrites the earlier pool.
                        _pools[(int) config.type] = pool;
                    }
                }
                else
                {
                    // Initialize the pools
                    for (int i = 0; i < _entityConfigs.Length; i++)
                    {
                        AgentConfig config = _entityConfigs[i];
                        AiAgentPool pool = new AiAgentPool(config.prefab, gameObject, AiSessionSpawner.Instance.agentCount);
                        _pools[(int) config.type] = pool;
                    }
                }
                
            }
        }

        public IAgent SpawnAgent(AgentType agentType, Vector3 position, Quaternion rotation)
        {
            AiAgentPool pool = _pools[(int) agentType];
            IAgent agent = pool.Get(position, rotation);
            return agent;
        }

        IAgent CreateInstanceNoPool(GameObject prefab)
        {
            GameObject instance = Instantiate(prefab);
            instance.transform.SetParent(transform);
            return instance.GetComponent<IAgent>();
        }

        private IAgent GetNoPool(Vector3 position, Quaternion rotation, GameObject prefab)
        {
            IAgent instance = CreateInstanceNoPool(prefab);
            Transform transform = instance.gameObject.transform;
            transform.position = position;
            transform.rotation = rotation;
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>
        /// agentType is ignored here, and the prefab alone decides what is created; the agent
        /// belongs to no pool.
        /// </summary>
        public IAgent SpawnAgent_NoPool(AgentType agentType, Vector3 position, Quaternion rotation, GameObject prefab)
        {
            IAgent agent = GetNoPool(position, rotation, prefab);
            return agent;
        }

        public void RecycleAgent(IAgent entity)
        {
            AiAgentPool pool = _pools[(int) entity.entityType];
            pool.Return(entity);
        }

        public void ClearPool()
        {
            // After this, SpawnAgent and RecycleAgent index a null array.
            _pools = null;
        }
    }
}
