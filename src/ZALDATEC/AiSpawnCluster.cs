/*
 * At Awake, adds the transforms of all SO_AISpawn components on this object and its children to
 * spawnPoints.
 */
using UnityEngine;

namespace ZALDATEC
{
    public partial class AiSpawnCluster : MonoBehaviour
    {
        private void Awake()
        {
            SO_AISpawn[] childrenSpawnPoints = GetComponentsInChildren<SO_AISpawn>();

            for (int i = 0; i < childrenSpawnPoints.Length; ++i)
            {
                spawnPoints.Add(childrenSpawnPoints[i].transform);
            }
        }
    }
}
