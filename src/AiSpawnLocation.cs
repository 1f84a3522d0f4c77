using UnityEngine;

/// <summary>
/// A point an AI group spawns agents at; below-ground points are skipped.
/// </summary>
public class AiSpawnLocation : MonoBehaviour
{
	public bool locationIsBelowGround;
}
