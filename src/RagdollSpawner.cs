/*
 * Spawns the prefab where a ray through the center of the main camera's view hits, recording its
 * RemotePlayer component.
 */
using UnityEngine;

public partial class RagdollSpawner : MonoBehaviour
{
    private void Start()
    {
    }

    private void SpawnPlayer()
    {
        Camera camera = Camera.main;
        // (up + right) * 0.5 is viewport point (0.5, 0.5), the center of the view.
        Ray ray = camera.ViewportPointToRay((Vector3.up + Vector3.right) * 0.5f);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject gameObject = Instantiate(prefab, hitInfo.point, Quaternion.identity);
            spawnedPlayers.Add(gameObject.GetComponent<RemotePlayer>());
        }
    }
}
