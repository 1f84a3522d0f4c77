/*
 * Editor marker for an AI spawn point, drawn when selected as a unit cube tinted by Team, and
 * hidden at runtime.
 */
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/AI Spawn")]
[ExecuteInEditMode]
public partial class SO_AISpawn : MonoBehaviour
{
    [System.Serializable]
    public class Materials
    {
    }

    private Color GetOutlineColor(float alpha)
    {
        // TeamA gives blue, TeamB red and any other team grey; alpha is passed through so one hue
        // serves both fill and outline.
        switch (Team)
        {
            case TwitchTeams.TeamA:
                return new Color(0.0f, 0.4f, 0.9f, alpha);
            case TwitchTeams.TeamB:
                return new Color(0.7f, 0.0f, 0.0f, alpha);
            default:
                return new Color(0.7f, 0.7f, 0.7f, alpha);
        }
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = GetOutlineColor(0.3f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(1f, 1f, 1f));

        Gizmos.color = GetOutlineColor(1f);
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(1f, 1f, 1f));
    }

    private void Awake()
    {
        if (UseInAI)
        {
            tag = "Untagged";
        }

        // Don't show when in play mode
        if (Application.isPlaying)
        {
            // ExecuteInEditMode makes Awake run in the editor too, and the play check keeps the
            // mesh visible while editing.
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
