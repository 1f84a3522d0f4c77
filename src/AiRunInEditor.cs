using UnityEngine;

/// <summary>
/// Placed on a scene's "_AI" object: runs the scene's AI when the scene is played directly.
/// </summary>
public class AiRunInEditor : MonoBehaviour
{
	public bool RunInEditor = true;
	public bool PlayerIsInvulnerable;
}
