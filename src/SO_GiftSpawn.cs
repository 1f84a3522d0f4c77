/*
 * Draws an always-visible gift spawn marker: a dark green filled cube with a bright green outline,
 * raised half a unit so it rests on the object's origin.
 */
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Gift Spawn")]
[ExecuteInEditMode]
public class SO_GiftSpawn : MonoBehaviour
{
    public void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color =new Color(0f, 0.4f, 0.1f);
        Gizmos.DrawCube(new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f));
        Gizmos.color = new Color(0f, 0.8f, 0.2f);
        Gizmos.DrawWireCube(new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f));
    }
}
