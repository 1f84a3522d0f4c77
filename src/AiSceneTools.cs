using UnityEngine;
using ZALDATEC;

[ExecuteInEditMode]
public partial class AiSceneTools : MonoBehaviour {

    private void Awake() {

        if(prefab_offlinePlayerSpawn != null) {
            ReplacePlayerSpawners();
        }
    }

    /// <summary>
    /// Swaps every SO_PlayerSpawn in the scene for an offline spawn prefab at the same place and
    /// rotation, parented under the spawner's parent, or at scene root when the spawner has none.
    /// </summary>
    public void ReplacePlayerSpawners() {

        SO_PlayerSpawn[] spawners = FindObjectsOfType<SO_PlayerSpawn>();
        SO_PlayerSpawn spawner = null;
        GameObject go = null;

        for(int i = 0; i < spawners.Length; i++) {

            spawner = spawners[i];

            go = Instantiate(prefab_offlinePlayerSpawn, spawner.transform.parent) as GameObject;

            go.transform.position = spawner.transform.position;
            go.transform.rotation = spawner.transform.rotation;

            // Only the component is destroyed, so the spawner's GameObject stays in the scene
            // next to the new spawn.
            if(Application.isPlaying) {
                Destroy(spawner);
            } else {
                DestroyImmediate(spawner);
            }

        }

        Debug.Log("AiSceneTools   -   ReplacePlayerSpawners()");
    }

}
