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
    /// rotation, parented under the spawner's parent, so a spawner at scene root would throw here.
    /// </summary>
    public void ReplacePlayerSpawners() {

        SO_PlayerSpawn[] spawners = FindObjectsOfType<SO_PlayerSpawn>();
        SO_PlayerSpawn spawner = null;
        GameObject go = null;

        for(int i = 0; i < spawners.Length; i++) {

            spawner = spawners[i];

            go = Instantiate(prefab_offlinePlayerSpawn, spawner.transform.parent.transform) as GameObject;

            go.transform.position = spawner.transform.position;
            go.transform.rotation = spawner.transform.rotation;

            // Destroy takes the component only, so the spawner's GameObject stays in the scene
            // next to the new spawn.
            Destroy(spawner);

        }

        Debug.Log("AiSceneTools   -   ReplacePlayerSpawners()");
    }

}
